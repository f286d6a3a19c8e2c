// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the event system
// (UnityEngine.EventSystems): the members src/ and the host call. Nothing is drawn; a click is the
// host's command.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>Host interface: a listener bound in the scene file, which RemoveAllListeners leaves.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>Removes the listeners added from script only.</summary>
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in persistent.Concat(listeners).ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material ownMaterial;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Without a set material each graphic gets its own new Material named after its object
        /// here, where Unity returns the shared default material.
        /// </summary>
        public Material material { get => ownMaterial ??= new Material(name); set => ownMaterial = value; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>onClick runs only when the button is enabled, interactable and active.</summary>
        void Press()
        {
            if (IsInteractable()) onClick.Invoke();
        }

        /// <summary>
        /// Any click presses here, whatever its button; Unity ignores clicks that are not with the
        /// left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => Press();

        public void OnSubmit(BaseEventData eventData) => Press();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        public float minValue = 0;
        public float maxValue = 1;
        [SerializeField] float m_Value;

        /// <summary>Stays within its range.</summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData { }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
        public RaycastResult pointerCurrentRaycast;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler => (handler, data) => handler.OnPointerClick((PointerEventData)data);
    }

    public class EventSystem
    {
        /// <summary>
        /// Always one instance here; in Unity current is the enabled EventSystem component and can
        /// be null.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Active raycast targets whose rectangle holds the pointer, topmost (last drawn) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            Vector3[] corners = new Vector3[4];
            // Every active Graphic is hit by its world rectangle alone; Unity asks its raycasters
            // and skips graphics whose raycastTarget is off.
            foreach (GameObject go in Engine.SceneObjects().Reverse())
            {
                UI.Graphic g = go.GetComponent<UI.Graphic>();
                if (g == null || !go.activeInHierarchy || !(go.transform is RectTransform rect)) continue;
                rect.GetWorldCorners(corners);
                Vector2 p = eventData.position;
                if (p.x >= corners[0].x && p.x <= corners[2].x && p.y >= corners[0].y && p.y <= corners[2].y)
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
        }
    }
}
