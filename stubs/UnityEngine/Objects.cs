// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component and Transform (the scene hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Object
    {
        internal string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        private static bool CompareObjects(Object a, Object b)
        {
            bool aNull = !IsAlive(a);
            bool bNull = !IsAlive(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareObjects(this, other as Object);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, null);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool inScene;
        internal bool dontDestroyOnLoad;
        // a blank object standing for what a scene would hold (see Transform.Find and GetComponent)
        internal bool blank;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool addToScene)
        {
            objectName = name;
            tag = "Untagged";
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            inScene = addToScene;
            if (addToScene)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which allows only layers 0 to
        /// 31 and logs an error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag manager.
        /// </summary>
        public string tag { get; set; }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeFlag)
                {
                    return false;
                }
                Transform p = tr.parentTransform;
                return p == null ? inScene : p.gameObject.activeInHierarchy;
            }
        }

        // Active in its own tree, scene or not (what GetComponent(s)InChildren look at).
        internal bool ActiveInTree
        {
            get
            {
                return activeFlag && (tr.parentTransform == null || tr.parentTransform.gameObject.ActiveInTree);
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeFlag == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, before);
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T), true);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            // No scene is written: a blank object gets the component a script asks it for, as the scene would have held it.
            if (blank && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && type != typeof(Component))
            {
                return Engine.AddSceneComponent(this, type, true);
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)c);
                }
            }
            // a blank object holds what it is asked for, as in GetComponent
            if (found.Count == 0 && blank && GetComponent(typeof(T)) is T made)
            {
                found.Add(made);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>(false);
            // a blank object holds what it is asked for, as in GetComponent
            if (all.Length == 0 && blank && ActiveInTree)
            {
                return (T)GetComponent(typeof(T));
            }
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            if (includeInactive || ActiveInTree)
            {
                Collect(this, found, includeInactive);
            }
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive) where T : Component
        {
            foreach (Component c in go.components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)c);
                }
            }
            foreach (Transform child in go.tr.children)
            {
                if (includeInactive || child.gameObject.activeFlag)
                {
                    Collect(child.gameObject, found, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessage(this, methodName, value, options, false);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, options, false);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessage(this, methodName, parameter, options, true);
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        internal override string GetName()
        {
            return go != null ? go.name : objectName;
        }

        internal override void SetName(string value)
        {
            if (go != null)
            {
                go.name = value;
            }
            else
            {
                objectName = value;
            }
        }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Camera camera { get { return go.camera; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            go.SendMessage(methodName, options);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        // names of children that a script destroyed: Find answers null for them, as Unity does
        internal List<string> destroyedChildren = new List<string>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { Engine.SetParent(this, value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
            // here, unlike Unity, which throws its own "Transform child out of bounds" exception.
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, position);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null && current.destroyedChildren.Contains(part))
                {
                    return null;
                }
                if (next == null)
                {
                    // No scene is written: a missing path part is made as a blank object, as the scene would have held it.
                    GameObject made = new GameObject(part);
                    made.blank = true;
                    Engine.SetParent(made.tr, current, false);
                    next = made.tr;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
