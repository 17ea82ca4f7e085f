/*
 * Plays one or more battles, held in static fields, and then shows the result panel. Screens that
 * start a battle fill those fields before the scene loads, and OnClickBack resets them. Start runs
 * the PlayBattle coroutine. For each PkData it lays out both teams' seats and then plays each
 * action in turn, waiting for one to finish before starting the next. Movement and attacks run
 * every frame through the multicast playActionDelegate, which Update invokes. PlayAction adds item
 * methods to it and waits until it is empty again, while hit reactions run as parallel coroutines
 * tracked by reactionCount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

/// <summary>
/// 战斗场景：播放 ListPkData 中的战斗，结束后显示奖励并返回 backSceneName
/// </summary>
public class BattleControl : MonoBehaviour
{
    /// <summary>
    /// Signature for the per-frame callbacks that Update invokes while an action plays.
    /// </summary>
    public delegate void PlayActionDelegate();

    /// <summary>
    /// Battles to play in order. Other screens add to it before loading the Battle scene, and
    /// OnClickBack clears it.
    /// </summary>
    public static List<PkData> ListPkData = new List<PkData>();
    public static List<ItemValue> battleBonus;
    public static string backSceneName;
    /// <summary>
    /// Set by the screens that start a battle: 1 when the local player's login id is the winner's
    /// id, -1 otherwise.
    /// </summary>
    public static int isWin;
    public static string battleCopy;
    public static bool showBtnClose = true;
    public static string targetName;

    // 结果面板(BonusControl)
    public GameObject bonus;
    // 跳过按钮
    public GameObject btnClose;
    // 技能名称动画(BattleAnimationControl)
    public GameObject skillName;

    /// <summary>
    /// Multicast callback run once per frame by Update. PlayAction only moves on once it has been
    /// emptied again.
    /// </summary>
    public PlayActionDelegate playActionDelegate;
    /// <summary>
    /// Index of the battle now playing, exposed read-only so other code can follow progress.
    /// </summary>
    public int pkDataIndex { get; private set; }
    public int actionIndex { get; private set; }
    public BattleItemControl PlayActionItem { get; private set; }
    public Base_Skill PlaySkill { get; private set; }

    /// <summary>
    /// Number of reaction coroutines still running. PlayReaction raises it before the reaction and
    /// lowers it afterwards.
    /// </summary>
    private int reactionCount;

    void Start()
    {
        SceneControl.SceneControlSelf = gameObject;
        btnClose.SetActive(showBtnClose);
        bonus.SetActive(false);
        StartCoroutine(PlayBattle());
    }

    void Update()
    {
        if (playActionDelegate != null)
        {
            playActionDelegate();
        }
    }

    private IEnumerator PlayBattle()
    {
        // The loop variables are the public index properties, so they always show the battle and
        // action currently playing.
        for (pkDataIndex = 0; pkDataIndex < ListPkData.Count; pkDataIndex++)
        {
            PkData mPkData = ListPkData[pkDataIndex];
            // Hides every seat on both sides first, so seats from an earlier battle do not stay
            // visible.
            SetSeats(mPkData);
            for (actionIndex = 0; actionIndex < mPkData.listActionData.Count; actionIndex++)
            {
                yield return StartCoroutine(PlayAction(mPkData.listActionData[actionIndex]));
            }
        }
        yield return new WaitForSeconds(0.5f);
        ShowBonus();
    }

    private void SetSeats(PkData mPkData)
    {
        foreach (Transform child in TeamRoot(0))
        {
            child.gameObject.SetActive(false);
        }
        foreach (Transform child in TeamRoot(1))
        {
            child.gameObject.SetActive(false);
        }
        foreach (SeatData mSeatData in mPkData.listSeatData)
        {
            Transform seat = TeamRoot(mSeatData.fightTeam).FindChild(mSeatData.fightSeat.ToString());
            BattleItemControl item = seat.GetComponent<BattleItemControl>();
            item.battleControl = this;
            item.SetItemSeat(mSeatData);
        }
    }

    private IEnumerator PlayAction(ActionData mAction)
    {
        // A negative actTeam gives null here, so the action plays only its reactions, with no
        // movement or attack.
        PlayActionItem = GetItem(mAction.actTeam, mAction.actSeat);
        PlaySkill = null;
        if (mAction.skillId > 0)
        {
            PlaySkill = GameFileData.BaseData.baseSkills.FirstOrDefault(c => c.skill_id == mAction.skillId);
        }
        if (PlayActionItem != null)
        {
            if (PlaySkill != null)
            {
                ShowSkillName();
            }
            // Attack position is the stand position plus the attack offset, for example (100,0,0)
            // + (50,0,0) = (150,0,0).
            PlayActionItem.itemMovePos = PlayActionItem.itemStandPos + PlayActionItem.itemAttackPos;
            playActionDelegate += PlayActionItem.ItemMove;
            // Vector3 != in Unity compares approximately, but ItemMove must still bring the item
            // to itemMovePos or this loop never ends.
            while (PlayActionItem.transform.localPosition != PlayActionItem.itemMovePos)
            {
                yield return null;
            }
            playActionDelegate += PlayActionItem.ItemAttack;
            // Short pause so the reactions start after the attack has begun.
            yield return new WaitForSeconds(0.2f);
        }

        // Plays reactions from both lists. Seats that are missing or inactive are skipped, so they
        // are not counted in reactionCount.
        foreach (ReactionData mReaction in mAction.listReaction.Concat(mAction.listTarReaction))
        {
            BattleItemControl item = GetItem(mReaction.reaTeam, mReaction.reaSeat);
            if (item != null && item.gameObject.activeInHierarchy)
            {
                StartCoroutine(PlayReaction(item, mReaction));
            }
        }
        // Waits until every reaction has finished and every per-frame callback has removed itself.
        while (reactionCount > 0 || playActionDelegate != null)
        {
            yield return null;
        }

        // The actor walks back only if it is still active. One hidden during the reactions skips
        // the return.
        if (PlayActionItem != null && PlayActionItem.gameObject.activeInHierarchy)
        {
            PlayActionItem.itemMovePos = PlayActionItem.itemStandPos;
            playActionDelegate += PlayActionItem.ItemMove;
            while (playActionDelegate != null)
            {
                yield return null;
            }
        }
        PlayActionItem = null;
        PlaySkill = null;
    }

    private IEnumerator PlayReaction(BattleItemControl mItem, ReactionData mReaction)
    {
        reactionCount++;
        yield return mItem.StartCoroutine(mItem.ItemReaction(mReaction));
        reactionCount--;
    }

    private void ShowSkillName()
    {
        // Clones the hidden template under the same parent, so several skill names can play at
        // once.
        GameObject go = Instantiate(skillName) as GameObject;
        go.transform.parent = skillName.transform.parent;
        go.transform.localPosition = skillName.transform.localPosition;
        go.transform.localScale = skillName.transform.localScale;
        UISprite sprite = go.transform.FindChild("Sprite").GetComponent<UISprite>();
        // Loads the atlas from the Resources path "Common/Atlases/" plus the skill's atlas name.
        sprite.atlas = Resources.Load<UIAtlas>("Common/Atlases/" + PlaySkill.skill_altas);
        sprite.spriteName = PlaySkill.skill_sprite;
        go.SetActive(true);
    }

    private Transform TeamRoot(int mTeam)
    {
        // Team 0 is the left side. Any other value maps to the right side.
        return transform.FindChild(mTeam == 0 ? "BattleCamera/Anchor/Left" : "BattleCamera/Anchor/Right");
    }

    private BattleItemControl GetItem(int mTeam, int mSeat)
    {
        if (mTeam < 0)
        {
            return null;
        }
        Transform seat = TeamRoot(mTeam).FindChild(mSeat.ToString());
        return seat == null ? null : seat.GetComponent<BattleItemControl>();
    }

    private void ShowBonus()
    {
        btnClose.SetActive(false);
        bonus.SetActive(true);
    }

    /// <summary>
    /// 跳过战斗
    /// </summary>
    private void OnClickClose()
    {
        // Stops PlayBattle and PlayAction on this component and clears the delegate, so Update
        // stops driving items before the result panel appears.
        StopAllCoroutines();
        playActionDelegate = null;
        ShowBonus();
    }

    /// <summary>
    /// 离开战斗，回到进入战斗的场景
    /// </summary>
    private void OnClickBack()
    {
        // Resets the static battle state so the next battle starts from defaults. backSceneName is
        // kept.
        string scene = backSceneName;
        ListPkData.Clear();
        battleBonus = null;
        battleCopy = null;
        targetName = null;
        showBtnClose = true;
        Application.LoadLevel(scene);
    }
}
