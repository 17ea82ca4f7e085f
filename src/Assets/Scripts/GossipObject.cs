/*
 * Draws one gossip slot. Setting RoleGossip looks up the matching Base_Gossip by gossip_id and
 * redraws the slot, and null hides it. IsEquip selects the buttons offered in the introduction
 * panel and the action code sent by UseGossip. OnClick stores this slot as
 * GossipController.mInstance.CurrGossip, so the controller must be enabled when the slot is
 * clicked.
 */
using Client;
using GameLib.GameService;
using GameServer.Model;
using System;
using System.Linq;
using UnityEngine;

//和天赋相关的类
//1. 负责显示天赋的图标和名称
//2. 点击打开介绍窗口，已装备的天赋显示卸下按钮，其他显示装备和出售按钮
//3. 提供两个方法向服务器发送请求：1.更换天赋  2.卖出天赋
public class GossipObject : MonoBehaviour
{
    private Role_Gossip roleGossip;
    public Role_Gossip RoleGossip
    {
        get { return roleGossip; }
        set
        {
            roleGossip = value;
            BaseGossip = roleGossip == null ? null : Client.GameFileData.BaseData.baseGossips.FirstOrDefault(c => c.gossip_id == roleGossip.gossip_id);
            UpdateInfo();
        }
    }

    private Base_Gossip BaseGossip;

    public UISprite Icon;
    public UISprite NameSprite;

    /// <summary>
    /// True gives the NoEquipGossip button, false gives the equip and sell buttons, and it also
    /// sets the code in UseGossip.
    /// </summary>
    public bool IsEquip = true;

    private void UpdateInfo()
    {
        if (RoleGossip == null)
        {
            Icon.gameObject.SetActive(false);
            if(NameSprite!=null)
            {
                NameSprite.gameObject.SetActive(false);
            }
            return;
        }

        Icon.gameObject.SetActive(true);
        // Only slots with IsEquip true are resized to the sprite's native size.
        CommonMethod.SetSprite(GameDataType.ITEM_GOSSIP, BaseGossip.gossip_id, Icon, -1);
        //若是右侧，宽和高需要自适应内容
        if (IsEquip)
        {
            Icon.MakePixelPerfect();//自动调整图标宽高
        }
        if (NameSprite != null)
        {
            NameSprite.gameObject.SetActive(true);
            // The name sprite is the icon sprite name up to its first "(", so "abc(1)" gives
            // "abc". The icon name is therefore expected to contain "(".
            string spriteNeedName = Icon.spriteName.Substring(0, Icon.spriteName.IndexOf("("));
            NameSprite.spriteName = spriteNeedName;
            NameSprite.MakePixelPerfect();
        }
    }

    private void OnClick()
    {
        // Empty slots, or gossips with no base record, ignore clicks.
        if (RoleGossip == null || BaseGossip == null)
            return;
        //右侧
        if (IsEquip)//已装备选项
        {
            GossipController.mInstance.CurrGossip = this;
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(BaseGossip, IntroductionButtonType.NoEquipGossip, IntroductionButtonType.Null);
        }
        else//不装备选项
        {
            GossipController.mInstance.CurrGossip = this;
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(BaseGossip, IntroductionButtonType.EquipGossip, IntroductionButtonType.SellGossip);
        }
    }

    //替换
    public void UseGossip()
    {
        // Sends 2 when IsEquip is true and 1 otherwise, together with this gossip's ID and the
        // controller's current owner ID. The reply is handled by GossipController.UseGossip.
        Client.Env.TheU3DClient.BeginInvokeServiceService((int)GPCommand.Role_UseGossip, IsEquip ? 2 : 1, RoleGossip.role_gossip_id, GossipController.mInstance.RoleBabyID);
    }
    //卖出
    public void SellGossip()
    {
        // The reply is handled by GossipController.SellGossip.
        Client.Env.TheU3DClient.BeginInvokeServiceService((int)GPCommand.Role_SellGossip, RoleGossip.role_gossip_id);
    }


}
