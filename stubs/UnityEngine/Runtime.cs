// Stand-in for the Unity engine (UnityEngine): the player loop (messages, activation, coroutines, invokes, destroy, instantiate, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Engine.Wait wait;
        internal int resumeFrame;
        internal float resumeTime;
        internal object waitObject;
    }

    internal static class Engine
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Done
        }

        private class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float rate;
            public int frame;
        }

        private class PendingDestroy
        {
            public Object target;
            public float due;
        }

        private class PendingLoad
        {
            public string level;
            public AsyncOperation operation;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static int frameCount;
        internal static float time;
        internal static float deltaTime;
        internal static bool inFrame;
        private static bool inEndOfFrame;
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Invocation> invokes = new List<Invocation>();
        private static List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static List<PendingLoad> loads = new List<PendingLoad>();
        internal static List<string> sceneNames = new List<string>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string loadedLevelName = "";
        internal static int loadedLevel;
        private static Dictionary<string, List<MethodInfo>> methodCache = new Dictionary<string, List<MethodInfo>>();

        internal static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            scenes.Clear();
            sceneNames.Clear();
            loadedLevelName = "";
            loadedLevel = 0;
            frameCount = 0;
            time = 0f;
            deltaTime = 0f;
            inFrame = false;
            inEndOfFrame = false;
        }

        // ---- messages ----

        private static List<MethodInfo> Candidates(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            List<MethodInfo> found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            found = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found.Add(m);
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        private static MethodInfo Choose(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none = none ?? m;
                }
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType || !hasArg : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    one = m;
                }
            }
            return hasArg ? (one ?? none) : (none ?? one);
        }

        // Calls the message method of that name (any visibility, 0 or 1 parameter); false if there is none.
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = Choose(mb.GetType(), name, arg, hasArg);
            if (m == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                args = new object[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
            }
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine, name);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException != null ? e.InnerException.ToString() : e.ToString());
            }
            return true;
        }

        private static void Message(MonoBehaviour mb, string name)
        {
            CallMessage(mb, name, null, false);
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
        {
            bool received = Deliver(go, name, value, broadcast);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        private static bool Deliver(GameObject go, string name, object value, bool broadcast)
        {
            bool received = false;
            if (!go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (Object.IsAlive(mb) && CallMessage(mb, name, value, value != null))
                {
                    received = true;
                }
            }
            if (broadcast)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    received |= Deliver(child.gameObject, name, value, true);
                }
            }
            return received;
        }

        // ---- activation ----

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after)
            {
                return;
            }
            if (after)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awakened && Object.IsAlive(mb) && mb.go.activeInHierarchy)
            {
                mb.awakened = true;
                Message(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && Object.IsAlive(mb) && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Message(mb, "OnEnable");
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    StopCoroutines(mb, null, null);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.gameObject.activeFlag && !child.gameObject.destroyed)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !Object.IsAlive(mb) || !mb.go.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledFlag)
            {
                Wake(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Message(mb, "OnDisable");
            }
        }

        internal static void SetParent(Transform t, Transform newParent, bool worldPositionStays)
        {
            if (newParent == t.parentTransform || ReferenceEquals(newParent, t.parentTransform))
            {
                return;
            }
            GameObject go = t.go;
            bool before = go.activeInHierarchy;
            bool wasInScene = t.root.gameObject.inScene;
            Vector3 worldPosition = t.position;
            Quaternion worldRotation = t.rotation;
            Vector3 worldScale = t.lossyScale;
            if (t.parentTransform != null)
            {
                t.parentTransform.children.Remove(t);
            }
            else
            {
                roots.Remove(go);
            }
            t.parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(t);
            }
            else
            {
                go.inScene = wasInScene;
                if (wasInScene)
                {
                    roots.Add(go);
                }
            }
            if (worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                t.localScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
            }
            ActiveChanged(go, before);
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type, bool fillFields)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null)
                {
                    AddComponent(go, req.m_Type0, fillFields);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            // Unity's AddComponent leaves object reference fields null. Here AddComponent<T>
            // passes fillFields as true, so FillFields gives each null serialized reference a
            // blank object or the scene's existing script, and gives arrays, lists and strings
            // empty values.
            if (fillFields)
            {
                FillFields(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Wake(mb);
            }
            return c;
        }

        // What a scene would have wired: each null serialized field that references an Object gets a blank one
        // named after the field (a child GameObject for GameObject/Transform/component fields; a game script there is wired the same way); arrays, lists
        // and strings get empty ones. The blank objects do not fill their own fields.
        internal static void FillFields(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    // A field typed as one of the game's own scripts refers to the scene's instance of it where there is one
                    // (first the one on an object above, as two scripts that wire each other are).
                    Object existing = IsGameScript(ft) ? (InParents(c.go, ft) ?? Object.FindObjectOfType(ft)) : null;
                    if (existing != null)
                    {
                        f.SetValue(c, existing);
                    }
                    else if (!f.IsDefined(typeof(HideInInspector), true))
                    {
                        Object blank = MakeBlank(ft, f.Name, c.go);
                        if (blank != null)
                        {
                            f.SetValue(c, blank);
                        }
                    }
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1)
                {
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && !IsList(ft.GetGenericArguments()[0]))
                {
                    // (Unity serializes no list of lists: such a field stays null)
                    f.SetValue(c, Activator.CreateInstance(ft));
                }
                else if (ft == typeof(string))
                {
                    f.SetValue(c, "");
                }
            }
        }

        private static bool IsList(Type type)
        {
            return type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Object InParents(GameObject go, Type type)
        {
            for (Transform t = go.tr.parentTransform; t != null; t = t.parentTransform)
            {
                foreach (Component found in t.gameObject.components)
                {
                    if (type.IsInstanceOfType(found) && !found.destroyed)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static bool IsGameScript(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly && assembly != "NGUI";
        }

        // A component that a blank object is asked for: the scene would have held it, awake since the scene loaded.
        internal static Component AddSceneComponent(GameObject go, Type type, bool fillFields)
        {
            Component c = AddComponent(go, type, fillFields);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.awakened)
            {
                mb.awakened = true;
                Message(mb, "Awake");
            }
            return c;
        }

        private static Object MakeBlank(Type type, string name, GameObject owner)
        {
            if (type.IsAbstract || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.blank = true;
                SetParent(go.tr, owner.tr, false);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                if (type == typeof(Transform))
                {
                    return go.tr;
                }
                return AddSceneComponent(go, type, IsGameScript(type));
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.objectName = name;
            return asset;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsAlive(obj))
            {
                PendingDestroy d = new PendingDestroy();
                d.target = obj;
                d.due = time + t;
                destroys.Add(d);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.tr.parentTransform != null)
                {
                    go.tr.parentTransform.children.Remove(go.tr);
                    go.tr.parentTransform.destroyedChildren.Add(go.name);
                }
                else
                {
                    roots.Remove(go);
                }
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    Teardown(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        private static void Teardown(MonoBehaviour mb)
        {
            if (mb.awakened)
            {
                Message(mb, "OnDestroy");
            }
            StopCoroutines(mb, null, null);
            CancelInvoke(mb, null);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    Teardown(mb);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.objectName = source.name + "(Clone)";
            copy.tr.localPosition = position.HasValue ? position.Value : source.tr.position;
            copy.tr.localRotation = rotation.HasValue ? rotation.Value : source.tr.rotation;
            copy.inScene = true;
            roots.Add(copy);
            if (copy.activeInHierarchy)
            {
                Activate(copy);
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.blank = source.blank;
            copy.activeFlag = source.activeFlag;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.tr.localPosition = source.tr.localPosition;
            copy.tr.localRotation = source.tr.localRotation;
            copy.tr.localScale = source.tr.localScale;
            map[source] = copy;
            map[source.tr] = copy.tr;
            if (parent != null)
            {
                copy.tr.parentTransform = parent;
                parent.children.Add(copy.tr);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.go = copy;
                    copy.components.Add(nc);
                    map[c] = nc;
                }
            }
            foreach (Transform child in source.tr.children)
            {
                CopyTree(child.gameObject, copy.tr, map);
            }
            return copy;
        }

        // Every instance field below MonoBehaviour/Behaviour/Component except [NonSerialized] ones (as Unity skips them);
        // references into the copied hierarchy point at the copies.
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied here even without [SerializeField]. Unity's
                    // Instantiate copies only serialized fields, so a private, non-serialized
                    // field in a Unity clone keeps its default or initializer value rather than
                    // the source's value.
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                    }
                }
            }
            if (source is Behaviour)
            {
                ((Behaviour)copy).enabledFlag = ((Behaviour)source).enabledFlag;
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped))
            {
                return mapped;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Remap(a.GetValue(i), map), i);
                }
                return a;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }

        // ---- finding ----

        private static void CollectActive(GameObject go, List<GameObject> found)
        {
            if (go.activeFlag && !go.destroyed)
            {
                found.Add(go);
                foreach (Transform child in go.tr.children)
                {
                    CollectActive(child.gameObject, found);
                }
            }
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                CollectActive(root, found);
            }
            return found;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in ActiveObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // A name, or a path ("A/B", "/Root/B"), over the active objects of the scene.
        internal static GameObject FindGameObject(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            if (path.Length == 0)
            {
                return null;
            }
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in ActiveObjects())
            {
                if (go.name == first && (!fromRoot || go.tr.parentTransform == null))
                {
                    // The path after the first name goes through Transform.Find, which creates a
                    // blank child for each missing part. So GameObject.Find("A/B") returns a new
                    // blank B where B does not exist, unlike Unity, which returns null.
                    Transform t = slash < 0 ? go.tr : go.tr.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!Object.IsAlive(mb) || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = mb;
            co.routine = routine;
            co.methodName = methodName;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasArg)
        {
            MethodInfo m = Choose(mb.GetType(), methodName, value, hasArg);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            return StartCoroutine(mb, (IEnumerator)m.Invoke(mb, args), methodName);
        }

        internal static void StopCoroutines(MonoBehaviour mb, string methodName, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == mb && (methodName == null || co.methodName == methodName) && (routine == null || co.routine == routine))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    more = false;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    foreach (Coroutine waiter in coroutines.ToArray())
                    {
                        if (waiter.wait == Wait.Done && waiter.waitObject == co)
                        {
                            Step(waiter);
                        }
                    }
                    return;
                }
                object y = co.routine.Current;
                co.waitObject = null;
                co.resumeFrame = frameCount + 1;
                if (y is WaitForSeconds)
                {
                    co.wait = Wait.Seconds;
                    co.resumeTime = time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = Wait.EndOfFrame;
                    co.resumeFrame = inFrame && !inEndOfFrame ? frameCount : frameCount + 1;
                }
                else if (y is IEnumerator)
                {
                    Coroutine child = StartCoroutine(co.owner, (IEnumerator)y, null);
                    if (child == null || child.done)
                    {
                        continue;
                    }
                    co.wait = Wait.Done;
                    co.waitObject = child;
                }
                else if (y is Coroutine || y is WWW || y is AsyncOperation)
                {
                    co.wait = Wait.Done;
                    co.waitObject = y;
                }
                else
                {
                    co.wait = Wait.Frame;
                }
                return;
            }
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.wait == Wait.Done)
            {
                Coroutine other = co.waitObject as Coroutine;
                WWW www = co.waitObject as WWW;
                return other != null ? other.done : www != null ? www.isDone : ((AsyncOperation)co.waitObject).isDone;
            }
            return frameCount >= co.resumeFrame && (co.wait == Wait.Frame || co.wait == Wait.Seconds && time >= co.resumeTime);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (!Object.IsAlive(co.owner) || !co.owner.go.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
                else if (endOfFrame ? co.wait == Wait.EndOfFrame && co.resumeFrame <= frameCount : IsReady(co))
                {
                    Step(co);
                }
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float delay, float rate)
        {
            Invocation inv = new Invocation();
            inv.owner = mb;
            inv.methodName = methodName;
            inv.due = time + delay;
            inv.rate = rate;
            inv.frame = frameCount;
            invokes.Add(inv);
        }

        internal static void CancelInvoke(MonoBehaviour mb, string methodName)
        {
            invokes.RemoveAll(delegate(Invocation inv) { return inv.owner == mb && (methodName == null || inv.methodName == methodName); });
        }

        internal static bool IsInvoking(MonoBehaviour mb, string methodName)
        {
            return invokes.Exists(delegate(Invocation inv) { return inv.owner == mb && (methodName == null || inv.methodName == methodName); });
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv))
                {
                    continue;
                }
                if (!Object.IsAlive(inv.owner))
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (frameCount <= inv.frame || time < inv.due)
                {
                    continue;
                }
                if (inv.rate > 0f)
                {
                    inv.due += inv.rate;
                    inv.frame = frameCount;
                }
                else
                {
                    invokes.Remove(inv);
                }
                if (!CallMessage(inv.owner, inv.methodName, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                }
            }
        }

        // ---- levels ----

        internal static AsyncOperation LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad();
            load.level = name;
            load.operation = new AsyncOperation();
            if (inFrame)
            {
                loads.Add(load);
            }
            else
            {
                DoLoad(load);
            }
            return load.operation;
        }

        private static void DoLoad(PendingLoad load)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            loadedLevelName = load.level;
            loadedLevel = sceneNames.IndexOf(load.level);
            scenes[load.level]();
            load.operation.progress = 1f;
            load.operation.isDone = true;
        }

        // ---- the frame ----

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
            {
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enableCalled)
                    {
                        found.Add(mb);
                    }
                }
            }
            return found;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return Object.IsAlive(mb) && mb.enableCalled && mb.go.activeInHierarchy;
        }

        internal static void RunFrame(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime;
            time += deltaTime;
            inFrame = true;
            try
            {
                foreach (MonoBehaviour mb in Running())
                {
                    if (!mb.started && Runs(mb))
                    {
                        mb.started = true;
                        Message(mb, "Start");
                    }
                }
                foreach (MonoBehaviour mb in Running())
                {
                    if (mb.started && Runs(mb))
                    {
                        Message(mb, "Update");
                    }
                }
                RunCoroutines(false);
                RunInvokes();
                foreach (MonoBehaviour mb in Running())
                {
                    if (mb.started && Runs(mb))
                    {
                        Message(mb, "LateUpdate");
                    }
                }
                inEndOfFrame = true;
                RunCoroutines(true);
                inEndOfFrame = false;
                foreach (PendingDestroy d in destroys.ToArray())
                {
                    if (d.due <= time)
                    {
                        destroys.Remove(d);
                        DestroyNow(d.target);
                    }
                }
                while (loads.Count > 0)
                {
                    PendingLoad load = loads[0];
                    loads.RemoveAt(0);
                    DoLoad(load);
                }
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
        }
    }
}
