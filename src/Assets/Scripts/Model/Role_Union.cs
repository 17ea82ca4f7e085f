/*
 * Holds one union's level, wealth, member count, leader and description, keyed by a Guid that
 * reads as Guid.Empty until set. The static constructor registers the type with GameLib
 * serialization once, on first use.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union
    {
        static Role_Union()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union>();
        }

        public System.Guid union_id { get; set; }
        public int union_level_id { get; set; }
        public string union_name { get; set; }
        public int union_weath { get; set; }
        public int union_member { get; set; }
        public long union_leader_id { get; set; }
        public string union_leader_name { get; set; }
        public string union_desc { get; set; }
    }
}
