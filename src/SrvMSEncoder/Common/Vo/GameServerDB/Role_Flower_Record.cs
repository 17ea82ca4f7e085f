/*
 * Records one send between two long ids, with a flower_id, a sender name string and a DateTime;
 * there is no behaviour beyond registration with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Flower_Record
    {
        public Role_Flower_Record() { }
        static Role_Flower_Record()
        {
            Serialization.RegisterSerializeType<Role_Flower_Record>();
        }
        
        public int id { get; set; }
        public long send_id { get; set; }
        /// <summary>
        /// Null on a new instance, and set independently of send_id.
        /// </summary>
        public string send_name { get; set; }
        public long receive_id { get; set; }
        /// <summary>
        /// Plain int with no range check; 0 until assigned.
        /// </summary>
        public int flower_id { get; set; }
        public DateTime send_time { get; set; }
                           
    }
}
