// The host's helpers for the shapes that the scenes and prefabs repeat. Art and sound are blank
// placeholders: a Sprite or an AudioClip with a name.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) => Place(new GameObject(name), parent, x, y);

    /// <summary>
    /// The RectTransform is added at creation, so the UI components that Label, Picture and Slide
    /// add have a rect to lay out on.
    /// </summary>
    public static GameObject Rect(string name, Transform parent, float x = 0, float y = 0) => Place(new GameObject(name, typeof(RectTransform)), parent, x, y);

    /// <summary>
    /// Parents first with worldPositionStays false, then sets localPosition, so x and y are offsets
    /// from the parent's origin; with a null parent they are scene-root coordinates.
    /// </summary>
    static GameObject Place(GameObject go, Transform parent, float x, float y)
    {
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static Transform Canvas() => Rect("Canvas", null).transform;

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Rect(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent, string sprite = null)
    {
        Image image = Rect(name, parent).AddComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    /// <summary>
    /// A button with its image; each press plays the click sound, then the listeners in order.
    /// </summary>
    public static Button Press(string name, Transform parent, params UnityAction[] listeners)
    {
        // The button's own name doubles as its sprite name, so a button named Play shows a
        // placeholder sprite named Play.
        Button button = Picture(name, parent, name).gameObject.AddComponent<Button>();
        // Added before the given listeners, so the click sound plays first;
        // AudioController.instance is read at press time, not when the button is built.
        button.onClick.AddListener(() => AudioController.instance.SFXButtonClick());
        foreach (UnityAction listener in listeners)
        {
            button.onClick.AddListener(listener);
        }
        return button;
    }

    public static Slider Slide(string name, Transform parent, UnityAction change)
    {
        Slider slider = Rect(name, parent).AddComponent<Slider>();
        slider.minValue = -80;
        slider.maxValue = 0;
        // The slider's value is dropped, so the callback has to read the slider itself to learn
        // the new value, which stays between -80 and 0.
        slider.onValueChanged.AddListener(v => change());
        return slider;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static GameObject Hide(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    public static void Inspect(object target, string field, object value)
    {
        // GetType gives the runtime type, and GetField with these flags finds instance fields on
        // that type, not private ones declared on a base class; a name that is not found gives
        // null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static Sprite Art(string name) => new Sprite { name = name };

    public static AudioClip Sound(string name) => new AudioClip { name = name };
}
