/*
 * Holds two DateTime values per login_id, with no logic; registration with Serialization happens
 * in the static constructor on first use of the type.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Daily_Force
    {
        public Role_Daily_Force() { }
        static Role_Daily_Force()
        {
            Serialization.RegisterSerializeType<Role_Daily_Force>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// Not nullable, so both times read DateTime.MinValue until assigned.
        /// </summary>
        public DateTime noon_force { get; set; }
        public DateTime night_force { get; set; }
                           
    }
}
