/*
 * One code, 32002, for claiming missed book rewards with an item.
 */
namespace GameServer.ShareModel
{
    public enum BookType
    {
        BookMultiReward = 32002,//道具补领图鉴奖励
    }
}
