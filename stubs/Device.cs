// Stand-in for the game engine's device, settings and look-only parts: no rendering, no physics.
// Look-only parts keep their values and nothing more. Input.Feed is the host's way to touch the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one over targetFrameRate, 1/60 s by default, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / Application.targetFrameRate;
    }

    public static class Application
    {
        public static int targetFrameRate = 60;

        public static void Quit() => PlayerPrefs.Save();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed, assignable 1080, unlike Unity's read-only width of the actual screen.
        /// </summary>
        public static int width = 1080;
    }

    public static class Input
    {
        static bool down, up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>A press or a release at a screen position, seen during the next frame.</summary>
        public static void Feed(Vector3 position, bool press)
        {
            mousePosition = position;
            down = press;
            up = !press;
        }

        internal static void EndFrame() => down = up = false;
    }

    /// <summary>Kept in memory, loaded from a file beside the program on first use, written by Save and at quit.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public enum RigidbodyConstraints { None }

    public class Material
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Vector4 GetVector(string name) => vectors.GetValueOrDefault(name);
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
        public static Color fogColor;
    }

    public class MeshRenderer : Component { public Material[] materials = new Material[0]; }
    public class Light : Behaviour { public Color color = Color.white; }
    public class Animator : Behaviour { }
    public class Collider : Component { }
    public class RectTransform : Transform { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active camera counts here, unlike Unity, where main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
