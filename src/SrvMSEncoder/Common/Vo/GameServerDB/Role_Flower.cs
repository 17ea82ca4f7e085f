/*
 * Holds a flower_num count per login_id and registers the type with Serialization from its static
 * constructor.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Flower
    {
        public Role_Flower() { }
        static Role_Flower()
        {
            Serialization.RegisterSerializeType<Role_Flower>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int flower_num { get; set; }
                           
    }
}
