/*
 * Links a base_system_open_id to a login_id; the only code is the static constructor, which
 * registers the type with Serialization.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_System_Open
    {
        public Role_System_Open() { }
        static Role_System_Open()
        {
            Serialization.RegisterSerializeType<Role_System_Open>();
        }
        
        public int role_system_open_id { get; set; }
        public long login_id { get; set; }
        public int base_system_open_id { get; set; }
                           
    }
}
