/*
 * Extension methods on a file path string that write a byte array to that file and read the whole
 * file back.
 */
using System.IO;
using UnityEngine;

namespace Client
{
    /// <summary>
    /// 保存本地数据 游戏设置 使用的辅助类，可将对象保存至本地
    /// </summary>
    public static class SaveAndLoad
    {
        //存储 隐私处理  玩家设置信息 到本地

        #region
        public static void SaveData(this string fileName, byte[] data)
        {

            // File.Create replaces any existing file at that path.
            using (FileStream fs = File.Create(fileName))
            {
                fs.Write(data, 0, data.Length);
            }
        }
        public static byte[] LoadData(this string fileName)
        {
            // Returns null when the file does not exist.
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    int length = (int)fs.Length;
                    byte[] data = new byte[length];
                    fs.Read(data, 0, length);
                    return data;
                }
            }
            return null;
        }
        #endregion
    }
}
