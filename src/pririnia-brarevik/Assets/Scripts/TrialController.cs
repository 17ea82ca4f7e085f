/*
 * Runs the trial selection screen. On enable it requests the trial records with service 133, and
 * the reply is assigned to userData, whose setter redraws every trial slot. Clicking an open trial
 * with attempts left shows the difficulty chooser for that trial; clicking a closed one pops up
 * the weekdays it opens. Choosing a difficulty checks level and stamina and then sends service 134
 * with the node id. Slots and difficulty objects are renamed to config ids so the click handlers
 * can find their data through go.name. A battle result stages BattleControl, queues BackTrial and
 * loads Battle through the wait screen.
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

public class TrialController : MonoBehaviour
{
    public Material material;

    /// <summary>
    /// Slot i shows baseTrials[i] and is renamed to that trial's ct_id.
    /// </summary>
    public Transform[] Trials;

    /// <summary>
    /// Matched to a trial when the texture's name contains the trial's ct_bg.
    /// </summary>
    public Texture[] Bgs;

    public Transform SelectDiffcult;

    /// <summary>
    /// Each active entry shows one difficulty node of the chosen trial. Entries beyond the node
    /// count are hidden.
    /// </summary>
    public Transform[] Diffcults;

    private List<Role_trial> _userData;

    /// <summary>
    /// Every assignment redraws all trial slots through UpdateInfo.
    /// </summary>
    public List<Role_trial> userData
    {
        get
        {
            return _userData;
        }
        set
        {
            _userData = value;
            UpdateInfo();
        }
    }

    void Awake()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetUserTrial", new Type[] { typeof(List<Role_trial>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataTrial", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
    }

    /// <summary>
    /// The reply to request 133 arrives in GetUserTrial.
    /// </summary>
    void OnEnable()
    {
        Env.TheU3DClient.BeginInvokeServiceService(133, new object[0]);
    }

    [CommandID(133), MethodType(MethodTypeEnum.Normal)]
    public void GetUserTrial(List<Role_trial> data)
    {
        userData = data;
    }

    /// <summary>
    /// The battle returns to whichever scene is loaded when the result arrives. The Battle scene is
    /// loaded through the wait screen with 1f.
    /// </summary>
    [CommandID(94), MethodType(MethodTypeEnum.Notify)]
    public void ReceivePkDataTrial(PkData mPkData, List<ItemValue> battleBonus)
    {
        if (mPkData == null)
        {
            return;
        }

        SceneControl.AddStartDelegate(BackTrial);
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;
        if (RoleData.roleInfo.login_id == mPkData.nWinID)
        {
            BattleControl.isWin = 1;
        }
        else
        {
            BattleControl.isWin = -1;
        }
        BattleControl.ListPkData.Add(mPkData);
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1f);
    }

    /// <summary>
    /// Indexed by the numbers in ct_open_day: 0 is the Sunday entry and 6 the Saturday entry.
    /// </summary>
    string[] weekdays = new string[]
    {
        "星期日",
        "星期一",
        "星期二",
        "星期三",
        "星期四",
        "星期五",
        "星期六",
    };

    /// <summary>
    /// The loop runs over Trials.Length and indexes baseTrials with the same i, so slot i pairs
    /// with config row i. Each row's player record is found by sut_trial_id.
    /// </summary>
    void UpdateInfo()
    {
        var TrialBaseData = BaseData.baseTrials;
        for (int i = 0; i < Trials.Length; i++)
        {
            var user = userData.FirstOrDefault((Role_trial c) => c.sut_trial_id == TrialBaseData[i].ct_id);
            Trials[i].gameObject.SetActive(true);
            Trials[i].name = TrialBaseData[i].ct_id.ToString();
            Trials[i].Find("Name").GetComponent<UILabel>().text = "[F6FFFD]" + TrialBaseData[i].ct_name;
            Trials[i].Find("Texture").GetComponent<UITexture>().mainTexture = Bgs.FirstOrDefault((Texture c) => c.name.Contains(TrialBaseData[i].ct_bg));
            Trials[i].Find("Num").GetComponent<UILabel>().text = "剩余挑战次数：" + user.sut_last_num;
            Trials[i].Find("Animation").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + TrialBaseData[i].ct_atlas, typeof(UIAtlas)) as UIAtlas;
            Trials[i].Find("Animation").GetComponent<UISprite>().spriteName = TrialBaseData[i].ct_image;
            Trials[i].Find("Animation").GetComponent<UISprite>().MakePixelPerfect();
            // An open trial draws its sprite in white; any other sut_is_open value draws it in
            // black.
            if (user.sut_is_open==1)
            {
                Trials[i].Find("Animation").GetComponent<UISprite>().color = Color.white;
            }
            else 
            {
                Trials[i].Find("Animation").GetComponent<UISprite>().color = Color.black;
            }
        }
    }


    /// <summary>
    /// go.name is the ct_id written by UpdateInfo. Attempts are checked before openness, so a
    /// closed trial with no attempts left shows the attempts message.
    /// </summary>
    void OnClickTrial(GameObject go)
    {
        var user = userData.FirstOrDefault((Role_trial c) => c.sut_trial_id.ToString() == go.name);
        if (user.sut_last_num <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日挑战次数不足.");
            return;
        }
        if (user.sut_is_open ==1)
        {
            // These are the trial's nodes in config order, and difficulty entry i shows node i.
            var BaseTrialNodeData = BaseData.BaseTrialNodes.Where((Base_trial_node c) => c.ctn_trial_id.ToString() == go.name).ToList<Base_trial_node>();
            SelectDiffcult.gameObject.SetActive(true);
            SelectDiffcult.Find("Num").GetComponent<UILabel>().text = "今日剩余次数：" + user.sut_last_num;
            for (int i = 0; i < Diffcults.Length; i++)
            {
                if (i < BaseTrialNodeData.Count)
                {
                    Diffcults[i].gameObject.SetActive(true);
                    // Unlocked nodes show their own difficulty sprite. Locked nodes show "nandu0",
                    // the required level, a black tint and a shifted position.
                    if (BaseTrialNodeData[i].ctn_open_level <= RoleData.roleInfo.role_level)
                    {
                        // Renamed to ctn_id so OnClickDiffcult can find the node.
                        Diffcults[i].gameObject.name = BaseTrialNodeData[i].ctn_id.ToString();
                        Diffcults[i].Find("Icon").GetComponent<UISprite>().spriteName = BaseTrialNodeData[i].ctn_image;
                        Diffcults[i].Find("Icon").GetComponent<UISprite>().color = Color.white;
                        Diffcults[i].Find("Diffcult").localPosition = new Vector3(0, -86, -3);
                        Diffcults[i].Find("Diffcult").GetComponent<UISprite>().spriteName = "nandu" + BaseTrialNodeData[i].ctn_image;
                        Diffcults[i].Find("Diffcult").GetComponent<UISprite>().MakePixelPerfect();
                        Diffcults[i].Find("Level").GetComponent<UILabel>().text = string.Empty;
                        Diffcults[i].Find("Num").GetComponent<UILabel>().text = "消耗体力：" + BaseTrialNodeData[i].ctn_body_force;
                        Diffcults[i].Find("background").GetComponent<UISprite>().color = Color.white;
                    }
                    else
                    {
                        Diffcults[i].gameObject.name = BaseTrialNodeData[i].ctn_id.ToString();
                        Diffcults[i].Find("Icon").GetComponent<UISprite>().spriteName = BaseTrialNodeData[i].ctn_image;
                        Diffcults[i].Find("Icon").GetComponent<UISprite>().color = Color.black;
                        Diffcults[i].Find("Diffcult").localPosition = new Vector3(-15, -86, -3);
                        Diffcults[i].Find("Diffcult").GetComponent<UISprite>().spriteName = "nandu0";
                        Diffcults[i].Find("Diffcult").GetComponent<UISprite>().MakePixelPerfect();
                        Diffcults[i].Find("Level").GetComponent<UILabel>().text = BaseTrialNodeData[i].ctn_open_level.ToString();
                        Diffcults[i].Find("Num").GetComponent<UILabel>().text = "消耗体力：" + BaseTrialNodeData[i].ctn_body_force;
                        Diffcults[i].Find("background").GetComponent<UISprite>().color = Color.black;
                    }
                }
                else
                {
                    Diffcults[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Builds the open-day text from the comma-separated ct_open_day, skipping empty
            // entries. For example, "1,3" joins weekdays[1] and weekdays[3] with "、".
            var Trial = BaseData.baseTrials.FirstOrDefault((Base_trial c) => c.ct_id.ToString() == go.name);
            string value = "该试炼在";
            var open = Trial.ct_open_day.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < open.Length;i++ )
            {
                value += (i==0?string.Empty:"、") + weekdays[int.Parse(open[i])];
            }
            value += "开放";
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(value, null, true);
        }
    }

    /// <summary>
    /// The level check repeats even for nodes drawn as unlocked. When stamina is short,
    /// PhysicalButton is called only if a HomeUIController instance exists.
    /// </summary>
    void OnClickDiffcult(GameObject go)
    {
        var diffcultData = BaseData.BaseTrialNodes.FirstOrDefault((Base_trial_node c) => c.ctn_id.ToString() == go.name);
        if (diffcultData.ctn_open_level > RoleData.roleInfo.role_level)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("等级不足");
            return;
        }
        if(diffcultData.ctn_body_force > RoleData.roleInfo.role_boby_force)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("体力不足.");
            if (HomeUIController.mInstance != null)
            {
                HomeUIController.mInstance.PhysicalButton();
            }
            return;
        }
        Env.TheU3DClient.BeginInvokeServiceService(134, new object[] { diffcultData.ctn_id });
    }

    /// <summary>
    /// The first close hides the difficulty chooser, and a second close hides the whole panel.
    /// </summary>
    void OnClickClose()
    {
        if (SelectDiffcult.gameObject.activeSelf)
        {
            SelectDiffcult.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reopens HuoDong with CheckBox3 checked and CheckBox0 not starting checked, then shows the
    /// trial panel.
    /// </summary>
    void BackTrial()
    {
        SceneControl.HuoDong.SetActive(true);
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().startsChecked = false;
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox3").GetComponent<UICheckbox>().isChecked = true;
        SceneControl.TrialPanel.SetActive(true);
    }
}
