/*
 * A single scene value, 0, for the strengthening system.
 */
namespace GameServer.ShareModel
{
    public enum Scene
    { 
        STRENGTHE_SYSTEM = 0,   //强化系统
    }
}
