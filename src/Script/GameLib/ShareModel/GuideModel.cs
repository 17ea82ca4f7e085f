namespace GameServer.ShareModel
{
    /// <summary>
    /// Guide is 0, the default.
    /// </summary>
    public enum GuideType
    { 
        Guide = 0,//引导
        Dialog = 1,//对话
        GuideUnfinished = 2,//引导未完成
    }
}
