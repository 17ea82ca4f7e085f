/*
 * Inspire kinds: 1 for the camp fight, 2 for the union boss.
 */
namespace GameServer.ShareModel
{
    public enum InspireType
    {
        Camp = 1,               //诸侯争霸鼓舞
        UnionBoss = 2,          //帮派首领鼓舞
    }
}
