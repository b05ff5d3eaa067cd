// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which is not on these machines: only
// the members that the game's scripts call. Messages go by name, one frame loop runs on scaled time and
// physics is plain. Engine is the host program's handle on it; nothing in src/ uses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static Action<int> build;
        public static bool quit;
        public static KeyCode key;
        public static float horizontal, vertical;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name);
        }

        // Destroys the scene's objects, has the host build scene n and runs its first frame.
        public static void Load(int level)
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            Application.loadedLevel = level;
            build(level);
            Frame();
        }

        // Runs the frames of that many unscaled seconds.
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0 && !quit; i--) Frame();
        }

        static void Frame()
        {
            frame++;
            // A Start that activates objects starts theirs in the same frame.
            for (MonoBehaviour[] fresh; (fresh = Live<MonoBehaviour>().Where(b => !b.started && Runs(b)).ToArray()).Length > 0; )
                foreach (MonoBehaviour b in fresh) { b.started = true; Send(b, "Start"); }
            Time.deltaTime = frameTime * Time.timeScale;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && Runs(b)) { Send(b, "FixedUpdate"); Send(b, "Update"); }
            foreach (Rigidbody r in Live<Rigidbody>()) r.transform.position += r.velocity * Time.deltaTime;
            foreach (Routine r in routines.ToArray())
                if (!r.dead && r.born != frame && r.owner.gameObject.activeInHierarchy && (r.wait -= Time.deltaTime) <= 1e-4f) r.Step();
            routines.RemoveAll(r => r.dead);
        }

        static bool Runs(Behaviour b)
        {
            return b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
        }

        internal static T[] Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body, bool invoke)
        {
            Routine r = new Routine { owner = owner, body = body, invoke = invoke, born = frame };
            routines.Add(r);
            r.Step();
        }

        // Calls a component's method by name, private ones too; false when it has none.
        public static bool Send(Component c, string name, object value = null)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
                methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (Exception e) { Debug.Log(e.InnerException ?? e); }
            return true;
        }

        // Sends a message to every component of an active object; false when none takes it.
        public static bool Message(GameObject o, string name, object value = null)
        {
            bool taken = false;
            if (o.activeInHierarchy)
                foreach (Component c in o.components.ToArray()) taken |= Send(c, name, value);
            return taken;
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public bool invoke, dead;
        public float wait;
        public int born;

        public void Step()
        {
            try { dead = !body.MoveNext(); }
            catch (Exception e) { Debug.Log(e); dead = true; }
            wait = body.Current is WaitForSeconds w ? w.seconds : 0;
        }
    }

    public class Object
    {
        public string name;

        public static void Destroy(Object o)
        {
            // Destroy acts at once and only on GameObjects: destroying a component does nothing
            // here, unlike Unity, which removes it at the end of the frame.
            if (o is GameObject g)
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
                Engine.routines.RemoveAll(r => r.owner.gameObject == g);
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components of active objects are searched, so asking for GameObject finds
            // nothing here, unlike Unity, which returns the active GameObjects.
            Object[] found = Engine.Live<Object>().Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws on a tag not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only activation sends a message, and only OnEnable; deactivating sends no OnDisable
            // here, unlike Unity.
            if (was || !activeInHierarchy) return;
            foreach (GameObject o in Engine.objects.ToArray())
                if (o.activeInHierarchy && o.Below(this))
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                        if (b.enabled) Engine.Send(b, "OnEnable");
        }

        bool Below(GameObject o)
        {
            return this == o || transform.parent != null && transform.parent.gameObject.Below(o);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            // Awake is sent even when the object is inactive, unlike Unity, which waits until the
            // object is first activated.
            Engine.Send(c, "Awake");
            if (activeInHierarchy) Engine.Send(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, unlike Unity, which refuses with an error.
            Engine.Start(this, routine, false);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Start(this, Repeat(methodName, time, repeatRate), true);
        }

        public void CancelInvoke()
        {
            foreach (Routine r in Engine.routines)
                if (r.owner == this && r.invoke) r.dead = true;
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain world value: moving a parent does not move its children here, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        /// <summary>
        /// Local rotation is the same value as world rotation here, ignoring the parent, unlike
        /// Unity.
        /// </summary>
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            if (d.magnitude > 0) rotation = Quaternion.LookRotation(d);
        }
    }

    public class Collider : Component { }

    public class CharacterController : Collider
    {
        public bool isGrounded;

        // The ground lies at y = 0.
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log(enabled && gameObject.activeInHierarchy ? "PlayOneShot " + clip : "Can not play a disabled audio source");
        }
    }

    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        // Degrees, applied about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);
        }

        static Quaternion About(float x, float y, float z, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return Euler((float)(-Math.Asin(forward.y / forward.magnitude) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate, loadedLevel;

        public static void LoadLevel(int index) { Engine.Load(index); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Quit"); Engine.quit = true; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && key == Engine.key; }

        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? Engine.horizontal : axisName == "Vertical" ? Engine.vertical : 0;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HeaderAttribute : Attribute
    {
        public int order;
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
