namespace GameServer.ShareModel
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no group type.
    /// </summary>
    public enum GroupType
    {
        Single = 1, //单人
        Team = 2,   //多人组队
        Home = 3,   //GM组队
    }

}
