using UnityEngine;
using GameServer.Model;

namespace GameServer.ShareModel {
    /// <summary>
    /// A ranking row that carries both fight force and arena rank. Sorting must pick which of the
    /// two it orders by.
    /// </summary>
    public class GroupRank {
        /// <summary>
        /// 罗盘ID
        /// </summary>
        public long login_id;
        /// <summary>
        /// 角色昵称
        /// </summary>
        public string role_name;
        /// <summary>
        /// 等级
        /// </summary>
        public int role_level;
        /// <summary>
        /// 战力
        /// </summary>
        public int role_fight_force;
        /// <summary>
        /// 竞技场排名
        /// </summary>
        public int role_arena_rank;
    }
}
