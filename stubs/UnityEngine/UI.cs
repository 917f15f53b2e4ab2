// Stand-in for the Unity engine's UI and EventSystems: controls hold their values; the host sets
// them and sends pointer events.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
