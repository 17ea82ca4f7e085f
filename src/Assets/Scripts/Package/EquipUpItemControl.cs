/*
 * Acts as the character's equipment slot. Dropping an item equips it for the current
 * CharacterControl.CheckId. Clicking while SceneControl holds an equipment id looks that equipment
 * up in the role data and shows it in the introduction panel with no buttons.
 */
using System.Linq;

using UnityEngine;

public class EquipUpItemControl : MonoBehaviour
{
    private void OnDrop(GameObject go)
    {
        EquipItemControl itemControl = go.GetComponent<EquipItemControl>();

        // A dropped object without EquipItemControl is ignored.
        if (itemControl != null)
        {
            SceneControl.SceneControlSelf.GetComponent<SceneControl>().OnClickEquipment(itemControl.ItemData.ItemID, CharacterControl.CheckId);
        }
    }

    private void OnClick()
    {
        if(SceneControl.SceneControlSelf.GetComponent<SceneControl>().characterEquipmentID>0)
        {
            // entity is null when no role equipment matches characterEquipmentID.
            var entity = Client.GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == SceneControl.SceneControlSelf.GetComponent<SceneControl>().characterEquipmentID);

            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(
             entity, Client.IntroductionButtonType.Null, Client.IntroductionButtonType.Null);//更新内容
        }
    }
}
