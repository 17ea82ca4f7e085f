using UnityEngine;

namespace GameServer.ShareModel {
    /// <summary>
    /// 聊天大厅玩家信息
    /// </summary>
    public class HallPlayer {
        //大厅类型
        public int nHallType;
        //大厅分支
        public int nHallBranch;
        //角色ID
        public long nLoginID;
        //角色昵称
        public string strName;
        //称号
        public int nTitle;
        //职业
        public int nProfession;
        //性别
        public int nSex;
        //等级
        public int nLevel;
        //时装
        public int nFashion;
        //X坐标
        public int nXPos;
        //Y坐标
        public int nYPos;
        //宠物
        public int nPetTypeID;
    }
    /// <summary>
    /// 查找好友信息
    /// </summary>
    public class FindPlayerInfo
    {
        //角色罗盘ID
        public long nLoginID;
        //角色昵称
        public string strName;
        //角色性别
        public int nSex;
        //角色等级
        public int nLevel;
        //角色职业
        public int nProfession;
        //胜利次数
        public int nWinCount;
        //失败次数
        public int nLoseCount;
        //平局次数
        public int nEqualCount;
    }
    /// <summary>
    /// 玩家移动
    /// </summary>
    public class PlayerMove
    {
        //角色罗盘ID
        public long nLoginID;
        //角色X坐标
        public int nXPos;
        //角色Y坐标
        public int nYPos;
    }
}
