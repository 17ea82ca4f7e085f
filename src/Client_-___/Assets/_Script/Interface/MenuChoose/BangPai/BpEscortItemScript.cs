/*
 * Shows one escort cart on the route from its server record. The base data found by escort_id
 * gives the cart's sprite, the label shows the owner's role name, and a click hands this item to
 * the BpEscortScript above it.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;

/// <summary>
/// 运镖路线上的一辆镖车
/// </summary>
public class BpEscortItemScript : MonoBehaviour
{
    public Role_Union_Escort roleUnionEscort;
    public Base_Union_Escort baseUnionEscort;
    // 镖车路线的起点和终点(progress 0-100)
    public Vector3 startPos;
    public Vector3 endPos;

    public void RefreshInfo(Role_Union_Escort mRoleUnionEscort)
    {
        roleUnionEscort = mRoleUnionEscort;
        baseUnionEscort = GameFileData.BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == roleUnionEscort.escort_id);
        GetComponent<UISprite>().spriteName = baseUnionEscort.escort_sprite;
        transform.FindChild("Label").GetComponent<UILabel>().text = roleUnionEscort.role_name;
        // progress is read as a percentage, so 50 puts the cart halfway between startPos and
        // endPos; Vector3.Lerp clamps, so values outside 0 to 100 stay at the ends.
        transform.localPosition = Vector3.Lerp(startPos, endPos, roleUnionEscort.progress / 100f);
    }

    private void OnClick()
    {
        NGUITools.FindInParents<BpEscortScript>(gameObject).SetInfo0(this);
    }
}
