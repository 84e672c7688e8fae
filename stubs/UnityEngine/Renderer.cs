// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer (nothing is drawn; they keep their
// materials and flags; `material`/`materials` give this renderer its own copies on first get, as Unity does).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Which renderer owns which material copy; kept outside the component so that a copy made by
		// Instantiate shares the materials but owns none of them, as in Unity.
		static readonly ConditionalWeakTable<Material, Renderer> s_owner = new ConditionalWeakTable<Material, Renderer>();

		Material[] m_materials = new Material[0];

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int lightmapIndex = -1;

		// Nothing is drawn, so no camera sees a renderer.
		public bool isVisible { get { return false; } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				Material[] m = m_materials.Length == 0 ? new Material[1] : (Material[])m_materials.Clone();
				m[0] = value;
				m_materials = m;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (m_materials.Length == 0) return null;
				Material own = Own(m_materials[0]);
				if (!ReferenceEquals(own, m_materials[0])) sharedMaterial = own;
				return own;
			}
			set
			{
				sharedMaterial = value;
				SetOwner(value);
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] m = new Material[m_materials.Length];
				for (int i = 0; i < m.Length; i++) m[i] = Own(m_materials[i]);
				m_materials = m;
				return (Material[])m.Clone();
			}
			set
			{
				sharedMaterials = value;
				foreach (Material m in m_materials) SetOwner(m);
			}
		}

		// This renderer's own copy of a shared material, named "<name> (Instance)".
		Material Own(Material m)
		{
			Renderer owner;
			if (m == null || (s_owner.TryGetValue(m, out owner) && ReferenceEquals(owner, this))) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			SetOwner(copy);
			return copy;
		}

		void SetOwner(Material m)
		{
			if (m == null) return;
			s_owner.Remove(m);
			s_owner.Add(m, this);
		}

		// A box at the object's position; a TextMesh on the same object gives it the size of its text.
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				Vector3 size = text != null ? text.EstimatedSize() : Vector3.zero;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}
}
