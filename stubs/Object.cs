// Stand-in for UnityEngine's object model: Object (destroyed objects compare equal to null),
// GameObject, Component, Behaviour, MonoBehaviour with coroutines, Transform, RectTransform and
// the inspector attributes. The lifecycle itself runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [SerializeField] string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, position, rotation);
        }

        /// <summary>
        /// Destroys at the end of the frame, or t seconds of scaled time later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only root objects and warns for a child; this stub sets the flag on any
            // object, child or not.
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        [SerializeField] internal List<Component> components = new List<Component>();
        [SerializeField] bool active = true;
        /// <summary>
        /// Any string is taken here, while Unity throws when a tag that isn't defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool kept;

        public Transform transform => (Transform)components[0];

        internal GameObject(bool bare)
        {
        }

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            Engine.Register(this);
            Attach(new Transform());
            foreach (Type t in types)
            {
                AddComponent(t);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Live in a loaded scene, not destroyed and active: what gets messages and is found.
        /// </summary>
        internal bool inPlay => live && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            // Clearing the flag is all a deactivation does here, while Unity also sends OnDisable
            // to the object's behaviours.
            active = value;
            if (value && live && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A RectTransform replaces the Transform, as in Unity; a component added to a live, active
        /// object wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform rect)
            {
                Transform old = transform;
                rect.Adopt(old);
                c.owner = this;
                components[0] = c;
                return c;
            }
            Attach(c);
            if (live && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// This object and its active descendants, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        /// <summary>
        /// The first live, active object with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Unity reads a slash in the name as a path through the hierarchy; this stub only
            // compares the whole name.
            foreach (GameObject go in Engine.objects)
            {
                if (go.inPlay && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            Engine.Send(this, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            // Only the flag changes here; Unity also calls OnEnable or OnDisable when the value
            // flips on an active object.
            set => isEnabled = value;
        }

        public bool isActiveAndEnabled => isEnabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; the engine resumes it after each Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool realtime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// A routine that throws ends there.
        /// </summary>
        internal void Step()
        {
            done = true;
            if (!routine.MoveNext())
            {
                return;
            }
            done = false;
            resumeFrame = Engine.frameCount + 1;
            // Less a margin for the float clock's rounding, so that 0.5 s at 60 frames a second
            // is 30 frames.
            realtime = routine.Current is WaitForSecondsRealtime;
            resumeTime = routine.Current is WaitForSeconds wait ? (realtime ? Time.unscaledTime : Time.time) + wait.seconds - 1e-4f : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A wait on the unscaled clock, which a stopped timeScale doesn't hold.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 localPos;
        [SerializeField] Quaternion localRot = Quaternion.identity;
        [SerializeField] Vector3 localScl = Vector3.one;
        [SerializeField] internal Transform parentTransform;
        [SerializeField] internal List<Transform> children = new List<Transform>();

        internal void Adopt(Transform old)
        {
            parentTransform = old.parentTransform;
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
        }

        public Transform parent => parentTransform;

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                rotation = rot;
                position = pos;
            }
        }

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        public void SetAsFirstSibling()
        {
            // A root transform has no parent here, so this throws, while Unity reorders root
            // objects too.
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }
    }

    /// <summary>
    /// The pivot sits at the lower-left corner and the anchors at one point, so offsetMin is the
    /// anchored position and offsetMax adds the size.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 size;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition;
            set
            {
                size = offsetMax - value;
                anchoredPosition = value;
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + size;
            set => size = value - anchoredPosition;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped and the AddComponent code here never reads this attribute, so
        /// required components are not added as they are in Unity.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
