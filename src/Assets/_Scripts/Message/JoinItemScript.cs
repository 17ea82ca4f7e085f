/*
 * Fills one row of the union list from a Role_Union and sets the state of its apply button.
 * Clicking the button sends an apply request for the stored union_id.
 */
using UnityEngine;
using Client;
using GameServer.Model;
using System.Linq;
using GameLib;

public class JoinItemScript : MonoBehaviour {

    public UILabel[] labels;
    public UISprite sprite;
    public Collider btnCol;
    Role_Union roleUnion;
    
    public void ReshenInfo(Role_Union mRoleUnion,bool isApply)
    {
        roleUnion=mRoleUnion;
        labels[0].text = roleUnion.union_name;
        // The Base_Union row matched by the union's level supplies the member limit, shown as
        // count/limit.
        Base_Union bu = GameFileData.BaseData.baseUnions.FirstOrDefault(c=>c.union_level_id == roleUnion.union_level_id);


        labels[1].text = bu.union_level_id.ToString();

        labels[2].text = roleUnion.union_leader_name;

        labels[3].text = roleUnion.union_member.ToString() + "/" + bu.member_limit;
      
        // The count turns red only when it equals member_limit exactly, and any other count shows
        // green.
        if(roleUnion.union_member == bu.member_limit)
        {
            labels[3].color = Color.red;
        }
        else
        {
            labels[3].color = Color.green;
        }

        // An already applied row shows the applied text, a black button sprite and a disabled
        // collider, so the button takes no further clicks.
        if (isApply)
        {
            labels[4].text = "已申请";
            labels[4].color = Color.white;
            labels[4].effectColor = Color.black;
            sprite.color = Color.black;
            btnCol.enabled = false;
        }
        else
        {
            labels[4].text = "申请加入";
            labels[4].color = new Color(0.97f, 0.88f, 0.59f);
            labels[4].effectColor = new Color(0.52f, 0.28f, 0f);
            sprite.color = Color.white;
            btnCol.enabled = true;
        }



    }

    void ClickBtn()
    {
        //发送申请
        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.ApplyAddUnion, roleUnion.union_id);

    }

}
