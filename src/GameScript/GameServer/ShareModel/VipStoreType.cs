namespace GameServer.ShareModel
{
    /// <summary>
    /// Values start at 1, so default(VipStoreType), which is 0, matches no named member.
    /// </summary>
    public enum VipStoreType
    {
        month_card = 1,//月卡
        purchase = 2,//购买
        normal = 3,//普通
        Cornucopia =4,//聚宝盆
        LuckyCat = 5,//招财貓
    }
}
