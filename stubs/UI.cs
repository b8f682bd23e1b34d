// Stand-in for UnityEngine.UI and UnityEngine.Events (graphics, buttons, toggles, sliders, the
// scroll view and events) and for the media components: AudioSource, AudioClip, AudioMixer,
// Animator, SpriteRenderer and Sprite. Art and sound are names only; nothing is drawn or heard.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public Image image => GetComponent<Image>();

        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        /// <summary>
        /// A change fires onValueChanged.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>
        /// Clamped to the range; a change fires onValueChanged.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (current != v)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    /// <summary>
    /// The content stretches over the view, so its sizeDelta.x is how far it scrolls.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 lastPosition;

        public float horizontalNormalizedPosition
        {
            get => content.sizeDelta.x == 0 ? 0 : -content.anchoredPosition.x / content.sizeDelta.x;
            set => content.anchoredPosition = new Vector2(-value * content.sizeDelta.x, content.anchoredPosition.y);
        }

        void LateUpdate()
        {
            if (content.anchoredPosition != lastPosition)
            {
                lastPosition = content.anchoredPosition;
                onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, 0));
            }
        }

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>
        /// Gives false for any name never set here, whereas Unity's AudioMixer returns the current
        /// value of any exposed parameter, set or not.
        /// </summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Every clip this source has started, in order: what a listener would have heard.
        /// </summary>
        [System.NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop because no clip runs out here, whereas in Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The triggers set, in order.
        /// </summary>
        [System.NonSerialized] public List<string> triggers = new List<string>();

        /// <summary>
        /// Triggers are only recorded and never consumed, whereas a Unity Animator uses them to
        /// drive its state machine and resets them once a transition uses them.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
