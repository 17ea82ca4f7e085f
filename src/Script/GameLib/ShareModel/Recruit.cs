/*
 * Recruit result kinds (soul or baby), and recruit soul modes 22001–22004 pairing a currency with
 * one or ten draws.
 */
namespace GameServer.ShareModel
{
    public enum RecruitGetType
    {
        Soul,
        Baby,
    }

    public enum RecruitSoulType
    {
        RECRUIT_MONEY_ONE = 22001, //金币1次
        RECRUIT_MONEY_TEN = 22002, //金币10次
        RECRUIT_INGOT_ONE = 22003, //元宝1次
        RECRUIT_INGOT_TEN = 22004, //元宝10次
    }
}
