/*
 * Holds an int is_first_train flag and a train_time DateTime per login_id; the static constructor
 * registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_TrainBeast
    {
        public Role_TrainBeast() { }
        static Role_TrainBeast()
        {
            Serialization.RegisterSerializeType<Role_TrainBeast>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int is_first_train { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime train_time { get; set; }
                           
    }
}
