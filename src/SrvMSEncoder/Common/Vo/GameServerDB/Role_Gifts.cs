/*
 * Pairs a gift_group_id and a gift_type_id with a login_id; the type is registered with
 * Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Gifts
    {
        public Role_Gifts() { }
        static Role_Gifts()
        {
            Serialization.RegisterSerializeType<Role_Gifts>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int gift_group_id { get; set; }
        public int gift_type_id { get; set; }
                           
    }
}
