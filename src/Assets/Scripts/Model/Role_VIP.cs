/*
 * Ties a VIP level to a login ID under its own ID. It registers with GameLib serialization by
 * static constructor.
 */
namespace GameServer.Model
{
    public class Role_VIP
    {
        static Role_VIP()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_VIP>();
        }

        public int vip_level { get; set; }
        public long login_id { get; set; }
        public int role_vip_id { get; set; }
    }
}
