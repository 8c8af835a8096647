// Stand-in for the rest of the Unity engine that the scripts use (not Unity itself): input, time,
// cursor, a virtual screen, the application, resources read from JSON, sound, animation, editor
// attributes. There is no renderer, sound device or browser here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Input
    {
        static HashSet<string> pressed = new(), now = new();
        static readonly Dictionary<string, float> axes = new();
        public static Vector3 mousePosition { get; set; }

        // The stand-in's own: the button, key (KeyCode name) or mouse button ("Mouse0") goes down and up in the next frame.
        public static void Press(string name) => pressed.Add(name);
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetButtonDown(string buttonName) => now.Contains(buttonName);
        /// <summary>
        /// This is true in the same frame as GetButtonDown after a Press, while Unity's GetButtonUp
        /// is true only in the frame the button is released.
        /// </summary>
        public static bool GetButtonUp(string buttonName) => now.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => now.Contains("Mouse" + button);
        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws an ArgumentException for an
        /// axis it does not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        internal static void BeginFrame() => (now, pressed) = (pressed, now);
        internal static void EndFrame() => now.Clear();

        internal static void Reset()
        {
            pressed.Clear();
            now.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    // A virtual display: two sizes, one of them at two refresh rates.
    public static class Screen
    {
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
        };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The change applies at once, while Unity applies a resolution change at the end of the
        /// frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) => (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// This only raises quitting; unlike Unity's Quit in a player build, nothing here ends the
        /// process.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the running program into a new T.
        public static T Load<T>(string path) where T : Object
        {
            var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
            // A missing file throws here, where Unity's Resources.Load returns null.
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")), options);
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying is never cleared, since nothing plays; in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    // Editor drawing: nothing to draw on here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        public List<OptionData> options { get; set; } = new();
        public int value { get; set; }
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => options.ForEach(o => this.options.Add(new OptionData { text = o }));
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true is returned, while Unity returns false for a name that
            // is not an exposed parameter of the mixer.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.AI
{
    // There is no nav mesh: the agent walks straight toward its destination at its height.
    public class NavMeshAgent : Behaviour
    {
        Vector3 goal;
        bool hasPath;
        public float speed { get; set; } = 3.5f;
        public Vector3 destination { get => hasPath ? goal : transform.position; set => (goal, hasPath) = (value, true); }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            if (!hasPath) return;
            var p = transform.position;
            var way = new Vector3(goal.x - p.x, 0, goal.z - p.z);
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? new Vector3(goal.x, p.y, goal.z) : p + way.normalized * step;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    // LoadScene takes effect at the end of the frame; the host builds the scene on sceneLoaded.
    public static class SceneManager
    {
        internal static Scene active;
        internal static string next;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => next = sceneName;
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// The index is ignored.
        /// </summary>
        public static Scene GetSceneAt(int index) => active;

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
