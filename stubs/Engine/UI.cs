// Stand-in for the engine's UI components (UnityEngine.UI): Graphic, Text, Image, InputField and
// Button with its SpriteState. Nothing is drawn; each keeps what the scripts set.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Button : MonoBehaviour
	{
		public SpriteState spriteState;
	}
}
