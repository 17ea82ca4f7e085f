/*
 * Logs a login_reward_id against a login_id with a DateTime; the static constructor registers the
 * type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Login_Reward
    {
        public Role_Login_Reward() { }
        static Role_Login_Reward()
        {
            Serialization.RegisterSerializeType<Role_Login_Reward>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int login_reward_id { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue until set.
        /// </summary>
        public DateTime time { get; set; }
                           
    }
}
