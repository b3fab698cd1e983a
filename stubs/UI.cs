// Stand-in for Unity's UI, events and event system: widgets keep their state and raise their
// events; nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() => new List<UnityAction>(calls).ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) => new List<UnityAction<T0>>(calls).ForEach(call => call(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        /// <summary>
        /// Does nothing here; Unity resizes the image's rectangle to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Behaviour
    {
        bool on;
        ToggleGroup toggleGroup;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => toggleGroup;
            // A null group throws here, unlike Unity, which takes null to take the toggle out of
            // its group.
            set { toggleGroup = value; value.toggles.Add(this); }
        }

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && group != null) group.toggles.FindAll(t => t != this).ForEach(t => t.isOn = false);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        float position = 1;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

        public float verticalNormalizedPosition
        {
            get => position;
            set { position = value; onValueChanged.Invoke(new Vector2(0, value)); }
        }

        public void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Moves by a thousandth of the drag's vertical pixels, unclamped, unlike Unity, which
        /// scrolls by content and viewport size.
        /// </summary>
        public void OnDrag(PointerEventData eventData) => verticalNormalizedPosition -= eventData.delta.y / 1000;
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class ContentSizeFitter : Behaviour
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which resizes the rectangle to fit its content.
        /// </summary>
        public void SetLayoutVertical() { }
    }
}
