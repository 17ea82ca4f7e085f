/*
 * Logs one incense entry, with its incense ID, union Guid, login and role name, the reputation
 * gained, and a time. The static constructor registers the type with GameLib serialization on
 * first use.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Incense_Log
    {
        static Role_Union_Incense_Log()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Incense_Log>();
        }

        public int id { get; set; }
        public int incense_id { get; set; }
        public System.Guid union_id { get; set; }
        public long login_id { get; set; }
        public string role_name { get; set; }
        public int get_reputation { get; set; }
        public System.DateTime time { get; set; }
    }
}
