namespace GameServer.ShareModel
{
    //*****************签到类型*****************/
    public enum SignInRewardType
    {
        /// <summary>
        /// Values 1–3. 0 is not a member.
        /// </summary>
        OneDay = 1,         //单天奖励
        LastDays = 2,       //连续奖励
        AccumulateDays = 3, //总天数奖励
    }

    public enum SignInType
    { 
        /// <summary>
        /// Values 1–3. 0 is not a member.
        /// </summary>
        DAYS = 1,           //天
        WEEK = 2,           //周
        MONTH = 3,          //月
    }
}
