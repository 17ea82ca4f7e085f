namespace GameServer.ShareModel
{
    /// <summary>
    /// ITEM_PACK is 16001, ITEM_WEAR 16002 and ITEM_STORE 16003. 0 is not a member.
    /// </summary>
    public enum ItemState
    {
        ITEM_PACK = 16001,
        ITEM_WEAR,
        ITEM_STORE,
    }

    /// <summary>
    /// Several names share a value: Equipment and Armor both equal ITEM_EQUIP (15001), and
    /// ITEM_GENERAL equals ITEM_SOUL (15002). A switch cannot list two names with the same value.
    /// </summary>
    public enum ItemType
    {
        ITEM_ERROR = -1,
        ITEM_EQUIP = 15001,//15001 装备
        ITEM_SOUL,//魂魄
        ITEM_EXPDAN,//经验丹
        ITEM_FORCEMEDICINE,//加体药
        ITEM_BUFFMEDICINE,//Buff药
        ITEM_REPUTATION,//声望卡
        ITEM_GIFT,//各种礼包
        ITEM_JEWEL,//珠宝
        ITEM_MATERIAL,//材料
        ITEM_DRAWING,//图纸
        ITEM_INNER,//内甲
        ITEM_BEAST_EXP,//神兽经验丹
        ITEM_MINGGEGIFT,//命格礼包
        ITEM_PET,//宠物
        //以上针对物品的组装类型，以下针对界面上要显示出来的类型
        ITEM_MINGGE = 15114,//15114 命格
        /// <summary>
        /// Implicit 15115, one past ITEM_MINGGE.
        /// </summary>
        ITEM_ANTIQUE,
        ITEM_BULE_SOUL = 15216,//15216 蓝魂
        ITEM_PURPLE_SOUL,//紫魂
        ITEM_GOLDEN_SOUL,//金魂
        ITEM_HORCRUX = 15310,//15310 魔魂碎片
        ITEM_GOSSIP,//小道消息
        /// <summary>
        /// These match GameValueType: Money 14001 is VALUE_MONEY_GOLD, Exp 14004 is VALUE_EXP, and
        /// SW 14005 is VALUE_REPUTATION.
        /// </summary>
        Money = 14001, Exp = 14004, SW = 14005, //战斗奖励ItemValue.nType(GameValueType)
        /// <summary>
        /// Ability is ITEM_GOSSIP + 1 = 15312, the exclusive upper end of the Armor..Ability range.
        /// </summary>
        Equipment = ITEM_EQUIP, ITEM_GENERAL = ITEM_SOUL, Armor = ITEM_EQUIP, Ability = ITEM_GOSSIP + 1, //Armor..Ability:物品类型的范围
        /// <summary>
        /// ITEM_PET is 15014, so these sit just above it at 15015–15018. A new member after
        /// ITEM_PET would take 15015 and collide.
        /// </summary>
        ITEM_TREASURE = 15015, Fragment_Equip = 15016, Equip_Head = 15017, Equip_Feet = 15018, //数据中没有的类型,取不冲突的值
    }

    public enum MinggeState
    {
        NewGet = 0,
        InPack = 1,
        ByEquip = 2,
    }

    public enum PACK_MSG
    { 
        PACK_ERROR = 0,
        PACK_FULL = 1,          //包裹已满 可以扩展格子
        ADD_FALIED = 2,         //添加失败
        ADD_SUCCESS = 3,        //添加成功
        DELETE_FALIED = 4,      //删除失败
        DELETE_SUCCESS = 5,     //删除成功
        UPDATE_FALIED = 6,      //更新失败
        UPDATE_SUCCESS = 7,     //更新成功
        UPDATE_DELETE = 8,      //物品更新为0 删除此物品
    }
}
