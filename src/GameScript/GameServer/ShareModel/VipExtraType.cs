namespace GameServer.ShareModel
{
    /// <summary>
    /// Each value is an explicit id from 29010 to 29022, so reordering members keeps the numbers.
    /// The value type differs per member: an integer, a float ratio or a 0/1 flag. The _COUNT
    /// suffix does not mean a count, so read the member comment before using a value.
    /// </summary>
    public enum VipExtraType
    {

        /// <summary>
        /// 每次挑战竞技场需要体力 (整数)
        /// </summary>
        VIP_PK_COUNT = 29010,
        /// <summary>
        /// 钓鱼次数 (整数)
        /// </summary>
        VIP_FISHING_COUNT = 29011, 
        /// <summary>
        /// 每次挖矿需要力量 (整数)
        /// </summary>
        VIP_MINING_COUNT = 29012,
        /// <summary>
        /// 每次摇钱树需要体力 (整数)
        /// </summary>
        VIP_MONEYTREE_COUNT = 29013,
        /// <summary>
        /// 每次签到返回钱数比例(浮点数)
        /// </summary>
        VIP_SIGNIN_COUNT = 29014,
        /// <summary>
        /// 刷新步伐至尊宝时是否消耗0元宝 (0 与 1 之间)
        /// </summary>
        VIP_BUJINKAN_REFRESH_COUNT = 29015,
        /// <summary>
        /// 能否使用武神瓶 (0 与 1 之间)
        /// </summary>
        VIP_BUYFORCE_COUNT = 29016,
        /// <summary>
        /// 关卡扫荡次数 (整数)
        /// </summary>
        VIP_COPYSWEEP_COUNT = 29017,
        /// <summary>
        /// 训练灵兽时用金钱训练时的加成倍数 (整数)
        /// </summary>
        VIP_TRAINBEAST_MONEY_COUNT = 29018,
        /// <summary>
        /// 训练灵兽时用元宝训练时的加成倍数 (整数)
        /// </summary>
        VIP_TRAINBEAST_INGOT_COUNT = 29019,
        /// <summary>
        /// 普通冥想资源的总次数(整数)
        /// </summary>
        VIP_MEDITATE_NORMAL_COUNT = 29020,
        /// <summary>
        /// 高级冥想资源的总次数(整数)
        /// </summary>
        VIP_MEDITATE_HIGH_COUNT = 29021,
        /// <summary>
        /// 修罗战场最大挑战次数(整数)
        /// </summary>
        VIP_TRAILCOPY_COUNT = 29022

    }
}
