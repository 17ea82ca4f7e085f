namespace GameServer.ShareModel
{
    /// <summary>
    /// None = 0 is the default. Growth kinds are 1–4.
    /// </summary>
    public enum BabyGrowthType
    { 
        None = 0,
        Atc = 1,//攻击成长
        Hp = 2,//血量成长
        Def = 3,//统领成长
        Spd = 4,//敏捷成长
    }
}
