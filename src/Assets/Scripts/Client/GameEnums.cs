// Enums and constant holders that the scripts compare with data values (money 140xx, professions 130xx,
// qualities 110xx, item states 160xx, system-open ids, Base_Data ids, Base_Vip_Extra_Reward types).
using UnityEngine;

public enum ActionState
{
    Normal = 16001,             // ItemState.ITEM_PACK
}

public enum ItemPackType
{
    ItemStore = 16003,          // ItemState.ITEM_STORE
}

public enum BackpackStore
{
    Store = 1,                  // BackpackControl.UseWarehouseJudge: 1 puts into the warehouse
    TakeOut = 2,                // 2 takes out
}

public enum MoneyId
{
    tongqian = 14001,
    yuanbao = 14002,
}

public enum EmployTypeEnum
{
    RefitgJinBi = 14001,
    RefitgYuanBao = 14002,
}

public enum GameMoneyType
{
    gold = 14001,
    diamond = 14002,
}

public enum MoneyType
{
    GoldMoney = 14001,
}

public enum TypeIDEnum
{
    EMONEY = 14001,
    EUNIONCONTRIBUTE = 14012,   // GameValueType.VALUE_UNION_WEATH
}

public enum Profession
{
    Warrior = 13001,
    Mage = 13002,
    Assassin = 13003,
    Missing = 13004,
}

public enum ProfessionType
{
    Non = 13004,
}

public enum EquipLevel
{
    CHENGSE = 11001,
    HUANGSE = 11002,
    ZISE = 11003,
    LANSE = 11004,
    PUTONG = 11005,
}

public enum BossState
{
    normal,
    disable,
    killed,
}

public enum TaskIsOver
{
    UNFINISHED = 0,
    COMPLETE = 1,
}

public enum TaskRewardReceive
{
    NotReceive = 0,
    Already = 1,
}

public enum Task_Type
{
    Education = 0,              // TaskType.WORK
}

public enum GroupFightLevelType
{
    Final = 1,                  // lowest round of the 8-company bracket
    NoviceGaming = 3,           // the last fight, where WarController starts
}

public enum BaseDataType
{
    BasePkCountMax = 29010,     // Base_Vip_Extra_Reward.base_type, VipExtraType.VIP_PK_COUNT
    OtherCost = 30041,          // Base_Data.base_id, Price.MONEYTREE_COST
}

public enum BasePK
{
    BasePKFlushCost = 29004,    // guess: Base_Data.base_id of the PK-hall "change opponent" cost
}

public enum Money_Tree
{
    Max_Money_Tree = 29013,     // VipExtraType.VIP_MONEYTREE_COUNT
}

public enum System_Type
{
    System_ShenQi = 36,         // guess: SystemType.SpiritBeast
    System_JingLing = 46,       // guess: SystemType.Pet
    System_QiFu = 38,           // guess: SystemType.RecruitSoul
    System_JueBan = 39,         // guess: SystemType.MingJiang
}

public static class SystemOpenId
{
    public const int obtainMoney = 11;      // SystemType.MoneyTree
}

public static class GameFunctionValue
{
    public const int FRIEND = 22;           // SystemType.Friend
    public const int BIGFAMILY = 33;        // SystemType.Union
    public const int DINNER = 52;           // SystemType.DailyForce
}

public static class GameEnums
{
    public enum MoneyDetailed
    {
        YuanBao = 14002,
    }

    public enum interfaceBase
    {
        DoubleBookReward = 32001,           // Price.BOOK_EXTRA_COST
    }
}

public static class L
{
    public static void E(string message)
    {
        Debug.LogError(message);
    }
}

namespace GameServer
{
    // Reward types of ItemValue.nType (GameServer.ShareModel.GameValueType)
    public enum GameDataType
    {
        Gold = 14001,
        Ingot = 14002,
        Energy = 14003,
        Strength = 14004,       // shown as experience
        Reputation = 14005,
        VIPLevel = 14006,
        BabyExp = 14007,        // guess: VALUE_LEVEL
        InternalPower = 14009,
        Replica = 14010,        // 灵石
        DrawPoint = 14011,      // 抽奖券
        BaptizeLump = 14013,    // 魂石
        Professional = 14014,   // guess
    }
}

namespace GameServer.ShareModel
{
    public enum SelectRoleType
    {
        MODERN_ROLE = 2,        // LoginScript.CreateRole: type 2 carries the role data
    }

    public enum StoreItemType
    {
        Marke = 4,              // StoreType.DOGZ_STORE
    }

    public enum StoreItemSaleType
    {
        Boubigue = 2,           // SaleType.HIGH_QUALITY
    }

    public enum StoreItemPayType
    {
        PayA = 14001,
    }
}
