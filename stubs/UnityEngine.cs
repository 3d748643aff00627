// Stand-in for the Unity engine: only the members the menu scripts call, and a player loop
// (Engine) that runs their frames. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            // A component passed in also throws here, while Unity clones its GameObject and
            // returns the copied component.
            GameObject go = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = go.CopyTree(null, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            copy.Activate();
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields are copied, so private fields marked for serialization
                    // keep their defaults, unlike in Unity.
                    if (field.IsPublic)
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                    }
                }
            }
            if (copy is Behaviour behaviour)
            {
                behaviour.enabledSelf = ((Behaviour)source).enabledSelf;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(Remap(result.GetValue(i), map), i);
                }
                return result;
            }
            return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
            else if (wasActive && !activeInHierarchy)
            {
                Deactivate();
            }
        }

        public void SetActiveRecursively(bool value)
        {
            SetActive(value);
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.SetActiveRecursively(value);
            }
        }

        /// <summary>Awake and OnEnable for the behaviours that have just become active.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Engine.Call(b, "Awake");
                }
                if (b.enabledSelf)
                {
                    Engine.Call(b, "OnEnable");
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (Behaviour b in components.OfType<Behaviour>())
            {
                Engine.coroutines.RemoveAll(c => c.owner == b);
                if (b.enabledSelf && b.awoken)
                {
                    Engine.Call(b, "OnDisable");
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        internal GameObject CopyTree(Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            copy.transform.SetParent(parent);
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copy.transform, map);
            }
            return copy;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.awoken = true;
                Engine.Call(b, "Awake");
                Engine.Call(b, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                // DeclaredOnly limits the search to the component's own class, so a handler
                // inherited from a base class is not reached, unlike Unity.
                MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    received = true;
                    Engine.Invoke(c, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public static GameObject Find(string name)
        {
            // Exact name only: a path such as "Parent/Child", which Unity's Find accepts, finds
            // nothing here.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no active object carries gives null; Unity throws instead when the tag
            // was never defined.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            // The name is copied once, on attach, while Unity reads the GameObject's name each
            // time, so a clone's components lack the "(Clone)" that Instantiate adds afterwards.
            internal set { owner = value; name = value.name; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public bool CompareTag(string value)
        {
            return owner.tag == value;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value)
                {
                    return;
                }
                enabledSelf = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses, with an error, to start a coroutine on an inactive GameObject; this
            // starts it and runs it to its first yield.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            // Sent to every component of the GameObject, whereas Unity invokes the method on this
            // script only.
            StartCoroutine(Invoking(methodName, time));
        }

        IEnumerator Invoking(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object waiting;
        float waitUntil;
        int frame = -1;

        /// <summary>Runs the coroutine up to its next yield, unless what it waits for is not done.</summary>
        internal void Step()
        {
            // A yielded Coroutine, like any value other than an AsyncOperation or WaitForSeconds,
            // waits one frame only; Unity waits for that coroutine to finish.
            if (frame == Engine.frameCount || waiting is AsyncOperation op && !op.isDone || waiting is WaitForSeconds && Time.time < waitUntil)
            {
                return;
            }
            frame = Engine.frameCount;
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            waiting = routine.Current;
            if (waiting is WaitForSeconds wait)
            {
                waitUntil = Time.time + wait.seconds;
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

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Not combined with the parent's rotation, whereas Unity's rotation is the world rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Setting it keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position is kept; Unity also keeps world rotation and scale.
                Vector3 worldPosition = position;
                bool wasActive = gameObject.activeInHierarchy;
                SetParent(value);
                position = worldPosition;
                if (!wasActive && gameObject.activeInHierarchy)
                {
                    gameObject.Activate();
                }
                else if (wasActive && !gameObject.activeInHierarchy)
                {
                    gameObject.Deactivate();
                }
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity: a parent at (1,0,0) with scale
            // 2 and a child at local (1,0,0) give (2,0,0) here and (3,0,0) in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Direct children only, inactive ones too.</summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            // The angles are added as numbers instead of composing rotations as Unity does, so
            // turns about several axes can end elsewhere.
            rotation = Quaternion.Euler(rotation.eulerAngles + eulerAngles);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            // relativeTo is ignored, so Space.World gives the same result as a local turn.
            Rotate(axis * angle);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }
    }

    /// <summary>A rotation kept as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Euler(new Vector3(x, y, z));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            // Angles are blended as plain numbers, not along the shortest arc as in Unity: halfway
            // from 350 to 10 degrees gives 180 here and 0 in Unity.
            return Euler(Vector3.Lerp(a.eulerAngles, b.eulerAngles, t));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World }
    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum KeyCode { Escape }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>Set by Quit(); the example stops when it is set.</summary>
        public static bool quitting;

        /// <summary>Done on the next frame: every root object not kept by DontDestroyOnLoad goes. The level scenes hold nothing.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Debug.Log("load level " + levelName);
            AsyncOperation op = new AsyncOperation();
            Engine.pendingLoads.Add(op);
            return op;
        }

        public static void Quit()
        {
            Debug.Log("quit");
            quitting = true;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself never comes out; Unity's float Range can
            // return max.
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            float r = t % (2 * length);
            // C#'s % keeps the sign of t, so t = -1 with length 2 gives -1 here and 1 in Unity.
            return r <= length ? r : 2 * length - r;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("vibrate");
        }
    }

    public static class Debug
    {
        /// <summary>Every line logged, newest last; the example and tests read it.</summary>
        public static readonly List<string> lines = new List<string>();

        public static void Log(object message)
        {
            // A null message throws NullReferenceException here; Unity logs "Null".
            lines.Add(message.ToString());
        }

        public static void LogError(object message)
        {
            Log("error: " + message);
        }
    }

    /// <summary>A clip plays for one second of game time, then stops.</summary>
    public class Animation : Behaviour
    {
        string clip;
        float endTime;

        /// <summary>
        /// Returns nothing, while Unity's Play returns whether the clip could start.
        /// </summary>
        public void Play(string animation)
        {
            clip = animation;
            endTime = Time.time + 1f;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            // fadeLength is ignored; the clip switches at once.
            Play(animation);
        }

        public bool IsPlaying(string animation)
        {
            return clip == animation && Time.time < endTime;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, clip or not; Unity turns it false when the clip
            // ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing; Unity advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }

    public class Texture : Object
    {
    }

    /// <summary>Nothing is drawn here, so a shader value goes nowhere.</summary>
    public class Material : Object
    {
        public Texture mainTexture;

        public void SetFloat(string propertyName, float value)
        {
        }
    }

    /// <summary>Saved values, kept in a text file of key=value lines so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (System.IO.File.Exists(path))
                    {
                        foreach (string line in System.IO.File.ReadAllLines(path))
                        {
                            int i = line.IndexOf('=');
                            values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>Reads the file again at the next access (a restart of the program).</summary>
        public static void Reload()
        {
            values = null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }

        public static void Save()
        {
            // Only this writes the file; Unity also saves PlayerPrefs when the application quits.
            System.IO.File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>The player loop: what the engine does each frame.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every live GameObject, oldest first.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Step()
        {
            frameCount++;
            // Real time grows by exactly one frame per Step, not by the clock.
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            List<AsyncOperation> loads = pendingLoads.ToList();
            pendingLoads.Clear();
            if (loads.Count > 0)
            {
                foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
                {
                    Object.Destroy(root);
                }
                DestroyPending();
                loads.ForEach(op => op.isDone = true);
            }

            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c))
                {
                    c.Step();
                }
            }
            Input.keysUp.Clear();
            DestroyPending();
        }

        /// <summary>Runs frames for that many seconds of frame time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime)
            {
                Step();
            }
        }

        /// <summary>Releases a key: GetKeyUp answers true during the next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        /// <summary>Destroys everything and resets time (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            Input.keysUp.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Application.quitting = false;
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                GameObject go = obj as GameObject;
                // Anything but a GameObject is dropped, so destroying one component leaves it
                // attached, while Unity removes it.
                if (go == null)
                {
                    continue;
                }
                if (go.activeInHierarchy)
                {
                    go.Deactivate();
                }
                DestroyTree(go);
                go.transform.SetParent(null);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.children.ForEach(child => DestroyTree(child.gameObject));
        }

        /// <summary>Calls a life-cycle method by name, private ones and those of base classes too.</summary>
        internal static object Call(Component target, string methodName)
        {
            (Type, string) key = (target.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            return method == null ? null : Invoke(target, method, null);
        }

        internal static object Invoke(Component target, MethodInfo method, object[] args)
        {
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
