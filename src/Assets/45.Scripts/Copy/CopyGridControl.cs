/*
 * Runs the stage walk of one copy. Start lays out a grid for every passed sort of baseCopy in
 * sort_id order, plus the first unpassed one. Each step asks the server (command 45) to enter that
 * next sort; the reply EnterSort records the sort as passed locally, adds the following grid and
 * walks the player marker there. Server pushes for a fight, quiz, challenge or pass reward open
 * the Battle scene or a panel. isInvoking is the shared lock: requests, pushes and panels set it,
 * and StepNext does nothing while it is true. Update pumps server messages and, in auto mode,
 * takes the next step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

/// <summary>
/// 副本场景("Copy")：按 sort_id 顺序走关卡格；格子上的战斗、问答、挑战和通关宝箱由服务器推送
/// </summary>
public class CopyGridControl : MonoBehaviour
{
    /// <summary>
    /// Static, so the copy, auto mode and music survive the trip to Battle and back; Start reads
    /// baseCopy and music, so both must be set before this scene loads.
    /// </summary>
    public static Base_Copy baseCopy;
    public static bool isAuto;
    public static AudioClip music;

    /// <summary>等待服务器或面板时为 true，此时不能前进</summary>
    public bool isInvoking;

    public AudioSource audioSource;
    // 关卡格模板(NextItemControl)
    public Transform gridItem;
    public Transform player;
    public GameObject questionPanel;
    public GameObject challengePanel;
    public GameObject boxPanel;

    /// <summary>
    /// This copy's sorts in sort_id order; the first one with no role log is always the next one to
    /// enter.
    /// </summary>
    private List<Base_Copy_Sort> sorts;
    private Base_Copy_Sort currSort;
    /// <summary>
    /// The sort asked for in StepNext, kept until EnterSort answers, because the reply carries only
    /// a bool.
    /// </summary>
    private Base_Copy_Sort enterSort;

    void Start()
    {
        SceneControl.ShowMessage = transform.FindChild("PopUpCamera/Anchor/PopUpPanel/ShowMessage").gameObject;
        // Each handler is registered by name and parameter types; ReceiveCopyPassReward is
        // registered twice because both overloads, the reward list and the quiz id, share that
        // name.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "EnterSort", new Type[] { typeof(bool) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInCopy", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveCopyPassReward", new Type[] { typeof(List<ItemValue>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveCopyPassReward", new Type[] { typeof(int) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveChallengeMsgInCopy", new Type[] { typeof(string), typeof(int[]) });

        audioSource.clip = music;
        audioSource.Play();

        sorts = GameFileData.BaseData.baseCopySorts.Where(c => c.group_id == baseCopy.group_id && c.copy_id == baseCopy.copy_id)
            .OrderBy(c => c.sort_id).ToList();
        // Grids for passed sorts are laid out in order and stop at the first unpassed one, each
        // linked to the passed sort before it (the first to itself). Example: sorts 1, 2, 3 with 1
        // and 2 passed give grids 1 (last 1), 2 (last 1) and 3 (last 2), and the player starts on
        // grid 2.
        foreach (Base_Copy_Sort sort in sorts)
        {
            if (!IsPassed(sort))
            {
                break;
            }
            AddGrid(sort, currSort ?? sort);
            currSort = sort;
        }
        if (currSort != null)
        {
            player.localPosition = GridPos(currSort);
        }
        Base_Copy_Sort next = NextSort();
        if (next != null)
        {
            AddGrid(next, currSort ?? next);
        }
        // A reward that arrived while this scene was not loaded was only stored, so it opens here.
        if (CopyBoxControl.listItemValue != null)
        {
            OpenBox();
        }
    }

    void Update()
    {
        // 副本场景的根：收服务器消息
        Env.TheU3DClient.Run();
        // isAuto is static, so auto mode picks up again after a battle returns to this scene.
        if (isAuto && !isInvoking)
        {
            StepNext();
        }
    }

    /// <summary>
    /// A sort counts as passed as soon as the role has any log for it, whether from the server data
    /// or added by EnterSort.
    /// </summary>
    private bool IsPassed(Base_Copy_Sort mSort)
    {
        return GameRoleData.RoleData.roleSortLogs.Any(c => c.group_id == mSort.group_id && c.copy_id == mSort.copy_id && c.sort_id == mSort.sort_id);
    }

    private Base_Copy_Sort NextSort()
    {
        return sorts.FirstOrDefault(c => !IsPassed(c));
    }

    private Vector3 GridPos(Base_Copy_Sort mSort)
    {
        // Grid units become local pixels: pos (2, 3) gives (240, 198, 0).
        return new Vector3(mSort.pos_x * 120, mSort.pos_y * 66, 0);
    }

    private void AddGrid(Base_Copy_Sort mSort, Base_Copy_Sort mLastSort)
    {
        // Each grid is a clone of the template under the same parent, named by its sort_id so
        // OnGridClick can match it, and its button sends taps to OnGridClick here.
        Transform grid = Instantiate(gridItem) as Transform;
        grid.parent = gridItem.parent;
        grid.localScale = gridItem.localScale;
        grid.localPosition = GridPos(mSort);
        grid.name = mSort.sort_id.ToString();
        NextItemControl item = grid.GetComponent<NextItemControl>();
        item.baseSort = mSort;
        item.lastSort = mLastSort;
        UIButtonMessage message = grid.GetComponent<UIButtonMessage>();
        message.target = gameObject;
        message.functionName = "OnGridClick";
        grid.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击关卡格：只能进入下一格
    /// </summary>
    private void OnGridClick(GameObject go)
    {
        Base_Copy_Sort next = NextSort();
        // Only the next unpassed grid reacts; taps on passed grids do nothing.
        if (next != null && go.name == next.sort_id.ToString())
        {
            StepNext();
        }
    }

    private void OnClickAuto()
    {
        isAuto = !isAuto;
    }

    private void StepNext()
    {
        Base_Copy_Sort next = NextSort();
        // The lock stays set until EnterSort answers, or a panel or battle takes it over.
        if (isInvoking || next == null)
        {
            return;
        }
        isInvoking = true;
        enterSort = next;
        Env.TheU3DClient.BeginInvokeServiceService(45, new object[] { next.group_id, next.copy_id, next.sort_id });
    }

    [CommandID(45)]
    [MethodType(MethodTypeEnum.Notify)]
    public void EnterSort(bool retValue)
    {
        // A refused step also turns auto off, so Update does not ask again every frame.
        if (!retValue)
        {
            isAuto = false;
            isInvoking = false;
            return;
        }
        // Exactly one log is marked as the current position: all others are cleared before the new
        // one is added with 1.
        foreach (Role_Copy_Sort_Log log in GameRoleData.RoleData.roleSortLogs)
        {
            log.sort_is_cur_pos = 0;
        }
        Role_Copy_Sort_Log mLog = new Role_Copy_Sort_Log();
        mLog.login_id = GameRoleData.RoleData.roleInfo.login_id;
        mLog.group_id = enterSort.group_id;
        mLog.copy_id = enterSort.copy_id;
        mLog.sort_id = enterSort.sort_id;
        mLog.sort_is_cur_pos = 1;
        // Adding the log makes IsPassed true for this sort, so NextSort moves on to the one after
        // it.
        GameRoleData.RoleData.roleSortLogs.Add(mLog);

        currSort = enterSort;
        Base_Copy_Sort next = NextSort();
        if (next != null)
        {
            AddGrid(next, currSort);
        }
        StartCoroutine(MoveTo(currSort));
    }

    private IEnumerator MoveTo(Base_Copy_Sort mSort)
    {
        Vector3 target = GridPos(mSort);
        // Moves 300 local units a second, so a 240-unit step takes about 0.8 s; MoveTowards lands
        // exactly on the target, which ends the loop.
        while (player.localPosition != target)
        {
            player.localPosition = Vector3.MoveTowards(player.localPosition, target, 300 * Time.deltaTime);
            yield return null;
        }
        // The lock is released only when no panel opened during the walk; otherwise the open panel
        // keeps it.
        isInvoking = questionPanel.activeSelf || challengePanel.activeSelf || boxPanel.activeSelf;
    }

    /// <summary>
    /// 关卡格战斗
    /// </summary>
    [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInCopy)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceivePkDataInCopy(PkData mPkData, List<ItemValue> battleBonus)
    {
        // A null fight is dropped without taking the lock.
        if (mPkData == null)
        {
            return;
        }
        isInvoking = true;
        BattleControl.backSceneName = "Copy";
        BattleControl.battleBonus = battleBonus;
        BattleControl.battleCopy = baseCopy.introduction;
        // The battle is marked won (1) only when this role's login_id is the winner id; any other
        // winner counts as a loss (-1).
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
            BattleControl.isWin = 1;
        else
            BattleControl.isWin = -1;
        BattleControl.ListPkData.Add(mPkData);
        StartCoroutine(LoadBattle());
    }

    // 走到关卡格后再进入战斗
    private IEnumerator LoadBattle()
    {
        // Waits for the walk started by EnterSort to finish before leaving the scene; with no
        // current sort it loads at once.
        while (currSort != null && player.localPosition != GridPos(currSort))
        {
            yield return null;
        }
        Application.LoadLevel("Battle");
    }

    /// <summary>
    /// 通关宝箱；在战斗中收到时回到副本再打开
    /// </summary>
    [CommandID((int)GameServer.IService.ClientCommand.ReceiveCopyPassReward)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveCopyPassReward(List<ItemValue> data)
    {
        CopyBoxControl.listItemValue = data;
        // Unity's equality makes a destroyed component equal null, so once this scene is gone only
        // the static list is set, and Start opens it on return.
        if (this != null)
        {
            OpenBox();
        }
    }

    /// <summary>
    /// 关卡格问答(推送名与 IClientService 相同)
    /// </summary>
    [CommandID((int)GameServer.IService.ClientCommand.ReceiveCopyQusetion)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveCopyPassReward(int questionId)
    {
        isInvoking = true;
        CopyQuestionControl mQuestion = questionPanel.GetComponent<CopyQuestionControl>();
        // An id with no matching question leaves baseQuestion null.
        mQuestion.baseQuestion = GameFileData.BaseData.baseQuestion.FirstOrDefault(c => c.id == questionId);
        mQuestion.copyGrid = this;
        questionPanel.SetActive(true);
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceiveChallengeMsgInCopy)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveChallengeMsgInCopy(string playerName, int[] otherMsg)
    {
        isInvoking = true;
        CopyChallengeControl mChallenge = challengePanel.GetComponent<CopyChallengeControl>();
        mChallenge.playerName = playerName;
        mChallenge.otherMsg = otherMsg;
        mChallenge.copyGrid = this;
        challengePanel.SetActive(true);
    }

    private void OpenBox()
    {
        isInvoking = true;
        boxPanel.GetComponent<CopyBoxControl>().grid = this;
        boxPanel.SetActive(true);
    }

    /// <summary>
    /// 离开副本回到主城
    /// </summary>
    public void LeaveBuild()
    {
        // Keeps the lock set so auto mode takes no step while Home loads.
        isInvoking = true;
        Application.LoadLevel("Home");
    }
}
