namespace GameServer.ShareModel
{
    public enum StoreType
    {
        /// <summary>
        /// ORIGINAL_STORE is 0, the default store.
        /// </summary>
        ORIGINAL_STORE = 0,         //古代商店
        VIP_STORE = 1,              ////VIP商店
        HOUSE_STORE = 2,            //房屋购买
        CAR_STORE =3,               //交通工具
        DOGZ_STORE =4,              //宠物
        REPUTATION_STORE = 5,       //声望商店
        LUCKY_STORE = 6,            //招财猫
        UNION_STORE = 7,            //帮派商店
    }
}
