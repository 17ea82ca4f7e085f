namespace GameServer.ShareModel
{
    /// <summary>
    /// Monster is 0, the default drop type.
    /// </summary>
    public enum DropType
    {
        Monster,//怪物掉落
        Box,//宝箱掉落
        SweepExtra,//扫荡额外奖励
    }
}
