/*
 * Links an mj_combine_id to a login_id, with no logic beyond serializer registration in the static
 * constructor.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Mingjiang_Combine
    {
        public Role_Mingjiang_Combine() { }
        static Role_Mingjiang_Combine()
        {
            Serialization.RegisterSerializeType<Role_Mingjiang_Combine>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int mj_combine_id { get; set; }
                           
    }
}
