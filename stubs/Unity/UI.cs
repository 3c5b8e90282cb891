// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the components hold what the scripts set,
// so the host can print the screen's texts. EventSystem answers whether a touch was on the UI from the host's input.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static readonly EventSystem instance = new EventSystem();
		public static EventSystem current { get { return instance; } }
		public bool IsPointerOverGameObject(int pointerId) { return Engine.touchOverUI; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour { }

	public class Slider : Selectable
	{
		public float minValue;
		public float maxValue = 1f;
		float v;
		public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
	}

	public abstract class BaseMeshEffect : UIBehaviour { }
	public class Shadow : BaseMeshEffect { public Color effectColor = new Color(0, 0, 0, 0.5f); }
	public class Outline : Shadow { }
}
