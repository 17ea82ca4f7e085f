/*
 * Tracks a start DateTime and three ints per login_id, with no logic beyond serializer
 * registration.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Online_Log
    {
        public Role_Online_Log() { }
        static Role_Online_Log()
        {
            Serialization.RegisterSerializeType<Role_Online_Log>();
        }
        
        public long login_id { get; set; }
        public DateTime start_time { get; set; }
        public int accumulate_online_time { get; set; }
        public int finish_online_time { get; set; }
        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int is_get_reward { get; set; }
                           
    }
}
