/*
 * Runs the tower-trial screen. On enable it becomes the static instance, fills the tower buttons
 * from copy-group config, shows how many resets are left, and asks the server for the player's
 * trail-copy records with service 156. Awake registers four handlers by method name so server
 * replies reach them. GetRoleTrailCopy stores the records and then either shows the main panel or
 * passes a group to the tower panel, depending on the static TrailTowerID. A battle result is
 * staged into BattleControl and queues BackTrailTower as a scene-start delegate before the Battle
 * scene loads. StartTrailCopy removes that delegate again when the server answers false.
 */
using System.Linq;
using UnityEngine;
using System;
using GameServer.Model;
using Client;
using static Client.GameFileData;
using static Client.GameRoleData;
using GameServer.Service;
using System.Collections.Generic;
using GameLib.GameService;
using ItemValue = GameServer.ShareModel.ItemValue;

public class TrailTowerController : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and set back to null by OnDisalbe. ReceivePkDataInTrailCopy takes its
    /// scene-start delegate from this instance.
    /// </summary>
    public static TrailTowerController mInstance;

    /// <summary>
    /// When this is above zero, GetRoleTrailCopy looks up the copy group with this id for the tower
    /// panel. When it is zero or less, the main panel is shown instead.
    /// </summary>
    public static int TrailTowerID = 0;

    public static Dictionary<int, List<ItemValue>> Log = new Dictionary<int, List<ItemValue>>();

    /// <summary>
    /// Parses base_value of config entry 29002 as an int. UpdateResetCount uses it as the
    /// free-reset allowance.
    /// </summary>
    public  int FreeCount
    {
        get
        {
            return int.Parse(BaseData.baseDatas.FirstOrDefault((Base_Data c) => c.base_id == 29002).base_value);
        }
    }


    /// <summary>
    /// Finds the VIP extra-reward row of type 29022 for the role's current VIP level and returns
    /// its total_count, which is the ingot-reset cap.
    /// </summary>
    public int IngotCount
    { 
        get
        {
            return BaseData.baseVipExtraReward.FirstOrDefault<Base_Vip_Extra_Reward>((Base_Vip_Extra_Reward c) => c.base_type == 29022 && c.vip_level == RoleData.roleInfo.role_vip).total_count;
        }
    }


    /// <summary>
    /// ResetMoney and ResetMoneyType read the same config entry, 29003. This one parses its
    /// base_value, and the next one returns its base_type.
    /// </summary>
    public  int ResetMoney
    {
        get
        {
            return int.Parse(BaseData.baseDatas.FirstOrDefault((Base_Data c) => c.base_id == 29003).base_value);
        }
    }


    public  int ResetMoneyType
    {
        get
        {
            return BaseData.baseDatas.FirstOrDefault((Base_Data c) => c.base_id == 29003).base_type;
        }
    }

    public Transform MainPanel;

    public Transform TowerPanel;

    public UILabel label;

    public UILabel count;
  
	/// <summary>
	/// Each registration gives a method name with a parameter-type list that matches the handler's
	/// signature below.
	/// </summary>
	void Awake () 
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetRoleTrailCopy", new Type[] { typeof(List<Role_Trail_Copy>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "StartTrailCopy", new Type[] { typeof(bool) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInTrailCopy", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SweepTrailCopy", new Type[] { typeof(Role_Trail_Copy) });
    }

    /// <summary>
    /// mInstance is set before anything else. The two redraws use data that is already cached, and
    /// the reply to request 156 comes back through GetRoleTrailCopy.
    /// </summary>
    void OnEnable()
    {
        mInstance = this;
        UpdateInfo();
        UpdateResetCount();
        Env.TheU3DClient.BeginInvokeServiceService(156, new object[0]);
    }

    void OnDisalbe()
    {
        mInstance = null;
    }

    /// <summary>
    /// A null reply is ignored, so the previously stored records stay in place. A non-null list is
    /// copied into RoleData.roleTrailCopy.
    /// </summary>
    [GameLib.GameService.MethodType(MethodTypeEnum.Normal), CommandID(156)]
    public void GetRoleTrailCopy(List<Role_Trail_Copy> value)
    {
       if (value != null)
       {
           RoleData.roleTrailCopy = new List<Role_Trail_Copy>(value);
           if (TrailTowerID > 0)
           {
               Base_Copy_Group group = BaseData.baseCopyGroup.FirstOrDefault((Base_Copy_Group c) => c.base_group_id == TrailTowerID);
               if (group != null)
               {
                   TowerPanel.GetComponent<TowerInfoController>().BaseCopyGroup = group;
               }
           }
           else
           {
               MainPanel.gameObject.SetActive(true);
               TowerPanel.gameObject.SetActive(false);
           }
       }        
    }

    /// <summary>
    /// A false result removes BackTrailTower from the scene-start delegates, so it is no longer
    /// queued for the next scene start.
    /// </summary>
    [GameLib.GameService.CommandID(157), GameLib.GameService.MethodType(MethodTypeEnum.Normal)]
    public void StartTrailCopy(bool value)
    {
        if (!value)
        {
            SceneControl.DelStartDelegate(BackTrailTower);
        }
    }

    /// <summary>
    /// Replaces the stored record that has the same id by removing it and appending the new one, so
    /// the updated record moves to the end of the list. If no record matches, Remove gets null and
    /// the new record is simply appended. The tower panel's FastFight coroutine then runs.
    /// </summary>
    [CommandID(158), GameLib.GameService.MethodType(MethodTypeEnum.Normal)]
    public void SweepTrailCopy(Role_Trail_Copy value)
    {
        if(value == null)
        {
            return;
        }
        var copy = RoleData.roleTrailCopy.FirstOrDefault((Role_Trail_Copy c) => c.id == value.id);
        RoleData.roleTrailCopy.Remove(copy);
        RoleData.roleTrailCopy.Add(value);
        StartCoroutine(TowerPanel.GetComponent<TowerInfoController>().FastFight());
    }
    
    /// <summary>
    /// The battle returns to "Home". isWin is 1 when the player's login_id equals the winner id,
    /// otherwise -1. The PkData is appended to ListPkData before the Battle scene loads.
    /// </summary>
    [GameLib.GameService.CommandID(109), GameLib.GameService.MethodType(MethodTypeEnum.Notify)]
    public void ReceivePkDataInTrailCopy(PkData data, List<ItemValue> battleBonus)
    {
        if (data == null)
        {
            return;
        }

        BattleControl.backSceneName = "Home";
        SceneControl.AddStartDelegate(mInstance.BackTrailTower);
        BattleControl.battleBonus = battleBonus;
        if (RoleData.roleInfo.login_id == data.nWinID)
        {
            BattleControl.isWin = 1;
        }
        else
        {
            BattleControl.isWin = -1;
        }
        BattleControl.ListPkData.Add(data);
        Application.LoadLevel("Battle");
    }

    /// <summary>
    /// Takes the copy groups of type 4 sorted by group_level and gives the i-th one to the child
    /// named i under Towers. For example, levels 30, 10, 20 put level 10 on "0", 20 on "1" and 30
    /// on "2". Missing children are skipped.
    /// </summary>
    void UpdateInfo()
    {
        var copyGroups = BaseData.baseCopyGroup.Where((Base_Copy_Group c) => c.group_type == 4).OrderBy((Base_Copy_Group c) => c.group_level).ToList<Base_Copy_Group>();
        Transform Towers= MainPanel.FindChild("Towers");
        for (int i = 0; i < copyGroups.Count; i++)
        {
            var tower = Towers.FindChild(i.ToString());
            if (tower != null)
            {
                tower.GetComponent<TowerObject>().CopyData = copyGroups[i];
            }
        }
    }

    /// <summary>
    /// Once the used free resets reach FreeCount, the ingot count is shown instead. For example,
    /// FreeCount 1 with 1 used switches to ingots, and IngotCount 5 with 2 ingot resets used shows
    /// "3". FreeCount 2 with 0 used shows "2" free.
    /// </summary>
    public void UpdateResetCount()
    {
        if (FreeCount <= RoleData.roleInfoOther.role_trailcopy_free_count)
        {
            label.text = "今日元宝重置次数:";
            count.text = (IngotCount - RoleData.roleInfoOther.role_trailcopy_ingot_count).ToString();
        }
        else
        {
            label.text = "今日免费重置次数:";
            count.text = (FreeCount - RoleData.roleInfoOther.role_trailcopy_free_count).ToString();
        }
    }

    void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Queued as a scene-start delegate after a tower battle, so the trail tower panel reopens.
    /// </summary>
    public void BackTrailTower()
    {
        SceneControl.TrailTowerPanel.SetActive(true);
    }

    /// <summary>
    /// Fixed resource types get a green prefix plus the amount formatted by SwapNum. For example,
    /// nType 14003 with nValue 50 gives "[00FF55]" + SwapNum(50) + "体力[-]". Any other type is
    /// looked up by nItemID and colored by quality.
    /// </summary>
    public static string GetItemName(ItemValue ItemData)
    {
        string name = string.Empty;
        if (ItemData.nType == 14004)//经验
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "经验";
        }
        else if (ItemData.nType == 14003)//体力
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "体力";
        }
        else if (ItemData.nType == 14001)//游戏币
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "金币";
        }
        else if (ItemData.nType == 14002)//货币
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "元宝";
        }
        else if (ItemData.nType == 14005)//声望
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "声望";
        }
        else if (ItemData.nType == 14006)//Vip
        {
            name = "[00FF55]VIP" + CommonMethod.SwapNum(ItemData.nValue);
        }
        else if (ItemData.nType == 14009)//内力
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "内力";
        }
        else if (ItemData.nType == 14010)//灵石
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "灵石";
        }
        else if (ItemData.nType == 14011)//抽奖次数
        {
            name = "[00FF55]" + CommonMethod.SwapNum(ItemData.nValue) + "张抽奖券";
        }
        else if (ItemData.nType == 14013)//魂石
        {
            name = "[00FF55]魂石*" + CommonMethod.SwapNum(ItemData.nValue);
        }
        else
        {
            // Equipment and horcrux ids come from their own tables and every other type from
            // baseItems. GameDataType.Null leaves the name empty.
            switch ((GameDataType)ItemData.nType)
            {
                case GameDataType.Null:
                    break;
                case GameDataType.ITEM_EQUIP:
                    {
                        var qBase_Equipment = BaseData.baseEquipments.FirstOrDefault((Base_Equipment c) => c.equip_type_id == ItemData.nItemID);
                        name = GetItemQualityColor(qBase_Equipment.equip_quality) + qBase_Equipment.equip_name;
                    }
                    break;
                case GameDataType.ITEM_HORCRUX:
                    {
                        var qBase_Equipment = BaseData.baseHorcruxes.FirstOrDefault((Base_Horcrux c) => c.horcrux_id == ItemData.nItemID);
                        name =  GetItemQualityColor(qBase_Equipment.horcrux_quality) + qBase_Equipment.horcrux_name;
                    }
                    break;
                default:
                    {
                        var qBase_Item = BaseData.baseItems.FirstOrDefault((Base_Item c) => c.item_id == ItemData.nItemID);
                        name =  GetItemQualityColor(qBase_Item.item_quality) + qBase_Item.item_name;
                    }
                    break;
            }
        }
        // Closes the color tag opened by the prefix. In the Null case the result is "[-]" alone.
        name += "[-]";
        return name;
    }

    /// <summary>
    /// Qualities other than 11001 to 11005 return an empty string, so the name shows without a
    /// color tag.
    /// </summary>
    public static string GetItemQualityColor(int quality)
    {
        string color = string.Empty;
        switch (quality)
        {
            case 11001: 
                //黄色
                color = "[f2c926]";
                break;
            case 11002:
                //紫色
                color = "[c136cd]";
                break;
            case 11003:
                //蓝色
                color = "[36c1cd]";
                break;
            case 11004:
                //绿色
                color = "[13cb1c]";
                break;
            case 11005:
                //白色
                color = "[f8e8d4]";
                break;
        }
        return color;
    }
}
