// Stand-in for the rest of the Unity engine that the scripts call (UnityEngine): time, quality settings, the
// log, input, resources, gizmos, the camera, renderers, audio and the inspector's attributes; and StandIn,
// which is not Unity's: the host's frame loop, the editor's gizmo pass and an empty scene for the next test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class QualitySettings
    {
        internal const int DefaultLevel = 2;
        static int level = DefaultLevel;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { B, H, M, N }

    public static class Input
    {
        // Not Unity's: the keys that the host holds down.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    // Reads the assets that the build copies from src/Resources/ beside the program: an audio file gives an
    // AudioClip, a mesh file a Mesh, named by the path that loaded it.
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            Object asset = Path.GetExtension(file) switch
            {
                ".wav" => new AudioClip(),
                ".obj" => new Mesh(),
                _ => null
            };
            if (asset == null || !type.IsInstanceOfType(asset))
            {
                return null;
            }
            asset.name = path;
            return asset;
        }
    }

    // A renderer stand-in: it keeps what was drawn, with its colour.
    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(string shape, Vector3 from, Vector3 to, Color color)> drawn = new List<(string, Vector3, Vector3, Color)>();

        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(("line", from, to, color));
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(("sphere", center, center + Vector3.up * radius, color));
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation) => drawn.Add((mesh?.name, position, position + rotation * Vector3.forward, color));
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class SkinnedMeshRenderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
    }

    // It plays nothing and keeps the last clip that it was given.
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip lastClip { get; private set; }
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastClip = clip;
            isPlaying = clip != null;
        }

        public void Stop() => isPlaying = false;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class StandIn
    {
        // One frame of that length, in Unity's order.
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            Run(null);
            Run("FixedUpdate");
            Physics.Step(seconds);
            Run("Update");
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Tick();
            }
            Run("LateUpdate");
        }

        public static void DrawGizmos()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.gameObject.activeInHierarchy))
            {
                Object.Send(behaviour, "OnDrawGizmos");
            }
        }

        public static void Clear()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Object.Send(behaviour, "OnDestroy");
            }
            GameObject.all.Clear();
            Physics.Clear();
            Gizmos.drawn.Clear();
            Input.held.Clear();
            QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
            Time.time = 0;
            Time.frameCount = 0;
        }

        static MonoBehaviour[] Behaviours() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

        // Start once before a behaviour's first update.
        static void Run(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Object.Send(behaviour, "Start");
                }
                if (message != null && behaviour.isActiveAndEnabled)
                {
                    Object.Send(behaviour, message);
                }
            }
        }
    }
}
