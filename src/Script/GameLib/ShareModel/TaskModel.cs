namespace GameServer.ShareModel//保持顺序
{
    /// <summary>
    /// Ids run 1002–1011 and 2000–2023, with TaskDivide (1011) separating the two ranges. Add new
    /// members only at the end of a range.
    /// </summary>
    public enum TaskCompleteType
    {
        PassCopy = 1002,//通过副本(1,副本id)
        KillMonster = 1003,//杀死怪物(1,怪物id)
        LevelUpBuilding = 1004,//建筑升级(1,建筑id)
        BuyItem = 1006,//购买物品(1,物品id)
        BuyItemByItemType = 1007,//购买物品根据品阶(1,物品品阶)除精品品阶
        BuyDog = 1008,//购买宠物(1,宠物id,-1|宠物品阶,0|宠物等级)
        CollectItem = 1009,//收集物品(1,物品id)
        UseItem = 1010,//使用物品(1,物品id)
        TaskDivide = 1011,//时间分割点，模块间数据下方不可插入空白行
        ElementPanel = 2000,//元素面板
        PlayerFight = 2001,//玩家竞技
        EquipEquipment = 2002,//穿装备    
        StrengthenEquipment = 2003,//强化装备
        LevelUpEsoteric = 2004,//修练等级
        LevelUpSkill = 2005,//技能等级
        ComposeJewel = 2006,//合成珠宝
        SetJewel = 2007,//镶嵌珠宝
        RecruitBaby = 2008,//招募战友
        UseFormation = 2009,//使用阵型
        LevelUpFormation = 2010,//阵型等级
        DoWork = 2011,//监工
        UseMoneyTree = 2012,//摇钱树
        Lieming = 2013,//猎命
        Login = 2014,//登录
        VIP = 2015,//VIP等级
        Recharge = 2016,//充值
        Level = 2017,//闯荡英雄等级
        ContinueLogin = 2018,//累计登录
        ExchangeBaby = 2019,//战友兑换 
        SpiritBeast = 2020, //灵兽-英雄
        SpiritPet = 2021, //灵兽-训练
        SpiritBaby = 2022,//灵兽-战友
        UnionEscort = 2023,//帮派护送
    }

    /// <summary>
    /// Work is an alias of WORK (0), which is also the default task type.
    /// </summary>
    public enum TaskType
    {
        WORK = 0,
        MAIN_TASK = 1, //主线任务
        BRANCH_TASK = 2, //支线任务
        FRESH_GUIDE = 3,//新手指引
        Dekaron_TASK = 4,//天道阁任务
        Daily_TASK = 5, //日常任务
        Delete_TASK = 6, //删除任务
        Work = WORK,
    }
}
