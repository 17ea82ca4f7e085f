/*
 * A baby-list entry, or the player icon, that shows a head sprite. Its occupant can be dragged
 * onto a FormationMember, and dropping a member onto it swaps the two occupants. The drag copy
 * tfMove stays hidden until the first drag event, then plays the occupant's idle animation, and is
 * hidden again on release. A drop sends command 13 to the server and updates both sides locally at
 * once.
 */
using UnityEngine;
using GameServer.ShareModel;
using GameServer.Model;

public class FormationItem : FormationBaseItem {

    public UISprite[] sprites;
    
    void Start() {
        // Lets OnDrop on either side redraw this item through the base-class delegate.
        this.HandleDrop = this.SetItem;
    }

    public void SetItem() {
        if (this.isPlayer) {
            // When a fashion item is worn, its equip type id selects the look; otherwise -1 is
            // passed.
            if (Client.GameRoleData.RoleData.roleInfo.role_equip_fashion > 0) {
                Role_Equipment re = Client.GameRoleData.RoleData.roleEquipments.Find(c => c.role_equip_id == Client.GameRoleData.RoleData.roleInfo.role_equip_fashion);
                Client.CommonMethod.SetSprite((Client.GameDataType)Client.GameRoleData.RoleData.roleInfo.role_profession, Client.GameRoleData.RoleData.roleInfo.role_sex, this.sprites[0], re.equip_type_id, null);
            }
            else {
                Client.CommonMethod.SetSprite((Client.GameDataType)Client.GameRoleData.RoleData.roleInfo.role_profession, Client.GameRoleData.RoleData.roleInfo.role_sex, this.sprites[0], -1, null);
            }
        }
        else {
            if (this.baseBaby != null) {
                Client.CommonMethod.SetSprite(Client.GameDataType.BabyHead, this.baseBaby.baby_type_id, this.sprites[0], this.baseBaby.baby_gradation, this.sprites[1]);
            }
            else {
                // An empty entry clears the head and shows a fixed frame sprite.
                this.sprites[0].atlas = null;
                this.sprites[1].spriteName = "putongkuang";
            }
        }
    }

    protected override void OnPress(bool isPressed) {
        if (!this.isMoveable || !this.tfMove) {
            return;
        }

        // The base restores the resting position on release, and then the drag copy is hidden.
        base.OnPress(isPressed);

        if (!isPressed && this.tfMove.gameObject.activeSelf) {
            this.tfMove.gameObject.SetActive(false);
        }
    }
    
    protected override void OnDrag(Vector2 delta) {
        if (!this.isMoveable || !this.tfMove) {
            return;
        }

        base.OnDrag(delta);

        // The animation is set up once per drag, while the copy is still hidden. A moveable item
        // with no baseBaby holds the player, because RefreshInfo makes empty entries unmoveable.
        if (!this.tfMove.gameObject.activeSelf) {
            if (this.baseBaby == null) {
                Client.CommonMethod.SetAnimation((AnimationType)Client.GameRoleData.RoleData.roleInfo.role_profession, Client.GameRoleData.RoleData.roleInfo.role_sex, this.tfMove.GetComponent<UISpriteAnimation>(), "daiji", -1, true);
            }
            else {
                Client.CommonMethod.SetAnimation(AnimationType.Baby, this.baseBaby.baby_type_id, this.tfMove.GetComponent<UISpriteAnimation>(), "daiji", -1, true);
            }
            this.tfMove.gameObject.SetActive(true);
        }
    }

    void OnDrop(GameObject go) {
        // Only drops coming from a formation slot are handled.
        FormationMember item = go.GetComponent<FormationMember>();
        if (item == null) {
            return;
        }
        // The current occupant is saved first because RefreshInfo overwrites it; the member then
        // receives it, which completes the swap.
        bool tempIsPlayer = this.isPlayer;
        Role_Baby tempRoleBaby = this.roleBaby;
        
        // Only a slot that holds a baby is accepted here; the request sends -1 first and then that
        // baby's id.
        if (item.roleBaby != null) {
            Client.Env.TheU3DClient.BeginInvokeServiceService(13, new object[] { -1, item.roleBaby.role_baby_id });

            this.RefreshInfo(item.isPlayer, item.roleBaby);
            this.HandleDrop();
            
            item.RefreshInfo(tempIsPlayer, tempRoleBaby);
            item.HandleDrop();
        }
    }

    void OnClick() {
        if (this.baseBaby != null) {
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(this.roleBaby, Client.IntroductionButtonType.Null, Client.IntroductionButtonType.Null);
        }
    }
}
