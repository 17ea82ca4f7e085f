/*
 * Five integer properties tying a role_equip_id to a login_id with equip_exp and equip_level; the
 * type registers with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Fashion
    {
        public Role_Fashion() { }
        static Role_Fashion()
        {
            Serialization.RegisterSerializeType<Role_Fashion>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int role_equip_id { get; set; }
        /// <summary>
        /// Nothing here links equip_exp to equip_level; each is set on its own and starts at 0.
        /// </summary>
        public int equip_exp { get; set; }
        public int equip_level { get; set; }
                           
    }
}
