/*
 * One login's membership in a union, keyed by its own integer ID. It holds wealth and its maximum,
 * power, escort and bandit counters, and two donation totals. The static constructor registers the
 * type with GameLib serialization once, when the type is first used. The union Guid reads as
 * Guid.Empty until set.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Member
    {
        static Role_Union_Member()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Member>();
        }

        public int union_member_id { get; set; }
        public System.Guid union_id { get; set; }
        public long union_login_id { get; set; }
        public int union_member_weath { get; set; }
        public int union_power { get; set; }
        public int union_escort_times { get; set; }
        public int union_bandit_times { get; set; }
        public int union_donate_gold { get; set; }
        public int union_donate_gold_ingot { get; set; }
        public int union_member_weath_max { get; set; }
    }
}
