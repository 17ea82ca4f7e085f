using UnityEngine;
using GameServer.Model;

namespace GameServer.ShareModel {
    /// <summary>
    /// 阵营成员
    /// </summary>
    public class CampMember {
        //成员类型
        public int nMemberType;
        //角色昵称
        public string strName;
        //角色等级
        public int nLevel;
        //是否离开阵营
        public int isLeave;
    }

    /// <summary>
    /// 阵营活动奖励物品信息
    /// </summary>
    public class CampReward {
        //奖励类型
        public int nRewardType;
        //奖励名称
        public string strName;
        //奖励声望
        public int nReputation;
        //奖励金币
        public int nGold;
    }
}
