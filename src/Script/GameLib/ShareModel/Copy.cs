namespace GameServer.ShareModel
{
    /// <summary>
    /// MONSTER is 0, the default.
    /// </summary>
    public enum CopyNodeType
    {
        MONSTER,
        BOSS,
        BOX,
        ROAD,
        RANDEVENT,
    }

    public enum CopyRandEventType
    {
        QUESTION, //答题
        PK, //PK
    }

    /// <summary>
    /// Numbering starts at 1, so 0 matches no copy type.
    /// </summary>
    public enum CopyType
    {
        SingletonCopy = 1,//单人副本
        MultipleCopy = 2,//多人副本
        WudojoCopy = 3,//无极镜
        TowerCopy = 4,//天道阁
        WarCopy = 5,//战争秘境
        WarrantCopy = 6,//特勤处 战令副本
    }
}
