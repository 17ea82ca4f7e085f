/*
 * Three enchant kinds numbered 0–2, each named after a weapon.
 */
namespace GameServer.ShareModel
{
    public enum EnchantsType
    { 
        RedDevils = 0,          //赤炼魔杖
        BloodMagic = 1,         //天血魔刀
        Paralysis = 2,          //麻痹之刺
    }
}
