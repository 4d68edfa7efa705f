// Stand-in for the Unity engine: UnityEvents, UI components (they keep what was set) and the drag event interfaces.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();
        /// <summary>A copy with the same listeners, for Instantiate.</summary>
        internal UnityEventBase CloneEvent()
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.m_Calls = new List<Delegate>(m_Calls);
            return e;
        }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in m_Calls.ToArray()) a(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped and only delta is kept, unlike Unity's
        /// PointerEventData with its position, button and more.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 delta { get; set; }
    }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    /// <summary>
    /// Empty here, whereas Unity's Button carries an onClick event and click handling.
    /// </summary>
    public class Button : MonoBehaviour
    {
    }
    public class Toggle : MonoBehaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_IsOn = true;
        /// <summary>A change calls onValueChanged, as in Unity.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }
    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
