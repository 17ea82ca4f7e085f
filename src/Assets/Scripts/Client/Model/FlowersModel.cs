/*
 * Carries one role's flower count and display details together with its flower-sending records.
 * The records list stays null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.Model;

namespace GameServer.ShareModel {
    public class FlowersData {
        //角色昵称
        public string strName;
        //角色等级
        public int nLevel;
        //角色性别
        public int nSex;
        //鲜花数量
        public int nFlowerNum;
        //角色时装ID
        public int nFashionID;
        //送鲜花记录
        public List<Role_Flower_Record> records;
    }
}
