/*
 * Holds one card per login_id with a type, a value and three DateTimes; the only code is the
 * static constructor, which registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Month_Card
    {
        public Role_Month_Card() { }
        static Role_Month_Card()
        {
            Serialization.RegisterSerializeType<Role_Month_Card>();
        }
        
        public int card_id { get; set; }
        public int card_type { get; set; }
        public int card_value { get; set; }
        public long login_id { get; set; }
        public DateTime get_time { get; set; }
        /// <summary>
        /// Nothing here keeps start_time before end_time, and all three times read
        /// DateTime.MinValue until set.
        /// </summary>
        public DateTime start_time { get; set; }
        public DateTime end_time { get; set; }
                           
    }
}
