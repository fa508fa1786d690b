using UnityEngine;

/// <summary>
/// One per wheel: leaves a skid trail under the wheel and plays the skid sound when
/// SimpleCarController finds the wheel slipping.
/// </summary>
public class WheelEffectsModified : MonoBehaviour {

    public GameObject skidTrailPrefab;
    public bool PlayingAudio { get; private set; }
    private AudioSource skidSound;
    private GameObject skidTrail;

    void Awake()
    {
        skidSound = GetComponent<AudioSource>();
    }

    public void EmitSkidTrail()
    {
        // Only one trail at a time; it rides under the wheel until EndSkidTrail lets it go.
        if (skidTrail == null)
        {
            skidTrail = Instantiate(skidTrailPrefab, transform.position, transform.rotation) as GameObject;
            skidTrail.transform.parent = transform;
        }
    }

    public void EndSkidTrail()
    {
        // The trail is left lying on the road where the skid ended.
        if (skidTrail != null)
        {
            skidTrail.transform.parent = null;
            skidTrail = null;
        }
    }

    public void PlayAudio()
    {
        skidSound.Play();
        PlayingAudio = true;
    }

    public void StopAudio()
    {
        skidSound.Stop();
        PlayingAudio = false;
    }
}
