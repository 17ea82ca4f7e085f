/*
 * Single-bit flags for three positions, so any set of locked positions fits in one value, e.g.
 * Pos1 | Pos3 = 5.
 */
namespace GameServer.ShareModel
{
    public enum BaptizeLockData
    {
        Pos1 = 0x01,//0001
        Pos2 = 0x02,//0010
        Pos3 = 0x04,//0100
    }
}
