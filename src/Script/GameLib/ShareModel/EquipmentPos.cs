namespace GameServer.ShareModel
{
    /// <summary>
    /// Slots are 17001–17011, with EQUIP_FASHION at 17011. Each value is EQUIP_WEAPON plus an
    /// offset.
    /// </summary>
    public enum EquipmentPos
    { 
        EQUIP_WEAPON = 17001,//武器
        EQUIP_CLOTHES = EQUIP_WEAPON + 1,//衣服
        EQUIP_SHOES = EQUIP_WEAPON + 2,//鞋
        EQUIP_HELMET = EQUIP_WEAPON + 3,//帽子
        EQUIP_RING1 = EQUIP_WEAPON + 4,//左戒指
        EQUIP_BRACELET1 = EQUIP_WEAPON + 5,//左手镯
        EQUIP_RING2 = EQUIP_WEAPON + 6,//右戒指
        EQUIP_BRACELET2 = EQUIP_WEAPON + 7,//右手镯
        EQUIP_NECKLACE = EQUIP_WEAPON + 8,//项链
        EQUIP_BELT = EQUIP_WEAPON + 9,//腰带
        EQUIP_FASHION = EQUIP_WEAPON + 10,//时装
    }
}
