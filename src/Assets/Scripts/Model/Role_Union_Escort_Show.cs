/*
 * Pairs a login ID with another login ID. The type registers with GameLib serialization via its
 * static constructor.
 */
namespace GameServer.Model
{
    public class Role_Union_Escort_Show
    {
        static Role_Union_Escort_Show()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Escort_Show>();
        }

        public long login_id { get; set; }
        public long other_login_id { get; set; }
    }
}
