/*
 * Holds a reward_type, a DateTime, a short is_reward flag and sign_last_days per login_id; the
 * type is registered with Serialization from the static constructor.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_SignIn_Reward
    {
        public Role_SignIn_Reward() { }
        static Role_SignIn_Reward()
        {
            Serialization.RegisterSerializeType<Role_SignIn_Reward>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public short reward_type { get; set; }
        public DateTime reward_time { get; set; }
        /// <summary>
        /// A short, not a bool, so any value from -32768 to 32767 can be stored.
        /// </summary>
        public short is_reward { get; set; }
        public int sign_last_days { get; set; }
                           
    }
}
