// Stand-in for the Unity engine: Mesh and MeshFilter (nothing is drawn; they keep the data set on them).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public Mesh() { name = ""; }
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_own;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_own = false; } }

		// Like Unity, the first `mesh` get gives this filter its own copy of a shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_mesh != null && !m_own)
				{
					Mesh copy = new Mesh();
					copy.name = m_mesh.name + " Instance";
					copy.vertices = (Vector3[])m_mesh.vertices.Clone();
					copy.normals = (Vector3[])m_mesh.normals.Clone();
					copy.uv = (Vector2[])m_mesh.uv.Clone();
					copy.colors = (Color[])m_mesh.colors.Clone();
					copy.triangles = (int[])m_mesh.triangles.Clone();
					m_mesh = copy;
					m_own = true;
				}
				return m_mesh;
			}
			set { m_mesh = value; m_own = true; }
		}
	}
}
