/*
 * Holds the icon sprite and count label of one slot, together with the type and id it currently
 * shows, and updates them. Setting ItemNum writes the count with an optional prefix or clears the
 * text at zero. SetItemSprite chooses the sprite through CommonMethod.SetSprite, translating
 * equipment's per-role ids to equip_type_id first.
 */
using GameServer.Model;
using System.Linq;
using UnityEngine;

namespace Client {
    public class ItemData {
        public UISprite itemSprite;
        private GameDataType itemType;
        public UILabel itemLabel;
        private string labelStr;
        private int itemNum;
        /// <summary>
        /// Starts at -1, so the first SetItemSprite call with id 0 counts as a change.
        /// </summary>
        private int itemID = -1;

        public ItemData(UISprite mSprite) {
            itemSprite = mSprite;
        }

        public ItemData(UISprite mSprite, UILabel mLabel) {
            itemSprite = mSprite;
            itemLabel = mLabel;
        }

        public ItemData(UISprite mSprite, UILabel mLabel, string mStr) {
            itemSprite = mSprite;
            itemLabel = mLabel;
            labelStr = mStr;
        }

        public GameDataType ItemType {
            get { return itemType; }
        }

        public int ItemID {
            get { return itemID; }
        }

        public int ItemNum {
            get { return itemNum; }
            set {
                itemNum = value;
                if (itemLabel != null) {
                    // Zero and negative counts clear the text. Otherwise labelStr is prefixed, so
                    // "x" with 3 gives "x3".
                    if (itemNum > 0) {
                        itemLabel.text = labelStr + itemNum.ToString();
                    } else {
                        itemLabel.text = string.Empty;
                    }
                }
            }
        }

        public void SetItemSprite(GameDataType mType, int mID) {
            // When the type and id are unchanged, the sprite is left untouched, which keeps
            // repeated repaints cheap.
            if (mType != itemType || mID != itemID) {
                itemType = mType;
                itemID = mID;
                if (mType == GameDataType.ITEM_EQUIP) {
                    // Equipment ids are role_equip_id values, so the record is looked up to get
                    // the equip_type_id that picks the sprite.
                    Role_Equipment role_Equipment =
                        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mID);
                    CommonMethod.SetSprite(itemType, role_Equipment.equip_type_id, itemSprite);
                } else {
                    CommonMethod.SetSprite(itemType, mID, itemSprite);
                }
            }
        }

        /// <summary>
        /// Always redraws, without the change check, taking the sprite from the record passed in.
        /// </summary>
        public void SetItemSprite(Role_Equipment mRoleEquipment) {
            itemType = GameDataType.ITEM_EQUIP;
            itemID = mRoleEquipment.role_equip_id;
            CommonMethod.SetSprite(itemType, mRoleEquipment.equip_type_id, itemSprite);
        }
    }
}
