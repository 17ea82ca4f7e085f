namespace GameServer.ShareModel
{
    /// <summary>
    /// Codes are grouped by hundreds (101xx–104xx), and each group ends with its LevelN entry. 0
    /// matches no member.
    /// </summary>
    public enum AchievementType
    {
        OverTask = 10101,//通关任务
        MultipleCopy = 10102,//多人副本
        GetValue = 10103,//获得金钱/绑定元宝/经验/声望
        GetMingge = 10104,//获得命格
        GetWinCount = 10105,//竞技场
        UnionDonate = 10106,//帮派贡献次数
        UnionIncenseByID = 10107,//上香
        Level1 = 10108,//大成就1

        CheckValueNone = 10201,//拥有数量为铜钱/绑定元宝/经验/声望
        CheckLastHurt = 10202,//角色单次伤害
        CheckContinueWin = 10203,//竞技场连续胜利
        CheckUnLockPack = 10204,//解锁格子
        CheckValue = 10205,//铜钱/绑定元宝/经验
        Level2 = 10206,//大成就2

        Recharge = 10301,//充值
        CallLieminger = 10302,//呼唤
        GetLiemingCount = 10303,//猎命
        ConvertMingge = 10304,//字魂转换
        AddUnion = 10305,//加入帮派
        UnionIncense = 10306,//帮派上香
        UnionEscort = 10307,//帮派护送
        BanditEscort = 10308,//帮派劫镖
        Level3 = 10309,//大成就3

        CheckGiveFlowerOnce = 10401,//送花次数
        CheckGetFlowerOnce = 10402,//获得花次数
        CheckFlowerCount = 10403,//拥有花朵数量
        CheckArenaFirst = 10404,// 擂台最高排名
        CheckUnionSkillLevel = 10405,//帮派技能最高等级
        Level4 = 10406,//大成2成就4
    }
}
