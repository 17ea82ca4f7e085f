/*
 * Records an esoteric_id and a DateTime against a login_id; registration with Serialization runs
 * from the static constructor.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Esoteric
    {
        public Role_Esoteric() { }
        static Role_Esoteric()
        {
            Serialization.RegisterSerializeType<Role_Esoteric>();
        }
        
        public int role_esoteric_id { get; set; }
        public long login_id { get; set; }
        public int esoteric_id { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue until set, because the type is not nullable.
        /// </summary>
        public DateTime esoteric_up_time { get; set; }
                           
    }
}
