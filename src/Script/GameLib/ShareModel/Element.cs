namespace GameServer.ShareModel
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no element.
    /// </summary>
    public enum ElementType
    {
        metal = 1,//金
        wood = 2,//木
        water = 3,//水
        fire = 4,//火
        earth = 5,//土
    }
}
