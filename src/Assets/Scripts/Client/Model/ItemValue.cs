using UnityEngine;

namespace GameServer.ShareModel {
    /// <summary>
    /// nValue is the quantity. Several values of the same nItemID are separate entries, not merged
    /// here.
    /// </summary>
    public class ItemValue {
        /// <summary>
        /// 道具ID
        /// </summary>
        public int nItemID;
        /// <summary>
        /// 道具类型
        /// </summary>
        public int nType;
        /// <summary>
        /// 道具数量
        /// </summary>
        public int nValue;
    }
}
