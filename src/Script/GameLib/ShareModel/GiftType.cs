namespace GameServer.ShareModel
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no gift type.
    /// </summary>
    public enum GiftType 
    {
        firstrecharge = 1,//首充
        levelgift = 2,//等级
        retestar = 3,//封测
        vipgift = 4,//Vip
    }
}
