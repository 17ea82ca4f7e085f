/*
 * Professions are 13001–13003, and None takes the next value, 13004, so a default-initialised
 * field holds 0 rather than None.
 */
namespace GameServer.ShareModel
{
    public enum RoleProfession
    { 
        SOLDIER = 13001,                                    //一级根型
        MAGIC,                                              //二级根型
        ASSASSIN,                                           //三级根型

        None,
    }
}
