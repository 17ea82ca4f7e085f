/*
 * Treasure digging modes: 1 for normal, 2 for high.
 */
namespace GameServer.ShareModel
{
    public enum TreasureType
    { 
        NormalTreasure = 1,                 //普通挖秘宝
        HighTreasure = 2,                   //高级挖秘宝
    }
}
