using UnityEngine;
using GameServer.Model;


namespace GameServer.ShareModel {
    /// <summary>
    /// One opponent entry in an arena list. role_profession and role_sex are short here but int in
    /// most other models, so cast before comparing across them.
    /// </summary>
    public class ArenaFighter {
        public long login_id; //玩家罗盘
        public string role_name; //玩家昵称
        public short role_profession; //玩家职业
        public short role_sex; //玩家性别
        public int role_level; //玩家等级
        public int role_arena_rank; //玩家竞技场排名
        public int equip_type_id; //坐骑
    }

    /// <summary>
    /// One row of the arena ranking. login_id is the key that ties a row back to an ArenaFighter.
    /// </summary>
    public class ArenaRank {
        public long login_id; //玩家罗盘唯一ID
        public int role_arena_rank; //玩家竞技场排名
        public int role_level; //玩家等级
        public string role_name; //玩家昵称
        public string group_name; //副本名字
    }
}
