/*
 * Intro flyover that holds the main camera at each GameController intro point for spiningTime
 * seconds while slowly rotating it. Each point reveals an occlusion section derived from the
 * number after the last underscore in its name. After the last point, or on a skip, LaunchGame
 * notifies multiplayer peers and sends StartSequence1 to the GameController. It then removes this
 * component and its TouchToSkip helper, which calls LaunchGame by message.
 */
using UnityEngine;
using System.Collections;

public class GameIntro : MonoBehaviour
{
    public float spiningTime = 10;

    private ArrayList pointList = null;
    private TouchToSkip tskp = null;
    private int currentIndex = 0;
    private int totalPoint = 0;
    private bool doSpining = false;
    private float timeLeft = 0;

    private EnvironmentOcclusionSystem occlusionSystem = null;

    public EnvironmentOcclusionSystem OcclusionSystem
    {
        set
        {
            occlusionSystem = value;
        }
    }

    // Use this for initialization
	void Start () 
    {
        // The skip component is added by type name and told to send LaunchGame to this object.
        tskp = gameObject.AddComponent("TouchToSkip") as TouchToSkip;
        tskp.targetListener = gameObject;
        tskp.targetMessage = "LaunchGame";

        pointList = GameController.GetInstance().IntroPointList;
        totalPoint = pointList.Count;

        // The cheat flag skips straight to the game.
        if (CHEATS.s_skipCountDown)
        {
            LaunchGame();
        }
        else
        {
            SetNextPoint();
        }
	}
	
	// Update is called once per frame
	void LateUpdate () 
    {
        if (doSpining)
        {
            // When a point's time runs out, the next point is chosen in the same frame.
            timeLeft -= Time.deltaTime;

            if (timeLeft >= 0)
            {
                UpdateCameraTransform();
            }
            else
            {
                doSpining = false;
                SetNextPoint();
            }
        }
	}

    void UpdateCameraTransform()
    {
        // SetNextPoint increments currentIndex after choosing, so the active point is the previous
        // index.
        GameObject go = pointList[currentIndex - 1] as GameObject;
        Transform point = go.transform;
        Camera.main.transform.position = point.position;
        Camera.main.transform.rotation = point.rotation;

        // The turn shrinks as time runs down: at 10 s left it is 0.2 per frame at normal time
        // scale, falling to zero at the end.
        Camera.main.transform.RotateAround(-Vector3.up, timeLeft * 0.02f * Time.timeScale);
    }

    void SetNextPoint()
    {
        // Outside the parking track, a missing occlusion system ends the intro immediately.
        if (occlusionSystem == null && TRACKS.GetTrackFromSceneName(Application.loadedLevelName) != eTrack.parking)
        {
            Debug.LogError("Occlusion system is null!");
            LaunchGame();
            Object.Destroy(this);
            return;
        }

        timeLeft = spiningTime;
        // Once every point has been shown, the game is launched.
        if (currentIndex == totalPoint) //last frame holding, skip here
        {
            LaunchGame();
        }
        else
        {
            doSpining = true;

            GameObject go = pointList[currentIndex] as GameObject;
            Transform point = go.transform;

            int sectionIndex = this.GetSectionIndex(point.name);

            if (sectionIndex != -1)
            {
                if (TRACKS.GetTrackFromSceneName(Application.loadedLevelName) != eTrack.parking)
                {
                    // Reveals the section before the one named, clamped to 0, skipped on the
                    // parking track.
                    occlusionSystem.SetSectionVisible(Mathf.Max(sectionIndex - 1, 0), true);
                }
                currentIndex++;
                UpdateCameraTransform();
            }

            else
            {
                // A name without an underscore ends the intro early.
                Debug.LogWarning("Cannot find section in intro camera " + point.name, point.gameObject);
                LaunchGame();
            }
        }
    }

	public void LaunchGame()
	{
        // Only multiplayer sends the skip to the controller's peers; every mode then skips
        // locally.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			GameController.GetInstance().SendSkipIntroRequest();
		}

        SkipIntro();
	}

    private void SkipIntro()
    {
        GameController.GetInstance().SendMessage("StartSequence1");

        Destroy(tskp);
        Destroy(this);
    }

    /// <summary>
    /// Example: "intro_3" gives 3, and a name with no underscore gives -1. For "intro_x", TryParse
    /// fails and writes 0, so 0 is returned after the warning.
    /// </summary>
    private int GetSectionIndex(string szCameraName)
    {
        int sectionIndex = szCameraName.LastIndexOf('_');
        if (sectionIndex != -1 && !int.TryParse(szCameraName.Substring(sectionIndex + 1, szCameraName.Length - sectionIndex - 1), out sectionIndex))
        {
            Debug.LogWarning("Cannot find section in intro camera " + szCameraName);
        }

        return sectionIndex;
    }
}
