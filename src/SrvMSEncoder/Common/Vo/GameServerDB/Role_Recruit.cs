/*
 * Records a recruit DateTime and a short recruit_type per login_id; registration with
 * Serialization runs in the static constructor.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Recruit
    {
        public Role_Recruit() { }
        static Role_Recruit()
        {
            Serialization.RegisterSerializeType<Role_Recruit>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public DateTime recruit_time { get; set; }
        /// <summary>
        /// Range -32768 to 32767; 0 on a new instance.
        /// </summary>
        public short recruit_type { get; set; }
                           
    }
}
