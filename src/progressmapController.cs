/*
 * Moves the player and opponent markers along a horizontal progress bar according to each car's
 * track progress. Start finds the markers and the course sprite and builds a span from half the
 * course width left of its center to a seventh of the width right of it; on parking tracks it
 * hides both markers and removes itself. LateUpdate fetches the cars until they are found, then
 * places each marker from the course position along that span.
 */
using UnityEngine;

public class progressmapController : MonoBehaviour
{
    private UIButton    m_playerMarker = null;
    private UIButton    m_opponentMarker = null;
    private UIButton    m_course = null;

    private carBase     m_playerCar = null;
    private carBase     m_opponentCar = null;

    private Vector3     m_courseStart = Vector3.zero;
    private Vector3     m_courseEnd = Vector3.zero;


    void Start()
    {
        m_playerMarker = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_PLAYER").GetComponent<UIButton>();
        m_opponentMarker = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_OPPONENT").GetComponent<UIButton>();
        m_course = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_COURSE").GetComponent<UIButton>();

        // The span is (width/2 + width/7, 0, -2), so a width of 140 gives an x length of 70 + 20 =
        // 90.
        m_courseStart = m_course.GetCenterPoint() - new Vector3(m_course.width/2.0f, 0.0f, -1.0f);
        m_courseEnd = m_course.GetCenterPoint() + new Vector3(m_course.width/7.0f, 0.0f, -1.0f);

        if (CONST.TRACK_TYPE == eTrack.parking) {
            m_playerMarker.gameObject.SetActive(false);
            m_opponentMarker.gameObject.SetActive(false);
            Destroy(this);
            return;
        }
    }


    void LateUpdate()
    {
        if (m_playerCar) {
            UpdateMarker(ref m_playerMarker, ref m_playerCar);
        } else if (GameController.GetInstance() && GameController.GetInstance().GetPlayer()) {
            m_playerCar = GameController.GetInstance().GetPlayer();
        }

        if (GameManager.Instance.IsPlaymodeWithOpponent()) {
            if (m_opponentCar) {
                UpdateMarker(ref m_opponentMarker, ref m_opponentCar);
            } else if (GameController.GetInstance().GetAI()) {
                m_opponentCar = GameController.GetInstance().GetAI();
            } else if (GameController.GetInstance().GetRemoteCar()) {
                m_opponentCar = GameController.GetInstance().GetRemoteCar();
            }
        } else if (m_opponentMarker.gameObject.activeSelf) {
            m_opponentMarker.gameObject.SetActive(false);
        }
    }


    private void UpdateMarker(ref UIButton marker, ref carBase markerCar)
    {
        // The origin is the course transform's position rather than m_courseStart, so progress 0
        // puts the marker on the course pivot and progress 0.5 moves it half the span further.
        marker.gameObject.transform.position = m_course.transform.position + ((m_courseEnd - m_courseStart) * markerCar.GetTrackProgress());
    }
}
