/*
 * Four integer properties and no behaviour; the type is registered with Serialization when it is
 * first touched.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Element
    {
        public Role_Element() { }
        static Role_Element()
        {
            Serialization.RegisterSerializeType<Role_Element>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// Both element_level and element_type start at 0 on a new instance.
        /// </summary>
        public int element_level { get; set; }
        public int element_type { get; set; }
                           
    }
}
