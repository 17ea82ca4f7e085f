/*
 * Holds a title_id per login_id, registered with Serialization by the static constructor.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Title
    {
        public Role_Title() { }
        static Role_Title()
        {
            Serialization.RegisterSerializeType<Role_Title>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int title_id { get; set; }
                           
    }
}
