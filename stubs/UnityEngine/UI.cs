// Stand-in for Unity's UI, events and event system (the engine is not here): the widgets keep their
// state; Button and Toggle take the engine's click when active and interactable.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        readonly List<(UnityAction call, UnityEventCallState state)> persistent = new List<(UnityAction, UnityEventCallState)>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        /// <summary>What a scene file would wire in the inspector.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add((call, UnityEventCallState.RuntimeOnly));
        public int GetPersistentEventCount() => persistent.Count;
        public void SetPersistentListenerState(int index, UnityEventCallState state) => persistent[index] = (persistent[index].call, state);

        public void Invoke()
        {
            foreach (var p in persistent.ToArray())
                if (p.state != UnityEventCallState.Off) p.call();
            foreach (var call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T> call) => calls.Remove(call);

        public void Invoke(T arg)
        {
            foreach (var call in calls.ToArray()) call(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// A plain field that stays null until it is set, while Unity's getter falls back to the
        /// default material; materialForRendering returns it as is, without Unity's material
        /// modifiers such as masks.
        /// </summary>
        public Material material;
        public Material materialForRendering => material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public Image image => GetComponent<Image>();
        protected bool Clickable => interactable && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn;

        /// <summary>
        /// A click only flips isOn; unlike Unity's Toggle, this one has no onValueChanged event and
        /// no group.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            // The value is stored without clamping or whole-number rounding, while Unity clamps it
            // to minValue..maxValue, which is 0 to 1 by default.
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
