/*
 * One member's match inside a warfare plan, recording the union, the login and name, the opponent
 * login, the result integer, a show time and a fight ID. The static constructor registers the type
 * with GameLib serialization once, when the type is first used.
 */
using System;

namespace GameServer.Model
{
    public class Union_Warfare_Member
    {
        static Union_Warfare_Member()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Warfare_Member>();
        }

        public int id { get; set; }
        public long plan_id { get; set; }
        public System.Guid union_id { get; set; }
        public long login_id { get; set; }
        public string role_name { get; set; }
        public long opponent_login_id { get; set; }
        public int is_win { get; set; }
        public System.DateTime show_time { get; set; }
        public long fight_id { get; set; }
    }
}
