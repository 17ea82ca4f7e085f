/*
 * Describes the players in a multi-player copy and groups them under a count. The copyPlayer list
 * stays null until one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameServer.ShareModel {
    public class CopyPlayer {
        public long login_id;           //罗盘ID
        public string name;             //角色昵称
        public int profession;          //角色职业
        public int sex;                 //角色性别
        public int level;               //角色等级
        public bool isOline;            //是否在线
    }

    public class MultipleCopyRanks {
        public int count;                       //副本Rank值
        public List<CopyPlayer> copyPlayer;     //副本玩家
    }
}
