/*
 * Links a copy id to the list of item values it yields; the list may be null.
 */
using System.Collections.Generic;
using GameServer.Model;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 副本日志
    /// </summary>
    public class TrailCopyLog
    {
        public int nID;

        public List<ItemValue> ItemList;
    }
}
