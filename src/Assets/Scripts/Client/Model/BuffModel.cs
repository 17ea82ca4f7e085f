using UnityEngine;

namespace GameServer.ShareModel {
    /// <summary>
    /// An unset endTime is default(DateTime), the minimum value. Comparing it to the current time
    /// therefore treats the buff as already ended.
    /// </summary>
    public class RoleBuff {
        /// <summary>
        /// BuffID
        /// </summary>
        public int nBuffID;
        /// <summary>
        /// Buff结束时间
        /// </summary>
        public System.DateTime endTime;
    }
}
