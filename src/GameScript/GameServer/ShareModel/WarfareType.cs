/*
 * Names how a union war event decides its winning union; Score_War is 0, the default.
 */
namespace GameServer.ShareModel
{
    public enum UnionWarfareType
    {
        Score_War,//活动时间后积分最高工会获胜
        Knockout_War,//淘汰战，活动时间后积分最低工会淘汰，剩余最后的工会获胜
        None_War
    }
}
