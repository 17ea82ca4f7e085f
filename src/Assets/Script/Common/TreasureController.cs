/*
 * Shows the role's treasure chest panel. Assigning RoleData resolves the chest config row by
 * treasure_id and redraws the icons, remaining count, costs, next refresh hour and claimed marker.
 * The refresh buttons check the remaining count and funds, then send GetTreasure with mode 2 or 1.
 * The reply reaches HighTreasure, registered in Awake, which reassigns RoleData and redraws. The
 * claim button sends SaveTreasure. The limit and both costs are read from base data again on every
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.GameService;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using Client.Event;
using Client.Event_Code;

public class TreasureController : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 角色的宝箱数据
    /// </summary>
    Role_Treasure roleData = null;
    /// <summary>
    /// 基础数据
    /// </summary>
    Base_Treasure BaseData = null;
    /// <summary>
    /// 图标
    /// </summary>
    public UISprite Icon;
    /// <summary>
    /// 图片上的字
    /// </summary>
    public UISprite IconName;
    /// <summary>
    /// 宝箱数
    /// </summary>
    public UILabel TresureCount;
    /// <summary>
    /// 刷新时间
    /// </summary>
    public UILabel labelTime;
    /// <summary>
    /// 简介
    /// </summary>
    public UILabel labelIntro;
    /// <summary>
    /// 金币简介
    /// </summary>
    public UILabel labelNormalIntro;
    /// <summary>
    /// Marker shown when the current chest is already claimed.
    /// </summary>
    public GameObject IsGet;
    public GameObject BtnGet;
    /// <summary>
    /// Copied from is_get == 1 on every redraw, and it blocks claim clicks.
    /// </summary>
    bool isGet = false;
    #endregion

    #region 属性
    /// <summary>
    /// 角色的宝箱数据
    /// </summary>
    public Role_Treasure RoleData
    {
        get { return roleData; }
        set
        {
            this.roleData = value;
            // UpdateInfo reads BaseData without a null check, so a non-null RoleData needs a
            // matching chest config row.
            this.BaseData = roleData == null ? null : Client.GameFileData.BaseData.baseTreasures.FirstOrDefault(c => c.id == roleData.treasure_id);
            UpdateInfo();
        }
    }
    #endregion

    #region 系统函数
    void Awake()
    {
        // Registers the GetTreasure reply handler by name, with its parameter type, for the client
        // dispatcher.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "HighTreasure", new Type[] { typeof(Role_Treasure) });
    }
    #endregion

    #region 刷新宝箱
    [CommandID((ushort)(GameCommand.GetTreasure))]
    [MethodType(MethodTypeEnum.Queue)]
    public void HighTreasure(Role_Treasure data)
    {
        // A null reply is ignored: the panel stays as it was and no message is shown.
        if (data == null) return;
        RoleData = data;
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("寻宝成功.");
    }
    #endregion

    #region 刷新显示
    private void UpdateInfo()
    {
        if (RoleData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        Icon.spriteName = BaseData.chest_sprite;
        Icon.MakePixelPerfect();
        // The text sprite is the chest sprite name plus "_zi", so "chest1" becomes "chest1_zi".
        IconName.spriteName = BaseData.chest_sprite + "_zi";
        IconName.MakePixelPerfect();

        //次数
        this.TresureCount.text = (TotalCount - this.RoleData.treasure_count).ToString();
        // The bracketed hex codes are NGUI color tags and [-] ends the latest one, so the cost
        // number appears in a second color nested inside the first.
        this.labelIntro.text = "[fee693]消耗[f76a00]" + CostMoney + "[-]元宝[-]";
        this.labelNormalIntro.text = "[fee693]消耗[f76a00]" + CostNormalMoney + "[-]金币[-]";
        //刷新时间
        DateTime time = RoleData.refresh_time.AddHours(1);
        // Shows the hour after refresh_time with minutes and seconds forced to zero, so 14:37
        // displays as "15:00:00".
        labelTime.text = time.ToString("HH:00:00");


        isGet = this.RoleData.is_get == 1;
        IsGet.gameObject.SetActive(isGet);
        if (isGet)
        {
            BtnGet.GetComponentInChildren<UILabel>().color = Color.white;
            BtnGet.GetComponentInChildren<UILabel>().effectColor = Color.black;
            BtnGet.GetComponentInChildren<UISprite>().color = Color.black;
        }
        else
        {
            BtnGet.GetComponentInChildren<UILabel>().color = new Color(0xf6 / 255f, 0xe2 / 255f, 0x93 / 255f);
            BtnGet.GetComponentInChildren<UILabel>().effectColor = new Color(0x8f / 255f, 0x55 / 255f, 0x0e / 255f);
            BtnGet.GetComponentInChildren<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Daily limit read from base data. A missing row gives 0, which makes the remaining count zero
    /// or negative and blocks every action. Remaining is this minus treasure_count: 5 - 3 leaves 2.
    /// </summary>
    private int TotalCount
    {
        get
        {
            Base_Data baseData = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 36101);
            return baseData == null ? 0 : int.Parse(baseData.base_value);
        }
    }
    /// <summary>
    /// 花费
    /// </summary>
    private int CostMoney
    {
        get
        {
            Base_Data baseData = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 36102);
            return baseData == null ? 0 : int.Parse(baseData.base_value);
        }
    }

    /// <summary>
    /// 金币花费
    /// </summary>
    private int CostNormalMoney
    {
        get
        {
            Base_Data baseData = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 36103);
            return baseData == null ? 0 : int.Parse(baseData.base_value);
        }
    }

    #endregion
    #region 点击
    /// <summary>
    /// 点击领取
    /// </summary>
    private void OnClickGet()
    {
        // The count check runs before the isGet check, so the exhausted message appears even when
        // the chest is already claimed.
        if ((TotalCount - this.RoleData.treasure_count) <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日夺宝次数已用完.");
            return;
        }
        if (isGet) return;
        Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.SaveTreasure));
    }
    /// <summary>
    /// 点击刷新
    /// </summary>
    private void OnClickRefresh()
    {
        if ((TotalCount - this.RoleData.treasure_count) <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日夺宝次数已用完.");
            return;
        }
        // Only an empty result from doYouHaveMoney lets the request go; any other result stops it
        // here.
        if (Client.GeneralFunction.doYouHaveMoney((int)EmployTypeEnum.RefitgYuanBao, CostMoney) == string.Empty)
        {
            // Mode 2 is the refresh priced by CostMoney; mode 1 below uses CostNormalMoney.
            Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.GetTreasure), 2);
        }
    }

    /// <summary>
    /// 点击刷新 金币
    /// </summary>
    private void OnClickNormalRefresh()
    {
        if ((TotalCount - this.RoleData.treasure_count) <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日夺宝次数已用完.");
            return;
        }
        if (Client.GeneralFunction.doYouHaveMoney((int)EmployTypeEnum.RefitgJinBi, CostNormalMoney) == string.Empty)
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.GetTreasure), 1);
        }
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示物品信息
    /// </summary>
    private void OnClickBox(GameObject go)
    {
        // The clicked object's name must parse as an integer item id such as "1001". An id with no
        // matching item shows nothing.
        int id = int.Parse(go.name);
        Base_Item baseItem = Client.GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == id);
        if (baseItem != null)
        {
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem, IntroductionButtonType.Null, IntroductionButtonType.Null);
        }
    }
    #endregion
}
