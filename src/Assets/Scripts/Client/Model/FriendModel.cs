using UnityEngine;

namespace GameServer.ShareModel {
    /// <summary>
    /// OnLine and sex are short while profession and fashion are int. Mixed widths matter when
    /// these fields are copied into other models.
    /// </summary>
    public class FriendInformation {
        /// <summary>
        /// 玩家是否在线
        /// </summary>
        public short OnLine;
        /// <summary>
        /// 罗盘ID
        /// </summary>
        public long nLoginID;
        /// <summary>
        /// 玩家名称
        /// </summary>
        public string strName;
        /// <summary>
        /// 玩家等级
        /// </summary>
        public int nLevel;
        /// <summary>
        /// 好友性别
        /// </summary>
        public short sex;
        /// <summary>
        /// 时装
        /// </summary>
        public int fashion;
        /// <summary>
        /// 职业
        /// </summary>
        public int profession;
    }
}
