// Stand-in for UnityEngine's static services: Time, Input and Touch, Screen, Application, Debug,
// PlayerPrefs (kept in a JSON file), Resources (the host's table), SceneManager, Camera with
// RectTransformUtility, and the EventSystems types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;
        internal static float unscaledTime;

        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime => 0.02f;

        /// <summary>
        /// Scaled frame time; the fixed step inside FixedUpdate.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
        internal bool overUI;
    }

    public static class Input
    {
        public static int touchCount => Engine.touches.Count;

        public static Touch GetTouch(int index) => Engine.touches[index];
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// A landscape phone screen of fixed size.
    /// </summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// LinuxPlayer here; settable so that a test can play another platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string identifier { get; } = "com.example.ballgame";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Values live in memory and Save writes them to FilePath, where a later launch reads them.
    /// </summary>
    public static class PlayerPrefs
    {
        static string filePath = "PlayerPrefs.json";
        static Dictionary<string, object> values;

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, object> Values => values ??= Load();

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (!File.Exists(filePath))
            {
                return loaded;
            }
            foreach (KeyValuePair<string, string[]> entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(filePath)))
            {
                string v = entry.Value[1];
                loaded[entry.Key] = entry.Value[0] switch
                {
                    "int" => int.Parse(v, CultureInfo.InvariantCulture),
                    "float" => float.Parse(v, CultureInfo.InvariantCulture),
                    _ => v
                };
            }
            return loaded;
        }

        public static void Save()
        {
            Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> entry in Values)
            {
                string type = entry.Value is int ? "int" : entry.Value is float ? "float" : "string";
                saved[entry.Key] = new[] { type, Convert.ToString(entry.Value, CultureInfo.InvariantCulture) };
            }
            File.WriteAllText(filePath, JsonSerializer.Serialize(saved));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll() => Values.Clear();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.ResourceTable.TryGetValue(path, out Object o) ? o : null;

        /// <summary>
        /// A component type gives that component of the prefab's root.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            return o as T ?? (o as GameObject)?.GetComponent<T>();
        }
    }

    /// <summary>
    /// Orthographic: the screen's centre is the camera's position and half its height is
    /// orthographicSize world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (go.inPlay && go.CompareTag("MainCamera") && cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / 2f / orthographicSize;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * PixelsPerUnit, Screen.height / 2f + (p.y - c.y) * PixelsPerUnit, p.z - c.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame: objects not kept are destroyed and the builder makes the
        /// new scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// Whether the host put this finger on a UI element.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Engine.touches.Exists(t => t.fingerId == pointerId && t.overUI);
        }
    }

    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
