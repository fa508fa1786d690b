using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's countdown clock. GameManagerLevel starts it 3 seconds into the level; below zero it
/// reports time-up to the level manager once.
/// </summary>
public class TimerScript : MonoBehaviour {

    public GameManagerLevel gameManagerLevel;
    public Text UIClock;
    public float targetTime = 120f;
    public float m_timer;
    public bool startCount;
    private bool isTimeUp;

    void Start()
    {
        m_timer = targetTime;
        ShowTime();
    }

    void Update()
    {
        if (!isTimeUp && startCount)
        {
            m_timer -= Time.deltaTime;
            ShowTime();
            // isTimeUp keeps the panel and the sound to one time.
            if (m_timer < 0f)
            {
                gameManagerLevel.ShowUpTimeUpPanel();
                GetComponent<AudioSource>().Play();
                isTimeUp = true;
            }
        }
    }

    /// <summary>
    /// Shows m:ss, for example 125.7 seconds as "2:05"; below zero it stays at "0:00".
    /// </summary>
    private void ShowTime()
    {
        float timeShown = Mathf.Max(m_timer, 0f);
        UIClock.text = string.Format("{0:0}:{1:00}", Mathf.FloorToInt(timeShown / 60f), Mathf.FloorToInt(timeShown % 60f));
    }
}
