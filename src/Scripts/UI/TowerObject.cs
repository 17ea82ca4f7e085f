/*
 * Represents one trial tower in the tower list. Assigning a group shows its introduction only when
 * the role's level reaches group_level. A click checks the level and the prerequisite trial, then
 * hands the group to TowerInfoController, whose setter opens the detail panel.
 */
using UnityEngine;
using System.Linq;
using Client;
using GameServer.Model;
public class TowerObject : MonoBehaviour
{
    private Base_Copy_Group copyData;

    public Base_Copy_Group CopyData
    {
        get
        {
            return copyData;
        }
        set
        {
            copyData = value;
            UpdateInfo();
        }
    }

    void UpdateInfo()
    {
        if (CopyData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        if (Client.GameRoleData.RoleData.roleInfo.role_level >= CopyData.group_level)
        {
            gameObject.SetActive(true);
            transform.FindChild("Label").GetComponent<UILabel>().text = copyData.introduction;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        if (CopyData.group_level > Client.GameRoleData.RoleData.roleInfo.role_level)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(CopyData.group_level + "级开放");
            return;
        }

        Base_Copy firstCopy = Client.GameFileData.BaseData.baseCopys.FirstOrDefault(c => c.group_id == CopyData.base_group_id && c.copy_id == 1);
        // Takes layer 1's copy_condition, split on ',' and ';', and compares its second field with
        // a record's group_id; the condition must have at least two fields.
        string[] strCopyCondition = firstCopy.copy_condition.Split(new char[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries);

        Role_Trail_Copy myTrailCopyData = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.group_id.ToString() == strCopyCondition[1]);
        // Blocks the click only when a matching record exists and is_complete is 0; if no record
        // exists, the click goes through.
        if (myTrailCopyData != null && myTrailCopyData.is_complete == 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("需要先通关前一个试炼");
            return;
        }
        if (TrailTowerController.mInstance != null)
        {
            TrailTowerController.mInstance.TowerPanel.GetComponent<TowerInfoController>().BaseCopyGroup = CopyData;
        }
    }


}
