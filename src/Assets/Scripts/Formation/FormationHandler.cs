/*
 * Drives the formation screen. On enable it fills the slot members from the role's formation data,
 * pages the baby list into babyItems, shows currency and refreshes the detail panel. Server
 * results arrive through LevelUpFormation and DragFormation, which Start registers by name; both
 * write the new values into the shared role data and re-run the refreshes. RefreshMembers must run
 * before the message panel is refreshed, because the panel reads the baseFormation that
 * RefreshMembers assigns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using GameServer.ShareModel;
using GameServer.Model;

public class FormationHandler : MonoBehaviour {

    public FormationMessage message;
    public FormationMember[] members;
    public FormationItem playerItem;
    public FormationItem[] babyItems;
    
    [HideInInspector]
    public Dictionary<Role_Baby, int> formationBabys;
    [HideInInspector]
    public List<Role_Baby> sortBabys;
    [HideInInspector]
    public int babyIndex;

    // Use this for initialization
    void Start() {
        // Registration is by method name and parameter types, so these names and types must stay
        // in step with the methods below.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "LevelUpFormation", new Type[] { typeof(int), typeof(int) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "DragFormation", new Type[] { typeof(List<BabyFormation>), typeof(int) });
        // The currency labels are redrawn whenever the scene reports a money change.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(new SceneControl.NoParameterDelegate(this.SetMoney));
    }

    void OnEnable() {
        this.RefreshMembers();
        this.RefreshItems();
        this.SetMoney();
        this.playerItem.RefreshInfo(true, null);
        this.playerItem.SetItem();
        this.message.RefreshInfo(this.message.member);
    }

    public void RefreshMembers() {
        for (int i = 0, max = this.members.Length; i < max; i++) {
            // Every member is first reset to empty, so a slot whose baby has left the formation
            // does not keep stale data.
            this.members[i].RefreshInfo(false, null);
            this.members[i].baseFormationPos = Client.GameFileData.BaseData.baseFormationPos.FirstOrDefault(c => c.formation_pos == this.members[i].pos);
            this.members[i].roleFormation = Client.GameRoleData.RoleData.roleFormations.FirstOrDefault(c => c.formation_pos == this.members[i].pos);

            // Opened slots use the role's stored level; unopened ones show the level-1 formation
            // data.
            if (this.members[i].roleFormation != null) {
                this.members[i].baseFormation = Client.GameFileData.BaseData.baseFormations.FirstOrDefault(c => c.formation_type == this.members[i].baseFormationPos.formation_type_id && c.formation_level == this.members[i].roleFormation.formation_level);
            }
            else {
                this.members[i].baseFormation = Client.GameFileData.BaseData.baseFormations.FirstOrDefault(c => c.formation_type == this.members[i].baseFormationPos.formation_type_id && c.formation_level == 1);
            }
        }

        this.formationBabys = new Dictionary<Role_Baby, int>();
        foreach (BabyFormation bf in Client.GameRoleData.RoleData.babyFormation) {
            Role_Baby b = Client.GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == bf.nBabyID);
            if (b != null) {
                this.formationBabys.Add(b, bf.nBabyPos);
                // nBabyPos is 1-based, so position 1 fills members[0].
                this.members[bf.nBabyPos - 1].RefreshInfo(false, b);
            }
        }

        // The player is placed after the babies, so it overrides any baby recorded at the same
        // position.
        int pos = Client.GameRoleData.RoleData.roleInfoOther.role_team_pos;
        this.members[pos - 1].RefreshInfo(true, null);

        // Drawing waits until all data is assigned, because SetItem reads both baseFormation and
        // the occupant.
        for (int i = 0, max = this.members.Length; i < max; i++) {
            this.members[i].SetItem();
        }
    }

    public void RefreshItems() {
        // Placed babies get key -1 and the others get 1. OrderBy keeps the original order among
        // equal keys, so A (unplaced), B and C (placed) sort to B, C, A.
        this.sortBabys = Client.GameRoleData.RoleData.roleBabys.OrderBy(c => {
            BabyFormation bf = Client.GameRoleData.RoleData.babyFormation.FirstOrDefault(o => o.nBabyID == c.role_baby_id);
            if (bf == null) {
                return 1;
            }
            else {
                return -1;
            }
        }).ToList();

        // babyItems shows a window starting at babyIndex. With 8 babies, 6 items and babyIndex 6,
        // items 0 and 1 show babies 6 and 7 and the rest are empty.
        for (int i = 0, max = this.babyItems.Length; i < max; i++) {
            if (this.babyIndex + i < this.sortBabys.Count) {
                this.babyItems[i].RefreshInfo(false, this.sortBabys[this.babyIndex + i]);
            }
            else {
                this.babyItems[i].RefreshInfo(false, null);
            }
            this.babyItems[i].SetItem();
        }
    }

    void SetMoney() {
        UILabel label = this.transform.FindChild("Money/Gold/Label").GetComponent<UILabel>();
        label.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold);

        label = this.transform.FindChild("Money/Ingot/Label").GetComponent<UILabel>();
        label.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold_ingot);

        label = this.transform.FindChild("Money/Reputation/Label").GetComponent<UILabel>();
        label.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_reputation);
    }

    void OnClickLeft() {
        if (this.babyIndex > 0) {
            this.babyIndex -= 6;
            this.RefreshItems();
        }
    }

    void OnClickRight() {
        // With 8 babies, index 0 passes the test (0 < 2) and moves to 6; at 6 the test fails and
        // paging stops.
        if (this.babyIndex < this.sortBabys.Count - 6) {
            this.babyIndex += 6;
            this.RefreshItems();
        }
    }

    [GameLib.GameService.CommandID(14)]
    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.Active)]
    public void LevelUpFormation(int nFormationID, int nFormationLevel) {
        // The server identifies the formation by role_formation_id, not by slot position.
        FormationMember member = this.members.FirstOrDefault(c => c.roleFormation != null && c.roleFormation.role_formation_id == nFormationID);
        if (member != null) {
            member.roleFormation.formation_level = nFormationLevel;
            Base_Formation bf = Client.GameFileData.BaseData.baseFormations.FirstOrDefault(c => c.formation_type == member.baseFormationPos.formation_type_id && c.formation_level == nFormationLevel);
            member.baseFormation = bf;
            // The panel is redrawn only if it is currently showing this member.
            if (this.message.member == member) {
                this.message.RefreshInfo(member);
            }
        }
    }

    [GameLib.GameService.CommandID(13)]
    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.Active)]
    public void DragFormation(List<BabyFormation> mBabyFormation, int mTeamPos) {
        bool needRefresh = false;
        // A null list leaves the baby placement untouched; only a team position from 1 to 6 is
        // applied.
        if (mBabyFormation != null) {
            Client.GameRoleData.RoleData.babyFormation = mBabyFormation;
            needRefresh = true;
            this.RefreshItems();
        }
        if (mTeamPos > 0 && mTeamPos < 7) {
            Client.GameRoleData.RoleData.roleInfoOther.role_team_pos = mTeamPos;
            needRefresh = true;
        }

        // Members are rebuilt once, after both values have been stored.
        if (needRefresh) {
            this.RefreshMembers();
        }
    }

}
