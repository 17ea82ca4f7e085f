/*
 * Holds guide_type and guide_id per login_id, with no behaviour beyond registering the type with
 * Serialization once.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Guide
    {
        public Role_Guide() { }
        static Role_Guide()
        {
            Serialization.RegisterSerializeType<Role_Guide>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int guide_type { get; set; }
        public int guide_id { get; set; }
                           
    }
}
