/*
 * Holds the game's configuration data. baseData is a shared public field that nothing in this
 * class assigns, and BaseData only reads it. The newbie-guide and dialog properties read and
 * deserialize their XML file again on every access and return an empty object when the file is
 * missing, so callers get a fresh copy each time and should keep the result rather than read the
 * property repeatedly.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Client
{
    /// <summary>
    /// 游戏配置数据: 配置表(登录时下载), 新手引导与剧情对话(本地xml, 新手引导文件与 Env 的剧情文件放在一起)
    /// </summary>
    public static class GameFileData
    {
        public static GBase_Datas baseData;

        public static GBase_Datas BaseData
        {
            get { return baseData; }
        }

        public static BaseNewbieGuideData NewbieGuideData
        {
            get
            {
                return LoadXml<BaseNewbieGuideData>(Application.persistentDataPath + "/NewbieGuide.xml") ?? new BaseNewbieGuideData();
            }
        }

        public static List<DialogGuide> DialogGuideData
        {
            get
            {
                return LoadXml<List<DialogGuide>>(Env.DialogGuideFilePath) ?? new List<DialogGuide>();
            }
        }

        public static List<Dialog> DialogData
        {
            get
            {
                return LoadXml<List<Dialog>>(Env.DialogFilePath) ?? new List<Dialog>();
            }
        }

        /// <summary>
        /// Returns null only when the file is missing, and each caller turns that into an empty
        /// instance. A malformed file makes XmlSerializer throw, and the using block still closes
        /// the stream.
        /// </summary>
        private static T LoadXml<T>(string filePath) where T : class
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }
    }
}
