/*
 * Holds just two long login ids and no id of its own; the static constructor registers the type
 * with Serialization.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Multiple_Copy_Apply
    {
        public Role_Multiple_Copy_Apply() { }
        static Role_Multiple_Copy_Apply()
        {
            Serialization.RegisterSerializeType<Role_Multiple_Copy_Apply>();
        }
        
        public long my_login_id { get; set; }
        public long friend_login_id { get; set; }
                           
    }
}
