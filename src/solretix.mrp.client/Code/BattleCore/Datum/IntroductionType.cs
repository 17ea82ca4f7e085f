using GameLib;
using UnityEngine;

namespace Client
{
    public enum IntroductionButtonType
    {
        /// <summary>
        /// None below is an alias of Null, and both are 0, so ToString on 0 may return either name
        /// and a switch cannot list both.
        /// </summary>
        Null = 0,
        BabyUpgrade = 1, //宝宝升级，转生
        BabyInherit = 2, //宝宝继承
        BabyExchange = 3,//转生兑换

        Buy = 4,//购买
        Sell = 5,//出售
        Use = 6,//使用
        Store = 7,//储藏
        TakeOut = 8,//取出
        Equip = 9,//穿上
        NoEquip = 10,//脱下

        Strengthen = 11,//强化
        Forge = 12, //锻造
        Pathfinding = 13,//寻路途径
        Compound = 14,          //合成 //宝宝合成
        Decomposition = 15,//分解
        EquipGossip = 16,       //出战 //悬赏出战
        NoEquipGossip = 17,  //悬赏不上战斗
        SellGossip = 18,        //取消 //悬赏出售
        None = Null,
    }
}
