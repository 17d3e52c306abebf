// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent (UnityEngine.Events): the widgets hold
// the values the game sets, and a ScrollRect moves its content to its normalized position.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) {
			listeners.Add (call);
		}

		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray ()) {
				call ();
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Text : Graphic {
		public string text = string.Empty;
	}

	public class Image : Graphic {
	}

	public class Button : MonoBehaviour {
		public UnityEvent onClick = new UnityEvent ();
		public bool interactable = true;
	}

	public class Slider : MonoBehaviour {
		public float value;
	}

	public class CanvasScaler : MonoBehaviour {
		public float matchWidthOrHeight;
	}

	// 0 shows the content's left or bottom edge, 1 its right or top edge.
	public class ScrollRect : MonoBehaviour {
		public RectTransform content;
		public RectTransform viewport;

		Vector2 room () {
			return content.rect.size - viewport.rect.size;
		}

		public Vector2 normalizedPosition {
			get { return new Vector2 (0.5f - content.localPosition.x / room ().x, 0.5f - content.localPosition.y / room ().y); }
			set { content.localPosition = new Vector3 ((0.5f - value.x) * room ().x, (0.5f - value.y) * room ().y, 0); }
		}
	}
}
