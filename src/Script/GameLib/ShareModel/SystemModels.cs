namespace GameServer.ShareModel
{
    public enum SystemCacheState
    {
        /// <summary>
        /// Pending is 0, so an unset state reads as pending.
        /// </summary>
        Pending = 0,
        Open = 1,
        Close = 2,
    }

    public enum SystemOpenType
    {
        RoleLevel = 0,      //角色等级
        RoleVip = 1,        //角色VIP等级
        BaseTask = 2,       //基本任务
    }

    /// <summary>
    /// Ids run 1–59, and Num = 60 is one past the highest id. An array of Num entries can therefore
    /// be indexed directly by id, with slot 0 unused. A new system takes 60, and Num moves to 61.
    /// </summary>
    public enum SystemType
    {
        BackPack = 1,//背包
        Strengthen = 2,//装备强化
        Esoteric = 3,//修练
        Skill = 4,//神兽技能
        Punch = 5,//阵型开孔
        Set = 6,//装备开孔
        RecruitBaby = 7,//招募战友
        Formation = 8,//阵型
        IllustratedHandbook = 9,//图鉴
        AncientHome = 10,//古代房屋升级
        MoneyTree = 11,//摇钱树
        Bujinkan = 12,//物殿
        GradationUp = 13,//战友进阶
        PKHall = 14,//pk大厅
        Mingge = 15,//命格
        TheLadders = 16,//排行榜
        BabyInherit = 17,//战友继承
        UpFormation = 18,//阵型升级
        ComposeJewel = 19,//珠宝合成
        Achievement = 20,//成就
        Shop = 21,//购物商城
        Friend = 22,//好友
        ModernGroup = 23,//现代小队
        Setup = 24,//设置
        Store = 25,//购物商城
        RecruitMiddleBaby = 26,//招募中级战友
        RecruitHighBaby = 27,//招募高级战友
        DaySignIn = 28,//每日签到
        ActivityMining = 29,//挖宝
        Teach = 30,//书院
        BlackShop = 31,//黑市商店
        AntiqueShop = 32,//古董商店
        Union = 33,//帮派
        ModernShop = 34,//现代商店
        Rank = 35,//排行榜
        SpiritBeast = 36,//灵兽培养
        Trial = 37,//试练
        RecruitSoul = 38,//招募灵魂
        MingJiang = 39,//名将
        CreateUnion = 40,//创建帮派
        TrailCopy = 41,//天途镜
        Baptize = 42,//洗练
        Camp = 43,//诸侯争霸
        Practice = 44,//打坐 修炼
        HeroWork = 45,//监工
        Pet = 46,//宠物
        Mall = 47,//商城
        LuckyCat = 48,//招财猫
        UnionWar = 49,//帮派攻城战
        WarCopy= 50,//战争秘境
        ElementCopy = 51,//元素位面
        DailyForce = 52,//每日领取体力
        WarrantCopy = 53,//特勤处 战令副本
        Ranking = 54,//排行榜(完整版)
        ChainSoul = 55,//牵魂链
        Achieve = 56,//成就(完整版)
        Exchange = 57,//兑换
        Gossip = 58,//小道消息
        Fashion = 59,//时装
        Num = 60,//所有系统个数，加在最后面
    }
}
