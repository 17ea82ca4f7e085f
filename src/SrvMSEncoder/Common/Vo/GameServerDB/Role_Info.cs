/*
 * Wide flat record for one role keyed by a long login_id: names, stat and currency counters,
 * equipment slot ints, short flags and codes, DateTimes and two doubles. It has no methods, so
 * callers set and read each value directly and any range or consistency rule lives in the code
 * that uses it. The static constructor registers the type with Serialization once, before first
 * use.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Info
    {
        /// <summary>
        /// A new instance holds 0 in numeric properties, null in strings and in nullable DateTimes,
        /// and DateTime.MinValue in the other DateTimes.
        /// </summary>
        public Role_Info() { }
        static Role_Info()
        {
            Serialization.RegisterSerializeType<Role_Info>();
        }
        
        public long login_id { get; set; }
        public string role_name { get; set; }
        public int role_title { get; set; }
        /// <summary>
        /// Short fields like this one hold only -32768 to 32767; widening one changes the property
        /// type that callers see.
        /// </summary>
        public short role_sex { get; set; }
        public short role_modern_sex { get; set; }
        public short role_profession { get; set; }
        public string role_life_profession { get; set; }
        public int role_level { get; set; }
        public int role_reputation { get; set; }
        public int role_fight_force { get; set; }
        public short role_vip { get; set; }
        public int role_score { get; set; }
        public int role_HP { get; set; }
        public int role_MP { get; set; }
        public int role_ATC { get; set; }
        public int role_DEF { get; set; }
        public int role_ATS { get; set; }
        public int role_ADF { get; set; }
        public int role_SPD { get; set; }
        public int role_CHM { get; set; }
        public int role_AGL { get; set; }
        public int role_CRI { get; set; }
        public int role_BLK { get; set; }
        public int role_CTR { get; set; }
        public int role_TGN { get; set; }
        public int role_HIT { get; set; }
        public int role_anger { get; set; }
        public int role_exp { get; set; }
        public int role_evil { get; set; }
        /// <summary>
        /// Nothing here keeps role_boby_force within role_boby_max_force.
        /// </summary>
        public int role_boby_force { get; set; }
        public int role_boby_max_force { get; set; }
        public int role_unused_points { get; set; }
        public int role_avatar { get; set; }
        /// <summary>
        /// A long, unlike the int currencies after it, which stop at 2,147,483,647.
        /// </summary>
        public long role_gold { get; set; }
        public int role_gold_ingot { get; set; }
        public int role_cash { get; set; }
        public int role_suit { get; set; }
        public int role_slot_free_count { get; set; }
        /// <summary>
        /// The equipment slots are plain ints with no link to any equipment record; each is 0 on a
        /// new instance.
        /// </summary>
        public int role_equip_helmet { get; set; }
        public int role_equip_clothes { get; set; }
        public int role_equip_shoes { get; set; }
        public int role_equip_belt { get; set; }
        public int role_equip_bracelet1 { get; set; }
        public int role_equip_bracelet2 { get; set; }
        public int role_equip_ring1 { get; set; }
        public int role_equip_ring2 { get; set; }
        public int role_equip_necklace { get; set; }
        public int role_equip_weapon { get; set; }
        public int role_equip_fashion { get; set; }
        public int role_equip_accessory { get; set; }
        public int role_ride { get; set; }
        public int role_off_line_scene { get; set; }
        /// <summary>
        /// This and the other non-nullable DateTimes read DateTime.MinValue until set.
        /// </summary>
        public DateTime role_off_line_time { get; set; }
        public DateTime role_on_line_time { get; set; }
        public DateTime role_create_time { get; set; }
        public double role_gps_x { get; set; }
        public double role_gps_y { get; set; }
        public short role_isonline { get; set; }
        public short role_isvalid { get; set; }
        public DateTime role_reward_signin_time { get; set; }
        public int role_soul_stone { get; set; }
        public DateTime group_next_request_time { get; set; }
        /// <summary>
        /// Each start/end pair is two independent nullables. One can be null while the other is
        /// set, and nothing here orders them.
        /// </summary>
        public Nullable<DateTime> role_blockade_start_time { get; set; }
        public Nullable<DateTime> role_blockade_end_time { get; set; }
        public Nullable<DateTime> role_silenced_start_time { get; set; }
        public Nullable<DateTime> role_silenced_end_time { get; set; }
        public int role_inner { get; set; }
        public int melting_soul_id { get; set; }
        public int melting_soul_exp { get; set; }
                           
    }
}
