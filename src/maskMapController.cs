/*
 * Drives a rotating, zooming HUD minimap. Start loads the track's map texture, full or half size
 * depending on quality, and re-parents the map and both markers under new pivot objects at the
 * container's center. On every m_frameSkip-th LateUpdate it picks up the player car once one
 * exists and calls UpdateMap, which zooms by speed, rotates the map root to the car's heading and
 * pans the texture so the car's spot between the two world locators sits in the middle. In modes
 * with an opponent, UpdateOpponent places that marker relative to the player using the scale
 * UpdateMap last set, and hides it when it is too far away.
 */
using UnityEngine;
using System;

public class maskMapController : MonoBehaviour
{
    private const float c_minCarSpeed = 0.0f;
    /// <summary>
    /// Speed at which the view is widest; UpdateMap clamps speed divided by this to 0..1.
    /// </summary>
    private const float c_maxCarSpeed = 100.0f;
    /// <summary>
    /// Number of LateUpdate calls per refresh, read from the quality settings; a value of 0 or 1
    /// refreshes every frame.
    /// </summary>
    private int m_frameSkip;
    private int m_curFrameSkip;
    private UIButton    m_miniMap = null;
    private UIButton    m_mapContainer = null;
    private GameObject  m_mapRoot = null;
    private GameObject  m_positionMarker = null;
    private GameObject  m_positionRoot = null;
    private UIButton    m_opponentBtn = null;
    private GameObject  m_opponentMarker = null;
    private GameObject  m_opponentRoot = null;
    private Transform   m_locatorNW = null;
    private Transform   m_locatorSE = null;
    private float       m_mapWidth = 0.0f;
    private float       m_mapHeight = 0.0f;
    private carBase     m_car = null;
    private Transform   m_carTransform = null;
    private Transform   m_opponentTransform = null;
    private Vector3     m_opponentInitPos = Vector3.zero;
    /// <summary>
    /// After Start this holds a squared distance limit, which UpdateOpponent compares against the
    /// sqrMagnitude of the scaled gap.
    /// </summary>
    private float       m_opponentMaxOffset = 2.0f;

    /// <summary>
    /// Zoom range as divisors of the texture scale: 3 shows a third of the texture across, 8 an
    /// eighth; track 13 replaces these with 1 and 3.
    /// </summary>
    private float       m_minMapScale = 3.0f;
    private float       m_maxMapScale = 8.0f;
    private float       m_mapScale = 3.0f;
    /// <summary>
    /// Divisor that turns a world distance into a marker offset, applied together with m_mapScale
    /// and CONST.DELTA_RATIO.
    /// </summary>
    public float       MAGIC = 1100.0f;


    void Start()
    {
        GameObject container = gameObject.transform.Find("HUD_MINIMAP").gameObject;
        if (container == null) {
            Debug.LogError("Cannot find minimap in scene!");
            return;
        }

        m_frameSkip = QUALITY_SPECS.GetCurrentMaskMapFrameSkip();
        m_curFrameSkip = 0;
        m_miniMap = container.transform.Find("MM_MASK").GetComponent<UIButton>();
        m_miniMap.controlIsEnabled = false;
        m_miniMap.useNormalizedUVs2 = true;
        m_miniMap.UpdateUVs();

        string minimapLocationString = String.Empty;
        if (QUALITY_SPECS.HasMaskMapFullSize()) {
            // {0:00} pads the track number to two digits, so track 5 loads the file ending in
            // _TRACK05.
            minimapLocationString = String.Format("_SHARED/Textures/MiniMaps/HUD_MINIMAP_TRACK{0:00}",
                                    TRACKS.GetCurrentNumberInTrackName());
        } else {
            minimapLocationString = String.Format("_SHARED/Textures/MiniMaps_halfsize/HUD_MINIMAP_TRACK{0:00}",
                                    TRACKS.GetCurrentNumberInTrackName());
        }
        if (TRACKS.GetCurrentNumberInTrackName() == 13) {
            m_minMapScale = 1.0f;
            m_maxMapScale = 3.0f;
        }

        // The track image goes into _MapTex, while UpdateMap scales and pans _MainTex.
        Texture t = Resources.Load(minimapLocationString, typeof(Texture)) as Texture;
        m_miniMap.renderer.material.SetTexture("_MapTex", t);

        m_mapContainer = container.transform.Find("MM_CONTAINER").GetComponent<UIButton>();
        // The new root sits at the container's center and the sprite is anchored middle-center
        // under it, so rotating the root spins the map about its middle.
        m_mapRoot = new GameObject("MM_MASK_ROOT");
        m_mapRoot.transform.parent = container.transform;
        m_mapRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
        m_miniMap.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
        m_miniMap.transform.parent = m_mapRoot.transform;
        m_miniMap.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        // The two x scales cancel, so before any rotation the sprite keeps its size; UpdateMap
        // reapplies both on every refresh.
        m_miniMap.transform.localScale = new Vector3(Mathf.Sin(CONST.WIDTH_RATIO), 1.0f, 1.0f);
        m_miniMap.transform.parent.localScale = new Vector3(1.0f/Mathf.Sin(CONST.WIDTH_RATIO), 1.0f, 1.0f);

        m_positionMarker = container.transform.Find("MM_PLAYER").gameObject;
        m_positionRoot = new GameObject("MM_POSITION_ROOT");
        m_positionRoot.transform.parent = container.transform;
        m_positionRoot.transform.localPosition = m_positionMarker.GetComponent<UIButton>().GetCenterPoint();
        m_positionMarker.transform.parent = m_positionRoot.transform;
        // The root is first placed at the marker's center so that re-parenting keeps the marker in
        // place, then moved to the map center with a fixed 90 degree roll that is never changed
        // afterwards.
        m_positionRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
        m_positionRoot.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
        m_opponentMarker = container.transform.Find("MM_OPPONENT").gameObject;
        m_opponentBtn = m_opponentMarker.GetComponent<UIButton>();
        m_opponentRoot = new GameObject("MM_OPPONENT_ROOT");
        m_opponentRoot.transform.parent = container.transform;
        m_opponentRoot.transform.localPosition = m_opponentBtn.GetCenterPoint();
        m_opponentMarker.transform.parent = m_opponentRoot.transform;
        m_opponentRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
        m_opponentRoot.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
        // The opponent root is put under the map root, so it turns with the map; its local
        // position here becomes the origin used by UpdateOpponent.
        m_opponentRoot.transform.parent = m_mapRoot.transform;

        m_opponentInitPos = m_opponentRoot.transform.localPosition;
        m_opponentMaxOffset = m_mapContainer.width / 2.0f;
        // Gives 0.75 times the squared half-width; for example a width of 100 gives a half-width
        // of 50 and a limit of 1875, about 43.3 squared.
        m_opponentMaxOffset *= m_opponentMaxOffset * 0.75f;
        m_opponentBtn.CalcSize();

        // Each marker stays hidden until LateUpdate finds its car.
        m_positionMarker.SetActive(false);
        m_opponentMarker.SetActive(false);

        container = GameObject.Find("locator_nw");
        if (container) {
            m_locatorNW = container.transform;
        }

        container = GameObject.Find("locator_se");
        if (container) {
            m_locatorSE = container.transform;
        }

        // If either locator is missing, width and height stay 0 and UpdateMap skips panning.
        if (m_locatorNW && m_locatorSE) {
            m_mapWidth = Mathf.Abs(m_locatorSE.position.x - m_locatorNW.position.x);
            m_mapHeight = Mathf.Abs(m_locatorSE.position.z - m_locatorNW.position.z);
        }

        Destroy(m_miniMap.collider);
    }


    void LateUpdate()
    {
        // With m_frameSkip 3 the counter goes 1, 2, 3, so the map refreshes on every third call
        // and the counter is then reset.
        ++m_curFrameSkip;
        if (m_curFrameSkip < m_frameSkip) {
            return;
        } else {
            m_curFrameSkip = 0;
        }


        // The lookup repeats until a transform is held, and again if the held car is destroyed,
        // because Unity's null check then fails.
        if (!m_carTransform && GameController.GetInstance() && GameController.GetInstance().GetPlayer()) {
            m_car = GameController.GetInstance().GetPlayer();
            m_carTransform = m_car.transform;
            m_positionMarker.SetActive(true);
        }
        if (m_carTransform) {
            UpdateMap();
        }

        // Tries the AI car first, then the remote car; the marker is shown even if neither exists
        // yet, and UpdateOpponent returns early until a transform is set.
        if (GameManager.Instance.IsPlaymodeWithOpponent()) {
            if (!m_opponentTransform && GameController.GetInstance()) {
                if (GameController.GetInstance().GetAI()) {
                    m_opponentTransform = GameController.GetInstance().GetAI().transform;
                } else if (GameController.GetInstance().GetRemoteCar()) {
                    m_opponentTransform = GameController.GetInstance().GetRemoteCar().transform;
                }
                m_opponentMarker.SetActive(true);
            }
            UpdateOpponent();
        } else if (m_opponentMarker.activeInHierarchy) {
            m_opponentMarker.SetActive(false);
        }
    }


    void UpdateMap()
    {
        // Speed 50 gives interp 0.5, so 0.5*3 + 0.5*8 = 5.5 and the scale is 1/5.5, about 0.18;
        // standing still gives 1/8 and speeds of 100 or more give 1/3.
        float interp = Mathf.Clamp01(m_car.rigidbody.velocity.magnitude / c_maxCarSpeed);
        m_mapScale = (interp * m_minMapScale) + ((1.0f-interp) * m_maxMapScale);
        m_mapScale = 1.0f / m_mapScale;
        m_miniMap.renderer.material.SetTextureScale("_MainTex", new Vector2(m_mapScale, m_mapScale));

        // The car's yaw becomes the map root's roll, so the map turns with the car's heading.
        float yAngle = m_carTransform.eulerAngles.y;
        m_mapRoot.transform.localEulerAngles = new Vector3(0.0f, 0.0f, yAngle);
        m_miniMap.transform.localScale = new Vector3(Mathf.Sin(CONST.WIDTH_RATIO), 1.0f, 1.0f);
        m_miniMap.transform.parent.localScale = new Vector3(1.0f/Mathf.Sin(CONST.WIDTH_RATIO), 1.0f, 1.0f);

        if (m_locatorNW && m_locatorSE) {
            // The car's distance from the NW locator as a fraction of the locator rectangle,
            // shifted so the rectangle's center is 0.
            float posX = Mathf.Abs(m_carTransform.position.x - m_locatorNW.position.x);
            float posZ = Mathf.Abs(m_carTransform.position.z - m_locatorNW.position.z);
            m_mapWidth = Mathf.Abs(m_locatorSE.position.x - m_locatorNW.position.x);
            m_mapHeight = Mathf.Abs(m_locatorSE.position.z - m_locatorNW.position.z);
            posX /= m_mapWidth;
            posZ /= m_mapHeight;
            posX -= 0.5f;
            posZ -= 0.5f;

            Vector2 offset = new Vector2(0.0f, 0.0f);
            // (1 - scale)/2 centers the visible window on the texture, and the car's fraction then
            // pans it, with z subtracted so it pans the opposite way along v; scale 0.2 with the
            // car at the center gives an offset of (0.4, 0.4).
            offset.x = (1.0f-m_mapScale) / 2.0f;
            offset.y = (1.0f-m_mapScale) / 2.0f;
            offset.x += posX;
            offset.y -= posZ;
            m_miniMap.renderer.material.SetTextureOffset("_MainTex", offset);
        }
    }


    void UpdateOpponent()
    {
        if (!m_opponentTransform || !m_carTransform) {
            return;
        }
        Vector3 deltaPosition = m_opponentTransform.position - m_carTransform.position;
        // A smaller m_mapScale, which means more zoomed in, makes the same world gap larger on the
        // map.
        deltaPosition /= MAGIC * m_mapScale * CONST.DELTA_RATIO;
        m_opponentRoot.SetActive(deltaPosition.sqrMagnitude < m_opponentMaxOffset);

        if (m_opponentRoot.activeInHierarchy) {
            // World x maps to local x and world z to local y scaled by WIDTH_RATIO, measured from
            // the opponent's starting spot; 0.25 sets the depth.
            m_opponentRoot.transform.localPosition = m_opponentInitPos +
                                                     new Vector3(deltaPosition.x,
                                                                 deltaPosition.z * CONST.WIDTH_RATIO,
                                                                 0.25f);
            float yAngle = m_opponentTransform.eulerAngles.y;
            m_opponentRoot.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -yAngle + 90.0f);
        }
    }
}
