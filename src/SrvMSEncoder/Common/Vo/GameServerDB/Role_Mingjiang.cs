/*
 * Records a mingjiang_id and a DateTime against a login_id; registration with Serialization runs
 * once from the static constructor.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Mingjiang
    {
        public Role_Mingjiang() { }
        static Role_Mingjiang()
        {
            Serialization.RegisterSerializeType<Role_Mingjiang>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int mingjiang_id { get; set; }
        /// <summary>
        /// Not nullable, so a new instance reads DateTime.MinValue.
        /// </summary>
        public DateTime time { get; set; }
                           
    }
}
