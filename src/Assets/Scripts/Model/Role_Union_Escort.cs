/*
 * One login's escort state within a union. It records names and level, an escort ID, start and
 * reward integers, a start time, progress, current coin and wealth values, and a bandit_times
 * counter. The static constructor registers the type with GameLib serialization once, on first
 * use. An unset start_time reads as DateTime.MinValue.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Escort
    {
        static Role_Union_Escort()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Escort>();
        }

        public long login_id { get; set; }
        public System.Guid union_id { get; set; }
        public string union_name { get; set; }
        public string role_name { get; set; }
        public int role_level { get; set; }
        public int escort_id { get; set; }
        public int start_escort { get; set; }
        public int get_reward { get; set; }
        public System.DateTime start_time { get; set; }
        public int progress { get; set; }
        public int cur_coin { get; set; }
        public int cur_weath { get; set; }
        public int bandit_times { get; set; }
    }
}
