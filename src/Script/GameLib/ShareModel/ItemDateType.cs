/*
 * Item data kinds starting at 33001, with reputation following at 33002.
 */
namespace GameServer.ShareModel
{
    public enum ItemDateType
    {
        normal = 33001,//一般
        reputation,//声望
    }
}
