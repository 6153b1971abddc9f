// Stand-in for Unity's UI (namespace UnityEngine.UI): plain holders for what the scripts set and read.
namespace UnityEngine.UI {

	public class Image : Behaviour {
		float fill = 1f;
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);

		// Clamped to 0..1, as in Unity.
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp (value, 0f, 1f); } }
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
