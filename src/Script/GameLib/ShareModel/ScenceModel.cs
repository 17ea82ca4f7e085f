namespace GameServer.ShareModel
{
    /// <summary>
    /// 场景类型
    /// </summary>
    public enum SceneType
    {
        /// <summary>
        /// 201001 and 201002.
        /// </summary>
        Scene_Camp = 201001,//诸侯争霸场景
        Scene_Arena = 201002,//竞技场
    }
}
