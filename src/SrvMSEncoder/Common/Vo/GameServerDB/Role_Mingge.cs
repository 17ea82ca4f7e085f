/*
 * Holds one mingge entry: a long mingge_id, a base id, the owning login_id, exp, a short state, a
 * pack position and a role_baby_id. The type is registered with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Mingge
    {
        public Role_Mingge() { }
        static Role_Mingge()
        {
            Serialization.RegisterSerializeType<Role_Mingge>();
        }
        
        public long mingge_id { get; set; }
        public int base_mingge_id { get; set; }
        public long login_id { get; set; }
        public int mingge_exp { get; set; }
        public short mingge_state { get; set; }
        /// <summary>
        /// Plain int; nothing here checks it against role_baby_id or any pack size.
        /// </summary>
        public int pack_pos { get; set; }
        public int role_baby_id { get; set; }
                           
    }
}
