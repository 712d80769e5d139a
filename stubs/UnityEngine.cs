// Stand-in for the Unity engine (UnityEngine): a plain replacement with only the members that the
// colouring book's scripts and the example host call. It keeps a scene of GameObjects in memory,
// runs frames on the host's request and does no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        /// <summary>
        /// This compares the components exactly; Unity's == counts vectors that differ by a tiny
        /// amount as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static implicit operator Color32(Color c) =>
            new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        static byte ToByte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);

        public static void RGBToHSV(Color c, out float h, out float s, out float v)
        {
            float max = Math.Max(c.r, Math.Max(c.g, c.b));
            float delta = max - Math.Min(c.r, Math.Min(c.g, c.b));
            v = max;
            s = max > 0 ? delta / max : 0;
            if (delta == 0) h = 0;
            else if (max == c.r) h = (c.g - c.b) / delta;
            else if (max == c.g) h = 2 + (c.b - c.r) / delta;
            else h = 4 + (c.r - c.g) / delta;
            h /= 6;
            if (h < 0) h += 1;
        }

        public static Color HSVToRGB(float h, float s, float v)
        {
            float sector = (h - (float)Math.Floor(h)) * 6;
            int i = (int)sector % 6;
            float f = sector - (int)sector;
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 16777216f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        /// <summary>A setting: the host and each test choose the folder.</summary>
        public static string persistentDataPath = Path.GetTempPath();
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>The last address that OpenURL was given.</summary>
        public static string openedURL;
        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            openedURL = url;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, not read from the device as in Unity.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 440;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>The keys that the host pressed in the current frame.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>Reads the saved file on first use in each persistentDataPath.</summary>
        static void Load()
        {
            if (loadedFrom == Application.persistentDataPath) return;
            loadedFrom = Application.persistentDataPath;
            strings.Clear();
            ints.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t', 3);
                if (parts[0] == "i") ints[parts[1]] = int.Parse(parts[2]);
                else strings[parts[1]] = parts[2];
            }
        }

        public static int GetInt(string key) { Load(); return ints.TryGetValue(key, out int v) ? v : 0; }
        public static string GetString(string key) { Load(); return strings.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { Load(); ints[key] = value; }
        public static void SetString(string key, string value) { Load(); strings[key] = value; }

        public static void Save()
        {
            Load();
            var lines = new List<string>();
            foreach (var pair in ints) lines.Add("i\t" + pair.Key + "\t" + pair.Value);
            foreach (var pair in strings) lines.Add("s\t" + pair.Key + "\t" + pair.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Clones the original's GameObject with its children and components. Fields are copied, and
        /// references to objects inside the original point at their clones.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, parent, clones);
            copy.name = source.name + "(Clone)";
            foreach (var pair in clones)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, clones);
            }
            return (T)clones[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent);
            clones[source] = copy;
            foreach (Component component in source.components)
            {
                clones[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, clones);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> clones)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // All fields, private ones too, are copied unless marked NonSerialized; Unity's
                // Instantiate copies only serialized fields, so plain private fields start again
                // from their initial values in Unity's clones.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    object value = field.GetValue(from);
                    if (value is Object reference && clones.TryGetValue(reference, out Object clone)) value = clone;
                    field.SetValue(to, value);
                }
            }
        }

        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void Destroy(Object obj)
        {
            // A component is removed at once, unlike Unity, where a destroyed component stays
            // until the end of the frame just as a GameObject does.
            if (obj is Component component) component.gameObject.components.Remove(component);
            else PlayerLoop.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public RectTransform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, whereas Unity gives a new GameObject a
            // plain Transform.
            transform = (RectTransform)AddComponent(typeof(RectTransform));
            all.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // No Awake is called here; Unity calls Awake on a behaviour added to an active object
            // at once, while this stub waits for the next RunFrame.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static GameObject Find(string name) => all.Find(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls the named method, private ones too, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour has is skipped without a word; Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) PlayerLoop.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public RectTransform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, whereas Unity's GetComponentInChildren skips
            // inactive objects unless asked to include them.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            // Local position, scale and rotation stay as they are; Unity's SetParent by default
            // keeps the world position and changes the local values to match.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = new Vector3((localEulerAngles.x + eulers.x) % 360, (localEulerAngles.y + eulers.y) % 360,
                (localEulerAngles.z + eulers.z) % 360);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The x and y of localPosition.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point (origin bottom left) less the rect's place on screen, which is its position
        /// and its parents' positions added up, divided by its scale.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 place = Vector3.zero;
            for (Transform t = rect; t != null; t = t.parent) place += t.localPosition;
            // The camera is ignored and only this rect's own scale is divided out, and the answer
            // is always true; Unity's version projects through the camera, takes rotation, pivot
            // and every parent's scale into account, and can return false.
            localPoint = new Vector2((screenPoint.x - place.x) / rect.localScale.x, (screenPoint.y - place.y) / rect.localScale.y);
            return true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool enabling = value && !isEnabled;
                isEnabled = value;
                // Only the internal OnEnabled hook runs, and only on a change from disabled to
                // enabled; scripts' OnEnable and OnDisable are never called, unlike in Unity.
                if (enabling) OnEnabled();
            }
        }

        internal virtual void OnEnabled() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        /// <summary>Runs the routine to its next yield; false when it has ended.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            // Any yield other than WaitForSeconds, such as a nested IEnumerator or a Coroutine,
            // resumes on the next frame; Unity waits for the nested routine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Texture : Object { }

    /// <summary>Pixels are kept with row 0 at the bottom, as in the engine.</summary>
    public class Texture2D : Texture
    {
        Color32[] data;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            data = new Color32[width * height];
        }

        /// <summary>Decodes a PNG or JPEG picture and takes its size.</summary>
        public bool LoadImage(byte[] bytes)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception e)
            {
                Debug.Log("LoadImage: " + e.Message);
                return false;
            }
            width = image.Width;
            height = image.Height;
            data = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var bytes = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = data[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    bytes[i] = c.r; bytes[i + 1] = c.g; bytes[i + 2] = c.b; bytes[i + 3] = c.a;
                }
            }
            var stream = new MemoryStream();
            new ImageWriter().WritePng(bytes, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public Color32[] GetPixels32() => (Color32[])data.Clone();
        public void SetPixels32(Color32[] colors) => data = (Color32[])colors.Clone();
        /// <summary>
        /// Apply does nothing, so pixel changes are seen without it; in Unity the drawn texture
        /// changes only after Apply.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite always covers the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A setting: the Resources folder beside the build, unless the host chooses another.</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Reads Resources/&lt;path&gt;.&lt;any extension&gt; as a TextAsset; null when there is none.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(path));
            // The first file with that name and any extension is read and returned as a TextAsset,
            // whatever its kind; Unity's Load returns the asset as its imported type.
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(files[0]) };
        }

        public static void UnloadUnusedAssets() { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        /// <summary>How many times Play was called.</summary>
        public int playCount;

        public void Play()
        {
            Debug.Log("Sound played");
            playCount++;
        }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class ParticleSystem : Component { }

    /// <summary>
    /// The engine's part, for the host: runs frames and hands the pause on to the scene's behaviours.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>Empties the scene and clears the engine's and the stand-ins' state.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            coroutines.Clear();
            destroyed.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.keysDown.Clear();
            Application.targetFrameRate = -1;
            Application.openedURL = null;
            Application.quitRequested = false;
            Lean.Touch.LeanTouch.Reset();
            global::UI.Dialogs.uDialog.openDialogs.Clear();
            UnityEngine.Analytics.Analytics.events.Clear();
            UnityEngine.Purchasing.UnityPurchasing.payNextPurchase = false;
            PaperPlaneTools.Alert.shown = null;
            AndroidJavaObject.storagePermissionGranted = true;
            AndroidJavaObject.pickedImagePath = null;
        }

        /// <summary>
        /// One frame: Awake and Start once, then Update, on each enabled behaviour of an active object;
        /// then the coroutines step, and the destroys are carried out.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            // Time moves by a fixed step each frame: 1/30 s, unless targetFrameRate is positive
            // (60 gives 1/60 s). Unity uses the real elapsed time instead.
            Time.time += 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                // Coroutines keep stepping while their object is inactive; Unity stops a
                // behaviour's coroutines when its GameObject is deactivated.
                if (Time.time >= c.resumeAt && !c.Step()) coroutines.Remove(c);
            }
            foreach (GameObject o in destroyed) Remove(o);
            destroyed.Clear();
        }

        /// <summary>Calls OnApplicationPause(paused) on the behaviours of active objects.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in ActiveBehaviours()) Call(b, "OnApplicationPause", paused);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject o in GameObject.all.ToArray())
            {
                if (!o.activeInHierarchy) continue;
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour b) list.Add(b);
                }
            }
            return list;
        }

        /// <summary>Calls the named method of the behaviour, if it has one, as the engine calls its messages.</summary>
        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo info = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(b, info.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception in one script is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }

        static void Remove(GameObject o)
        {
            o.transform.SetParent(null);
            GameObject.all.Remove(o);
            coroutines.RemoveAll(c => c.owner.gameObject == o);
            foreach (Transform child in o.transform) Remove(child.gameObject);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => listeners.Add(call);

        public void Invoke(T value)
        {
            foreach (Action<T> call in listeners) call(value);
        }
    }
}
