/*
 * Codes for player-held values counted up from 14001, each an offset from VALUE_MONEY_GOLD.
 */
namespace GameServer.ShareModel
{
    public enum GameValueType
    { 
        /// <summary>
        /// ItemType's Money 14001, Exp 14004 and SW 14005 equal VALUE_MONEY_GOLD, VALUE_EXP and
        /// VALUE_REPUTATION here, so reward values typed with those ItemType members carry these
        /// codes.
        /// </summary>
        VALUE_MONEY_GOLD = 14001,                           //铜钱（游戏币）
        VALUE_MONEY_INGOT = VALUE_MONEY_GOLD + 1,           //元宝
        VALUE_FORCE = VALUE_MONEY_GOLD + 2,                 //体力
        VALUE_EXP = VALUE_MONEY_GOLD + 3,                   //经验值
        VALUE_REPUTATION = VALUE_MONEY_GOLD + 4,            //声望
        VALUE_VIP = VALUE_MONEY_GOLD + 5,                   //V.i.p
        VALUE_LEVEL = VALUE_MONEY_GOLD + 6,                 //英雄等级
        VALUE_CASH = VALUE_MONEY_GOLD + 7,                  //现金
        VALUE_INNER = VALUE_MONEY_GOLD + 8,                 //内力
        VALUE_SUIT = VALUE_MONEY_GOLD + 9,                  //分身
        VALUE_FREE_SLOT = VALUE_MONEY_GOLD + 10,            //空余格子
        VALUE_UNION_WEATH = VALUE_MONEY_GOLD + 11,          //帮派财富
        VALUE_SOUL_STONE = VALUE_MONEY_GOLD + 12,           //碎魂石
        VALUE_FASHION_ESSENCE = VALUE_MONEY_GOLD + 13,           //时装精华
        TITLE = VALUE_MONEY_GOLD + 14,           //称号
        /// <summary>
        /// VALUE_END follows TITLE (14015) at 14016, so valid codes run from 14001 up to VALUE_END
        /// exclusive; new members go before it.
        /// </summary>
        VALUE_END,                                          //结束的值
    }
}
