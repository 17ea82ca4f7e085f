/*
 * Four int properties for a formation entry under a login_id; the static constructor registers the
 * type with Serialization once.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Formation
    {
        public Role_Formation() { }
        static Role_Formation()
        {
            Serialization.RegisterSerializeType<Role_Formation>();
        }
        
        public int role_formation_id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// Plain int with no range check; a new instance holds 0.
        /// </summary>
        public int formation_pos { get; set; }
        public int formation_level { get; set; }
                           
    }
}
