/*
 * Stores a short is_sleep flag per login_id and baby_type_id, with no logic beyond serializer
 * registration.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Sleep_Record
    {
        public Role_Sleep_Record() { }
        static Role_Sleep_Record()
        {
            Serialization.RegisterSerializeType<Role_Sleep_Record>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int baby_type_id { get; set; }
        /// <summary>
        /// A short rather than a bool; 0 on a new instance.
        /// </summary>
        public short is_sleep { get; set; }
                           
    }
}
