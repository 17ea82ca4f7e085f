/*
 * Formation effect codes 1–13, each an offset from FORMATION_ATC.
 */
namespace GameServer.ShareModel
{
    public enum FormationEffectType
    { 
        /// <summary>
        /// Codes 1–7 equal ATTRIBUTE_ATC through ATTRIBUTE_SPD, so those effects match attributes
        /// by value. Codes 8–13 do not line up with the attributes, e.g. FORMATION_AGL is 8 while
        /// ATTRIBUTE_AGL is 15.
        /// </summary>
        FORMATION_ATC = 1,                              //武 
        FORMATION_DEF = FORMATION_ATC + 1,              //统
        FORMATION_ATS = FORMATION_ATC + 2,              //魔 
        FORMATION_ADF = FORMATION_ATC + 3,              //智 
        FORMATION_HP = FORMATION_ATC + 4,               //生命 
        FORMATION_MP = FORMATION_ATC + 5,               //神 
        FORMATION_SPD = FORMATION_ATC + 6,              //敏 
        FORMATION_AGL = FORMATION_ATC + 7,              //闪上 
        FORMATION_CRI = FORMATION_ATC + 8,              //暴上 
        FORMATION_BLK = FORMATION_ATC + 9,              //格上
        FORMATION_CTR = FORMATION_ATC + 10,             //反击上 
        FORMATION_TGN = FORMATION_ATC + 11,             //担 
        FORMATION_HIT = FORMATION_ATC + 12,             //命中上  
    }
}
