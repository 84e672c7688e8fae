// Stand-in for the Unity engine: LensFlare (nothing is drawn; it keeps its settings).
namespace UnityEngine
{
	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = Color.white;
	}
}
