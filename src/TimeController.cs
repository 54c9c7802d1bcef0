/*
 * Counts a level's time down from the value given to StartTimer, shows remaining and total time as
 * minutes:seconds every frame, and calls GamePlayController's OnGameLose once when time runs out.
 * Other scripts reach it through SharedInstance, which the first instance to wake sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{

    private static TimeController _instance;

    [SerializeField] private Text timerText;

    private int totalTime;

    private float levelTimer;

    private bool isTimeOver;

    public static TimeController SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Use this for initialization
    public void StartTimer (int pTotalTime)
    {
        totalTime = pTotalTime;
        levelTimer = totalTime;
        isTimeOver = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(levelTimer > 0f)
            levelTimer = levelTimer - Time.deltaTime;

        // The timer only drops below zero on the frame its decrement overshoots; isTimeOver makes
        // the loss fire once, and clamping to 0 stops further decrements until StartTimer resets
        // it.
        if (levelTimer < 0f && isTimeOver == false)
        {
            isTimeOver = true;
            levelTimer = 0f;
            GamePlayController.SharedInstance.OnGameLose();
        }

        // Example: 75.6 s left of 120 gives "1:15/2:0"; seconds are not zero-padded.
        timerText.text = ((int)levelTimer / 60).ToString() + ":" + ((int)levelTimer % 60).ToString() + "/" + (totalTime / 60).ToString() + ":" + (totalTime % 60).ToString();
	}
}
