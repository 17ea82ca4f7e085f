/*
 * Stores tree_level, tree_exp and daily_count per login_id; the static constructor registers the
 * type with Serialization.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_MoneyTree
    {
        public Role_MoneyTree() { }
        static Role_MoneyTree()
        {
            Serialization.RegisterSerializeType<Role_MoneyTree>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int tree_level { get; set; }
        public int tree_exp { get; set; }
        /// <summary>
        /// Plain int; this class applies no reset or limit to it.
        /// </summary>
        public int daily_count { get; set; }
                           
    }
}
