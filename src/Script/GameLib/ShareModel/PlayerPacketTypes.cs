/*
 * Pack kinds counted from 19001, with -1 as the error value.
 */
namespace GameServer.ShareModel
{
    public enum PackType
    { 
        PACK_ERROR = -1,
        PACK_ITEM = 19001,
        PACK_SOUL,          //魂魄包裹
        PACK_WAREHOUSE,     //仓库
        PACK_HORCRUX,       //魔魂碎片包裹
    }
}
