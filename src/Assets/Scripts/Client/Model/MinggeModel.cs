/*
 * Wraps an array of long IDs in a single object.
 */
using GameServer.Model;
using GameServer.Service;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 命盘ID数组
    /// </summary>
    public class MinggeArray
    {
        public long[] MinggeID;       //命盘ID
    }
}
