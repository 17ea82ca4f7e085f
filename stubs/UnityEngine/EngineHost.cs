// Stand-in for the Unity engine (UnityEngine): EngineHost, the driver that the host example and the tests use in place of the Unity player.
using System;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances by this fixed step (1/30 s unless set), unlike the Unity player,
        /// whose frame time follows the real clock.
        /// </summary>
        public static float FrameTime = 1f / 30f;
        public static Vector3 MousePosition;
        private static string persistentDataPath;
        private static string streamingAssetsPath;
        private static string deviceUniqueIdentifier;

        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    persistentDataPath = Environment.GetEnvironmentVariable("CLIENT_PERSISTENT_DATA_PATH")
                        ?? Path.Combine(Path.GetTempPath(), "client-stand-in");
                }
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static string StreamingAssetsPath
        {
            get
            {
                return streamingAssetsPath ?? Environment.GetEnvironmentVariable("CLIENT_STREAMING_ASSETS_PATH")
                    ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
            set { streamingAssetsPath = value; }
        }

        public static string DeviceUniqueIdentifier
        {
            get { return deviceUniqueIdentifier ?? Environment.GetEnvironmentVariable("CLIENT_DEVICE_ID") ?? "stand-in-device"; }
            set { deviceUniqueIdentifier = value; }
        }

        public static void RegisterScene(string name, Action load)
        {
            if (!Engine.scenes.ContainsKey(name))
            {
                Engine.sceneNames.Add(name);
            }
            Engine.scenes[name] = load;
        }

        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            MousePosition = Vector3.zero;
            PlayerPrefs.Forget();
        }

        // Makes Input.GetMouseButtonDown / GetMouseButtonUp true during the next frame.
        public static void MouseButtonDown(int button)
        {
            Input.buttonDown[button] = true;
        }

        public static void MouseButtonUp(int button)
        {
            Input.buttonUp[button] = true;
        }

        public static void RunFrame()
        {
            try
            {
                Engine.RunFrame(FrameTime);
            }
            finally
            {
                Array.Clear(Input.buttonDown, 0, Input.buttonDown.Length);
                Array.Clear(Input.buttonUp, 0, Input.buttonUp.Length);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds - FrameTime * 0.001f;
            while (Time.time < end)
            {
                RunFrame();
            }
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                RunFrame();
                Thread.Sleep(2);
            }
            return condition();
        }

        public static void Click(GameObject target)
        {
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
