/*
 * Two plain integer attribute sets for equipment, one for base stats and one for extra stats.
 * Every value starts at zero, and no limits or logic apply.
 */
namespace GameServer.ShareModel
{
    /// <summary>
    /// 装备属性
    /// </summary>
    public class EquipAttribute
    {
        /// <summary>
        /// SPD appears both here and in EquipAttachAttibute as independent fields; nothing sums or
        /// syncs them.
        /// </summary>
        public int STR;
        public int DEF;
        public int ATS;
        public int ADF;
        public int CON;
        public int SPD;
        public int HP;
        public int MP;
    }
    /// <summary>
    /// 装备附加属性
    /// </summary>
    public class EquipAttachAttibute
    {
        /// <summary>
        /// 敏捷(AGL),暴击(CRI),格挡(BLK),反击(CTR),坦格(TGN),速度(SPD),命中(HIT)
        /// </summary>
        public int AGL, CRI, BLK, CTR, TGN,SPD, HIT;
    }
}
