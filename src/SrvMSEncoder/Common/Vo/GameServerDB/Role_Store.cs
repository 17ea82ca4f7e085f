/*
 * One store_item_id entry per login_id and store_id, with two int flags; the type is registered
 * with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Store
    {
        public Role_Store() { }
        static Role_Store()
        {
            Serialization.RegisterSerializeType<Role_Store>();
        }
        
        public int role_store_id { get; set; }
        public long login_id { get; set; }
        public int store_id { get; set; }
        public int store_item_id { get; set; }
        /// <summary>
        /// An int, not a bool; nothing here limits is_can_buy_count either.
        /// </summary>
        public int is_hand_refresh { get; set; }
        public int is_can_buy_count { get; set; }
                           
    }
}
