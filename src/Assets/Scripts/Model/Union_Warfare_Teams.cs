/*
 * One union's entry in a warfare plan, with score and rank plus four double-valued odds covering
 * the union, its members and their opponents. Registration with GameLib serialization happens once
 * in the static constructor, when the type is first used.
 */
using System;

namespace GameServer.Model
{
    public class Union_Warfare_Teams
    {
        static Union_Warfare_Teams()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Warfare_Teams>();
        }
        public System.Guid union_id { get; set; }
        public long plan_id { get; set; }
        public string union_name { get; set; }
        public int score { get; set; }
        public double win_odds { get; set; }
        public double member_win_odds { get; set; }
        public double opponent_win_odds { get; set; }
        public double opponent_member_win_odds { get; set; }
        public int rank { get; set; }
    }
}
