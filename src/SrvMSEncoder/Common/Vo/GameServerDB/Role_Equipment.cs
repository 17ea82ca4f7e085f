/*
 * Flat record for one equipment entry: integer keys, two strings, a run of int stat values, a byte
 * array and one optional int. Nothing here validates or derives a value; callers set each property
 * directly. The static constructor registers the type with Serialization once, before first use.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Equipment
    {
        public Role_Equipment() { }
        static Role_Equipment()
        {
            Serialization.RegisterSerializeType<Role_Equipment>();
        }
        
        public int role_equip_id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// A short, so values above 32767 do not fit.
        /// </summary>
        public short equip_type_id { get; set; }
        public string equip_engrave_name { get; set; }
        public string equip_name { get; set; }
        public int equip_HP { get; set; }
        public int equip_MP { get; set; }
        public int equip_ATC { get; set; }
        public int equip_DEF { get; set; }
        public int equip_ATS { get; set; }
        public int equip_ADF { get; set; }
        public int equip_SPD { get; set; }
        public int equip_AGL { get; set; }
        public int equip_CRI { get; set; }
        public int equip_BLK { get; set; }
        public int equip_CTR { get; set; }
        public int equip_TGN { get; set; }
        public int equip_HIT { get; set; }
        public int equip_wreck { get; set; }
        public int equip_profession { get; set; }
        public int equip_position { get; set; }
        public int equip_efficacy { get; set; }
        public int equip_up_number { get; set; }
        public int equip_skill_tapping { get; set; }
        /// <summary>
        /// Starts as null, as both strings do; the setter keeps the caller's array reference, so
        /// later edits to that array show up here.
        /// </summary>
        public byte[] equip_metagems { get; set; }
        public int equip_enchants_type { get; set; }
        public int equip_enchants_level { get; set; }
        /// <summary>
        /// Nullable, so unset reads as null, unlike the int properties above, which default to 0.
        /// </summary>
        public Nullable<int> equip_horcrux { get; set; }
                           
    }
}
