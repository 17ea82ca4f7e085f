using GameServer.Model;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 联盟战计划
    /// </summary>
    public class Union_Warfaare_Member_Plan
    {
        public int union_warfare_plan_id { get; set; }

        public long plan_id { get; set; }

        public long fight_id { get; set; }

        /// <summary>
        /// 成员
        /// </summary>
        public Member_Data member { get; set; }

        /// <summary>
        /// 对手
        /// </summary>
        public Member_Data opponentMember { get; set; }

        /// <summary>
        /// 1：胜利。-1：失败。
        /// 是否胜利
        /// </summary>
        public int is_win { get; set; }
    }
}
