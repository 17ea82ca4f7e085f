/*
 * Codes for kinds of animated figure: 0–3 for unit kinds and 13001 upward for the three base
 * types.
 */
namespace GameServer.ShareModel
{
    public enum AnimationType
    {
        Null = 0,                                                               //错误
        Baby = 1,                                                               //宝宝
        Monster = 2,                                                            //怪物
        Dogz = 3,                                                               //小怪宠
        /// <summary>
        /// The values 13001–13003 equal RoleProfession's SOLDIER, MAGIC and ASSASSIN, so a
        /// profession value casts directly to these members.
        /// </summary>
        Soldier = 13001,                                                        //一级根型
        Magic = Soldier + 1,                                                    //二级根型
        Assassin = Soldier + 2,                                                 //三级根型
    }
}
