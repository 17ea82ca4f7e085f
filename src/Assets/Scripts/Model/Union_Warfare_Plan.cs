/*
 * Pairs a union Guid with an opponent union Guid under a plan ID, with win and state integers. It
 * registers with GameLib serialization in its static constructor.
 */
namespace GameServer.Model
{
    public class Union_Warfare_Plan
    {
        static Union_Warfare_Plan()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Warfare_Plan>();
        }

        public int id { get; set; }
        public long plan_id { get; set; }
        public System.Guid union_id { get; set; }
        public System.Guid opponent_union_id { get; set; }
        public int is_win { get; set; }
        public int state { get; set; }
    }
}
