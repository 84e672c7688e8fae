/*
 * Places player and opponent markers on a fixed, non-rotating minimap whose toggle state is chosen
 * by track type. Start finds the map and markers, hides the markers and measures the world
 * rectangle between two locator objects. Each LateUpdate looks up the cars until they are found,
 * then calls UpdateMarker for each one. UpdateMarker hides markers during replay or the ending,
 * turns them to the car's heading and maps the car's position in the rectangle onto the map
 * sprite.
 */
using UnityEngine;

public class minimapController : MonoBehaviour {
    UIStateToggleBtn miniMap = null;

    GameObject positionMarker = null;
    GameObject opponentMarker = null;

    Transform locatorNW = null;
    Transform locatorSE = null;

    float mapWidth = 0.0f;
    float mapHeight = 0.0f;

    Transform carTransform = null;
    Transform opponentTransform = null;

    // Use this for initialization
    void Start()
    {
        GameObject container = GameUtil.FindChildByName(gameObject, "HUD_MINI_MAP");
        if (container == null) {
            Debug.LogError("Cannot find minimap in scene!");
            return;
        }

        miniMap = container.GetComponent<UIStateToggleBtn>();
        miniMap.controlIsEnabled = false;
        // The track type is used directly as the toggle state index, so each track type shows a
        // different state.
        miniMap.SetToggleState((int)CONST.TRACK_TYPE);

        positionMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_POSITION_MARKER");
        opponentMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_OPPONENT_MARKER");
        positionMarker.SetActive(false);
        opponentMarker.SetActive(false);

        container = GameObject.Find("locator_nw");
        if(container) {
            locatorNW = container.transform;
        }

        container = GameObject.Find("locator_se");
        if(container) {
            locatorSE = container.transform;
        }

        if(locatorNW && locatorSE) {
            mapWidth = Mathf.Abs(locatorSE.position.x-locatorNW.position.x);
            mapHeight = Mathf.Abs(locatorSE.position.z-locatorNW.position.z);
        }
    }

    void LateUpdate()
    {
        if(carTransform) {
            // The frame that finds the transform only stores it, so the markers start moving on
            // the next frame; 0.25 and 0.24 put the two markers at different depths.
            UpdateMarker(ref positionMarker, ref carTransform, 0.25f);
        } else if(GameController.GetInstance() && GameController.GetInstance().GetPlayer()) {
            carTransform = GameController.GetInstance().GetPlayer().transform;
        }

        if(GameManager.Instance.IsPlaymodeWithOpponent()) {
            if(opponentTransform) {
                UpdateMarker(ref opponentMarker, ref opponentTransform, 0.24f);
            } else if(GameController.GetInstance()) {
                if(GameController.GetInstance().GetAI()) {
                    opponentTransform = GameController.GetInstance().GetAI().transform;
                } else if(GameController.GetInstance().GetRemoteCar()) {
                    opponentTransform = GameController.GetInstance().GetRemoteCar().transform;
                }
            }
        } else if(opponentMarker.activeInHierarchy) {
            opponentMarker.SetActive(false);
        }
    }

    void UpdateMarker(ref GameObject marker, ref Transform car, float depth=0.0f)
    {
        // A hidden marker still has its rotation and position updated below.
        if(GameController.GetInstance().GameCurrentState == GameState.GameReplay || GameController.GetInstance().GameCurrentState == GameState.GameEnding) {
            marker.SetActive(false);
        } else if(!marker.activeInHierarchy) {
            marker.SetActive(true);
        }

        // Angle gives 0 to 180 degrees from world -z, and the dot with +x picks the sign: heading
        // +x gives 90 and heading -x gives -90.
        float angle = Vector3.Angle(car.forward, new Vector3(0.0f, 0.0f, -1.0f));
        if(Vector3.Dot(car.forward, new Vector3(1.0f, 0.0f, 0.0f)) > 0.0f) {
            marker.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
        }else {
            marker.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -angle);
        }

        if(locatorNW && locatorSE) {
            // The fractions run from 0 to 1 across the locator rectangle and go outside that range
            // beyond it.
            float posX = car.position.x-locatorNW.position.x;
            float posZ = car.position.z-locatorNW.position.z;
            posX /= mapWidth;
            posZ /= mapHeight;

            // Subtracting from TopLeft means larger world x and z lower the marker's x and y; a
            // car at the rectangle's center lands half the sprite's width and height from TopLeft
            // before the screen ratios are applied.
            Vector3 locPosMarker = miniMap.TopLeft - new Vector3(posX*miniMap.width, posZ*miniMap.height, depth);
            marker.transform.position = new Vector3(locPosMarker.x*CONST.WIDTH_RATIO,
                                                    locPosMarker.y*CONST.HEIGHT_RATIO,
                                                    locPosMarker.z);
        }
    }
}
