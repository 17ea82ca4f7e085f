/*
 * Runs the union escort screen, where players can start an escort run with a cart or rob another
 * player's cart. Start registers the server callbacks and fills in the static labels, and OnEnable
 * asks for the current escort list. Server replies arrive through the Notify methods, and most of
 * them pass through SetBanditEscort to rebuild the cart rows. Click handlers check local counts
 * and currency before sending requests. A robbery result is stored in the static banditBonus while
 * the battle scene runs, and it is shown the next time this panel is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLib.GameService;
using GameServer.Service;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.ShareModel.Car;
using Client;
public class BpEscortScript : MonoBehaviour 
{
    /// <summary>
    /// Each array below is read by fixed index, so the inspector order must match the index
    /// meanings given in these comments.
    /// </summary>
    public UILabel[] labels;//0刷新，1次数，2运镖次数，3劫镖角色名，4帮派名，5镖车名,6获得金币，7帮贡,8 镖车选择，9选择镖车名，10镖车价格，11开始,12运镖次数,13被劫次数
    public UISprite[] sprites;//0刷新，1选择镖车花费，2选择镖车框，3开始
    public GameObject[] gos;//0劫镖界面，1运镖界面，2框
    public BpEscortItemScript[] itemEscorts;
    public UILabel[] itemLabels;
    public UISprite[] itemSprites;
    public Vector3[] checkPos;

    private List<Role_Union_Escort> roleUnionEscorts;
    private Base_Data costData;
    private BpEscortItemScript curItem;
    private Role_Union_Escort roleEscort;

    /// <summary>
    /// Static, so a robbery reward set by ReceivePkDataInUnion is kept apart from any single
    /// instance until SetBanditBonus shows it and clears it.
    /// </summary>
    private static List<ItemValue> banditBonus;

    void Start()
    {
        //挂接回调函数列表
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetBanditEscort", new Type[] { typeof(List<Role_Union_Escort>) });
        // Each registration names a public method of this class. Its Type array must match that
        // method's parameters so replies with the matching CommandID reach it.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RefreshBanditEscort", new Type[] { typeof(List<Role_Union_Escort>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetMineRoleUnionEscort", new Type[] { typeof(Role_Union_Escort) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RandUnionEscort", new Type[] { typeof(Role_Union_Escort) }); 
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "StartUnionEscort", new Type[] { typeof(List<Role_Union_Escort>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInUnion", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetBanditCount", new Type[] { typeof(Role_Union_Escort) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetEscortReward", new Type[] { typeof(Role_Union_Escort) });

        // The refresh cost comes from the base data entry with id 39105. Its base_value is parsed
        // as an int both here and in OnClickRefresh.
        costData = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 39105);
        labels[0].text = CommonMethod.SwapNum(int.Parse(costData.base_value));
        sprites[0].spriteName = costData.base_type == (int)TypeIDEnum.EMONEY ? "_0052_jinbi" : "_0018_yuanbao";

        Base_Union_Escort[] escorts = GameFileData.BaseData.baseUnionEscorts;
        // The loop assumes at least five escort definitions. The labels are packed three per cart,
        // so cart 2 uses itemLabels 6 (name), 7 (coin) and 8 (contribution).
        for (int i = 0; i < 5; i++)
        {
            itemLabels[i * 3].text = escorts[i].escort_name;
            itemLabels[i * 3 + 1].text = "获得" + CommonMethod.SwapNum(escorts[i].get_coin) + "金币";
            itemLabels[i * 3 + 2].text = "获得" + escorts[i].get_weath + "帮贡";
            itemSprites[i].spriteName = escorts[i].escort_sprite;
        }
        // The "choose" button always targets the fifth escort definition, escorts[4]. ClickStart1
        // uses the same definition.
        labels[9].text = "选择" + escorts[4].escort_name;
        labels[10].text = "花费" + escorts[4].cost_value;
        sprites[1].spriteName = escorts[4].cost_type == (int)TypeIDEnum.EMONEY ? "_0052_jinbi" : "_0018_yuanbao";
    }

    void OnEnable()
    {
        // The escort list is requested again each time the panel becomes visible, and the reply
        // arrives in GetBanditEscort.
        Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionEscortSendReq, new object[0]);

        labels[1].text = "今日还可劫镖 " + MyBpInfo.unionMembers[0].role_union_member.union_bandit_times + " 次";
        labels[2].text = "今日还可运镖 " + MyBpInfo.unionMembers[0].role_union_member.union_escort_times + " 次";

        // This shows any robbery reward saved before the battle scene loaded.
        SetBanditBonus();
    }

    [CommandID((int)MsgId.UnionEscortSendReq)]
    [MethodType(MethodTypeEnum.Notify)]
    public void GetBanditEscort(List<Role_Union_Escort> mRoleUnionEscorts)
    {
        SetBanditEscort(mRoleUnionEscorts);
    }

    /// <summary>
    /// This rebuilds the cart rows from the server list and clears roleEscort unless one of the
    /// entries belongs to the current player. The list passed in is changed in place.
    /// </summary>
    private void SetBanditEscort(List<Role_Union_Escort> mRoleUnionEscorts)
    {
        roleUnionEscorts = mRoleUnionEscorts;
        roleEscort = null;

        gos[2].SetActive(false);
        for (int i = 0; i < itemEscorts.Length; i++)
        {
            if (i < mRoleUnionEscorts.Count)
            {
                if (mRoleUnionEscorts[i].login_id == GameRoleData.RoleData.roleInfo.login_id)
                {
                    // A finished run of the player's own cart (progress 100) is removed from the
                    // list and its reward is claimed. Stepping i back makes the same slot show the
                    // next entry. For example, if index 1 is removed, slot 1 then shows the old
                    // index 2, and the last slot is hidden because Count has shrunk.
                    if (mRoleUnionEscorts[i].progress == 100)
                    {
                        SetEscortReward(mRoleUnionEscorts[i]);
                        
                        mRoleUnionEscorts.RemoveAt(i);
                        itemEscorts[i].gameObject.SetActive(false);
                        
                        i--;
                        continue;
                    }

                    roleEscort = mRoleUnionEscorts[i];
                }

                itemEscorts[i].gameObject.SetActive(true);
                itemEscorts[i].RefreshInfo(mRoleUnionEscorts[i]);
            }
            else itemEscorts[i].gameObject.SetActive(false);
        }

        // Active rows are sorted from top to bottom on screen, so rows lower down get a higher
        // depth and draw over the rows above them.
        BpEscortItemScript[] activeItems = itemEscorts.Where(c => c.gameObject.activeSelf)
                                                      .OrderByDescending(c => c.transform.localPosition.y).ToArray();
        for (int i = 0; i < activeItems.Length; i++)
        {
            activeItems[i].GetComponent<UISprite>().depth = i;
        }
    }

    /// <summary>
    /// 运镖结束
    /// </summary>
    private void SetEscortReward(Role_Union_Escort mRoleUnionEscort)
    {
        // The amounts come from the finished escort record itself, not from the reply to the
        // reward request.
        string content = "押镖结束，恭喜你获得了" + mRoleUnionEscort.cur_weath
                            + "帮贡" + mRoleUnionEscort.cur_coin + "金币";

        // The popup is shown before the reward request is sent. GetEscortReward handles the reply.
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(content, true);

        //领取运镖奖励
        Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionEscortRewardReq, new object[0]);
    }

    [MethodType(MethodTypeEnum.Notify)]
    [CommandID((int)MsgId.UnionEscortRewardReq)]
    public void GetEscortReward(Role_Union_Escort mRoleUnionEscort)
    {
        // When the reward reply is non-null, union info is requested again.
        // BpInfoHandler.EnterUnion receives it.
        if (mRoleUnionEscort != null)
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionReq, new object[0]);
        }
    }

    /// <summary>
    /// This builds one message from the stored rewards, adding only contribution and money entries.
    /// It then clears the stored value so the popup appears once.
    /// </summary>
    private void SetBanditBonus()
    {
        if (banditBonus != null)
        {
            string content = "劫镖成功，恭喜你获得了";
            foreach (ItemValue bonus in banditBonus)
            {
                if (bonus.nType == (int)TypeIDEnum.EUNIONCONTRIBUTE)
                {
                    content += bonus.nValue + "帮贡";
                }
                else if (bonus.nType == (int)TypeIDEnum.EMONEY)
                {
                    content += bonus.nValue + "金币";
                }
            }

            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(content, true);
        }

        banditBonus = null;
    }

    [MethodType(MethodTypeEnum.Notify)]
    [CommandID((int)MsgId.UnionEscortInfoReq)]
    public void GetBanditCount(Role_Union_Escort mRoleUnionEscort)
    {
        // This answers SetInfo0 and fills the detail panel for the cart that was clicked, so
        // curItem must already be set.
        gos[0].SetActive(true);

        curItem.roleUnionEscort = mRoleUnionEscort;
        curItem.baseUnionEscort = GameFileData.BaseData.baseUnionEscorts
                                    .FirstOrDefault(c => c.escort_id == curItem.roleUnionEscort.escort_id);

        labels[3].text = curItem.roleUnionEscort.role_name + " LV" + curItem.roleUnionEscort.role_level;
        labels[4].text = "所属帮派：" + curItem.roleUnionEscort.union_name;
        labels[5].text = "护送镖车：" + curItem.baseUnionEscort.escort_name;

        // The player's own cart shows what it has earned so far and a confirm button. Another
        // player's cart shows the fixed reward per robbery and a rob button.
        if (curItem.roleUnionEscort.login_id == GameRoleData.RoleData.roleInfo.login_id)
        {
            labels[6].text = "押镖所得：" + curItem.roleUnionEscort.cur_weath + "帮贡";
            labels[7].text = curItem.roleUnionEscort.cur_coin + "金币";
            labels[11].text = "确 定";

            // The count shown is the definition's limit minus the record's bandit_times. With a
            // limit of 3 and a value of 1 it shows "2/3".
            labels[13].text = "被劫次数：" + (curItem.baseUnionEscort.bandit_times - curItem.roleUnionEscort.bandit_times)
                                        + "/" + curItem.baseUnionEscort.bandit_times;
        }
        else
        {
            labels[6].text = "劫镖所得：" + curItem.baseUnionEscort.once_bandit_weath + "帮贡";
            labels[7].text = curItem.baseUnionEscort.once_bandit_coin + "金币";
            labels[11].text = "劫 镖";

            labels[13].text = "被劫次数：" + (curItem.baseUnionEscort.bandit_times - curItem.roleUnionEscort.bandit_times)
                                        + "/" + curItem.baseUnionEscort.bandit_times;
        }
    }

    public void SetInfo0(BpEscortItemScript mItem)
    {
        curItem = mItem;
        Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionEscortInfoReq, new object[] { curItem.roleUnionEscort.login_id });
    }

    /// <summary>
    /// A rob request is sent only for someone else's cart when robbery attempts are left. The
    /// detail panel closes in every case.
    /// </summary>
    void ClickBandit()
    {
        if (curItem.roleUnionEscort.login_id != GameRoleData.RoleData.roleInfo.login_id)
        {
            if (MyBpInfo.unionMembers[0].role_union_member.union_bandit_times <= 0)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("劫镖次数不足");
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionEscortBanditReq, new object[] { curItem.roleUnionEscort.login_id });
            }
        }

        gos[0].SetActive(false);
    }

    void ClickCloseInfo0()
    {
        gos[0].SetActive(false);
    }

    void ClickStartEscort()
    {
        // A non-zero start_escort means a run is already under way, so the start panel does not
        // open.
        if (roleEscort != null && roleEscort.start_escort != 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("您正在押镖");
            return;
        }
        if (MyBpInfo.unionMembers[0].role_union_member.union_escort_times <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("运镖次数不足");
            return;
        }

        gos[1].SetActive(true);

        Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionMineEscortReq, new object[0]);
    }

    [CommandID((int)MsgId.UnionMineEscortReq)]
    [MethodType(MethodTypeEnum.Notify)]
    public void GetMineRoleUnionEscort(Role_Union_Escort mRoleUnionEscort)
    {
        gos[1].SetActive(true);
        labels[12].text = "今日还可运镖 " + MyBpInfo.unionMembers[0].role_union_member.union_escort_times + " 次";

        roleEscort = mRoleUnionEscort;

        // With no cart chosen, the panel offers a random pick: the selection frame is hidden and
        // the button uses the yellow sprite.
        if(roleEscort == null)
        {
            labels[8].text = "随机镖车";
            sprites[2].gameObject.SetActive(false);
            sprites[3].spriteName = "_0029_anniuhuang";
        }
        else
        {
            Base_Union_Escort baseEscort = GameFileData.BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == roleEscort.escort_id);
            labels[8].text = "押送" + baseEscort.escort_name;
            sprites[2].gameObject.SetActive(true);
            // Escort ids map to frame positions with an offset of one, so id 3 uses checkPos[2].
            sprites[2].transform.localPosition = checkPos[baseEscort.escort_id - 1];
            sprites[3].spriteName = "_0021_anniuzi";
        }
    }

    void ClickStart0()
    {
        // With no cart chosen, a random cart is requested and the frame animation runs until
        // RandUnionEscort sets roleEscort. Otherwise the chosen escort_id is sent to start the
        // run.
        if (roleEscort == null)
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionRandEscortReq, new object[0]);

            StartCoroutine(WaitRandData());
        }
        else Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionBeginEscortReq, new object[] { roleEscort.escort_id });
    }

    void ClickStart1()
    {
        // Any non-empty result from the money check stops the selection.
        if (GeneralFunction.doYouHaveMoney(GameFileData.BaseData.baseUnionEscorts[4].cost_type,
                           GameFileData.BaseData.baseUnionEscorts[4].cost_value) != string.Empty)
            return;

        // A local record holding only escort_id marks the fifth cart as chosen. ClickStart0 then
        // sends that id.
        roleEscort = new Role_Union_Escort();
        roleEscort.escort_id = GameFileData.BaseData.baseUnionEscorts[4].escort_id;
        labels[8].text = "押送" + GameFileData.BaseData.baseUnionEscorts[4].escort_name;
        sprites[2].gameObject.SetActive(true);
        sprites[2].transform.localPosition = checkPos[4];
        sprites[3].spriteName = "_0021_anniuzi";
    }

    /// <summary>
    /// 等待随机镖车数据
    /// </summary>
    IEnumerator WaitRandData()
    {
        sprites[2].gameObject.SetActive(true);

        int waitTime = 0;
        // The loop runs at least three passes and keeps going until the server reply sets
        // roleEscort. Each pass sweeps the frame over positions 0 to 4 at 0.1 s per step, which is
        // about 0.5 s.
        while (roleEscort == null || waitTime < 3)
        {
            waitTime++;
            yield return StartCoroutine(PlayRandAni(0.1f, 4));
        }

        Base_Union_Escort baseEscort = GameFileData.BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == roleEscort.escort_id);
        // A slower final sweep stops on the result. For escort id 3 it visits positions 0, 1 and 2
        // at 0.2 s each.
        yield return StartCoroutine(PlayRandAni(0.2f, baseEscort.escort_id - 1));
        labels[8].text = "押送" + baseEscort.escort_name;
        sprites[3].spriteName = "_0021_anniuzi";
    }

    /// <summary>
    /// 随机播放选择框
    /// </summary>
    IEnumerator PlayRandAni(float mSpeed, int endIndex)
    {
        // The frame visits checkPos[0] through checkPos[endIndex], both included, waiting mSpeed
        // seconds at each.
        int index = 0;
        while (index <= endIndex)
        {
            sprites[2].transform.localPosition = checkPos[index];
            yield return new WaitForSeconds(mSpeed);
            index++;
        }
    }

    [CommandID((int)MsgId.UnionRandEscortReq)]
    [MethodType(MethodTypeEnum.Notify)]
    public void RandUnionEscort(Role_Union_Escort mRoleUnionEscort)
    {
        // This only stores the result. WaitRandData polls roleEscort to end its animation.
        roleEscort = mRoleUnionEscort;
    }

    [MethodType(MethodTypeEnum.Notify)]
    [CommandID((int)MsgId.UnionBeginEscortReq)]
    public void StartUnionEscort(List<Role_Union_Escort> mRoleUnionEscorts)
    {
        gos[1].SetActive(false);

        SetBanditEscort(mRoleUnionEscorts);

        // The remaining escort count is decremented only on the client. It is not read from the
        // reply.
        MyBpInfo.unionMembers[0].role_union_member.union_escort_times--;
        labels[2].text = "今日还可运镖 " + MyBpInfo.unionMembers[0].role_union_member.union_escort_times + " 次";
    }

    void ClickCloseInfo1()
    {
        gos[1].SetActive(false);
    }

    void ClickClose()
    {
        gameObject.SetActive(false);
    }

    [MethodType(MethodTypeEnum.Respone)]
    [CommandID((int)MsgId.PKInfo)]
    //接收PK信息
    public void ReceivePkDataInUnion(PkData mPkData, List<ItemValue> battleBonus)
    {
        // The rewards are kept in the static field so the popup can show them after returning from
        // battle.
        if (mPkData == null) { return; }
        banditBonus = battleBonus;

        MyBpInfo.openEscort = true;
        // After the battle, BackUnion reopens the union screen, and openEscort marks that it
        // should return to the escort view.
        SceneControl.AddStartDelegate(BackUnion);

        BattleControl.backSceneName = Application.loadedLevelName;
        // The player wins only if their login_id equals nWinID. Any other id counts as a loss.
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID) { BattleControl.isWin = 1; }
        else { BattleControl.isWin = -1; }
        BattleControl.ListPkData.Add(mPkData);
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle");

        // These atlases and textures are added to SceneControl's unload list before the battle
        // scene loads.
        SceneControl.unLoadAssets.Add(Resources.Load("Animal/Animal", typeof(UIAtlas)));
        SceneControl.unLoadAssets.Add(Resources.Load("DailyTasks/Daily", typeof(UIAtlas)));
        SceneControl.unLoadAssets.Add(Resources.Load("Lucky/LuckyAtlas", typeof(UIAtlas)));
        SceneControl.unLoadAssets.Add(Resources.Load("Common/Atlases/Skills", typeof(UIAtlas)));

        SceneControl.unLoadAssets.Add(Resources.Load("Common/ditu/bp_20", typeof(Texture)));
        SceneControl.unLoadAssets.Add(Resources.Load("Common/ditu/bp_37", typeof(Texture)));
        SceneControl.unLoadAssets.Add(Resources.Load("Common/ditu/bp_39", typeof(Texture)));
    }

    private void BackUnion()
    {
        MyBpInfo.backState = 1;

        SceneControl.BangPai.SetActive(true);
    }

    private void OnClickRefresh()
    {
        // The refresh is sent only if the player can pay the cost read in Start.
        if (GeneralFunction.doYouHaveMoney(costData.base_type, int.Parse(costData.base_value)) != string.Empty) { return; }
        Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionEscortRefreshReq, new object[0]);
    }

    [MethodType(MethodTypeEnum.Notify)]
    [CommandID((int)MsgId.UnionEscortRefreshReq)]
    public void RefreshBanditEscort(List<Role_Union_Escort> mRoleUnionEscorts)
    {
        SetBanditEscort(mRoleUnionEscorts);
    }
}
