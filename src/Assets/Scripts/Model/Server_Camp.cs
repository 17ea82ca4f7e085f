/*
 * One camp entry with a camp number, initial and total counts, begin and end times, and an
 * is_extra integer. The static constructor registers the type with GameLib serialization when
 * first used.
 */
using System;


namespace GameServer.Model
{
    public class Server_Camp
    {
        static Server_Camp()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Server_Camp>();
        }

        public int id { get; set; }
        public int camp_no { get; set; }
        public int camp_init_num { get; set; }
        public int camp_total_num { get; set; }
        public System.DateTime camp_begin_time { get; set; }
        public System.DateTime camp_end_time { get; set; }
        public int is_extra { get; set; }
    }
}
