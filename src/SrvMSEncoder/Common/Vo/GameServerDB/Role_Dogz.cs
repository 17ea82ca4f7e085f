/*
 * Property holder keyed by a long role_dogz_id; the static constructor registers the type with
 * Serialization once per application domain.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Dogz
    {
        public Role_Dogz() { }
        static Role_Dogz()
        {
            Serialization.RegisterSerializeType<Role_Dogz>();
        }
        
        public long role_dogz_id { get; set; }
        public long login_id { get; set; }
        public int dogz_id { get; set; }
        /// <summary>
        /// An unset value is DateTime.MinValue, never null.
        /// </summary>
        public DateTime dogz_Due_Time { get; set; }
                           
    }
}
