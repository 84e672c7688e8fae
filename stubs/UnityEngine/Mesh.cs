// Stand-in for the Unity engine: Mesh and MeshFilter (nothing is drawn; a filter keeps the mesh set on it).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Mesh() { name = ""; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
