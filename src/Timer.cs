/*
 * Drives the race clock shown in a SpriteText on the same object. Start sets up by play mode:
 * practice hides the text, tutorial leaves the timer stopped, and other modes take downTime from
 * CONST.RACE_TIME. A caller must arm the clock with setupTimer or resetTime and then call doUpdate
 * every frame, since the component has no Update of its own. At ten seconds or less, a warning
 * prefab is spawned and PlayTimeOut repeats through Invoke until its count runs out, then ends the
 * game or tutorial.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    private int currentTimerUpdate = 0;
    private int timerUpdateFreq = 20;

    private float timeCounter = 0;
    /// <summary>
    /// doUpdate moves timeCounter by frame time times this factor, so with 0.5 a 120-second
    /// downTime lasts 240 real seconds.
    /// </summary>
    private float timeScaleFactor = 0.5f;
    private bool isDownCounter = true;
    private bool isTimerRunning = false;

    private float currentTime = 0 ;

    public float downTime = 120f;


    private AudioSource timeOut;
    private int timeOutCount = 0;

    private SpriteText timeText;

    public void Start()
    {
        timeText = gameObject.GetComponent<SpriteText>();

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            timeText.gameObject.SetActive(false);
        }
        else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
        {
            isTimerRunning = false;
        }
        else
        {
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                // A cheat that forces multiplayer uses a fixed 100-second race; otherwise the
                // track spec supplies the time.
                if (CHEATS.s_forcePlayMode == ePlayMode.playmode_multiplayer) 
				{
					CONST.RACE_TIME = 100;
				}
				else {
					CONST.RACE_TIME = TRACKS.GetTrackSpec(CONST.TRACK_TYPE).m_raceTime;
					ConnectionManager.INSTANCE.Log("Time: "+ CONST.RACE_TIME);
				}
            }
            downTime = CONST.RACE_TIME;

            if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
            {
                downTime = 120f;
			}

            string _driftType = PlayerPrefsExt.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
            // With DRIFT_TYPE2 the text starts at 00:00 instead of showing downTime.
            if (_driftType == CONST.DRIFT_TYPE2)
            {
                timeText.Text = "00:00";
            }
            else
            {
                currentTime = downTime;
                UpdateFormattedTime();
            }
        }
    }

    public void doUpdate()
    {
        if (!isTimerRunning)
        {
           return;
        }

      	if (isTimerRunning)
      	{
          if (isDownCounter)
            {
                timeCounter -= Time.deltaTime * timeScaleFactor;
          	}
          	else
          	{
                timeCounter += Time.deltaTime * timeScaleFactor;
            }
        }

        currentTime = timeCounter;
        currentTimerUpdate ++;

        // The display refresh and warning check wait until 20 calls have passed. The call counter
        // is never reset, so after that every call refreshes. Negative times are never shown.
        if (currentTimerUpdate >= timerUpdateFreq && currentTime >= 0)
        {
            if ( currentTime <= 10 && timeOut == null && GameController.GetInstance().GameCurrentState == GameState.GameRunning )
            {
                // The null check on timeOut starts the warning only once. A count of 10 gives ten
                // plays two seconds apart before time is up.
                timeOutCount = 10;
                GameObject _timeOutPrefab = (GameObject) Instantiate(Resources.Load("Prefabs/UI/RuningOutOfTime"));
                timeOut = (AudioSource) _timeOutPrefab.GetComponent("AudioSource") as AudioSource;
                PlayTimeOut();
            }
        	UpdateFormattedTime();
        }
    }

    /// <summary>
    /// Sets the clock from an outside value and refreshes the display at once, without the 20-call
    /// wait.
    /// </summary>
    public void doUpdate(float value)
    {
        timeCounter = value;

        currentTime = timeCounter;

        if (currentTime >= 0)
        {
            if (currentTime <= 10 && timeOut == null && GameController.GetInstance().GameCurrentState == GameState.GameRunning)
            {
                timeOutCount = 10;
                GameObject _timeOutPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/UI/RuningOutOfTime"));
                timeOut = (AudioSource)_timeOutPrefab.GetComponent("AudioSource") as AudioSource;
                PlayTimeOut();
            }
            UpdateFormattedTime();
        }
    }

    /// <summary>
    /// Each call with a count left plays the clip and reschedules itself two seconds later. At zero
    /// it fires the tutorial or game-end event and destroys the AudioSource component, not the
    /// spawned prefab object.
    /// </summary>
    public void PlayTimeOut()
    {
        if (timeOutCount == 0)
        {
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
            {
                TutorialController.INSTANCE.OnTimesUp();
            }
            else if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
            {
                GameController.GetInstance().SendMessage("OnGameEnd", new GameEvent(GameEvent.GAME_TIME_UP));
            }

            if (timeOut != null)
            {
                Destroy(timeOut);
            }

            
            return;
        }

        timeOutCount--;
        timeOut.volume = GAME_SETTINGS.SoundFxVolume;
        timeOut.Play();
        Invoke("PlayTimeOut", 2);
    }

    void OnLoadScene()
    {
        GameController.GetInstance().CloseTutorial();
    }

	/// <summary>
	/// A down counter starts from downTime and an up counter from 0; either way the clock starts
	/// running.
	/// </summary>
	public void setupTimer() 
	{
		timeCounter = 0;
		currentTime = 0;
		if (isDownCounter)
		{
            timeCounter = downTime;
		}
		isTimerRunning = true;
	}

	public void startTime() 
	{
		isTimerRunning = true;
	}

	public void stopTime()
	{
		isTimerRunning = false;
	}

    /// <summary>
    /// Cancels any pending PlayTimeOut, so no further plays or end events fire.
    /// </summary>
    public void cleanupTimer()
    {
        CancelInvoke("PlayTimeOut");
    }

	public void resetTime() 
	{
		timeCounter = 0;
		currentTime = 0;
		if (isDownCounter)
		{
            timeCounter = downTime;
		}
		isTimerRunning = true;
        Debug.Log("resetTime");
	}

    /// <summary>
    /// Subtracts 3 from timeCounter; for the down counter this removes 3 seconds of remaining time.
    /// </summary>
    public void extendTime()
    {
        timeCounter = timeCounter - 3f;
    }

	public float getTime()
	{
		return timeCounter;
	}

	/// <summary>
	/// Elapsed time for the down counter: downTime 120 with timeCounter 95.5 gives 24.5.
	/// </summary>
	public float raceTime()
	{
		return (downTime- timeCounter);
	}

    private int lastSeconds = -1;
	/// <summary>
	/// Writes the text only when the whole-second value changes. Example: 125.9 shows 02:05, which
	/// stays until the counter drops below 125.
	/// </summary>
	public void UpdateFormattedTime()
	{
		int minutes = (int)currentTime/60;
		int seconds = (int)currentTime%60;
        if (lastSeconds != seconds) {
            string formattedTime = string.Format("{0:00}:{1:00}", (int)minutes, (int)seconds);
            timeText.Text = formattedTime;
        }
        lastSeconds = seconds;
	}
	
	/// <summary>
	/// Zeroing the count sends PlayTimeOut straight to its final branch, so the end event fires
	/// immediately, then the clock stops.
	/// </summary>
	public void StopCountDown()
    {
		timeOutCount = 0;
		PlayTimeOut();
		isTimerRunning = false;
		
	}
}
