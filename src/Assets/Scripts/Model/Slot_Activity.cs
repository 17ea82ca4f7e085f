/*
 * Activity settings with a price and type for "once" and for "ten", plus a publish flag.
 * start_time and end_time are nullable, so either can be absent. open_week_days is a string whose
 * format is not parsed here. The static constructor registers the type with GameLib serialization.
 */
using System;


namespace GameServer.Model
{
    public class Slot_Activity
    {
        static Slot_Activity()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Slot_Activity>();
        }

        public int id { get; set; }
        public System.DateTime? start_time { get; set; }
        public System.DateTime? end_time { get; set; }
        public int is_publish { get; set; }
        public int once_price { get; set; }
        public int once_type { get; set; }
        public int ten_price { get; set; }
        public int ten_type { get; set; }
        public string open_week_days { get; set; }
    }
}
