/*
 * Fight base data codes from 27001: block, crit, and two values tied to equipment strengthening
 * and enchanting.
 */
namespace GameServer.ShareModel
{
    public enum FightBaseData
    { 
        FIGHT_DATA_BLK = 27001, //格挡
        FIGHT_DATA_CRI = FIGHT_DATA_BLK + 1,//暴击
        FIGHT_VALUE1 = FIGHT_DATA_BLK + 2,//装备强化
        FIGHT_VALUE2 = FIGHT_DATA_BLK + 3,//装备附魔
    }
}
