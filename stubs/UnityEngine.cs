// Stand-in for the Unity engine, which cannot run here: only the members that src/Game.cs and
// example/Play.cs call. The scene is a plain list of live objects; example/Play.cs does the
// engine's part (building the scene, calling Start and Update, drawing).
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, R, Escape }

    public static class Input {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        // The start names the keys held in the frame about to run; a key is down in the first frame it is held.
        public static void SetKeys(params KeyCode[] keys) { heldBefore = held; held = new HashSet<KeyCode>(keys); }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Debug {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application {
        public static bool quitRequested;
        /// <summary>
        /// Only sets the flag that Play.Run checks, where Unity would close a built player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class Object {
        public static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>
        /// Only components other than Transform are copied, each shallowly, and the rotation is
        /// ignored, unlike Unity, which copies the whole object with its children and applies the
        /// rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject();
            copy.transform.position = position;
            foreach (var component in original.components)
                if (!(component is Transform)) copy.Add((Component)component.MemberwiseClone());
            return copy;
        }

        /// <summary>
        /// Removal is immediate here, unlike Unity, which destroys at the end of the frame; a
        /// component passed here is not removed, while Unity would remove it.
        /// </summary>
        public static void Destroy(Object obj) => scene.Remove(obj as GameObject);

        public static T FindObjectOfType<T>() where T : Component {
            foreach (var gameObject in scene) {
                var component = gameObject.GetComponent<T>();
                if (component != null) return component;
            }
            return null;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject() { transform = AddComponent<Transform>(); scene.Add(this); }

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach (var component in components) if (component is T found) return found;
            return null;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component { public Vector3 position; }
    public class MonoBehaviour : Component { }
    public class Camera : Component { public float orthographicSize; }
    public class SpriteRenderer : Component { public Color color; }

    // A device: the sound is told on the console.
    public class AudioSource : Component {
        public void Play() => System.Console.WriteLine("(the coin sound plays)");
    }
}

namespace UnityEngine.UI {
    public class Text : Component { public string text; }
}
