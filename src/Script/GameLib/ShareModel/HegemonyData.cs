/*
 * Setting and phase keys counted from 31000. Settings use offsets 1–9, and sign-up times and
 * phases use offsets 31–34, which leaves 31010–31030 unused.
 */
namespace GameServer.ShareModel
{
    public enum HegemonyData
    {
        Hegemony_Sign = 31000, //报名
        Hegemony_Level_Limit = Hegemony_Sign + 1,//等级限制
        Hegemony_Bet_Limit = Hegemony_Sign + 2,//下注限制
        Hegemony_Tax = Hegemony_Sign + 3,//税率
        Hegemony_Win_Ratio = Hegemony_Sign + 4,//胜利倍率
        Hegemony_Bet_Time = Hegemony_Sign + 5, //下注时间
        Hegemony_Send_Reward = Hegemony_Sign + 6,//发奖时间
        Hegemony_Look_Limit = Hegemony_Sign + 7,//观看人数
        Hegemony_Min_Counts = Hegemony_Sign + 8,//最少人数
        Hegemony_Max_Lose_Count = Hegemony_Sign + 9,//淘汰赛每阵容最大失败次数
        /// <summary>
        /// This jumps to offset 31, giving 31031 and leaving a gap after Hegemony_Max_Lose_Count at
        /// 31009.
        /// </summary>
        Hegemony_Sign_Begin_Time = Hegemony_Sign + 31,//报名开始时间
        Hegemony_Sign_End_Time = Hegemony_Sign + 32,//报名结束时间
        Hegemony_Knockout = Hegemony_Sign + 33,//淘汰赛中
        Hegemony_Formal = Hegemony_Sign + 34,//决赛中
    }
}
