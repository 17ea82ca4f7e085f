/*
 * Drives one combatant's sprite on the battle field from a SeatData: its health bar, name and
 * level labels, animation clips, buff icons and hit effects. Clip steps are added to
 * battleControl.playActionDelegate. Each time one is invoked it starts its one-shot clip if the
 * sprite is idle on daiji, or checks whether that clip has finished. When it has, the step removes
 * itself and usually returns to the looping daiji clip. ItemReaction is the coroutine that turns
 * one ReactionData into these steps, with timed position nudges, buff changes and death handling.
 * SetItemSeat must run first, because the other members read itemSeatData and itemBuffs.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client;
using GameServer.Service;
using GameServer.ShareModel;
using GameServer.Model;

public partial class BattleItemControl : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. ItemAttack plays it when a skillAttackType 1 attack starts, unless
    /// the skill has its own music, and clears it when the attack clip ends.
    /// </summary>
    public static AudioClip audioClip;

    /// <summary>
    /// Buffs exactly as received, so one nSkillID may appear more than once; SetItemSeat resets it
    /// to an empty list and SetItemBuffs collapses it for display.
    /// </summary>
    public List<TargetBuff> itemBuffs;
    public BattleControl battleControl;
    public UISpriteAnimation itemAnimation;
    /// <summary>
    /// Target of ItemMove; ItemReaction sets it to the dodge position and later back to
    /// itemStandPos.
    /// </summary>
    public Vector3 itemMovePos { get; set; }
    /// <summary>
    /// itemMissPos is an offset added to itemStandPos: the full offset for a dodge and a third of
    /// it for the hit shake.
    /// </summary>
    public Vector3 itemEffectPos, itemStandPos, itemAttackPos, itemMissPos;
    public SeatData itemSeatData { get; private set; }

    private int itemHp;
    public int ItemHp
    {
        get { return itemHp; }
        set
        {
            // Assigning the current value again skips the health bar update entirely.
            if (itemHp != value)
            {
                itemHp = value;
                // Multiplying by 100L keeps the arithmetic in long, and the clamp keeps the result
                // in 0..100. Integer division truncates, e.g. 29 of 200 HP gives 2900/200 = 14,
                // which also lights SpriteBlood3.
                long bloodNumber = 100L * Mathf.Clamp(itemHp, 0, itemSeatData.nTotalHp) / itemSeatData.nTotalHp;
                transform.FindChild("SpriteBlood2").localScale = new Vector3(bloodNumber, 8, 1);
                if (bloodNumber < 15 && bloodNumber > 0)
                {
                    transform.FindChild("SpriteBlood3").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Binds this slot to a seat and resets it: hides both effect children, clears the animation
    /// atlas before ItemStand loads daiji, shows the object at itemStandPos, lays out the labels,
    /// sets HP and empties the buff list.
    /// </summary>
    public void SetItemSeat(SeatData mSeatData)
    {
        transform.FindChild("SkillEffect/Animation").gameObject.SetActive(false);
        transform.FindChild("SkillEffect/Buff").gameObject.SetActive(false);
        itemAnimation.mSprite.atlas = null;
        itemSeatData = mSeatData;
        ItemStand();
        transform.localPosition = itemStandPos;
        gameObject.SetActive(true);

        UILabel LabelName = transform.FindChild("LabelName").GetComponent<UILabel>();
        UILabel LabelLevel = transform.FindChild("LabelLevel").GetComponent<UILabel>();
        LabelName.text = itemSeatData.name;
        LabelLevel.text = "LV" + itemSeatData.nLevel;
        // Half of both labels' rendered widths plus a 6-unit gap; the name goes that far right and
        // the level that far left, symmetric about the origin. E.g. widths 80 and 40 give
        // (80+40+6)/2 = 63.
        float WidthPos = (LabelName.relativeSize.x * LabelName.transform.localScale.x + LabelLevel.relativeSize.x * LabelLevel.transform.localScale.x + 6) / 2;
        LabelName.transform.localPosition = new Vector3(WidthPos, LabelName.transform.localPosition.y, LabelName.transform.localPosition.z);
        LabelLevel.transform.localPosition = new Vector3(-WidthPos, LabelLevel.transform.localPosition.y, LabelLevel.transform.localPosition.z);

        // Set only after itemSeatData is assigned, because the ItemHp setter divides by
        // itemSeatData.nTotalHp.
        ItemHp = itemSeatData.startHp;
        itemBuffs = new List<TargetBuff>();
    }

    /// <summary>
    /// Every finished one-shot clip comes back here, to the looping daiji clip at the stand
    /// position.
    /// </summary>
    public void ItemStand()
    {
        CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
            itemAnimation, "daiji", itemSeatData.fashion);
        itemAnimation.loop = true;
        transform.localPosition = itemStandPos;
    }

    /// <summary>
    /// On the first call the sprite is still on daiji, or has no atlas, so the attack clip is
    /// chosen: gongji when the current action's skillAttackType is 1, otherwise jineng. Later calls
    /// only wait for isPlaying to turn false, then unsubscribe, stand and clear the shared
    /// audioClip.
    /// </summary>
    public void ItemAttack()
    {
        if (itemAnimation.namePrefix == "daiji" || itemAnimation.mSprite.atlas == null)
        {
            // The current action comes from BattleControl's static pk list, indexed by
            // battleControl's current pk and action indices.
            ActionData mPlayAction = BattleControl.ListPkData[battleControl.pkDataIndex].listActionData[battleControl.actionIndex];
            if (mPlayAction.skillAttackType == 1)
            {
                CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
                    itemAnimation, "gongji", itemSeatData.fashion, true);
                if (audioClip != null)
                {
                    if (battleControl.PlaySkill == null || battleControl.PlaySkill.skill_music == string.Empty)
                    {
                        NGUITools.PlaySound(audioClip);
                    }
                }
            }
            else
            {
                CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
                    itemAnimation, "jineng", itemSeatData.fashion, true);
            }
            itemAnimation.loop = false;
        }
        if (!itemAnimation.isPlaying)
        {
            battleControl.playActionDelegate -= ItemAttack;
            ItemStand();
            audioClip = null;
        }
    }

    /// <summary>
    /// Plays siwang once. When it ends, it finds the local player's fightTeam by matching login_id
    /// in each PkData, stopping at the first match. If this seat is on the opposite team (0 against
    /// 1), every child except Death is hidden and Death's children each get a random Star2 or Gold
    /// sprite. Otherwise, including when no seat matches and the team stays -1, the whole object is
    /// hidden.
    /// </summary>
    public void ItemDie()
    {
        if (itemAnimation.namePrefix == "daiji" || itemAnimation.mSprite.atlas == null)
        {
            CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
                itemAnimation, "siwang", itemSeatData.fashion, true);
            itemAnimation.loop = false;
        }
        if (!itemAnimation.isPlaying)
        {
            int playerFightTeam = -1;
            if (GameRoleData.RoleData != null)
            {
                foreach (PkData mPkData in BattleControl.ListPkData)
                {
                    SeatData mSeatData = mPkData.listSeatData.FirstOrDefault(c => c.playerId == GameRoleData.RoleData.roleInfo.login_id);
                    if (mSeatData != null)
                    {
                        playerFightTeam = mSeatData.fightTeam;
                        break;
                    }
                }
            }
            if ((playerFightTeam == 0 && itemSeatData.fightTeam == 1)
                || (playerFightTeam == 1 && itemSeatData.fightTeam == 0))
            {
                foreach (Transform child in transform)
                {
                    if (child.name == "Death")
                    {
                        foreach (Transform child2 in child)
                        {
                            child2.GetComponent<UISprite>().spriteName =
                                Env.Rnd.Next(2) == 0 ? "Star2" : "Gold";
                            child2.GetComponent<UISprite>().MakePixelPerfect();
                        }
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
            battleControl.playActionDelegate -= ItemDie;
        }
    }

    /// <summary>
    /// Plays the same shoushang clip as ItemBleed and returns to stand; only the delegate it
    /// removes differs.
    /// </summary>
    public void ItemBlock()
    {
        if (itemAnimation.namePrefix == "daiji" || itemAnimation.mSprite.atlas == null)
        {
            CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
                itemAnimation, "shoushang", itemSeatData.fashion, true);
            itemAnimation.loop = false;
        }
        if (!itemAnimation.isPlaying)
        {
            battleControl.playActionDelegate -= ItemBlock;
            ItemStand();
        }
    }

    public void ItemBleed()
    {
        if (itemAnimation.namePrefix == "daiji" || itemAnimation.mSprite.atlas == null)
        {
            CommonMethod.SetAnimation((AnimationType)itemSeatData.modelType, itemSeatData.modelId,
                itemAnimation, "shoushang", itemSeatData.fashion, true);
            itemAnimation.loop = false;
        }
        if (!itemAnimation.isPlaying)
        {
            battleControl.playActionDelegate -= ItemBleed;
            ItemStand();
        }
    }

    /// <summary>
    /// Moves 1800 local units per second, scaled by frame time. MoveTowards lands exactly on the
    /// target, so the equality test does end the step. E.g. at 0.02 s per frame a 180-unit offset
    /// takes 5 calls.
    /// </summary>
    public void ItemMove()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, itemMovePos, 1800 * Time.deltaTime);
        if (transform.localPosition == itemMovePos)
        {
            battleControl.playActionDelegate -= ItemMove;
        }
    }

    /// <summary>
    /// Applies one hit result: trigger display, HP, the clip for the reaction type, buff changes,
    /// then death and the return to the stand position. An HP already below zero skips the whole
    /// reaction.
    /// </summary>
    public IEnumerator ItemReaction(ReactionData mReactionData)
    {
        if (ItemHp < 0)
        {
            yield break;
        }

        // Started as its own coroutine, so the trigger display runs alongside the reaction below
        // instead of delaying it.
        StartCoroutine(SetTrigger(mReactionData.listTriggerSkil, (AttackReaction)mReactionData.attReaction, mReactionData.blood));
        ItemHp = mReactionData.hp;
        if (mReactionData.attReaction == (int)AttackReaction.miss)
        {
            // A dodge slides to the miss offset; the block at the end of this method slides it
            // back.
            itemMovePos = itemStandPos + itemMissPos;
            battleControl.playActionDelegate += ItemMove;
        }
        else if (mReactionData.attReaction == (int)AttackReaction.block)
        {
            battleControl.playActionDelegate += ItemBlock;
        }
        else if (mReactionData.attReaction == (int)AttackReaction.crit
            || mReactionData.attReaction == (int)AttackReaction.normal_atk)
        {
            // Skill hits play the skill's own effect, and plain hits load the generic gongji
            // effect atlas. Both start the hurt clip after 0.1 s and shake by a third of the miss
            // offset for 0.07 s.
            if (battleControl.PlaySkill != null)
            {
                SetSkillEffect();
                yield return new WaitForSeconds(0.1f);
                battleControl.playActionDelegate += ItemBleed;
                yield return new WaitForSeconds(0.27f);
                transform.localPosition = itemStandPos + itemMissPos / 3;
                yield return new WaitForSeconds(0.07f);
                transform.localPosition = itemStandPos;
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
                battleControl.playActionDelegate += ItemBleed;
                yield return new WaitForSeconds(0.1f);

                UIAtlas mAtlas = Resources.Load<UIAtlas>("SkillEffect/SingleSkill/gongji");
                UISpriteAnimation mAnimation = transform.FindChild("SkillEffect/Animation").GetComponent<UISpriteAnimation>();
                mAnimation.mSprite.atlas = mAtlas;
                mAnimation.namePrefix = "";
                mAnimation.Reset();
                mAnimation.framesPerSecond = 20;
                mAnimation.gameObject.SetActive(true);

                // CloseSkillEffect hides this effect once its clip stops playing.
                battleControl.playActionDelegate += CloseSkillEffect;
                yield return new WaitForSeconds(0.27f);
                transform.localPosition = itemStandPos + itemMissPos / 3;
                yield return new WaitForSeconds(0.07f);
                transform.localPosition = itemStandPos;
            }
        }
        else
        {
            // Any other reaction waits 0.9 s, showing the skill effect if one is playing, unless
            // HP is exactly 0.
            if (ItemHp != 0)
            {
                if (battleControl.PlaySkill != null)
                {
                    SetSkillEffect();
                }
                yield return new WaitForSeconds(0.9f);
            }
        }
        // Gains are applied before losses, so a buff gained and lost in the same reaction can be
        // found and removed.
        AddItemBuffs(mReactionData.listGetSkillEffect);
        DeleteItemBuffs(mReactionData.listLostSkillEffect);

        if (ItemHp <= 0)
        {
            Transform ani = transform.FindChild("SkillEffect/Animation");
            // Waits until the hurt clip is back on daiji and the effect child is hidden. ItemDie
            // only starts siwang from daiji, and this wait keeps it from cutting the other clips
            // off.
            while (itemAnimation.namePrefix != "daiji" || ani.gameObject.activeSelf)
            {
                yield return new WaitForEndOfFrame();
            }

            battleControl.playActionDelegate += ItemDie;
        }
        // Returns to stand after a dodge, or whenever the shake left the sprite off position. With
        // an acting item, it waits until that attacker is back on daiji; without one, it waits a
        // fixed 0.5 s.
        if (mReactionData.attReaction == (int)AttackReaction.miss
            || transform.localPosition != itemStandPos)
        {
            if (battleControl.PlayActionItem != null)
            {
                yield return new WaitForSeconds(0.1f);
                while (battleControl.PlayActionItem.itemAnimation.namePrefix != "daiji")
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            itemMovePos = itemStandPos;
            battleControl.playActionDelegate += ItemMove;
        }
    }

    /// <summary>
    /// Clones the template under the same parent with its local position and scale, activates the
    /// clone, plays its Animation if it has one, and returns it to the caller.
    /// </summary>
    private Transform SetTrigger(Transform mTemplet)
    {
        Transform mAct = Instantiate(mTemplet) as Transform;
        mAct.parent = mTemplet.parent;
        mAct.localPosition = mTemplet.localPosition;
        mAct.localScale = mTemplet.localScale;
        mAct.gameObject.SetActive(true);
        if (mAct.GetComponent<Animation>())
        {
            mAct.GetComponent<Animation>().Play();
        }
        return mAct;
    }

    /// <summary>
    /// Plays the battle camera anchor's animation only if it is not already running, so overlapping
    /// crits don't restart it.
    /// </summary>
    private void SetCrit()
    {
        if (!battleControl.transform.FindChild("BattleCamera/Anchor").GetComponent<Animation>().isPlaying)
        {
            battleControl.transform.FindChild("BattleCamera/Anchor").GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Keeps the first buff for each nSkillID, in list order. A Buffs child whose name parses below
    /// that distinct count shows that buff's skill icon; the others hide. E.g. IDs 5, 7, 5 show
    /// children 0 and 1. Every Buffs child must be named with an integer.
    /// </summary>
    public void SetItemBuffs()
    {
        List<TargetBuff> setItemBuffs = new List<TargetBuff>();
        foreach (TargetBuff buff in itemBuffs)
        {
            if (setItemBuffs.FirstOrDefault(c => c.nSkillID == buff.nSkillID) == null)
            {
                setItemBuffs.Add(buff);
            }
        }
        foreach (Transform child in transform.FindChild("Buffs"))
        {
            if (int.Parse(child.name) < setItemBuffs.Count)
            {
                child.gameObject.SetActive(true);
                CommonMethod.SetSprite(GameDataType.Skill, setItemBuffs[int.Parse(child.name)].nSkillID, child.GetComponent<UISprite>());
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
        // The buff overlay is on while any kept buff has skillEffect 1.
        if (setItemBuffs.FirstOrDefault(c => c.skillEffect == 1) != null)
        {
            transform.FindChild("SkillEffect/Buff").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("SkillEffect/Buff").gameObject.SetActive(false);
        }
    }

    private void AddItemBuffs(List<TargetBuff> mBuffs)
    {
        itemBuffs.AddRange(mBuffs);
        SetItemBuffs();
    }

    /// <summary>
    /// Each entry removes one instance, the first with the same nSkillID, and the icons are
    /// refreshed after every removal.
    /// </summary>
    private void DeleteItemBuffs(List<TargetBuff> mBuffs)
    {
        foreach (TargetBuff buff in mBuffs)
        {
            int index = itemBuffs.FindIndex(c => c.nSkillID == buff.nSkillID);
            itemBuffs.RemoveAt(index);
            SetItemBuffs();
        }
    }

    /// <summary>
    /// Loads the atlas named by the skill's skill_effect and uses it only if some sprite name
    /// starts with that name.
    /// </summary>
    private void SetSkillEffect()
    {
        if (battleControl.PlaySkill.skill_effect != string.Empty)
        {
            UIAtlas mAtlas = Resources.Load<UIAtlas>("SkillEffect/SingleSkill/" + battleControl.PlaySkill.skill_effect);
            if (mAtlas != null && mAtlas.spriteList.Count(c => c.name.StartsWith(battleControl.PlaySkill.skill_effect)) > 0)
            {
                UISpriteAnimation mAnimation = transform.FindChild("SkillEffect/Animation").GetComponent<UISpriteAnimation>();
                mAnimation.mSprite.atlas = mAtlas;
                mAnimation.namePrefix = battleControl.PlaySkill.skill_effect;
                mAnimation.Reset();
                // The frame rate scales with frame count. Under 16 frames the clip plays in 0.75 s
                // (12 frames give 16 fps). From 16 to 31 frames it plays in 1 s. From 32 up it
                // plays in about 1.3 s (39 frames give 30 fps).
                if (mAnimation.frames < 16)
                {
                    mAnimation.framesPerSecond = (int)(mAnimation.frames / 0.75f);
                }
                else if (mAnimation.frames < 32)
                {
                    mAnimation.framesPerSecond = (int)(mAnimation.frames);
                }
                else
                {
                    mAnimation.framesPerSecond = (int)(mAnimation.frames / 1.3f);
                }
                mAnimation.gameObject.SetActive(true);
                battleControl.playActionDelegate += CloseSkillEffect;
            }
        }
    }

    /// <summary>
    /// Hides the effect child and unsubscribes once the clip stops.
    /// </summary>
    private void CloseSkillEffect()
    {
        UISpriteAnimation mAnimation = transform.FindChild("SkillEffect/Animation").GetComponent<UISpriteAnimation>();
        if (!mAnimation.isPlaying)
        {
            mAnimation.gameObject.SetActive(false);
            battleControl.playActionDelegate -= CloseSkillEffect;
        }
    }
}
