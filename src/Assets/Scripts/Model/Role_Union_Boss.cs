/*
 * Holds an inspire count per login ID. It registers with GameLib serialization in its static
 * constructor.
 */
namespace GameServer.Model
{
    public class Role_Union_Boss
    {
        static Role_Union_Boss()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Boss>();
        }

        public long login_id { get; set; }
        public int inspire_count { get; set; }
    }
}
