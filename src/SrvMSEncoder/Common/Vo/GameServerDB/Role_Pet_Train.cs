/*
 * Holds a single pet_train_count per login_id, registered with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Pet_Train
    {
        public Role_Pet_Train() { }
        static Role_Pet_Train()
        {
            Serialization.RegisterSerializeType<Role_Pet_Train>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int pet_train_count { get; set; }
                           
    }
}
