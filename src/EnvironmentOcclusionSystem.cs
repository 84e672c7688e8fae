/*
 * Splits the object named "environment" into numbered sections, each with a ground and a wall mesh
 * collider, and shows only the sections around the player car. Every 20th frame, Update raycasts
 * under the player car and reads a section number from the name of the ground collider it hits,
 * then calls SetSectionVisible. Sections do not switch at once: each EnvironmentSection.Update
 * turns its children on or off a fifth at a time per frame. In tournament mode the AI car's
 * section keeps its colliders active, through m_lastColSection. Initialize must run first, because
 * Update does nothing until ParseEnvironment has succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentSection
{
	public GameObject section;
	public MeshCollider groundCol;
	public MeshCollider wallCol;
	
	/// <summary>
	/// The first entry is the section's own center; ParseEnvironment appends the positions of any
	/// marker objects after it.
	/// </summary>
	public List<Vector3> centerPositions = new List<Vector3>();
	public bool isVisible = true;
	
	public float currentDistance = 0;
	
	[SerializeField]
	private float m_visibleChildrenPercent = 0.0f;
	/// <summary>
	/// A section goes from fully hidden to fully shown, or back, in 5 frames.
	/// </summary>
	private const float m_visibleChildrenPercentPerFrame = 0.2f;
	
	public void Update()
	{
		// Worked example with 10 children: percent 0 gives a count of 0, so the percent becomes
		// 0.2 and children 0 and 1 are activated. Each later frame reaches 2 more, until the
		// percent is 1.0 and the count equals childCount. Hiding runs the same way from index 0: a
		// percent of 0.8 deactivates children 0 and 1.
		int visibleChildrenCount = (int)(m_visibleChildrenPercent * section.transform.childCount);
		
		// Add visible children
		if (isVisible && visibleChildrenCount != section.transform.childCount)
		{
			m_visibleChildrenPercent = Mathf.Clamp01(m_visibleChildrenPercent + m_visibleChildrenPercentPerFrame);
			for (int i = 0; i < m_visibleChildrenPercent * section.transform.childCount; i++)
			{
				Transform child = section.transform.GetChild(i);
				
				if (child.gameObject.activeSelf != isVisible)
				{
					child.gameObject.SetActive(isVisible);
				}
			}
		}
		// Remove visible children
		else if (!isVisible && visibleChildrenCount > 0)
		{
			m_visibleChildrenPercent = Mathf.Clamp01(m_visibleChildrenPercent - m_visibleChildrenPercentPerFrame);
			for (int i = 0; i < section.transform.childCount - m_visibleChildrenPercent * section.transform.childCount; i++)
			{
				Transform child = section.transform.GetChild(i);
				
				if (child.gameObject.activeSelf != isVisible)
				{
					child.gameObject.SetActive(isVisible);
				}
			}
		}
	}
	
	/// <summary>
	/// Without force, only the flag changes and Update fades the children over later frames. With
	/// force, every child switches now and the percent is set to match, so Update has nothing left
	/// to do.
	/// </summary>
	public void SetVisible(bool isVisible, bool force)
	{
		this.isVisible = isVisible;
		if (force)
		{
			for (int i = 0; i < section.transform.childCount; i++)
			{
				section.transform.GetChild(i).gameObject.SetActive(isVisible);
			}
			
			m_visibleChildrenPercent = isVisible ? 1 : 0;
		}
	}
	
	public void SetCollidersActive(bool isActive)
	{
		groundCol.gameObject.SetActive(isActive);
		wallCol.gameObject.SetActive(isActive);
	}
}

public class EnvironmentOcclusionSystem : MonoBehaviour
{
	public const string ENVIRONMENT_NAME       = "environment";
	public const string SECTION_NAME           = "section_{0:D2}";
	public const string SECTIONMARKER_NAME     = "_marker_{0:D2}";
	public const string SECTIONGROUND_NAME     = "ground_{0:D4}_col";
	public const string SECTIONWALL_NAME       = "wall_{0:D4}_col";
	
	private const int ACTIVE_NEIGHBOURS_SECTIONS = 1;
	private const int ACTIVE_NEIGHBOURS_COLLISIONS = 1;
	private const int FRAME_SKIP = 20;
	
	/// <summary>
	/// Indexed by the integer value of GameCurrentState; only states whose entry is true let Update
	/// move the visible sections.
	/// </summary>
	private static bool[] m_arIsAutoOccludedGameState = { false, false, false, false, true, true, true, true, true, true, true/*GameState.GameWaitingResults*/};
	
	private carBase m_refObject;
    private carBase m_refObjectCol;
	private GameObject m_environment;
	
	private List<EnvironmentSection> m_sections;
	
	private int m_curFrameSkip = 0;
	/// <summary>
	/// Section of the AI car from its last ground hit, or -1 until one is found; used only to keep
	/// colliders on in tournament mode.
	/// </summary>
	private int m_lastColSection = -1;
	private int m_curVisibleSection = -1;
	
	private bool m_isInit = false;
	
	public void Initialize()
	{
		m_sections = new List<EnvironmentSection>();
		
		// On failure the component destroys itself and m_isInit stays false, so Update returns
		// early.
		m_isInit = ParseEnvironment();
		
		// Find car object
        m_refObject = GameObject.Find(CAR_SPECS.CARNAME_PLAYER).GetComponent<carBase>();
		if (m_refObject == null)
		{
            Debug.LogError(string.Format("Cannot find object named [{0}] in the scene!", CAR_SPECS.CARNAME_PLAYER), gameObject);
			Destroy(this);
			return;
		}

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            // Only tournament mode tracks a second car, and only for collisions, not for
            // visibility.
            m_refObjectCol = GameObject.Find(CAR_SPECS.CARNAME_AI).GetComponent<carBase>();
            if (m_refObjectCol == null)
            {
                Debug.LogError(string.Format("Cannot find object named [{0}] in the scene!", CAR_SPECS.CARNAME_AI), gameObject);
                Destroy(this);
                return;
            }
        }
	}
	
	public EnvironmentSection GetSection(int sectionIdx)
	{
		return m_sections[sectionIdx];
	}
	
	public int GetSectionUnder(carBase car)
	{
		// Uses the collider the car last touched, where that collider is a ground piece, so no
		// raycast is needed. Otherwise falls back to the raycast overload.
		if (QUALITY_SPECS.GetSuspensionQuality(car.GetDriver()) != QUALITY_SPECS.eSuspensionQualityType.none && car.HasWheelOnGround() && car.lastCollider && car.lastCollider.gameObject.name.StartsWith("ground_"))
		{
			return GameUtil.GetNumberBetweenCharacters(car.lastCollider.gameObject.name, '_', '_');
		}
		else
		{
			return GetSectionUnder(car.gameObject);
		}
	}
	
	public int GetSectionUnder(GameObject refObject)
	{
		RaycastHit hit;
		// Casts from 5 units above the object down to 100 units, against layer 10 only (mask 1024
		// = 1 << 10). Returns -1 when the component is not initialised, when nothing is hit, or
		// when the hit collider is not a ground piece.
		bool found = Physics.Raycast(
			refObject.transform.position + Vector3.up * 5,
			Vector3.down, 
			out hit, 
			100, 1024);
			
		if (m_isInit && found && hit.collider.gameObject.name.StartsWith("ground_"))
		{
			return GameUtil.GetNumberBetweenCharacters(hit.collider.gameObject.name, '_', '_');
		}
		else
		{
			return -1;
		}
	}
	
	public void SetAllSectionsActive()
	{
		for (int i = 0; i < m_sections.Count; ++i)
		{
			m_sections[i].SetVisible(true, true);
			m_sections[i].SetCollidersActive(true);
		}
	}


    public int GetCurrentSection()
    {
        return m_curVisibleSection;
    }
	
	public void SetSectionVisible(int nSectionIndex, bool force)
	{
		if (nSectionIndex < 0)
		{
			return;
		}
		
		// Example with nSectionIndex 3 and 6 sections: sections 2, 3 and 4 are shown and all
		// others are hidden.
		for (int i = 0; i < m_sections.Count; ++i)
		{
			bool isVisible = Mathf.Abs(nSectionIndex - i) <= ACTIVE_NEIGHBOURS_SECTIONS;
			
			// Visibility is pushed only when the target section changes, so repeated calls from
			// Update do not restart the fades.
			if (m_curVisibleSection != nSectionIndex)
			{
				m_sections[i].SetVisible(isVisible, force);
			}
			
			if (isVisible)
			{
				m_sections[i].SetCollidersActive(true);
			}
			else if (GameManager.Instance.PlayMode != ePlayMode.playmode_tournament || Mathf.Abs(i - m_lastColSection) > ACTIVE_NEIGHBOURS_SECTIONS)
			{
				m_sections[i].SetCollidersActive(false);
			}
		}		

		// Section 0 keeps its colliders until the game reaches GameEnding.
		if (GameController.GetInstance() != null && GameController.GetInstance().GameCurrentState < GameState.GameEnding && m_sections.Count > 0)
		{
			m_sections[0].SetCollidersActive(true);
		}
		
		m_curVisibleSection = nSectionIndex;
	}
	
	public void SetSectionCollisionActive(int nSectionIndex)
	{
		// Only switches colliders on; SetSectionVisible is what switches them off. The loop is
		// clipped to valid indices, so section 0 activates only 0 and 1.
		for (int i = -ACTIVE_NEIGHBOURS_COLLISIONS; i <= ACTIVE_NEIGHBOURS_COLLISIONS; i++)
		{
			if (nSectionIndex + i >= 0 && nSectionIndex + i < m_sections.Count)
			{
				m_sections[nSectionIndex + i].SetCollidersActive(true);
			}
		}
	}
	
	void Update()
	{
		if (!m_isInit || GameController.GetInstance() == null)
		{
			return;
		}
		
		foreach (EnvironmentSection curSection in m_sections)
		{
			curSection.Update();
		}
		
		// The counter runs 1..19 and then 0, so the rest of Update runs once every 20 frames,
		// while the fades above run every frame.
		if ((m_curFrameSkip = ++m_curFrameSkip % FRAME_SKIP) != 0)
		{
			return;
		}
		
		if (m_arIsAutoOccludedGameState[(int)GameController.GetInstance().GameCurrentState])
		{
			// Ground collider names are numbered from 1 (see ParseEnvironment), so subtracting 1
			// gives the zero-based list index.
			int curSection = GetSectionUnder(m_refObject) - ACTIVE_NEIGHBOURS_SECTIONS;
			if (curSection != -1)
			{
				SetSectionVisible(curSection, false);
			}
			
			if (m_refObjectCol != null)
			{
				curSection = GetSectionUnder(m_refObjectCol) - ACTIVE_NEIGHBOURS_SECTIONS;
				if (curSection >= 0)
				{
					SetSectionCollisionActive(curSection);
					m_lastColSection = curSection;
				}
			}
		}
	}
	
	private bool ParseEnvironment()
	{
		// The component has to sit on the "environment" object itself.
		if (gameObject.name == ENVIRONMENT_NAME)
		{
			m_environment = gameObject;
		}
		else
		{
			Debug.LogError(string.Format("Cannot find [{0}] in attached game object named [{1}]", ENVIRONMENT_NAME, gameObject.name), gameObject);
			Destroy(this);
			return false;
		}
		
		{
			int i = 0;
			Transform cur;
			do
			{
				// Children are looked up as section_01, section_02 and so on, and the loop stops
				// at the first missing number, so a gap in the numbering drops every later
				// section.
				cur = m_environment.transform.FindChild(string.Format(SECTION_NAME, i + 1));
				if (cur != null)
				{
					EnvironmentSection section = new EnvironmentSection();
					section.section = cur.gameObject;
					
					// The colliders are searched for across the whole scene, using the same
					// 1-based number as the section but padded to four digits, e.g.
					// ground_0001_col. A missing collider aborts the whole parse.
					if(GameObject.Find(string.Format(SECTIONGROUND_NAME, i + 1)) != null)
					{
						section.groundCol = GameObject.Find(string.Format(SECTIONGROUND_NAME, i + 1)).GetComponent<MeshCollider>();
					}
					else
					{
						Debug.LogWarning("Cannot find " + string.Format(SECTIONGROUND_NAME, i + 1));
						Destroy(this);
						return false;
					}
					
					if(GameObject.Find(string.Format(SECTIONWALL_NAME, i + 1)) != null)
					{
						section.wallCol = GameObject.Find(string.Format(SECTIONWALL_NAME, i + 1)).GetComponent<MeshCollider>();
					}
					else
					{
						Debug.LogWarning("Cannot find " + string.Format(SECTIONWALL_NAME, i + 1));
						Destroy(this);
						return false;
					}
					
					section.centerPositions.Add(GameUtil.GetGameObjectCenterPosition(cur.gameObject));
					
					m_sections.Add(section);
				}
				++i;
			} 
			while (cur != null);
		}
		
		if (m_sections.Count == 0)
		{
			Debug.LogWarning("Environment has no sections to occlude!", gameObject);
			Destroy(this);
			return false;
		}
		
		foreach (EnvironmentSection curSection in m_sections)
		{
			int i = 0;
			Transform cur;
			do
			{
				// Markers are siblings of the environment object, named after their section, e.g.
				// section_01_marker_01 and then _marker_02, until the first missing number.
				string csFindName = curSection.section.name + string.Format(SECTIONMARKER_NAME, i + 1);
				cur = m_environment.transform.parent.FindChild(csFindName);
				if (cur != null)
				{
					curSection.centerPositions.Add(cur.position);
				}
				++i;
			} 
			while (cur != null);
		}
		
		return true;
	}
	
	/// <summary>
	/// Each section's distance is its nearest center point to the player car. The method returns
	/// the index of the nearest section, or 0 when the list is empty.
	/// </summary>
	private int GetClosestSectionIndex()
	{
		float fMinDistance = 100000000;
		int iIndex = 0;
		for (int i = 0; i < m_sections.Count; ++i)
		{
			m_sections[i].currentDistance = 9999999;

			foreach (Vector3 curCenterPos in m_sections[i].centerPositions)
			{
				m_sections[i].currentDistance = Mathf.Min(
					Vector3.Distance(m_refObject.transform.position, curCenterPos),
					m_sections[i].currentDistance
				);
			}
			
			if (m_sections[i].currentDistance < fMinDistance)
			{
				fMinDistance = m_sections[i].currentDistance;
				iIndex = i;
			}
		}
		
		return iIndex;
	}
}
