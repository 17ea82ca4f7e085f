/*
 * Holds the interface text as string constants, grouped by region into stat labels, currency and
 * cost messages, shop texts, equipment and gem results, general labels, friend texts and PK hall
 * texts. Callers use them both as label prefixes joined to a number, as CharacterControl does with
 * Lv and the stat names, and as whole messages for the pop-up and the short message bar, such as
 * NotEnoughLevel and DoFailed.
 */
namespace Client
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class ChineseScript
    {
        #region 属性
        /// <summary>
        /// Being const, each value is compiled into the code that uses it, so a changed text only
        /// shows once those callers are rebuilt too.
        /// </summary>
        public const string ATC = "攻击";
        public const string DEF = "防御";
        public const string ATS = "魔攻";
        public const string ADF = "魔防";
        public const string HP = "生命";
        public const string MP = "元神";
        public const string SPD = "速度";
        public const string CHM = "魅惑";
        public const string AGL = "闪避";
        public const string CRI = "暴击";
        public const string BLK = "格挡";
        public const string CTR = "反击";
        public const string TGN = "韧性";
        public const string HIT = "命中";
        public const string STR = "力量";
        public const string SPR = "精神";
        public const string INT = "智力";
        public const string AGI = "敏捷";
        public const string STA = "体质";
        public const string ALL = "全属性";
        #endregion

        #region 货币与消耗
        public const string Gold = "金币";
        public const string GoldIngot = "元宝";
        public const string YouDetermineCost = "确定花费";
        public const string NotEnoughGold = "金币不足";
        public const string NotEnoughIngot = "元宝不足";
        public const string NotEnoughReputation = "声望不足";
        public const string NotEnoughCash = "现金不足";
        /// <summary>
        /// Shown in the pop-up when an item's equip_level is above the wearer's level.
        /// </summary>
        public const string NotEnoughLevel = "等级不足";
        public const string NotEnoughNumber = "数量不足";
        public const string BuyPKCountNull = "今日购买次数已用完";
        #endregion

        #region 购买
        public const string ModernBuyOK = "购买成功";
        public const string ModernBuyNoOK = "购买失败";
        /// <summary>
        /// Ends in a full-width comma, so it reads as the first part of a longer message rather
        /// than on its own.
        /// </summary>
        public const string ModernClickBuybefore = "购买后将替换现有的，";
        public const string ModernClickBuy = "确定购买吗？";
        public const string ModernClickRoomMessage = "你还没有房子，请先购买房子";
        public const string ModernClickRoomNoWork = "体力已满，无需休息";
        #endregion

        #region 装备与宝石
        public const string EquipForge = "锻造成功";
        public const string EquipEnchants = "附魔成功";
        public const string OpenEquipHole = "开孔成功";
        public const string EquipSetJewel1 = "镶嵌成功";
        public const string EquipSetJewel2 = "取回成功";
        public const string ClickGem = "请先选择宝石";
        public const string ComposeJewel = "合成成功";
        public const string GemStrengthenedToLimit = "宝石已升到最高级";
        #endregion

        #region 通用
        /// <summary>
        /// Unlike the stat names, Lv carries its own colon before the number.
        /// </summary>
        public const string Lv = "等级:";
        public const string Rest = "剩余时间";
        public const string Introduction = "介绍";
        public const string FullScreen = "全屏";
        /// <summary>
        /// Shown by CharacterControl's equip reply when the server returns no slots.
        /// </summary>
        public const string DoFailed = "操作失败";
        public const string UnlockFailed = "解锁失败";
        public const string ClickAWork = "可接的工作已满";
        public const string SystemOpenOK = "功能已开启";
        public const string SystemOpenNO = "该功能尚未开启";
        #endregion

        #region 好友
        public const string InputTextNONull = "请输入玩家名字";
        public const string InputTextNOOK = "输入的名字不合法";
        public const string DeleteFriendNOOK = "删除好友失败";
        #endregion

        #region PK大厅
        public const string BranchText = "线路";
        public const string ChangeBranchOK = "切换线路成功";
        public const string ChangeBranchNotOK = "切换线路失败";
        public const string ChangeHallTypeOK = "切换大厅成功";
        public const string ChangeHallTypeNotOK = "切换大厅失败";
        /// <summary>
        /// The three hall names are numbered 1 to 3 in order from junior to senior hall.
        /// </summary>
        public const string PortalName1 = "初级大厅";
        public const string PortalName2 = "中级大厅";
        public const string PortalName3 = "高级大厅";
        /// <summary>
        /// Has no subject of its own, so it needs a name placed before it to read as a sentence.
        /// </summary>
        public const string PKRevenge1 = "击败了你";
        #endregion
    }
}
