/*
 * One reward entry per login_id, with ids, a bool flag and an end DateTime; the static constructor
 * registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Reward
    {
        public Role_Reward() { }
        static Role_Reward()
        {
            Serialization.RegisterSerializeType<Role_Reward>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int reward_id { get; set; }
        public int reward_type { get; set; }
        /// <summary>
        /// A bool, so a new instance reads false, and reward_endtime reads DateTime.MinValue.
        /// </summary>
        public bool reward_istake { get; set; }
        public DateTime reward_endtime { get; set; }
                           
    }
}
