/*
 * Keeps a sign_total_count per login_id and registers the type with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_SignIn
    {
        public Role_SignIn() { }
        static Role_SignIn()
        {
            Serialization.RegisterSerializeType<Role_SignIn>();
        }
        
        public int sign_id { get; set; }
        public long login_id { get; set; }
        public int sign_total_count { get; set; }
                           
    }
}
