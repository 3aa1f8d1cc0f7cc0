// Stand-in for the Unity engine: the UI classes, their events and pointer data.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Unity also ignores clicks that are not the left button or come while the button is
        /// inactive; this stub checks only interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float current;

        public float value
        {
            get { return current; }
            // Unlike Unity, this stub does not clamp the value to a range or round it.
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        public int value;
        public List<string> options = new List<string>();

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> added)
        {
            options.AddRange(added);
        }

        public void Hide()
        {
        }
    }

    public class Text : UIBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : UIBehaviour
    {
    }
}
