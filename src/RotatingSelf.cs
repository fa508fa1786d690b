/*
 * Spins its object around its up axis at rotatingSpeed degrees per second and, once isMovingUp is
 * set, lifts it with growing speed. AddCoin and AddLifeValue are called from elsewhere and pay out
 * to gameManangerLevel only when the matching flag is set.
 */
using UnityEngine;

public class RotatingSelf : MonoBehaviour
{
    public GameManagerLevel gameManangerLevel;
    public float rotatingSpeed = 10;
    public bool isMovingUp = false;
    public float movingUpAcceleration = 1f;
    private float movingUpSpeed = 0;
    public bool isCoinRotator = false;
    public bool isHeartRotator = false;
    public int coinNumAdd = 1;
    public int lifeValueAdd = 3;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * rotatingSpeed);
        if (isMovingUp)
        {
            movingUpSpeed += Time.deltaTime * movingUpAcceleration;
            // movingUpSpeed grows by acceleration per second but is applied per frame; with
            // acceleration 1 at 60 fps, after one second the object rises about 1 unit each frame.
            transform.Translate(Vector3.up * movingUpSpeed);
        }
        

    }

    public void AddLifeValue()
    {
        if (isHeartRotator)
        {
            gameManangerLevel.AddLife(lifeValueAdd);
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void AddCoin()
    {
        if (isCoinRotator)
        {
            gameManangerLevel.AddCoin(coinNumAdd);
            gameObject.GetComponent<AudioSource>().Play();
        }
        

    }
}
