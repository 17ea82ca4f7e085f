/*
 * Pairs a login_id with one optional DateTime, with no other state or logic.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Ext_Info
    {
        public Role_Ext_Info() { }
        static Role_Ext_Info()
        {
            Serialization.RegisterSerializeType<Role_Ext_Info>();
        }
        
        public long login_id { get; set; }
        /// <summary>
        /// Null and DateTime.MinValue are separate states here; reading Value while it is null
        /// throws InvalidOperationException.
        /// </summary>
        public Nullable<DateTime> last_get_body_force_time { get; set; }
                           
    }
}
