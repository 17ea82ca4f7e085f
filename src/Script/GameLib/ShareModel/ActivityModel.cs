/*
 * Defines two sets of numeric codes for activities. Condition kinds count up from 5001. The daily
 * activities sit at 30001–30003, with the batch count at 30051. The login and recharge rewards
 * count up from 30100.
 */
namespace GameServer.ShareModel
{
    public enum ActivityConditionType
    {
        /// <summary>
        /// VIP, Recharge and Level are offsets from Login, which makes them 5002, 5003 and 5004;
        /// changing this base moves all three.
        /// </summary>
        Login = 5001,                                                           //登录时间;
        VIP = Login + 1,                                                        //VIP等级;
        Recharge = Login + 2,                                                   //充值;
        Level = Login + 3,                                                      //闯荡英雄等级;
    }

    public enum ActivityType
    {
        Activity_Tree = 30001,                                                  //摇钱树;
        Activity_Fishing = 30002,                                               //钓鱼;
        Activity_Mining = 30003,                                                //挖矿;
        /// <summary>
        /// This sits apart at 30051, which leaves room after the three daily activities at
        /// 30001–30003.
        /// </summary>
        Activity_Batch_Count = 30051,                                           //批量操作次数;

        /// <summary>
        /// Each member below is an offset from this base, so CollectBaby is 30100 + 7 = 30107, and
        /// renumbering Login shifts all seven.
        /// </summary>
        Login = 30100,                                                          //此处为登录奖励;
        Continuous_Login = Login + 1,                                           //连续登录;
        First_Recharge = Login + 2,                                             //首充送心;
        Return_Recharge = Login + 3,                                            //回馈领宠;
        Every_Recharge = Login + 4,                                             //充值返乐;
        Use_Item = Login + 5,                                                   //登录使用;
        Level_Reward = Login + 6,                                               //等级奖励;
        CollectBaby = Login + 7,                                                //收集伙伴
    }
}
