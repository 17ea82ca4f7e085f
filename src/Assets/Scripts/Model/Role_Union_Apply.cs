/*
 * Links an applicant login ID to a union Guid under an integer apply ID. The type registers itself
 * with GameLib serialization in its static constructor.
 */
using System;


namespace GameServer.Model
{
    public class Role_Union_Apply
    {
        static Role_Union_Apply()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Apply>();
        }

        public int union_apply_id { get; set; }
        public long union_login_id { get; set; }
        public System.Guid union_id { get; set; }
    }
}
