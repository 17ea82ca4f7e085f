/*
 * Drives the baby training panel. It shows the selected baby's four growth stats, lets one stat be
 * picked, shows that stat's money, item or ingot cost, and sends training request 197. Setting
 * CheckBabyID runs UpdateInfo, which reloads the baby, its growth record and base data, fills
 * values and bars, and can pre-select HP through OnClickCheck. Assigning CurrType finds the growth
 * row for that stat's current level, and UpdateCheck then redraws the cost. TrainBaby takes the
 * server reply, swaps the new records into RoleData and reruns both steps; the shared character
 * panel stays open while this panel is enabled.
 */
using UnityEngine;
using System.Collections;
using Client;
using GameLib.GameService;
using BabyGrowthType = GameServer.ShareModel.BabyGrowthType;
using static Client.GameRoleData;
using GameServer.Model;
using System.Linq;
using GameLib.Net.DataHandler;

public class BabyCultureController : MonoBehaviour {

    /// <summary>
    /// Set while the panel is enabled and cleared to null when it is disabled.
    /// </summary>
    public static BabyCultureController mInstance;

    //检测英雄ID
    private int checkBabyID;

    //请求Baby
    private Role_Baby roleBaby;

    //请求Baby成长等级
    private Role_Baby_Growth roleBabyGrowth;

    //基础Baby
    private Base_Baby baseBaby;

    //当前选中的成长数据
    private Base_Baby_Growth currBaseBabyGrowth;

    //当前类型
    private BabyGrowthType currType;

    /// <summary>
    /// 赋值英雄ID
    /// </summary>
    public int CheckBabyID
    {
        get { return checkBabyID; }
        set
        {
            checkBabyID = value;
            // Every assignment reloads the panel and pre-selects a stat, even when the same ID is
            // set again.
            UpdateInfo(true);
        }
    }

    public UILabel ATK_Value;

    public UILabel HP_Value;

    public UILabel DEF_Value;

    public UILabel SPD_Value;

    public UISprite ATK_Progress;

    public UISprite HP_Progress;

    public UISprite DEF_Progress;

    public UISprite SPD_Progress;

    public UISprite MoneyIcon;

    public UILabel MoneyNum;

    public Role_Pack ItemGood;

    public UISprite ItemIcon;

    public UILabel GoodsNum;

    public UICheckbox CheckATK;

    public UICheckbox CheckHP;

    public UICheckbox CheckDEF;

    public UICheckbox CheckSPD;

    public UILabel ItemCount;

    public UILabel GrowthCount;

    /// <summary>
    /// 类型
    /// </summary>
    BabyGrowthType CurrType
    {
        get { return currType; }
        set
        {
            currType = value;
            // None clears the growth row and unticks all four boxes. Each stat type instead finds
            // the growth row for this baby's type at that stat's current level, using level 1 when
            // the baby has no growth record yet.
            if (currType == BabyGrowthType.None)
            {
                currBaseBabyGrowth = null;
                CheckATK.Set(false);
                CheckHP.Set(false);
                CheckDEF.Set(false);
                CheckSPD.Set(false);
            }
            //攻击
            else if (currType == BabyGrowthType.Atc)
            {
                // Reads roleBaby, which UpdateInfo loads; OnClickCheck refuses to pick a type
                // while it is null.
                currBaseBabyGrowth = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                    (c => c.growth_type_id == roleBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_ATC));
            }
            //生命
            else if (currType == BabyGrowthType.Hp)
            {
                currBaseBabyGrowth = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                    (c => c.growth_type_id == roleBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_HP));
            }
            //防御
            else if (currType == BabyGrowthType.Def)
            {
                currBaseBabyGrowth = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                    (c => c.growth_type_id == roleBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_DEF));
            }
            //速度
            else if (currType == BabyGrowthType.Spd)
            {
                currBaseBabyGrowth = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                    (c => c.growth_type_id == roleBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_SPD));
            }
            // The cost display is redrawn after every assignment, including reassigning the same
            // type.
            UpdateCheck();
        }
    }

    //可培养的次数
    private int CanGrowthCount
    {
        get
        {
            // The daily training limit is base_value of base data row 37205 parsed as an int, or 0
            // when that row is absent. For example, with a limit of 10 and daliy_count 3 the panel
            // shows 7 left; with no growth record it shows the full 10.
            var temp = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 37205);
            return temp == null ? 0 : int.Parse(temp.base_value);
        }
    }

    void Awake()
    {
        // Registers this instance under the name TrainBaby with its parameter types in signature
        // order, Role_Baby_Growth then Role_Baby.
        Env.TheU3DClient.RegisterInvokeInstance(null, this,
            "TrainBaby", new System.Type[2]{
                typeof(GameServer.Model.Role_Baby_Growth),
                typeof(GameServer.Model.Role_Baby)
            });
    }

    void OnEnable()
    {
        mInstance = this;
        // The character panel is opened alongside this one, and OnDisable closes it again.
        if (!SceneControl.CharacterPanel.activeInHierarchy)
        {
            SceneControl.CharacterPanel.SetActive(true);
        }
        if (RoleData.roleBabys.Count > 0)
        {
            // A default baby is only selected when the player owns at least one.
            StartCoroutine(DefaultBaby());
        }
    }

    void OnDisable()
    {
        mInstance = null;
        if (SceneControl.CharacterPanel.activeInHierarchy)
        {
            SceneControl.CharacterPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 培养Baby
    /// </summary>
    [CommandID(197)]
    [MethodType(MethodTypeEnum.Service)]
    public void TrainBaby(Role_Baby_Growth mRoleBabyGrowth, Role_Baby data)
    {
        // A null baby record ends the handler with no message and no refresh.
        if(data == null)
        {
            return;
        }
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("培养成功.");

        // The old records with the returned IDs are removed and the new ones appended, so the
        // updated entries move to the end of each list.
        var roleBaby = RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == data.role_baby_id);
        RoleData.roleBabys.Remove(roleBaby);
        RoleData.roleBabys.Add(data);
        var temp = RoleData.roleBabyGrowth.FirstOrDefault(c => c.id == mRoleBabyGrowth.id);
        RoleData.roleBabyGrowth.Remove(temp);
        RoleData.roleBabyGrowth.Add(mRoleBabyGrowth);
        // Passing false refreshes the values without resetting the chosen stat.
        UpdateInfo(false);
        // Reassigning the same type looks the growth row up again at the new level, so the shown
        // cost follows the training just done.
        CurrType = currType;
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().RefreshItems();
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    void UpdateInfo(bool selectDefault = false)
    {
        // Shows how many of pack item 6003 are held, or 0 when the player has none.
        var goods = RoleData.rolePacks.FirstOrDefault(c => c.item_id == 6003);
        ItemCount.text = (goods == null ? 0 : goods.item_num).ToString();

        if (CheckBabyID < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("人物不能培养.");
        }

        //需要培养的BabyID
        roleBaby = RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CheckBabyID);

        //需要培养的Baby成长
        roleBabyGrowth = RoleData.roleBabyGrowth.FirstOrDefault(c => c.role_baby_id == CheckBabyID);


        // baseBaby follows roleBaby and is null when no owned baby matches CheckBabyID.
        if (roleBaby == null)
        {
            baseBaby = null;
        }
        else
        {
            baseBaby = Client.GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == roleBaby.baby_type_id);
        }

        //英雄信息空
        if (roleBaby == null)
        {
            // With no matching baby, every value, bar and cost field is blanked and the money icon
            // is hidden.
            ATK_Value.text = string.Empty;
            HP_Value.text = string.Empty;
            DEF_Value.text = string.Empty;
            SPD_Value.text = string.Empty;
            ATK_Progress.fillAmount = 0;
            HP_Progress.fillAmount = 0;
            DEF_Progress.fillAmount = 0;
            SPD_Progress.fillAmount = 0;

            MoneyIcon.gameObject.SetActive(false);
            MoneyNum.text = string.Empty;
            GoodsNum.text = string.Empty;
            GrowthCount.text = string.Empty;
        }
        //有英雄信息
        else
        {
            //培养次数
            GrowthCount.text = (roleBabyGrowth == null ?
                CanGrowthCount.ToString() : 
                (CanGrowthCount - roleBabyGrowth.daliy_count).ToString());


            //成长最大级别
            var babyAtc = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                (c => c.growth_type_id == baseBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_ATC));
            // Each stat's row is matched by the baby's type and that stat's level, using level 1
            // when there is no growth record.
            var babyHp = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                (c => c.growth_type_id == baseBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_HP));
            var babyDef = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                (c => c.growth_type_id == baseBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_DEF));
            var babySpd = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                (c => c.growth_type_id == baseBaby.baby_type_id && c.growth_level == (roleBabyGrowth == null ? 1 : roleBabyGrowth.baby_growth_SPD));
            // The last row in the type's chain, marked by growth_next_id == -1, supplies the
            // maximum level.
            var babyMax = Client.GameFileData.BaseData.baseBabyGrowths.FirstOrDefault
                (c => c.growth_type_id == baseBaby.baby_type_id && c.growth_next_id == -1);

            ATK_Value.text = babyAtc.growth_ATC.ToString();
            HP_Value.text = babyHp.growth_HP.ToString();
            DEF_Value.text = babyDef.growth_DEF.ToString();
            SPD_Value.text = babySpd.growth_SPD.ToString();
            // The casts to float stop integer division; without them every level below the maximum
            // would fill 0. For example, level 3 of 10 fills 0.3.
            ATK_Progress.fillAmount = (float)babyAtc.growth_level/(float)babyMax.growth_level;
            HP_Progress.fillAmount = (float)babyHp.growth_level / (float)babyMax.growth_level;
            DEF_Progress.fillAmount = (float)babyDef.growth_level / (float)babyMax.growth_level;
            SPD_Progress.fillAmount = (float)babySpd.growth_level / (float)babyMax.growth_level;

            if (selectDefault)
            {
                // Ticking HP and running OnClickCheck makes a stat type active right after the
                // baby changes.
                CheckHP.Set(true);
                OnClickCheck();
            }
        }
    }

    /// <summary>
    /// 更新选中信息
    /// </summary>
    void UpdateCheck()
    {
        //消耗元宝-金币
        if (CurrType == BabyGrowthType.None)
        {
            // With no stat chosen, the cost icons are hidden, ItemGood is cleared and both cost
            // labels are emptied.
            MoneyIcon.gameObject.SetActive(false);
            ItemIcon.gameObject.SetActive(false);
            ItemGood = null;
            MoneyNum.text = string.Empty;
            GoodsNum.text = string.Empty;
        }
        else
        {
            // Depends on currBaseBabyGrowth set by CurrType. ItemGood is the pack entry for this
            // level's training item, or null if it is not held.
            ItemGood = RoleData.rolePacks.FirstOrDefault
                (c => c.item_id == currBaseBabyGrowth.growth_item_id);

            MoneyIcon.gameObject.SetActive(true);
            ItemIcon.gameObject.SetActive(true);
            //金币
            if (currBaseBabyGrowth.money_type == 14001)
            {
                // money_type 14001 selects the coin sprite and 14002 the ingot sprite; any other
                // value keeps the previous sprite name.
                MoneyIcon.spriteName = "_0052_jinbi";
            }
            //元宝
            else if (currBaseBabyGrowth.money_type == 14002)
            {
                MoneyIcon.spriteName = "_0018_yuanbao";
            }
            //是否有物品
            if (ItemGood == null || ItemGood.item_num < currBaseBabyGrowth.growth_item_count)
            {
                // When the item is missing or short, for example 2 needed with 1 held, the ingot
                // sprite is shown at scale 30 and GoodsNum shows growth_ingot instead of an item
                // count.
                ItemIcon.atlas = Resources.Load("Common/Atlases/sucai1", typeof(UIAtlas)) as UIAtlas;
                ItemIcon.spriteName = "_0018_yuanbao";
                ItemIcon.transform.localScale = new Vector3(30, 30);
                GoodsNum.text = currBaseBabyGrowth.growth_ingot.ToString();
            }
            else
            {
                // With enough items, the item sprite is shown at its native size together with the
                // required item count.
                ItemIcon.atlas = Resources.Load("BabyCulture/BabyCultureAtlas", typeof(UIAtlas)) as UIAtlas;
                ItemIcon.spriteName = "1";
                ItemIcon.MakePixelPerfect();
                GoodsNum.text = currBaseBabyGrowth.growth_item_count.ToString();
            }
            MoneyNum.text = currBaseBabyGrowth.growth_money.ToString();
        }

        // The InfoPanel is refreshed after its widgets change.
        transform.FindChild("InfoPanel").GetComponent<UIPanel>().Refresh();
    }

    /// <summary>
    /// 点击选择
    /// </summary>
    void OnClickCheck()
    {
        //未选择Baby
        if (roleBaby == null)
        {
            // Without a baby no stat can be chosen, so every box is unticked and CurrType is left
            // unchanged.
            CheckATK.Set(false);
            CheckHP.Set(false);
            CheckDEF.Set(false);
            CheckSPD.Set(false);
            return;
        }
        //攻击
        if (CheckATK.isChecked)
        {
            // Boxes are tested in the order ATK, HP, DEF, SPD and the first ticked one wins; if
            // none is ticked, CurrType becomes None.
            CurrType = BabyGrowthType.Atc;
        }
        //生命
        else if (CheckHP.isChecked)
        {
            CurrType = BabyGrowthType.Hp;
        }
        //防御
        else if (CheckDEF.isChecked)
        {
            CurrType = BabyGrowthType.Def;
        }
        //速度
        else if (CheckSPD.isChecked)
        {
            CurrType = BabyGrowthType.Spd;
        }
        else
        {
            CurrType = BabyGrowthType.None;
        }
    }


    /// <summary>
    /// 默认选择
    /// </summary>
    /// <returns></returns>
    IEnumerator DefaultBaby()
    {
        // Waits until the end of the frame, then ticks the first child under Buttons/Babys and
        // passes it to CharacterControl.OnCheckClick.
        yield return new WaitForEndOfFrame();
        GameObject go = SceneControl.CharacterPanel.transform.FindChild("Buttons/Babys").GetChild(0).gameObject;
        go.GetComponent<UICheckbox>().isChecked = true;
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().OnCheckClick(go);
    }

    /// <summary>
    /// 点击培养
    /// </summary>
    void OnClickCulture()
    {
        //是否选择属性
        if (CurrType == BabyGrowthType.None)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请选择需要培养的属性.");
            return;
        }
        //是否培养次数已用完
        if (roleBabyGrowth != null && (CanGrowthCount - roleBabyGrowth.daliy_count) <= 0)
        {
            // The daily limit is only checked when a growth record exists; with none, the full
            // count is treated as available.
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该英雄今日培养次数已达上限.");
            return;
        }
        // A request is only sent for a positive CheckBabyID with a matching owned baby; otherwise
        // the click does nothing.
        if (CheckBabyID > 0 && roleBaby != null)
        {
            //是否最高级
            if (currBaseBabyGrowth != null && currBaseBabyGrowth.growth_next_id < 0)
            {
                // A growth_next_id below zero marks the stat's last level.
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该属性已培养到最高等级.");
                return;
            }
            //金钱不足
            if (GeneralFunction.doYouHaveMoney(currBaseBabyGrowth.money_type, currBaseBabyGrowth.growth_money) !=
                string.Empty)
            {
                // Any non-empty string from doYouHaveMoney stops the request when the level's
                // money cost cannot be met.
                return;
            }
            //物品不足元宝不足
            if (ItemGood == null || ItemGood.item_num < currBaseBabyGrowth.growth_item_count)
            {
                // When the training item is short, the ingot cost is checked under money type
                // 14002, which matches the ingot display in UpdateCheck.
                if(GeneralFunction.doYouHaveMoney(14002, currBaseBabyGrowth.growth_ingot) !=
                string.Empty)
                {
                    return;
                }
            }
            // Sends the baby ID and the stat type as an int under command 197, the same ID that
            // TrainBaby carries.
            Env.TheU3DClient.BeginInvokeServiceService(197, new object[] { CheckBabyID, (int)CurrType });
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 去元宝商店
    /// </summary>
    void GotoVIPStore()
    {
        SceneControl.VipStore.SetActive(true);
        // Deactivating this panel also runs OnDisable, which closes the character panel.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击玩家
    /// </summary>
    void OnClickPlayer()
    {
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("主角不能被培养.");
    }
}
