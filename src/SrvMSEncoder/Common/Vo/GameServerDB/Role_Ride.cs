/*
 * One ride entry keyed by a long role_ride_id, with a type, a name and two int counters; the type
 * is registered with Serialization.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Ride
    {
        public Role_Ride() { }
        static Role_Ride()
        {
            Serialization.RegisterSerializeType<Role_Ride>();
        }
        
        public long role_ride_id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// A short, so values above 32767 do not fit.
        /// </summary>
        public short ride_type_id { get; set; }
        /// <summary>
        /// Null on a new instance, not an empty string.
        /// </summary>
        public string ride_name { get; set; }
        public int ride_hunger { get; set; }
        public int ride_exp { get; set; }
                           
    }
}
