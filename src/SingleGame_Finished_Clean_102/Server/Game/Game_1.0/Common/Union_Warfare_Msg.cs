using System.Collections.Generic;

using GameServer.Model;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 联盟战信息
    /// </summary>
    public class Union_Warfare_Msg
    {
        /// <summary>
        /// 分组排名表
        /// </summary>
        public List<Union_Warfare_Teams_Rank> unionWarfareTeamsRank;

        /// <summary>
        /// 作战计划表
        /// </summary>
        public List<Union_Warfare_Plan> unionWarfarePlan;

        /// <summary>
        /// 参战成员
        /// </summary>
        public List<UnionMember> unionMembers;

        /// <summary>
        /// 是否开战
        /// </summary>
        public bool begin;
    }
}
