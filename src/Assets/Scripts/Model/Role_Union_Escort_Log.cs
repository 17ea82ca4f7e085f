/*
 * Logs one finished escort with its login, union Guid, escort ID, start and end times, and the
 * coin and wealth gained. The type registers with GameLib serialization in its static constructor.
 * Unset times read as DateTime.MinValue.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Escort_Log
    {
        static Role_Union_Escort_Log()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Escort_Log>();
        }

        public int role_union_escort_id { get; set; }
        public long login_id { get; set; }
        public System.Guid union_id { get; set; }
        public int escort_id { get; set; }
        public System.DateTime start_time { get; set; }
        public System.DateTime end_time { get; set; }
        public int get_coin { get; set; }
        public int get_weath { get; set; }
    }
}
