/*
 * Represents a passive-skill slot that builds and caches its icon and level label like the active
 * slot. A click shows the skill detail message, except for item type 0, which does nothing.
 */
using Client;
using GameServer.ShareModel;
using UnityEngine;

public class PassiveSkillItemControl : ItemControl {

    /// <summary>
    /// 获取格子的图标与等级显示数据
    /// </summary>
    public override ItemData ItemData {
        get {
            if(itemData == null) {
                UISprite iconSprite = transform.FindChild("Icon").GetComponent<UISprite>();
                UILabel numberLabel = transform.FindChild("Label").GetComponent<UILabel>();
                itemData = new ItemData(iconSprite, numberLabel, "LV");
             }
            return itemData;
         }
     }

    protected override void OnClick() {
        if((int)ItemData.ItemType == 0) {
            // Item type 0 is ignored here, so no detail panel opens for such a slot.
            return;
         }
        SceneControl.SkillPanel.GetComponentInChildren<SkillMessageControl>().SetMessage(ItemData.ItemID, ItemData.ItemNum, this.transform);
     }
 }
