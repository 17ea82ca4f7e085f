/*
 * Builds a binary tree of group fight results. Each node holds one group and its result, and a
 * null child means that branch is absent.
 */
using GameServer.Model;

namespace GameServer.ShareModel {
    public class Group_Fight_Msg {
        public Base_Group group;
        public FightResultType type;
    }

    public class Group_Fight_Map {
        public Group_Fight_Msg cur_Group;
        public Group_Fight_Map left_Group_Map;
        public Group_Fight_Map right_Group_Map;

        /// <summary>
        /// A new node always gets a fresh message object, so cur_Group is never null right after
        /// construction.
        /// </summary>
        public Group_Fight_Map() {
            cur_Group = new Group_Fight_Msg();
            left_Group_Map = null;
            right_Group_Map = null;
        }
    }
}
