/*
 * Links two sides of an escort encounter. Each side has a login ID and a union Guid, alongside an
 * escort ID, an is_success integer and a time. The static constructor registers the type with
 * GameLib serialization the first time the type is used.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Dandit_Escort_Log
    {
        static Role_Union_Dandit_Escort_Log()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Dandit_Escort_Log>();
        }

        public int dandit_id { get; set; }
        public long dandit_login_id { get; set; }
        public System.Guid dandit_union_id { get; set; }
        public long escort_login_id { get; set; }
        public System.Guid escort_union_id { get; set; }
        public int escort_id { get; set; }
        public int is_success { get; set; }
        public System.DateTime time { get; set; }
    }
}
