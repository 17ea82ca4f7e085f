/*
 * Holds a pet type, level, exp and status per login_id; the static constructor registers the type
 * with Serialization once.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Pet
    {
        public Role_Pet() { }
        static Role_Pet()
        {
            Serialization.RegisterSerializeType<Role_Pet>();
        }
        
        public int role_pet_id { get; set; }
        public long login_id { get; set; }
        public int pet_type_id { get; set; }
        /// <summary>
        /// No code here ties pet_level to pet_exp, and both start at 0.
        /// </summary>
        public int pet_level { get; set; }
        public int pet_exp { get; set; }
        public int pet_status { get; set; }
                           
    }
}
