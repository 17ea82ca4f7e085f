/*
 * Attribute codes in contiguous blocks, each written as a base plus an offset. Flat stats are 1–7
 * and their percent forms 8–14. Combat ratios are 15–21, primary stats 22–27 and their percent
 * forms 28–33, then the experience bonus at 34. A flat stat and its percent form are 7 apart, e.g.
 * ATTRIBUTE_HP 5 and ATTRIBUTE_PERCENT_HP 12; primary stats and their percent forms are 6 apart,
 * e.g. ATTRIBUTE_STR 22 and ATTRIBUTE_PERCENT_STR 28.
 */
namespace GameServer.ShareModel
{
    
    public enum AttributeType
    {
        ATTRIBUTE_ATC = 1,                          //武攻 
        ATTRIBUTE_DEF = ATTRIBUTE_ATC + 1,          //统率 
        ATTRIBUTE_ATS = ATTRIBUTE_ATC + 2,          //魔攻 
        ATTRIBUTE_ADF = ATTRIBUTE_ATC + 3,          //智力 
        ATTRIBUTE_HP = ATTRIBUTE_ATC + 4,           //最大生命 
        ATTRIBUTE_MP = ATTRIBUTE_ATC + 5,           //元神 
        /// <summary>
        /// ATTRIBUTE_SPD is 7 and the next block restarts at 8, so a new flat stat here would take
        /// the value of ATTRIBUTE_PERCENT_ATC.
        /// </summary>
        ATTRIBUTE_SPD = ATTRIBUTE_ATC + 6,          //敏捷 
        //*********************************/
        ATTRIBUTE_PERCENT_ATC = 8,                          //武攻比 
        ATTRIBUTE_PERCENT_DEF = ATTRIBUTE_PERCENT_ATC + 1,  //统率比 
        ATTRIBUTE_PERCENT_ATS = ATTRIBUTE_PERCENT_ATC + 2,  //魔攻比 
        ATTRIBUTE_PERCENT_ADF = ATTRIBUTE_PERCENT_ATC + 3,  //智力比 
        ATTRIBUTE_PERCENT_HP = ATTRIBUTE_PERCENT_ATC + 4,   //最大生命比 
        ATTRIBUTE_PERCENT_MP = ATTRIBUTE_PERCENT_ATC + 5,   //元神比 
        ATTRIBUTE_PERCENT_SPD = ATTRIBUTE_PERCENT_ATC + 6,  //敏捷比 
        //*********************************/
        ATTRIBUTE_AGL = 15,                         //闪避比 
        ATTRIBUTE_CRI = ATTRIBUTE_AGL + 1,          //暴击比 
        ATTRIBUTE_BLK = ATTRIBUTE_AGL + 2,          //格挡比 
        ATTRIBUTE_CTR = ATTRIBUTE_AGL + 3,          //反击比 
        ATTRIBUTE_TGN = ATTRIBUTE_AGL + 4,          //反伤比 
        ATTRIBUTE_HIT = ATTRIBUTE_AGL + 5,          //命中率修正 
        /// <summary>
        /// ATTRIBUTE_CHM is 21, the last value before ATTRIBUTE_STR at 22, so this block has no
        /// free value.
        /// </summary>
        ATTRIBUTE_CHM = ATTRIBUTE_AGL + 6,          //诱惑修正 
        //******************************************************/
        ATTRIBUTE_STR = 22,                         //力量 
        ATTRIBUTE_SPR = ATTRIBUTE_STR + 1,          //精神 
        ATTRIBUTE_INT = ATTRIBUTE_STR + 2,          //智力 
        ATTRIBUTE_AGI = ATTRIBUTE_STR + 3,          //敏捷 
        ATTRIBUTE_STA = ATTRIBUTE_STR + 4,          //体质 
        /// <summary>
        /// ATTRIBUTE_ALL is 27, and the percent block starts right after it at 28, so adding a
        /// member here would collide with ATTRIBUTE_PERCENT_STR.
        /// </summary>
        ATTRIBUTE_ALL = ATTRIBUTE_STR + 5,          //全属性
        //******************************************************/
        ATTRIBUTE_PERCENT_STR = 28,                                     //力量 
        ATTRIBUTE_PERCENT_SPR = ATTRIBUTE_PERCENT_STR + 1,              //精神 
        ATTRIBUTE_PERCENT_INT = ATTRIBUTE_PERCENT_STR + 2,              //智力 
        ATTRIBUTE_PERCENT_AGI = ATTRIBUTE_PERCENT_STR + 3,              //敏捷 
        ATTRIBUTE_PERCENT_STA = ATTRIBUTE_PERCENT_STR + 4,              //体质 
        ATTRIBUTE_PERCENT_ALL = ATTRIBUTE_PERCENT_STR + 5,              //全属性 
        //******************************************************/
        ATTRIBUTE_PERCENT_EXP = 34,                 //经验获得
        /// <summary>
        /// These twelve names are indexes 0–11 into a twelve-slot attribute array, not attribute
        /// codes. Their values overlap the codes above: DEF is 1 like ATTRIBUTE_ATC, HP is 2 like
        /// ATTRIBUTE_DEF, and ATCP is 8 like ATTRIBUTE_PERCENT_ATC. A comparison by value cannot
        /// tell which meaning is intended.
        /// </summary>
        ATC = 0, DEF = 1, HP = 2, SPD = 3, CRI = 4, TGN = 5, AGL = 6, HIT = 7, ATCP = 8, DEFP = 9, HPP = 10, SPDP = 11, //12格属性数组的下标(IntroductionControl)
    }
}
