/*
 * An EventTrigger component that passes EventSystem pointer and selection callbacks to public
 * delegate fields, which callers set after getting the component through GetEventListen. Each
 * override calls its delegate only when it is non-null. Press, release and exit also drive a touch
 * state. onTouch fires with true on press and with false on release or exit. While the press
 * lasts, Update repeats the true call about every 0.05 seconds with the stored event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace FrameWork
{
    [Hotfix(HotfixFlag.Stateless)]
    public class EventListen : EventTrigger
    {
        public ActionDelegate onClick;
        public ActionDelegate onDown;
        public ActionDelegate onEnter;
        public ActionDelegate onExit;
        public ActionDelegate onUp;
        public ActionDelegate onSelect;
        public ActionDelegate onUpdateSelect;
        public ActionDelegate onDrag;
        public TouchDelegate onTouch;
        /// <summary>
        /// isTouch is set by OnPointerDown and cleared by OnPointerUp or OnPointerExit.
        /// pointerEventData holds the event from the last press or release.
        /// </summary>
        private bool isTouch;
        private PointerEventData pointerEventData;
        private float tickCount = 0;
        private const float UpdateTick = 0.05f;

        /// <summary>
        /// eventData defaults to null. OnSelect and OnUpdateSelected always pass only the
        /// GameObject.
        /// </summary>
        public delegate void ActionDelegate(GameObject gameObject, PointerEventData baseEventData = null);

        public delegate void TouchDelegate(GameObject gameObject, bool isTouch, PointerEventData baseEventData = null);

        /// <summary>
        /// Reuses an existing component, so repeated calls on one GameObject share the same
        /// delegate fields.
        /// </summary>
        public static EventListen GetEventListen(GameObject gameObject)
        {
            EventListen listen = gameObject.GetComponent<EventListen>();
            if (listen == null)
            {
                listen = gameObject.AddComponent<EventListen>();
            }

            return listen;
        }

        void Update()
        {
            // While pressed, onTouch repeats with the last stored event data each time tickCount
            // exceeds UpdateTick (0.05 s).
            if (isTouch && onTouch != null)
            {
                if (tickCount > UpdateTick)
                {
                    onTouch(gameObject, isTouch, pointerEventData);
                    tickCount = 0;
                }
            }

            // tickCount grows every frame, including frames with no touch, and is not reset on
            // press. After an idle second, tickCount is about 1.0, so the first Update after a
            // press fires onTouch at once, right after the call made in OnPointerDown.
            tickCount += Time.deltaTime;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                // The reported object is the raycast hit, which can be a child rather than this
                // component's own GameObject.
                GameObject curGo = eventData.pointerCurrentRaycast.gameObject;
                // If the hit is a Text whose parent has a Button, the Button's GameObject is
                // reported. Clicking a button's label therefore reports the button.
                if (curGo.GetComponent<Text>() != null)
                {
                    Button btn = curGo.transform.parent.GetComponent<Button>();
                    if (btn != null)
                    {
                        onClick(btn.gameObject, eventData);
                        return;
                    }
                }

                // Any other hit is reported as is.
                onClick(eventData.pointerCurrentRaycast.gameObject, eventData);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
            {
                onDown(gameObject, eventData);
            }

            // The touch state is set after onDown, and the event is stored so Update's repeats can
            // reuse it.
            isTouch = true;
            pointerEventData = eventData;
            if (onTouch != null)
            {
                onTouch(gameObject, isTouch, eventData);
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
            {
                onEnter(gameObject, eventData);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
            {
                onExit(gameObject, eventData);
            }

            // Exit clears the touch even while the pointer is still held, which stops the repeats.
            isTouch = false;
            if (onTouch != null)
            {
                onTouch(gameObject, isTouch, eventData);
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
            {
                onUp(gameObject, eventData);
            }

            // The release event replaces the stored press data before onTouch reports false.
            pointerEventData = eventData;
            isTouch = false;
            if (onTouch != null)
            {
                onTouch(gameObject, isTouch, eventData);
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            if (onSelect != null)
            {
                onSelect(gameObject);
            }
        }

        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (onUpdateSelect != null)
            {
                onUpdateSelect(gameObject);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
            {
                onDrag(gameObject, eventData);
            }
        }
    }
}
