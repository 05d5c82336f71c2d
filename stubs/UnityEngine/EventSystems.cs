// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, the event data and EventTrigger.
// The start's pointer input (UnityStandIn.Engine.Click, Press, Release, Drag) reaches an object's
// handlers as Unity's event system sends them: to the first object, itself or a parent, that handles it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>Receives every pointer and selection event of its object; subclasses override what they need.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerEnterHandler, IPointerExitHandler, IDragHandler, ISelectHandler, IUpdateSelectedHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }
}

namespace UnityStandIn
{
    public static partial class Engine
    {
        static Vector2 pointer;

        /// <summary>The start's click: pointer down, up and click on the object, as a tap on it.</summary>
        public static void Click(GameObject target)
        {
            Press(target);
            Release(target, true);
        }

        public static void Press(GameObject target)
        {
            pointer = Vector2.zero;
            var data = Data(target);
            // Unity sends pointer enter, and exit on leaving, to every object from the hovered one
            // up through its parents, not only to the first one that handles it as Send does. In
            // this stub both are sent only as part of a press and a release.
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        }

        /// <summary>Moves the pressed pointer by (dx, dy) screen pixels over the object.</summary>
        public static void Drag(GameObject target, float dx, float dy)
        {
            var data = Data(target);
            data.delta = new Vector2(dx, dy);
            pointer += data.delta;
            data.position = pointer;
            // Unity sends OnDrag only after OnBeginDrag, once the pointer has moved past the event
            // system's drag threshold. Here each call sends it at once, and no begin-drag or
            // end-drag event is ever sent.
            Send<IDragHandler>(target, h => h.OnDrag(data));
        }

        public static void Release(GameObject target, bool click)
        {
            var data = Data(target);
            data.position = pointer;
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            if (click) Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        }

        static PointerEventData Data(GameObject target) =>
            new PointerEventData { position = pointer, pressPosition = Vector2.zero, pointerEnter = target,
                pointerCurrentRaycast = new RaycastResult { gameObject = target } };

        static void Send<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        handled = true;
                        Guard(() => call(h));
                    }
                }
                if (handled) return;
            }
        }
    }
}
