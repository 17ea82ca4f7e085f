/*
 * Holds a horcrux_id with three fixed attribute slots and a state for a login_id; the slots are
 * separate properties, not a collection.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Horcrux
    {
        public Role_Horcrux() { }
        static Role_Horcrux()
        {
            Serialization.RegisterSerializeType<Role_Horcrux>();
        }
        
        public int role_horcrux_id { get; set; }
        public long login_id { get; set; }
        public int horcrux_id { get; set; }
        /// <summary>
        /// Each _N_type property pairs with the _N value after it. A fourth slot would need two new
        /// properties, and nothing checks that a type is set when its value is.
        /// </summary>
        public int horcrux_attribute_1_type { get; set; }
        public int horcrux_attribute_1 { get; set; }
        public int horcrux_attribute_2_type { get; set; }
        public int horcrux_attribute_2 { get; set; }
        public int horcrux_attribute_3_type { get; set; }
        public int horcrux_attribute_3 { get; set; }
        public int horcrux_state { get; set; }
                           
    }
}
