/*
 * Stores a gossip_id and an int gossip_state for a login_id; the only code is the static
 * constructor, which registers the type with Serialization.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Gossip
    {
        public Role_Gossip() { }
        static Role_Gossip()
        {
            Serialization.RegisterSerializeType<Role_Gossip>();
        }
        
        public int role_gossip_id { get; set; }
        public long login_id { get; set; }
        public int gossip_id { get; set; }
        public int gossip_state { get; set; }
                           
    }
}
