/*
 * Player states: 0 is the initial in-game state, 1 is in the PK hall.
 */
namespace GameServer.ShareModel
{
    public enum PlayerState
    {
        STATE_INIT = 0,//游戏中初始状态
        STATE_PKHALL,//擂台
    }
}
