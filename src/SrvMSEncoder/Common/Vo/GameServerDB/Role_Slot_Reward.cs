/*
 * Holds a long id, a role_name string, an int reward and a DateTime, with no login_id; the type is
 * registered with Serialization in the static constructor.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Slot_Reward
    {
        public Role_Slot_Reward() { }
        static Role_Slot_Reward()
        {
            Serialization.RegisterSerializeType<Role_Slot_Reward>();
        }
        
        public long id { get; set; }
        /// <summary>
        /// Null until set.
        /// </summary>
        public string role_name { get; set; }
        public int reward { get; set; }
        public DateTime time { get; set; }
                           
    }
}
