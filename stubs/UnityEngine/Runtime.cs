// Stand-in for Unity's engine: time, screen, device input, stored settings, the log, the camera,
// immediate-mode GUI, textures, gizmos, the animator, audio and the UI's Text and Slider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public static class Input
    {
        // The device's accelerometer; lying flat, face up, it reads (0, 0, -1).
        public static Vector3 acceleration = new Vector3(0, 0, -1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static Vector3 insideUnitSphere
        {
            get
            {
                var v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                return v.magnitude > 1 ? v.normalized : v;
            }
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void DeleteAll() => ints.Clear();
        public static void Save() { }
    }

    // Unity's log goes to standard error, not to the screen.
    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        const float fieldOfView = 60;
        public static Camera main =>
            Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Pixels from the bottom left, and the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
            return new Vector3((p.x / (half * Screen.width / Screen.height) + 1) / 2 * Screen.width, (p.y / half + 1) / 2 * Screen.height, p.z);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        // What was drawn this frame.
        public static readonly List<(Rect, Texture)> drawn = new List<(Rect, Texture)>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image));
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public struct AnimatorStateInfo
    {
        public int tagHash;
    }

    // Plays one placeholder walk clip: its root motion moves forward at the Speed parameter.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        public Vector3 velocity => transform.forward * (parameters.TryGetValue("Speed", out var s) ? s : 0);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        public float maxValue = 1;
        public float value { get => _value; set => _value = Mathf.Clamp(value, 0, maxValue); }
    }
}
