using UnityEngine;

/// <summary>
/// Keeps the skid mark sections of one car in a ring of MaxMarks entries; when the ring is full
/// the oldest section is overwritten. Each section remembers the section it continues, so the
/// marks form strips. Only the bookkeeping is done here; nothing is drawn.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	/// <summary>
	/// One piece of a skid strip.
	/// </summary>
	public class MarkSection
	{
		public Vector3 pos = Vector3.zero;
		public Vector3 normal = Vector3.up;
		public Vector3 tangent = Vector3.zero;
		public Vector3 posl = Vector3.zero;
		public Vector3 posr = Vector3.zero;
		public float intensity = 0f;
		// Index of the section this one continues, or -1 when it starts a strip.
		public int lastIndex = -1;
	}

	/// <summary>
	/// Width of a mark in world units.
	/// </summary>
	public float markWidth = 0.275f;

	/// <summary>
	/// Marks are lifted this far along the normal so they sit on the ground.
	/// </summary>
	public float groundOffset = 0.02f;

	private int m_maxMarks = 256;
	private MarkSection[] m_arMarks;
	private int m_nbMarks = 0;

	/// <summary>
	/// Size of the ring. Setting it clears every mark.
	/// </summary>
	public int MaxMarks
	{
		get { return m_maxMarks; }
		set
		{
			m_maxMarks = Mathf.Max(1, value);
			Clear();
		}
	}

	void Awake()
	{
		if (m_arMarks == null)
		{
			Clear();
		}
	}

	/// <summary>
	/// Adds a section at pos, joined to the section lastIndex (-1 starts a new strip), and returns
	/// its index for the next call. Intensity is clamped to 0..1; 0 still adds a section, which
	/// shows nothing and so ends the strip. A negative intensity adds nothing and returns -1.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (intensity < 0f)
		{
			return -1;
		}

		if (m_arMarks == null)
		{
			Clear();
		}

		intensity = Mathf.Min(intensity, 1f);

		// An index that has since been overwritten no longer belongs to the same strip.
		if (lastIndex >= 0 && (lastIndex >= m_nbMarks || m_nbMarks - lastIndex > m_maxMarks))
		{
			lastIndex = -1;
		}

		int index = m_nbMarks;
		MarkSection section = m_arMarks[index % m_maxMarks];

		section.pos = pos + normal * groundOffset;
		section.normal = normal;
		section.intensity = intensity;
		section.lastIndex = lastIndex;

		if (lastIndex != -1)
		{
			MarkSection last = m_arMarks[lastIndex % m_maxMarks];
			Vector3 dir = section.pos - last.pos;
			Vector3 side = Vector3.Cross(dir, normal).normalized;

			section.tangent = dir.normalized;
			section.posl = section.pos + side * markWidth * 0.5f;
			section.posr = section.pos - side * markWidth * 0.5f;

			// The first section of a strip takes the side of the second one.
			if (last.lastIndex == -1)
			{
				last.tangent = section.tangent;
				last.posl = last.pos + side * markWidth * 0.5f;
				last.posr = last.pos - side * markWidth * 0.5f;
			}
		}
		else
		{
			section.tangent = Vector3.zero;
			section.posl = section.pos;
			section.posr = section.pos;
		}

		m_nbMarks++;

		return index;
	}

	private void Clear()
	{
		m_arMarks = new MarkSection[m_maxMarks];

		for (int i = 0; i < m_maxMarks; ++i)
		{
			m_arMarks[i] = new MarkSection();
		}

		m_nbMarks = 0;
	}
}
