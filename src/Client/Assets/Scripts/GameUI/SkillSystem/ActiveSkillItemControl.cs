/*
 * Represents one active-skill slot in the skill panel. A slot is either in the skill library
 * (itemPos below 0) or at a numbered position of the selected role or baby; SkillControl.CheckId
 * of -1 selects the role itself. Dropping one slot on another edits the selected owner's
 * serialized SkillArray, hands the new bytes to SkillControl, and sends request 17. Clicking an
 * empty numbered slot offers to unlock it and sends request 18, while clicking a filled slot opens
 * the skill detail message.
 */
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameLib.BetterSerialize;
using System.Linq;
using UnityEngine;

public class ActiveSkillItemControl : ItemControl {
    //技能格子是哪个槽位上的
    public int itemPos = -1;
    /// <summary>
    /// This is the offset of Background1 from the icon, captured on press so the background follows
    /// the icon while it is dragged.
    /// </summary>
    Vector3 iconDelta2;
    int payType;
    int payNum;

    /// <summary>
    /// 获取格子的图标与等级显示数据
    /// </summary>
    public override ItemData ItemData {
        get {
            if(itemData == null) {
                UISprite iconSprite = transform.FindChild("Icon").GetComponent<UISprite>();
                UILabel numberLabel = transform.FindChild("Label").GetComponent<UILabel>();
                // Built on first access and cached in itemData.
                itemData = new ItemData(iconSprite, numberLabel, "LV");
             }
            return itemData;
         }
     }

    protected override void OnPress(bool isPressed) {
        if(isPressed) {
            // The offset is taken before base.OnPress runs, so it reflects the positions before
            // any press handling.
            iconDelta2 = transform.FindChild("Background1").localPosition - ItemData.itemSprite.transform.localPosition;
         }
        base.OnPress(isPressed);
        transform.FindChild("Background1").localPosition = ItemData.itemSprite.transform.localPosition + iconDelta2;
     }

    protected override void OnDrag(Vector2 delta) {
        base.OnDrag(delta);
        transform.FindChild("Background1").localPosition = ItemData.itemSprite.transform.localPosition + iconDelta2;
     }

    protected override void OnDrop(GameObject go) {
        ActiveSkillItemControl goItem = go.GetComponent<ActiveSkillItemControl>();
        // A drop is ignored when the source is not an active skill slot, when both slots are in
        // the library, when the source has no level, or when the target has no level and a
        // negative id; && binds tighter than ||.
        if(goItem == null || goItem.itemPos < 0 && itemPos < 0 || goItem.ItemData.ItemNum <= 0 || ItemData.ItemNum <= 0 && ItemData.ItemID < 0) {
            return;
         }
        short goItemID = (short)goItem.ItemData.ItemID;
        SkillArray oldSkillArray = new SkillArray();
        // Role skills come from the role's own blob; a baby's skills come from the blob of the
        // baby whose id equals CheckId.
        if(SkillControl.CheckId == -1) {
            int use;
            oldSkillArray = Serialization.DeserializeFrom<SkillArray>(GameRoleData.RoleData.roleInfoOther.role_skill, 0, out use);
         } else {
            Role_Baby baby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == SkillControl.CheckId);
            int use;
            oldSkillArray = Serialization.DeserializeFrom<SkillArray>(baby.baby_skill, 0, out use);
         }

        if(goItem.itemPos < 0 && itemPos >= 0) {  //技能库拖动技能到孩子技能上
            // The slot stores the owner's role_skill_id record for that skill, not the skill id
            // itself.
            oldSkillArray.SkillID[itemPos] = GameRoleData.RoleData.roleSkills.FirstOrDefault(c => c.baby_id == SkillControl.CheckId && c.skill_id == goItem.ItemData.ItemID).role_skill_id;
         } else if(goItem.itemPos >= 0 && itemPos < 0) {  //孩子技能拖到技能库
            oldSkillArray.SkillID[goItem.itemPos] = 0;
         } else if(goItem.itemPos >= 0 && itemPos >= 0) {  //孩子技能相互拖动
            // Two numbered slots swap their entries.
            var tempId = oldSkillArray.SkillID[itemPos];
            oldSkillArray.SkillID[itemPos] = oldSkillArray.SkillID[goItem.itemPos];
            oldSkillArray.SkillID[goItem.itemPos] = tempId;
         }
        byte[] skillData = null;
        Serialization.SerializeTo(oldSkillArray, ref skillData, 0);
        SceneControl.SkillPanel.GetComponent<SkillControl>().ServerSendChangeSkill(SkillControl.CheckId, skillData);
        // The target position is sent as-is, so it is negative when a skill is dropped into the
        // library.
        Env.TheU3DClient.BeginInvokeServiceService(17, new object[] { SkillControl.CheckId, goItemID, itemPos });
     }

    protected override void OnClick() {
        // An item type of 0 with ItemID -1 at a numbered slot offers unlocking; item type 0 with
        // any other id does nothing.
        if((int)ItemData.ItemType == 0) {
            if(ItemData.ItemID != -1) {
                return;
             }
            if(itemPos >= 0) {
                payType = 0;
                payNum = 0;
                string message = "解锁此格";
                // Each cost row for this position adds a line to the prompt. payType and payNum
                // keep the last currency row seen, and 14006 rows only add text.
                var types = Client.GameFileData.BaseData.baseOpenSkillPos.Where(c => c.skill_pos == itemPos).ToArray();
                foreach(var vType in types) {
                    if(vType.cost_type == 14001) {
                        message += System.Environment.NewLine + "需要" + vType.cost_num + "金币";
                        payType = 14001;
                        payNum = vType.cost_num;
                     } else if(vType.cost_type == 14002) {
                        message += System.Environment.NewLine + "需要" + vType.cost_num + "元宝";
                        payType = 14002;
                        payNum = vType.cost_num;
                     } else if(vType.cost_type == 14006) {
                        message += System.Environment.NewLine + "需要VIP" + vType.cost_num;
                     }
                 }
                //解锁当前技能位，消耗
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(message, UnlockSkillPos, true);
             }

         } else {
            SceneControl.SkillPanel.GetComponentInChildren<SkillMessageControl>().SetMessage(ItemData.ItemID, ItemData.ItemNum, this.transform);
         }
     }

    void UnlockSkillPos() {
        // A non-empty string from doYouHaveMoney stops the request; payType 0 skips the check.
        if(payType != 0 && GeneralFunction.doYouHaveMoney(payType, payNum) != string.Empty) {
            return;
         }
        Env.TheU3DClient.BeginInvokeServiceService(18, new object[] { SkillControl.CheckId, itemPos });
     }
 }
