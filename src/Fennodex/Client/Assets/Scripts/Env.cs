/*
 * Holds the client's process-wide static state: the exposed game-service client, login encryption
 * material, UI callbacks, server settings, save-file paths and audio volumes. OnSendLoginInfo
 * builds the outgoing login packet from LoginMessage and TheSubTimeWithLoginServer, so both must
 * be set before it is called. OnReportInfo sends status text both to URLHelper.labelText and to
 * Unity's log. The volume properties keep their values in PlayerPrefs and default to 1.0 the first
 * time they are read.
 */
using System;
using UnityEngine;
using GameLib.Message;
using GameLib.Message.ClientMessage;
using GameLib.BetterSerialize;
using GameLib.Mapper;
using GameLib.OS;
using GameLib.BetterSerialize.BringToClient;

namespace Client
{
    public static class Env
    {
        #region 静态数据

        public static GameLib.GameService.Client<GameServer.IService.IServerService, IClientService> TheU3DClient;//暴露的client

        #endregion

        #region 加密

        public static ulong[] KeyWithGameServer = new ulong[] { 0, 0, 0, 0, 0, 0 };//与服务器的秘钥
        public static ulong[] KeyWithLoginServer = new ulong[] { 0, 0, 0, 0, 0, 0 };

        // 秘钥
        public static GameLib.Enc.FastEncrypt EncWithLoginServer;
        /// <summary>
        /// Added to the local clock in OnSendLoginInfo, so the time sent lines up with the login
        /// server's clock.
        /// </summary>
        public static TimeSpan TheSubTimeWithLoginServer;
        public static long LoginID;
        public static byte[] LoginMessage;
        #endregion

        #region 用户

        /// <summary>
        /// 角色ID
        /// </summary>
        internal static int ServerID;

        public static Action<string> OnChongZhi;
        public static Action OnVote;
        public static Action OnAppPage;

        #endregion

        #region 配置
        /// <summary>
        /// 游戏服务器IP
        /// </summary>
        public static String GameServerIP = "192.168.0.156";
        /// <summary>
        /// 游戏服务器端口
        /// </summary>
        public static int GameServerPort = 12345;
        /// <summary>
        /// 本地版本号
        /// </summary>
        public static String LocalGameVersion = "4.0.0.0";
        #endregion

        /// <summary>
        /// Read once, when the class is first initialized.
        /// </summary>
        public static int MemorySize=SystemInfo.systemMemorySize;

        /// <summary>
        /// 随机数
        /// </summary>
        public static System.Random Rnd = new System.Random();

        /// <summary>
        /// 游戏存档地址
        /// </summary>
        public static String BaseDataFilePath = Application.persistentDataPath +"/BaseData";
        public static String DialogGuideFilePath = Application.persistentDataPath + "/DialogGuide.xml";
        public static String DialogFilePath = Application.persistentDataPath + "/Dialog.xml";

        #region 比较常用
        //全局配置
        public static bool isLogin = true;
        #endregion
        #region 服务器时间，暂时为本地时间
        /// <summary>
        /// Captured once at class initialization; nothing shown here updates it.
        /// </summary>
        public static System.DateTime serverTime = System.DateTime.Now;
        #endregion

        /// <summary>
        /// 填充本地发送数据
        /// </summary>
        public static byte[] OnSendLoginInfo(int headLength,out int bytesLength)
        {
            // labelText is reset after each step, so if a later step throws, the label shows the
            // last step that finished.
            URLHelper.labelText = "OnSendLoginInfo";
            var now = DateTime.Now;
            var various_time = now.Add(TheSubTimeWithLoginServer);
            // Overwrites LoginMessage in place at byte offset 40. LoginMessage must be non-null
            // and long enough to hold the value at that offset.
            GameLib.BetterSerialize.BytesWriter.WriteAt(LoginMessage, 40, various_time);
            URLHelper.labelText = "BetterSerialize WriteAt";
            // The first headLength bytes stay zero for the caller's header. For example,
            // headLength 4 and a 100-byte message give a 104-byte buffer with the message at index
            // 4, and bytesLength is 104.
            byte[] buffers = new byte[headLength + LoginMessage.Length];
            Buffer.BlockCopy(LoginMessage, 0, buffers, headLength, LoginMessage.Length);
            bytesLength = buffers.Length;
            URLHelper.labelText = "bytesLength";
            return buffers;
        }

        internal static void OnReportInfo(bool isException,string info)
        {
            URLHelper.labelText = info;
            // Exceptions go to LogError so they show as errors in the console; other reports go to
            // the normal log.
            if (isException)
            {
                UnityEngine.Debug.LogError(info);
            }
            else
            {
                UnityEngine.Debug.Log(info);
            }
        }
        /// <summary>
        /// 背景音量
        /// </summary>
        public static float MusicVolume
        {
            get
            {
                // Storing the default on first read means later reads find the key already set.
                if (!PlayerPrefs.HasKey("MusicVolume"))
                {
                    PlayerPrefs.SetFloat("MusicVolume",1.0f);
                }
                return PlayerPrefs.GetFloat("MusicVolume");
            }
            set
            {
                PlayerPrefs.SetFloat("MusicVolume", value);

                // Only AudioSources that exist at the moment of the set are changed; sources
                // created afterwards keep their own volume.
                AudioSource[] AS = UnityEngine.Object.FindObjectsOfType<AudioSource>();

                foreach (AudioSource a in AS)
                {
                    // Sources on objects that also carry an AudioListener are skipped.
                    if (a.GetComponent<AudioListener>() == null)
                    {
                        a.volume = value;
                    }
                }
            }
        }

        /// <summary>
        /// 音效音量
        /// </summary>
        public static float YinXiaoVolume
        {
            get
            {
                if (!PlayerPrefs.HasKey("YinXiaoVolume"))
                {
                    PlayerPrefs.SetFloat("YinXiaoVolume", 1.0f);
                }
                return PlayerPrefs.GetFloat("YinXiaoVolume");
            }
            set
            {
                // Unlike MusicVolume, this setter only stores the value and changes no live
                // AudioSource.
                PlayerPrefs.SetFloat("YinXiaoVolume", value);
                
            }
        }
    }
}
