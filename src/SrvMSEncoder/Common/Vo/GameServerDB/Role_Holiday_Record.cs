/*
 * One holiday_id entry per login_id, with an int reward_state and a DateTime; the static
 * constructor registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Holiday_Record
    {
        public Role_Holiday_Record() { }
        static Role_Holiday_Record()
        {
            Serialization.RegisterSerializeType<Role_Holiday_Record>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int holiday_id { get; set; }
        public int reward_state { get; set; }
        /// <summary>
        /// Not nullable, so it reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime get_time { get; set; }
                           
    }
}
