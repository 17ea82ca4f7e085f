/*
 * Shop-related codes: a PK hall purchase count key, price keys grouped by feature into separate
 * numeric ranges, and quality grades from 11001.
 */
namespace GameServer.ShareModel
{
    public enum PkHallBuyCounts
    {
        PK_HALL_NORMAL_COUNT = 29010,
    }

    /// <summary>
    /// Price keys are set block by block rather than in order, e.g. unlock prices at 18001–18004
    /// and the hole cost at 20002. Each explicit value restarts counting for the members that
    /// follow it.
    /// </summary>
    public enum Price
    {
        //******************购买解锁**********************
        PRICE_UNLOCK_EQUIP = 18001,
        PRICE_UNLOCK_ITEM = PRICE_UNLOCK_EQUIP + 1,
        PRICE_UNLOCK_SOUL = PRICE_UNLOCK_EQUIP + 2,
        PRICE_UNLCOK_STORE = PRICE_UNLOCK_EQUIP + 3,
        //*******************珠宝合成*********************
        COMPOSE_JEWEL_COST = 21001,        //珠宝合成费用
        //*******************开孔*************************
        EQUIP_SET_HOLE_COST = 20002,        //开孔费用
        //*****************pk大厅**************************
        PK_HALL_COST = 29001,             //pk大厅花体力 进入大厅时扣除
        //********************活动系统日常活动项目*************
        FISHING_ONE_COST = 30011,
        FISHING_BATCH_COST = FISHING_ONE_COST + 1,
        MINING_ONE_COST = 30021,
        MINING_BATCH_COST = MINING_ONE_COST + 1,
        BULLWHEEL_COST = 30031,
        MONEYTREE_COST = 30041,        //摇钱树花费铜钱
        //******************书院**************************
        BOOK_EXTRA_COST = 32001,//补领图鉴花销
    }

    /// <summary>
    /// Grades run from Super at 11001 through Piece at 11006, as offsets from Super.
    /// </summary>
    public enum Quality
    {
        Super   = 11001,
        First   = Super + 1,
        Second  = Super + 2,
        Third   = Super + 3,
        Fourth  = Super + 4,
        Piece   = Super + 5,
    }
}
