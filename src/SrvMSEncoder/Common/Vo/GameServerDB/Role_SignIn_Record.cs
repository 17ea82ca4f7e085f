/*
 * Logs one sign_time per login_id under sign_id; the static constructor registers the type with
 * Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_SignIn_Record
    {
        public Role_SignIn_Record() { }
        static Role_SignIn_Record()
        {
            Serialization.RegisterSerializeType<Role_SignIn_Record>();
        }
        
        public int sign_id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime sign_time { get; set; }
                           
    }
}
