/*
 * A detail panel for one formation slot. RefreshInfo fills the labels with the slot's current
 * level and attribute text, plus the next level's requirement and cost. It enables the upgrade
 * button only when a next level exists and the role's level reaches that level's opening level.
 * ClickBtn0 checks the cost and sends command 14 with the slot position. The member shown is kept
 * in member, so LevelUpFormation can tell whether to redraw it.
 */
using UnityEngine;
using System.Linq;

public class FormationMessage : MonoBehaviour {

    public UILabel[] labels;
    public UISprite[] sprites;
    public UIImageButton btn;

    public FormationMember member;

    public void RefreshInfo(FormationMember mMember) {
        // Colours are reset on every call, so red left over from a previous slot does not carry
        // over.
        this.labels[6].color = new Color(0.32f, 0.93f, 0.93f, 1);
        this.labels[7].color = new Color(0.32f, 0.93f, 0.93f, 1);
        this.member = mMember;
        this.labels[0].text = mMember.baseFormation.formation_name;
        if (mMember.roleFormation == null) {
            this.labels[1].text = "未开启";
            this.labels[2].text = "格子属性：无";

            // An unopened slot shows the opening level from its position data instead of a next
            // formation.
            GameServer.Model.Base_Formation_Pos bfp = Client.GameFileData.BaseData.baseFormationPos.FirstOrDefault(c => c.formation_pos == mMember.pos);
            this.labels[3].text = mMember.baseFormation.formation_level + "级";
            this.labels[6].text = bfp.pos_open_level + "级";
            this.labels[4].text = "格子属性：" + mMember.baseFormation.introduction;
            this.labels[5].text = string.Empty;
            this.btn.isEnabled = false;
            this.labels[8].color = Color.white;
        }
        else {
            this.labels[1].text = mMember.baseFormation.formation_level + "级";
            this.labels[2].text = "格子属性：" + mMember.baseFormation.introduction;

            // The next level is found through formation_next_id; no match means the slot is
            // already at its highest level.
            GameServer.Model.Base_Formation bf = Client.GameFileData.BaseData.baseFormations.FirstOrDefault(c => c.formation_id == mMember.baseFormation.formation_next_id);
            if (bf != null) {
                this.labels[3].text = bf.formation_level + "级";
                this.labels[6].text = bf.formation_open_level + "级";
                // Example: a role at level 20 with an opening level of 25 turns both labels red
                // and disables the button.
                if (Client.GameRoleData.RoleData.roleInfo.role_level < bf.formation_open_level) {
                    this.labels[6].color = Color.red;
                    this.labels[7].color = Color.red;
                    this.btn.isEnabled = false;
                    this.labels[8].color = Color.white;
                }
                else {
                    this.btn.isEnabled = true;
                    this.labels[8].color = new Color(0.976f, 0.882f, 0.588f, 1);
                }
                this.labels[4].text = "格子属性：" + bf.introduction;
                // Money type 14001 picks one currency icon; any other type picks the other.
                if (mMember.baseFormation.formation_up_money_type == 14001) {
                    this.sprites[0].spriteName = "_0052_jinbi";
                }
                else {
                    this.sprites[0].spriteName = "_0018_yuanbao";
                }
                // The cost shown comes from the current level's data, not the next level's.
                this.labels[5].text = mMember.baseFormation.formation_up_money.ToString();
            }
            else {
                // The marker is appended to the level text already set above.
                this.labels[1].text += "(Max)";
                this.labels[3].text = "无";
                this.labels[6].text = "无";
                this.labels[4].text = "格子属性：无";
                this.labels[5].text = string.Empty;
                this.btn.isEnabled = false;
                this.labels[8].color = Color.white;
            }
        }
    }

    public void ClickBtn0() {
        // Unopened slots cannot be upgraded.
        if (this.member == null || this.member.roleFormation == null) {
            return;
        }
        string str = Client.GeneralFunction.doYouHaveMoney(this.member.baseFormation.formation_up_money_type, this.member.baseFormation.formation_up_money);
        // Any non-empty message from the money check stops the request.
        if (str != string.Empty) {
            return;
        }
        Client.Env.TheU3DClient.BeginInvokeServiceService(14, new object[] { this.member.pos });
    }

    void ClickMember(GameObject go) {
        FormationMember item = go.GetComponent<FormationMember>();
        if (item == null) {
            return;
        }

        this.RefreshInfo(item);
    }
}
