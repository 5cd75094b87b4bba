// A plain stand-in for the Unity engine: what the scripts call, and Engine, the host's side. No drawing, no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    // Turns are in the x-y plane.
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        float length => MathF.Sqrt(x * x + y * y);

        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            return MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * 180 / MathF.PI * Math.Sign(axis.z);
        }

        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float angle = MathF.Atan2(current.y, current.x) + Math.Clamp(SignedAngle(current, target, forward) * MathF.PI / 180, -maxRadiansDelta, maxRadiansDelta);
            float length = current.length + Math.Clamp(target.length - current.length, -maxMagnitudeDelta, maxMagnitudeDelta);
            return new Vector3(length * MathF.Cos(angle), length * MathF.Sin(angle), current.z);
        }
    }

    // A turn about the z axis.
    public struct Quaternion
    {
        internal float degrees;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { degrees = angle * Math.Sign(axis.z) };
        public Vector3 eulerAngles => new Vector3(0, 0, (degrees % 360 + 360) % 360);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float a = q.degrees * MathF.PI / 180;
            return new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Random
    {
        static System.Random random = new();
        public static float value => random.NextSingle();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time { public static float time, deltaTime; }

    // Set by the host before a frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool heldBefore;
        public static bool GetMouseButton(int button) => mouseHeld;
        /// <summary>
        /// The button number is ignored here, so any button reads as the held one, unlike Unity,
        /// which tracks each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseHeld && !heldBefore;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && heldBefore;
    }

    // An 800 x 600 screen, 100 pixels a world unit, its centre at the world's origin.
    public class Camera
    {
        public static Camera main = new();
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 400) / 100, (p.y - 300) / 100, p.z);
    }

    public static class Application
    {
        public static bool quit;
        public static void Quit() => quit = true;
    }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject from = original.gameObject, copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform = (Transform)from.transform.MemberwiseClone();
            foreach (Component c in from.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return (T)copy.components[from.components.IndexOf(original)];
        }

        /// <summary>
        /// Only whole GameObjects can be destroyed here: a component fails the cast, whereas
        /// Unity's Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.timers.Add((Time.time + t, () => Engine.objects.Remove((GameObject)obj)));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform = new();
        internal List<Component> components = new();
        public GameObject(string name) { this.name = name; Engine.objects.Add(this); }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This only flips the flag, whereas Unity also sends OnDisable or OnEnable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A method that no script has is skipped silently, unlike Unity's default, which logs an
        /// error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value == null ? [] : [value]);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class Collider2D : Behaviour { public bool isTrigger; }
    public class EdgeCollider2D : Collider2D { public Vector2[] points; }
    public class CircleCollider2D : Collider2D { }
    public class Collision2D { public Collider2D collider; }
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class SpriteRenderer : Component { public Sprite sprite; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add((Time.time + time, () => { if (Engine.objects.Contains(gameObject)) Engine.Call(this, methodName); }));
        }
    }

    public class Transform : Object
    {
        public Vector3 position;
        public Quaternion rotation;
        public void Rotate(Vector3 axis, float angle) => rotation.degrees += angle * Math.Sign(axis.z);
    }

    public class Rigidbody2D : Component { public Vector2 velocity; public float angularVelocity; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float until;
        public bool isPlaying => Time.time < until;

        public void Play()
        {
            // The clip counts as playing for one second whatever it is, whereas Unity plays it for
            // the clip's own length.
            Console.WriteLine(gameObject.name + " plays " + clip.name);
            until = Time.time + 1;
        }
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    // The host's side: the scene's objects, the scene builders by name, and the frames.
    public static class Engine
    {
        public static List<GameObject> objects = new();
        public static Dictionary<string, Action> scenes = new();
        // Pending Invokes and Destroys.
        internal static List<(float at, Action action)> timers = new();
        internal static string sceneToLoad;

        public static void Load(string name)
        {
            objects.Clear();
            timers.Clear();
            scenes[name]();
        }

        // One frame in Unity's order; the host's contacts and clicks come after Start.
        public static void Step(float deltaTime, Action events = null)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            events?.Invoke();
            Scripts().ForEach(s => Call(s, "Update"));
            foreach (var due in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(due);
                due.action();
            }
            Input.heldBefore = Input.mouseHeld;
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
                sceneToLoad = null;
            }
        }

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        // By reflection, since the scripts' messages are private.
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
