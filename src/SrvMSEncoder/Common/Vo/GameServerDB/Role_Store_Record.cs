/*
 * Holds a store_item int per login_id and registers the type with Serialization from its static
 * constructor.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Store_Record
    {
        public Role_Store_Record() { }
        static Role_Store_Record()
        {
            Serialization.RegisterSerializeType<Role_Store_Record>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int store_item { get; set; }
                           
    }
}
