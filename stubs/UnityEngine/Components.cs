// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour, the built-in components, assets and script attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awakened;
        internal bool started;
        internal bool enableCalled;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Engine.StartCoroutine(this, methodName, value, true);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.IsInvoking(this, null);
        }
    }

    public sealed class Camera : Behaviour
    {
        // Orthographic, size 1 (as NGUI sets its UI cameras); the screen is Screen.width x Screen.height.
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * aspect, position.y / Screen.height * 2f - 1f, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / aspect + 1f) * 0.5f * Screen.width, (local.y + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    // No particles are drawn here.
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        // No sound is played here.
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    // No animation clips exist here (missing art), so nothing ever plays.
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play()
        {
            return false;
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing here, where Unity would switch the Animator to the named state.
        /// </summary>
        public void Play(string stateName)
        {
        }

        public void Play(int stateNameHash)
        {
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always makes a new Shader carrying the asked name, so it never gives null for an unknown
        /// name as Unity does.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.objectName = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Texture : Object
    {
        /// <summary>
        /// Always 0 here, where Unity reports the texture's size in pixels.
        /// </summary>
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        private byte[] content;

        public TextAsset()
        {
            content = new byte[0];
        }

        public TextAsset(byte[] bytes)
        {
            content = bytes;
        }

        public byte[] bytes { get { return content; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(content); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type form exists here, where Unity also offers constructors for two and
        /// three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped here, where Unity keeps it for its editor menu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }
}
