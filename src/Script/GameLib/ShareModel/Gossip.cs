/*
 * Four gossip kinds numbered 1–4.
 */
namespace GameServer.ShareModel
{
    public enum GossipType
    { 
        QL = 1,
        BH = 2,
        ZQ = 3,
        XW = 4,
    }
}
