// Stand-in for the Unity engine's UnityEngine.UI: the Image that the game's fade uses keeps its
// colour.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
