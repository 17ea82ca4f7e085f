/*
 * Second wide record per login_id: four byte arrays, many int and short counters, several
 * DateTimes and one string. It has no methods or checks, so callers read and write each property
 * directly. The static constructor passes the type to Serialization.RegisterSerializeType once,
 * before the first instance or static access.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Info_Other
    {
        public Role_Info_Other() { }
        static Role_Info_Other()
        {
            Serialization.RegisterSerializeType<Role_Info_Other>();
        }
        
        public long login_id { get; set; }
        /// <summary>
        /// The array reference is stored as given and is null on a new instance; role_baby,
        /// role_buff and role_mingge behave the same way.
        /// </summary>
        public byte[] role_skill { get; set; }
        public int role_team_pos { get; set; }
        public byte[] role_baby { get; set; }
        /// <summary>
        /// These count_all ints are not checked against anything here, and each starts at 0.
        /// </summary>
        public int role_pack_equip_count_all { get; set; }
        public int role_pack_soul_count_all { get; set; }
        public int role_pack_item_count_all { get; set; }
        public int role_warehouse_count_all { get; set; }
        public int role_pack_mingge_count { get; set; }
        public int role_arena_lose { get; set; }
        public int role_arena_win { get; set; }
        public int role_arena_rank { get; set; }
        /// <summary>
        /// The non-nullable DateTimes in this class read DateTime.MinValue until assigned.
        /// </summary>
        public DateTime role_arena_cooling_time { get; set; }
        /// <summary>
        /// A short, so counts above 32767 do not fit; the same limit applies to the other short
        /// fields.
        /// </summary>
        public short role_arena_last_count { get; set; }
        public short role_arena_free_count { get; set; }
        public int role_pk_lose { get; set; }
        public int role_pk_win { get; set; }
        public int role_pk_equal { get; set; }
        public int role_pk_last_count { get; set; }
        public int role_pk_buycount { get; set; }
        public int role_pk_search_count { get; set; }
        public int role_signin_count { get; set; }
        public int role_buyforce_count { get; set; }
        public DateTime role_freeze_recruit_time3 { get; set; }
        public int role_team_formation { get; set; }
        /// <summary>
        /// Pay and recharge are separate ints, and nothing derives one from the other.
        /// </summary>
        public int role_goldingot_pay { get; set; }
        public int role_goldingot_recharge { get; set; }
        /// <summary>
        /// Typed as DateTime, not a number, so it holds a point in time rather than a count.
        /// </summary>
        public DateTime role_online_minute_all { get; set; }
        public string role_city { get; set; }
        public int role_copy_number { get; set; }
        public int role_dogz { get; set; }
        public byte[] role_buff { get; set; }
        public byte[] role_mingge { get; set; }
        public int role_mingge_piece { get; set; }
        public int role_lieming_state { get; set; }
        public short role_first_recruit { get; set; }
        public short role_first_refresh_recruit { get; set; }
        public int role_house { get; set; }
        public DateTime role_house_use_time { get; set; }
        public int role_car { get; set; }
        public DateTime role_car_use_time { get; set; }
        public short role_work_state { get; set; }
        public short role_house_last_count { get; set; }
        public short role_car_last_count { get; set; }
        public int role_moneytree_count { get; set; }
        public int role_wheel_count { get; set; }
        public int role_trailcopy_free_count { get; set; }
        public int role_trailcopy_ingot_count { get; set; }
        public short role_bujinkan_refresh_count { get; set; }
        public short role_is_refresh_daily_task { get; set; }
        public int role_daily_liveness { get; set; }
        public int role_liveness_reward { get; set; }
        public int role_copysweep_count { get; set; }
        public int role_beat_money_count { get; set; }
        public int role_beat_goldingot_count { get; set; }
        public int role_inner_normal_count { get; set; }
        public int role_inner_high_count { get; set; }
        public int role_work_count { get; set; }
                           
    }
}
