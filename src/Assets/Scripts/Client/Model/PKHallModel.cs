namespace GameServer.ShareModel
{
    public class PKRankInfo
    {
        public int nRank;   //玩家排名
        public string strName;  //玩家名称
        public int nProfession; //玩家职业
        public int nSex;//玩家性别
        public int nVipLevel;   //玩家Vip等级
        public int nRoleLevel;  //玩家等级
        public int nGroupId;    //玩家所在副本
        /// <summary>
        /// A float whose scale, fraction or percent, this class does not fix.
        /// </summary>
        public float fWinRate;//玩家胜率
    }
}
