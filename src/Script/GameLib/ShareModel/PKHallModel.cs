/*
 * Scene kinds: 0 for the arena, where player info is not refreshed, and 1 for the PK hall.
 */
namespace GameServer.ShareModel
{
    public enum PKSceneType
    {
        Arena = 0,                          //竞技场 不能刷新玩家信息
        PKHall = 1,                         //擂台
    }
}
