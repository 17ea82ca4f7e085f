/*
 * An admin record with ID, name and power. Its static constructor registers the type with GameLib
 * serialization on first use.
 */
namespace GameServer.Model
{
    public class Admin
    {
        static Admin()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Admin>();
        }

        public long admin_id { get; set; }
        public string name { get; set; }
        public int power { get; set; }
    }
}
