/*
 * Numeric codes for kinds of game object, grouped by range: small values for content kinds, 13xxx
 * for baby kinds, 14xxx for currencies, 15xxx for item kinds and 17xxx for equipment slots.
 */
using Client;
using GameLib;
using UnityEngine;

namespace Client
{
    // 游戏对象类型
    public enum GameDataType
    {
        Null = 0,
        Skill = 1,            //技能
        Formation = 2,        //阵法
        BabyHead = 3,         //宝宝头像
        BabyBody = 4,         //宝宝立绘
        MonsterHead = 5,      //怪物头像
        MonsterBody = 6,      //怪物立绘
        Reputation = 7,       //声望
        Box = 8,              //宝箱

        Gold = 14001,      //金条
        Ingot = 14002,     //金锭

        Soldier = 13001, //士兵宝宝
        Magic = 13002,	//法师宝宝
        Assassin = 13003, //刺客宝宝
        ITEM_SOULHead = 13004, //精魄列表

        ITEM_EQUIP = 15001,                   //装备
        ITEM_SOUL = 15002,                     //宝宝精魄
        ITEM_EXPDAN = 15003,                 //经验丹
        ITEM_FORCEMEDICINE = 15004,     //力量药水
        ITEM_BUFFMEDICINE = 15005,      //战斗药水
        ITEM_REPUTATION = 15006,         //声望道具
        ITEM_GIFT = 15007,                     //礼包道具
        ITEM_JEWEL = 15008,                   //灵晶道具
        ITEM_MATERIAL = 15009,             //材料道具
        ITEM_DRAWING = 15010,               //图纸道具
        ITEM_INNER = 15011,                   //造化天书道具
        ITEM_ANTIQUE = 15115,              //古董
        ITEM_HORCRUX = 15310,        //魂宝道具
        ITEM_GOSSIP = 15311,              //谣言道具
        /// <summary>
        /// Slot codes run from 17001 to 17006, then jump to 17011 for EquipThings.
        /// </summary>
        EquipWeapons = 17001, EquipClothes = 17002, EquipShoes = 17003, EquipHelmet = 17004, EquipBracelet = 17005, EquipGloves = 17006, EquipThings = 17011, //装备位置(EquipmentPos, BaptizeController)
        /// <summary>
        /// These names reuse ITEM_* values, so Equipment equals ITEM_EQUIP (15001). Because the
        /// values are duplicated, Enum.ToString and Enum.GetName may return either name, and a
        /// switch cannot list both names as separate cases.
        /// </summary>
        Equipment = ITEM_EQUIP, SoulItem = ITEM_SOUL, BabyFood = ITEM_EXPDAN, StoneItem = ITEM_JEWEL, FragmentsItem = ITEM_MATERIAL, Horcrux = ITEM_HORCRUX, BabyOrnamentItem = 15114, //邮件奖励类型(EmailRewardObject), 15114命格
        Props = 15401, StyleItem = 15402, TitleItem = 15403, BabySkillItem = 15404, WeddingItem = 15405, ActiveItem = 15406, //数据中没有的物品类型,取不冲突的值
    }
}
