/*
 * Pairs a role's store record with the matching item store record as two independent, unchecked
 * properties.
 */
using GameServer.Model;

namespace GameServer.ShareModel
{
    public class StoreData
    {
        public Role_Store role_store
        {
            get;
            set;
        }

        public Item_Store item_store
        {
            get;
            set;
        }
    }
}
