/*
 * One friend link made of two long ids, a DateTime, two short codes and an int friend_intimacy,
 * with no logic beyond serializer registration.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Friend
    {
        public Role_Friend() { }
        static Role_Friend()
        {
            Serialization.RegisterSerializeType<Role_Friend>();
        }
        
        /// <summary>
        /// An int, while role_friend_id below is a long like login_id.
        /// </summary>
        public int friend_id { get; set; }
        public long login_id { get; set; }
        public long role_friend_id { get; set; }
        public DateTime friend_time { get; set; }
        /// <summary>
        /// Range -32768 to 32767, as for friend_type.
        /// </summary>
        public short friend_state { get; set; }
        public int friend_intimacy { get; set; }
        public short friend_type { get; set; }
                           
    }
}
