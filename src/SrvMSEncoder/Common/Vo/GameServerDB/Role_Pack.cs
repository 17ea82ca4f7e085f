/*
 * One pack entry made of ids, a count, and short state, bind and position codes; the type is
 * registered with Serialization from the static constructor.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Pack
    {
        public Role_Pack() { }
        static Role_Pack()
        {
            Serialization.RegisterSerializeType<Role_Pack>();
        }
        
        public int role_pack_id { get; set; }
        public int item_id { get; set; }
        public long login_id { get; set; }
        public short item_type_id { get; set; }
        public int item_num { get; set; }
        public short item_state { get; set; }
        public short item_is_bind { get; set; }
        /// <summary>
        /// Shorts cap at 32767, so positions beyond that cannot be stored.
        /// </summary>
        public short item_pos { get; set; }
                           
    }
}
