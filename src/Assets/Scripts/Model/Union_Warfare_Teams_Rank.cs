/*
 * A ranked union entry in a warfare plan, with score, rank, a show window from start to end time,
 * and an is_knockout integer. The static constructor registers the type with GameLib serialization
 * on first use. Unset times read as DateTime.MinValue.
 */
using System;

namespace GameServer.Model
{
    public class Union_Warfare_Teams_Rank
    {
        static Union_Warfare_Teams_Rank()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Warfare_Teams_Rank>();
        }

        public int id { get; set; }
        public System.Guid union_id { get; set; }
        public long plan_id { get; set; }
        public string union_name { get; set; }
        public int score { get; set; }
        public int rank { get; set; }
        public System.DateTime show_start_time { get; set; }
        public System.DateTime show_end_time { get; set; }
        public int is_knockout { get; set; }
    }
}
