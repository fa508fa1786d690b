/*
 * Runs a key-collection round with a countdown. Awake shuffles the child objects and destroys all
 * but targetKeyNum plus redundantKey of them, Start shows the full time, and Update counts down
 * only while startCount is set. Both formatting methods write the same clock text. Near the end
 * the timer panel starts a heartbeat and the clock turns red; once the timer falls below zero, the
 * game manager shows its time-up panel and the countdown stops for good.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyMissionScript : MonoBehaviour
{
    //Other Game Object
    public GameManagerLevel gameManagerLevel;
    //count down timer
    public int targetKeyNum;
    public int redundantKey = 4;
    [SerializeField]
    private int keyLeftNum;
    public Text UIClock;
    public GameObject timerPanel;
    public float targetTime = 240f;
    public float m_timer ;
    public bool startCount;
    private bool isTimeUp;

    private void Awake()
    {
        // Computed in Awake, so the Inspector values of targetKeyNum and redundantKey at load time
        // decide how many keys survive.
        keyLeftNum = targetKeyNum + redundantKey;

        //collect all children in base object
        GameObject[] array = new GameObject[transform.childCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            array[i] = child.gameObject;
            i++;
        }

        //randomize positions
        for (int j = 0; j < array.Length; j++)
        {
            GameObject tmp = array[j];
            // Swaps with a random slot from j to the end (integer Random.Range excludes the max),
            // which gives a Fisher–Yates shuffle of the children.
            int rnd = Random.Range(j, array.Length);
            array[j] = array[rnd];
            array[rnd] = tmp;
        }

        //detroy extra keys
        for (int j = array.Length; j > keyLeftNum; j--)
        {
            // Deletes from the end of the shuffled array down to index keyLeftNum. For example, 10
            // children with 3 + 4 kept destroys indices 9, 8 and 7. With no more children than
            // keyLeftNum, nothing is destroyed.
            Destroy(array[j - 1]);
        }
    }

    // Use this for initialization
    void Start()
    {
        ShowTargetTime(targetTime);
        m_timer = targetTime;
    }

    /*
         * Time text showing
         */
    private void ShowTime()
    {
        // Example: 125.7 s gives 2 minutes and 5 seconds, shown as 2:05.
        int m_minutes = Mathf.FloorToInt(m_timer / 60f); // minute 
        int m_seconds = Mathf.FloorToInt(m_timer % 60f); // second
        string niceTime = string.Format("{0:0}:{1:00}", m_minutes, m_seconds);
        UIClock.text = niceTime;
    }

    private void ShowTargetTime(float Targettime)
    {
        int targetMinutes = Mathf.FloorToInt(Targettime / 60f);
        int targetSeconds = Mathf.FloorToInt(Targettime % 60f);
        string niceTargetTime = string.Format("{0:0}:{1:00}", targetMinutes, targetSeconds);
        UIClock.text = niceTargetTime; // show target time
    }

    // Update is called once per frame
    void Update()
    {
        if (!isTimeUp)
        {
            if (startCount == true)
            {
                m_timer -= Time.deltaTime;  //减时间   
                ShowTime();     //显示时间
            }
            // The window is 0.2 s wide, so these settings are applied again on each frame that
            // lands inside it.
            if (m_timer<5f && m_timer > 4.8f)
            {
                timerPanel.GetComponent<Animator>().SetBool("heartBeat", true);
                UIClock.color = Color.red;
                timerPanel.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 225, 50);
            }
            if (m_timer < 0f)  //如果时间已到
            {
                gameManagerLevel.ShowUpTimeUpPanel();
                GetComponent<AudioSource>().Play();
                // Set after the time-up actions so they run only once; later frames skip all of
                // Update.
                isTimeUp = true;
                ShowTargetTime(0f);
            }
        }
    }
}
