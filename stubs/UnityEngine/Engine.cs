// Stand-in for the Unity player loop: scene objects, assets, message calls by reflection, coroutines,
// frames of 0.02 s (FixedUpdate, Update, coroutines, OnGUI, then destroys and a pending level load),
// Instantiate with reference remapping, and scenes built by host-registered builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> assets = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool assetMode;
        static bool building;
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingLevel;
        internal static int frame;
        public static string loadedLevel;

        /// <summary>Registers the builder that makes the objects of a scene.</summary>
        public static void Scene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Runs build with every object it makes kept as an asset (a prefab): no messages, survives loads.</summary>
        public static void Assets(Action build)
        {
            assetMode = true;
            try { build(); } finally { assetMode = false; }
        }

        /// <summary>Destroys every scene object not kept by DontDestroyOnLoad, builds the scene, then sends Awake.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.keep).ToList()) Kill(g);
            Action builder;
            if (!scenes.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' is not in the build"); return; }
            loadedLevel = name;
            building = true;
            try { builder(); } finally { building = false; }
            List<MonoBehaviour> pending = pendingAwake.ToList();
            pendingAwake.Clear();
            pending.ForEach(Awaken);
        }

        /// <summary>Clears every object, asset, scene, preference and input state (a fresh player).</summary>
        public static void Reset()
        {
            foreach (Object o in objects.Concat(assets).ToList()) Kill(o);
            objects.Clear(); assets.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingAwake.Clear(); scenes.Clear();
            pendingLevel = null; loadedLevel = null; frame = 0;
            PlayerPrefs.DeleteAll();
            Input.Clear();
        }

        /// <summary>The active scene objects, in creation order.</summary>
        public static List<GameObject> Objects() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (!Live(mb)) continue;
                mb.started = true;
                object result = Call(mb, "Start", null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            // In this stub, FixedUpdate runs exactly once per frame, just before Update; Unity
            // runs it on its own fixed timestep, which can be zero or several times in one frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in Behaviours().ToList())
                    if (Live(mb) && mb.started) Call(mb, message, null);
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.lastFrame < frame && c.Ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            GUI.Begin();
            // In this stub, OnGUI is called once per frame; Unity calls it once for each GUI
            // event, which is at least a layout and a repaint pass every frame.
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (Live(mb) && mb.started) Call(mb, "OnGUI", null);
            GUI.End();
            foreach (Object o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();
            frame++;
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        static bool Live(MonoBehaviour mb) { return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

        internal static IEnumerable<Object> Find(Type type)
        {
            return Objects().SelectMany(g => g.components.Where(type.IsInstanceOfType));
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.isAsset || mb.awoken) return;
            if (building) { pendingAwake.Add(mb); return; }
            if (!mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Awaken(mb);
        }

        static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Hierarchy().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c && !(o is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o != null) o.destroyed = true;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on one behaviour; an exception is logged and stops only that call.</summary>
        static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Method(mb.GetType(), name, 0);
            object[] args = null;
            if (value != null || m == null)
            {
                MethodInfo withArg = Method(mb.GetType(), name, 1);
                if (withArg != null) { m = withArg; args = new[] { value }; }
            }
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Method(mb.GetType(), name, 0) == null && Method(mb.GetType(), name, 1) == null) continue;
                received = true;
                Call(mb, name, value);
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            c.lastFrame = frame;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                c.wait = c.routine.Current;
                WaitForSeconds w = c.wait as WaitForSeconds;
                if (w != null) c.until = Time.time + w.seconds;
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; }
        }

        /// <summary>Clones an object's whole hierarchy, remapping fields that point into it, then sends Awake.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = source.Hierarchy().ToList();
            foreach (GameObject s in sources)
            {
                GameObject copy = new GameObject(s.name) { active = s.active };
                map[s] = copy;
                map[s.transform] = copy.transform;
                foreach (Component c in s.components.Skip(1))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(cc);
                    map[c] = cc;
                }
            }
            foreach (GameObject s in sources)
            {
                Transform t = s.transform, ct = ((GameObject)map[s]).transform;
                ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
                if (s != source) ct.SetParentRaw((Transform)map[t.parent]);
                foreach (Component c in s.components.Skip(1)) CopyFields(c, map[c], map);
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            if (!assetMode) AwakeAll(root);
            return map[original];
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // In this stub, a field holding an instance of a plain class is shared by the original
            // and the clone; Unity copies serializable class fields by value when it instantiates.
            return value;
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float until;
        internal int lastFrame;
        internal bool done;

        internal bool Ready()
        {
            if (wait is WaitForSeconds) return Time.time >= until - 0.0001f;
            if (wait is Coroutine other) return other.done;
            // In this stub, any other yielded value, including null, lets the routine go on in the
            // next frame; Unity instead waits, for example until the end of the current frame for
            // WaitForEndOfFrame, or until a WWW download has finished.
            return true;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
