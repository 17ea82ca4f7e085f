/*
 * Logs one member's contribution against a union boss: harm dealt, wealth and gold values, an
 * is_last_hurt integer, and a time. The type registers with GameLib serialization through its
 * static constructor on first use. An unset time reads as DateTime.MinValue.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Boss_Log
    {
        static Role_Union_Boss_Log()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Boss_Log>();
        }

        public long id { get; set; }
        public System.Guid union_id { get; set; }
        public long login_id { get; set; }
        public string role_name { get; set; }
        public int harm { get; set; }
        public int union_weath { get; set; }
        public int gold { get; set; }
        public int is_last_hurt { get; set; }
        public System.DateTime time { get; set; }
    }
}
