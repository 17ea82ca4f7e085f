/*
 * Codes for buildings, camp-fight rewards and cities, where each city building's code is built
 * from its city's code. A CityBuilding value is city * 10 + slot: dividing by 10 gives the
 * CityType, and the last digit is the building within that city, e.g. ChengDu3 = 4 * 10 + 3 = 43.
 * CityBuilding reads CityType's values even though CityType is declared after it, which C#
 * permits.
 */
namespace GameServer.ShareModel
{
    public enum BuildingType
    { 
        /// <summary>
        /// MIN and MAX bracket the real buildings, so a valid building code b satisfies MIN &lt; b
        /// &lt; MAX, here 1 through 6.
        /// </summary>
        MIN = 0,                                                //建筑起始值
        BUILDING_TREE = MIN + 1,                                //摇钱树
        GATEWAY = MIN + 2,                                      //古代角色入口
        MAIN_CITY = MIN + 3,                                    //主城
        ARENA = MIN + 4,                                        //竞技场
        FORGE_HOUSE = MIN + 5,                                  //铸金房 
        SHOP = MIN + 6,                                         //商店
        /// <summary>
        /// MAX takes the value after SHOP, 7; a building added before it moves MAX up with it.
        /// </summary>
        MAX,                                                    //建筑的最大值
    }

    /// <summary>
    /// Reward and record kinds for the camp fight, numbered 1–7 as offsets from CampWinReward.
    /// </summary>
    public enum CampFightReward
    {
        CampWinReward = 1,                                        //诸侯争霸胜利奖励
        CampLoseReward = CampWinReward + 1,                       //诸侯争霸失败奖励
        CampMaxWinCounts = CampWinReward + 2,                     //诸侯争霸最大胜利次数
        CampMaxDamage = CampWinReward + 3,                        //诸侯争霸最大输出伤害
        CampKillBoss = CampWinReward + 4,                         //诸侯争霸击杀Boss
        CampOneFight = CampWinReward + 5,                         //诸侯争霸某场战斗
        CampLoseOneFight = CampWinReward + 6,                     //诸侯争霸某场战斗失利
    }

    /// <summary>
    /// Slots run from 1 to at most 8 per city. A slot of 11 or more would reach the next city's
    /// codes, e.g. XiAn with slot 11 gives 21, the value of ChangSha1.
    /// </summary>
    public enum CityBuilding
    {
        //**********************************XiAn******************************** 
        XiAn1 = (int)CityType.XiAn * 10 + 1,
        /// <summary>
        /// XiAn buildings occupy 11–17.
        /// </summary>
        XiAn2 = (int)CityType.XiAn * 10 + 2,
        XiAn3 = (int)CityType.XiAn * 10 + 3,
        XiAn4 = (int)CityType.XiAn * 10 + 4,
        XiAn5 = (int)CityType.XiAn * 10 + 5,
        XiAn6 = (int)CityType.XiAn * 10 + 6,
        XiAn7 = (int)CityType.XiAn * 10 + 7,
        //**********************************ChangSha*******************************
        ChangSha1 = (int)CityType.ChangSha * 10 + 1,
        /// <summary>
        /// ChangSha has six buildings, 21–26, so 27 is unused.
        /// </summary>
        ChangSha2 = (int)CityType.ChangSha * 10 + 2,
        ChangSha3 = (int)CityType.ChangSha * 10 + 3,
        ChangSha4 = (int)CityType.ChangSha * 10 + 4,
        ChangSha5 = (int)CityType.ChangSha * 10 + 5,
        ChangSha6 = (int)CityType.ChangSha * 10 + 6,
        //**********************************SuZhou********************************
        SuZhou1 = (int)CityType.SuZhou * 10 + 1,
        /// <summary>
        /// SuZhou buildings occupy 31–37.
        /// </summary>
        SuZhou2 = (int)CityType.SuZhou * 10 + 2,
        SuZhou3 = (int)CityType.SuZhou * 10 + 3,
        SuZhou4 = (int)CityType.SuZhou * 10 + 4,
        SuZhou5 = (int)CityType.SuZhou * 10 + 5,
        SuZhou6 = (int)CityType.SuZhou * 10 + 6,
        SuZhou7 = (int)CityType.SuZhou * 10 + 7,
        //**********************************ChengDu********************************
        ChengDu1 = (int)CityType.ChengDu * 10 + 1,
        /// <summary>
        /// ChengDu buildings occupy 41–47.
        /// </summary>
        ChengDu2 = (int)CityType.ChengDu * 10 + 2,
        ChengDu3 = (int)CityType.ChengDu * 10 + 3,
        ChengDu4 = (int)CityType.ChengDu * 10 + 4,
        ChengDu5 = (int)CityType.ChengDu * 10 + 5,
        ChengDu6 = (int)CityType.ChengDu * 10 + 6,
        ChengDu7 = (int)CityType.ChengDu * 10 + 7,
        //**********************************ShengJing********************************
        ShengJing1 = (int)CityType.ShengJing * 10 + 1,
        /// <summary>
        /// ShengJing has eight buildings, 51–58, the most of any city.
        /// </summary>
        ShengJing2 = (int)CityType.ShengJing * 10 + 2,
        ShengJing3 = (int)CityType.ShengJing * 10 + 3,
        ShengJing4 = (int)CityType.ShengJing * 10 + 4,
        ShengJing5 = (int)CityType.ShengJing * 10 + 5,
        ShengJing6 = (int)CityType.ShengJing * 10 + 6,
        ShengJing7 = (int)CityType.ShengJing * 10 + 7,
        ShengJing8 = (int)CityType.ShengJing * 10 + 8,
        //**********************************JingShi********************************
        JingShi1 = (int)CityType.JingShi * 10 + 1,
        /// <summary>
        /// JingShi has five buildings, 61–65.
        /// </summary>
        JingShi2 = (int)CityType.JingShi * 10 + 2,
        JingShi3 = (int)CityType.JingShi * 10 + 3,
        JingShi4 = (int)CityType.JingShi * 10 + 4,
        JingShi5 = (int)CityType.JingShi * 10 + 5,
        //**********************************YunNan********************************
        YunNan1 = (int)CityType.YunNan * 10 + 1,
        /// <summary>
        /// YunNan buildings occupy 71–77.
        /// </summary>
        YunNan2 = (int)CityType.YunNan * 10 + 2,
        YunNan3 = (int)CityType.YunNan * 10 + 3,
        YunNan4 = (int)CityType.YunNan * 10 + 4,
        YunNan5 = (int)CityType.YunNan * 10 + 5,
        YunNan6 = (int)CityType.YunNan * 10 + 6,
        YunNan7 = (int)CityType.YunNan * 10 + 7,
        //**********************************NanJing********************************
        NanJing1 = (int)CityType.NanJing * 10 + 1,
        /// <summary>
        /// NanJing has six buildings, 81–86.
        /// </summary>
        NanJing2 = (int)CityType.NanJing * 10 + 2,
        NanJing3 = (int)CityType.NanJing * 10 + 3,
        NanJing4 = (int)CityType.NanJing * 10 + 4,
        NanJing5 = (int)CityType.NanJing * 10 + 5,
        NanJing6 = (int)CityType.NanJing * 10 + 6,
        //**********************************YiLi********************************
        YiLi1 = (int)CityType.YiLi * 10 + 1,
        /// <summary>
        /// YiLi buildings occupy 91–97.
        /// </summary>
        YiLi2 = (int)CityType.YiLi * 10 + 2,
        YiLi3 = (int)CityType.YiLi * 10 + 3,
        YiLi4 = (int)CityType.YiLi * 10 + 4,
        YiLi5 = (int)CityType.YiLi * 10 + 5,
        YiLi6 = (int)CityType.YiLi * 10 + 6,
        YiLi7 = (int)CityType.YiLi * 10 + 7,
        //**********************************DongJing********************************
        DongJing1 = (int)CityType.DongJing * 10 + 1,
        /// <summary>
        /// DongJing gives the first three-digit codes, 10 * 10 + slot = 101–107; the city is still
        /// code / 10.
        /// </summary>
        DongJing2 = (int)CityType.DongJing * 10 + 2,
        DongJing3 = (int)CityType.DongJing * 10 + 3,
        DongJing4 = (int)CityType.DongJing * 10 + 4,
        DongJing5 = (int)CityType.DongJing * 10 + 5,
        DongJing6 = (int)CityType.DongJing * 10 + 6,
        DongJing7 = (int)CityType.DongJing * 10 + 7,
        //**********************************YangZhou********************************
        YangZhou1 = (int)CityType.YangZhou * 10 + 1,
        /// <summary>
        /// YangZhou buildings occupy 111–117, the highest codes.
        /// </summary>
        YangZhou2 = (int)CityType.YangZhou * 10 + 2,
        YangZhou3 = (int)CityType.YangZhou * 10 + 3,
        YangZhou4 = (int)CityType.YangZhou * 10 + 4,
        YangZhou5 = (int)CityType.YangZhou * 10 + 5,
        YangZhou6 = (int)CityType.YangZhou * 10 + 6,
        YangZhou7 = (int)CityType.YangZhou * 10 + 7,
    }

    /// <summary>
    /// Cities are numbered 1–11 with no gaps. CityBuilding multiplies these numbers by 10, so
    /// renumbering a city changes every building code in it.
    /// </summary>
    public enum CityType
    {
        XiAn = 1,
        ChangSha = 2,
        SuZhou = 3,
        ChengDu = 4,
        ShengJing = 5,
        JingShi = 6,
        YunNan = 7,
        NanJing = 8,
        YiLi = 9,
        DongJing = 10,
        /// <summary>
        /// YangZhou is the highest city number, 11.
        /// </summary>
        YangZhou = 11,
    }
}
