/*
 * A formation slot at position pos. It shows the occupant's idle animation on tfMove and the
 * slot's formation sprites, and it accepts the player or a baby dropped onto it. A drop sends
 * command 13 with the slot position and the baby id, or -1 for the player, then swaps occupants
 * locally between the slot and the source item. baseFormation must be assigned, as RefreshMembers
 * does, before SetItem runs.
 */
using UnityEngine;
using GameServer.Model;
using GameServer.ShareModel;

public class FormationMember : FormationBaseItem {
    
    public int pos;
    public UISprite[] sprites;

    [HideInInspector]
    public Base_Formation_Pos baseFormationPos;
    [HideInInspector]
    public Role_Formation roleFormation;
    [HideInInspector]
    public Base_Formation baseFormation;

    void Start() {
        this.HandleDrop = this.SetItem;
    }

    public void SetItem() {
        if (this.isPlayer) {
            if (Client.GameRoleData.RoleData.roleInfo.role_equip_fashion > 0) {
                Role_Equipment re = Client.GameRoleData.RoleData.roleEquipments.Find(c => c.role_equip_id == Client.GameRoleData.RoleData.roleInfo.role_equip_fashion);
                Client.CommonMethod.SetAnimation((AnimationType)Client.GameRoleData.RoleData.roleInfo.role_profession, Client.GameRoleData.RoleData.roleInfo.role_sex, this.tfMove.GetComponent<UISpriteAnimation>(), "daiji", re.equip_type_id, true);
            }
            else {
                Client.CommonMethod.SetAnimation((AnimationType)Client.GameRoleData.RoleData.roleInfo.role_profession, Client.GameRoleData.RoleData.roleInfo.role_sex, this.tfMove.GetComponent<UISpriteAnimation>(), "daiji", -1, true);
            }
        }
        else {
            if (this.baseBaby != null) {
                Client.CommonMethod.SetAnimation(AnimationType.Baby, this.baseBaby.baby_type_id, this.tfMove.GetComponent<UISpriteAnimation>(), "daiji", -1, true);
            }
            else {
                this.tfMove.GetComponent<UISprite>().atlas = null;
                // An empty slot has nothing to drag.
                this.isMoveable = false;
            }
        }

        // The formation sprite name also selects two related sprites, one prefixed "c" and one
        // prefixed "n".
        this.sprites[0].spriteName = this.baseFormation.formation_sprite;
        this.sprites[0].MakePixelPerfect();
        this.sprites[1].spriteName = "c" + this.baseFormation.formation_sprite;
        this.sprites[2].spriteName = "n" + this.baseFormation.formation_sprite;
        
        // sprites[3] is shown at native size only while the slot is unopened; opened slots scale
        // it to zero.
        if (this.roleFormation == null) {
            this.sprites[3].MakePixelPerfect();
        }
        else {
            this.sprites[3].transform.localScale = Vector3.zero;
        }
    }

    void OnDrop(GameObject go) {
        FormationBaseItem item = go.GetComponent<FormationBaseItem>();
        // Drops on slots without a role formation are ignored.
        if (item == null || this.roleFormation == null) {
            return;
        }

        // These are saved before RefreshInfo overwrites them, so the source receives this slot's
        // previous occupant.
        bool tempIsPlayer = this.isPlayer;
        Role_Baby tempRoleBaby = this.roleBaby;

        if (item.isPlayer) {
            Client.Env.TheU3DClient.BeginInvokeServiceService(13, new object[] { this.pos, -1 });

            this.RefreshInfo(item.isPlayer, item.roleBaby);
            this.HandleDrop();

            item.RefreshInfo(tempIsPlayer, tempRoleBaby);
            item.HandleDrop();
        }
        else if (item.roleBaby != null) {
            Client.Env.TheU3DClient.BeginInvokeServiceService(13, new object[] { this.pos, item.roleBaby.role_baby_id });
            
            this.RefreshInfo(item.isPlayer, item.roleBaby);
            this.HandleDrop();

            item.RefreshInfo(tempIsPlayer, tempRoleBaby);
            item.HandleDrop();
        }
    }
}
