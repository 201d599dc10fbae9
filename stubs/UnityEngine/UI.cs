// Stand-in for the game engine's UI components (UnityEngine.UI): they keep what the scripts set;
// Host.Look prints them.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;

		public Image image { get { return GetComponent<Image>(); } }
	}
}
