/*
 * Plays a guided dialog. TriggerJudge finds the guide for a trigger type and ID. If the role has
 * no record of it yet, it tells the server, shows the shared DialogGuide object and starts the
 * SetDialogGuide coroutine there. The coroutine goes through the dialog's lines. For each one it
 * slides in the background and portrait, types the sentence, then waits for a click or a timeout
 * before fading out. Clicks only set isClick, which the coroutine reads and clears. After the last
 * line it handles the return-to-town or newbie-guide follow-up, calls the stored end callback once
 * and hides itself.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Proto;
using GameServer.Model;
using Client;

public class DialogGuideControl : MonoBehaviour
{
    public bool isClick { get; set; }

    /// <summary>
    /// Static, so only one end callback is pending at a time; each successful TriggerJudge replaces
    /// it.
    /// </summary>
    private static DialogEndDelegate DialogEndHandle;
    public delegate void DialogEndDelegate();

    //检查对话是否触发
    public static bool TriggerJudge(DialogGuideTriggerType mTriggerType, string mTriggerId, DialogEndDelegate mDelegate = null)
    {
        // Only the first matching guide is used; with no match the method returns false and shows
        // nothing.
        DialogGuide dg = GameFileData.DialogGuideData.FirstOrDefault(c => c.triggerType == mTriggerType && c.triggerID == mTriggerId);
        if (dg != null)
        {
            //看是否触发过
            Role_Guide rg = GameRoleData.RoleData.roleGuide.FirstOrDefault(c => c.guide_id == dg.DialogGuideID && c.guide_type == 1);
            // A guide_type 1 record means this dialog was already shown, so the call returns
            // false. Otherwise command 97 reports the guide ID before it is shown.
            if (rg == null)
            {
                Env.TheU3DClient.BeginInvokeServiceService(97, dg.DialogGuideID, GameServer.ShareModel.GuideType.Dialog);
            }
            else
            {
                return false;
            }

            dg.triggered = true;
            DialogGuideControl dgc = SceneControl.DialogGuide.GetComponent<DialogGuideControl>();
            SceneControl.DialogGuide.SetActive(true);
            // The coroutine runs on the shared DialogGuide object's component, not on the caller.
            dgc.StartCoroutine(dgc.SetDialogGuide(dg));

            // Stored for SetDialogGuide to call after the last line.
            DialogEndHandle = mDelegate;
            return true;
        }
        return false;
    }

    //点击提升点击速度
    void OnClick()
    {
        // Lets the player skip the typing or the 4-second hold; SetDialogGuide resets the flag
        // after each wait.
        isClick = true;
    }
    private IEnumerator SetDialogGuide(DialogGuide mDialogGuide)
    {
        //根据ID返回对话文本
        Dialog di = GameFileData.DialogData.FirstOrDefault(c => c.dialogId == mDialogGuide.DialogID);

        TweenAlpha whole = transform.GetComponent<TweenAlpha>();
        TweenPosition background = transform.FindChild("Backgound").GetComponent<TweenPosition>();

        Transform label = transform.FindChild("Label");
        foreach (BaseGameLevelDialog bgld in di.levelDialogs)
        {
            // Both side panels are hidden before each line; only the speaker's side is shown again
            // once the background has started moving.
            transform.FindChild("0").gameObject.SetActive(false);
            transform.FindChild("1").gameObject.SetActive(false);

            // The side value picks the path, e.g. LeftorRight 1 gives "1/Person".
            UISprite person = transform.FindChild(bgld.LeftorRight + "/Person").GetComponent<UISprite>();
            // characterType 0 shows the player's portrait, named profession-sex, e.g. profession 2
            // and sex 1 give "2-1"; any other type shows a monster body by characterId.
            if (bgld.characterType == 0)
            {
                person.atlas = Resources.Load("Common/Atlases/Player", typeof(UIAtlas)) as UIAtlas;
                person.spriteName = GameRoleData.RoleData.roleInfo.role_profession + "-" + GameRoleData.RoleData.roleInfo.role_sex;
                person.MakePixelPerfect();
            }
            else
            {
                CommonMethod.SetSprite(GameDataType.MonsterBody, bgld.characterId, person);
            }
            whole.Reset();
            whole.Play(true);

            // The background starts offset by its own x scale: positive for the left speaker (0),
            // negative for the right. The tween then moves it from there.
            float xPos = bgld.LeftorRight == 0 ? background.transform.localScale.x : -background.transform.localScale.x;

            background.transform.localPosition = new Vector3(xPos, background.transform.localPosition.y, background.transform.localPosition.z);
            background.from = background.transform.localPosition;
            background.Reset();
            background.Play(true);
            yield return new WaitForSeconds(0.2f);
            transform.FindChild(string.Empty + bgld.LeftorRight).gameObject.SetActive(true);

            // The portrait starts offset with the opposite sign to the background, so both slide
            // in from opposite edges.
            xPos = bgld.LeftorRight == 0 ? -person.transform.localScale.x : person.transform.localScale.x;
            person.transform.localPosition = new Vector3(xPos, person.transform.localPosition.y, person.transform.localPosition.z);
            person.GetComponent<TweenPosition>().from = person.transform.localPosition;
            person.GetComponent<TweenPosition>().Reset();
            person.GetComponent<TweenPosition>().Play(true);



            yield return new WaitForSeconds(0.3f);

            label.GetComponent<UILabel>().text = bgld.sentence;
            label.GetComponent<TypewriterEffect>().StartPlay();
            yield return new WaitForEndOfFrame();
            label.GetComponent<UILabel>().alpha = 1f;

            isClick = false;
            // Waits until typing ends or the player clicks. FinishPlay then shows the full
            // sentence either way.
            while (label.GetComponent<TypewriterEffect>().isPlay && !isClick)
            {
                yield return new WaitForEndOfFrame();
            }
            isClick = false;
            label.GetComponent<TypewriterEffect>().FinishPlay();
            float time = Time.time;
            // The full line stays for up to 4 seconds; a click ends the wait early.
            while (Time.time - time < 4.0f && !isClick)
            {
                yield return new WaitForEndOfFrame();
            }
            isClick = false;

            // Fades out in order: the label, then 0.1 s later the portrait slides back, then 0.1 s
            // later the whole panel.
            label.GetComponent<TweenAlpha>().Reset();
            label.GetComponent<TweenAlpha>().Play(true);
            yield return new WaitForSeconds(0.1f);
            person.GetComponent<TweenPosition>().Reset();
            person.GetComponent<TweenPosition>().Play(false);
            yield return new WaitForSeconds(0.1f);
            whole.Reset();
            whole.Play(false);
        }
        // After all lines: a back-to-city guide stores its ID and sends the battle back to "Home"
        // when CopyBoxControl.listItemValue is null. Other guides report Dialog_end to the newbie
        // guide if its camera exists.
        if(mDialogGuide.IsbackCity )
        {
            CopyControl.triggerBackCityId = mDialogGuide.DialogGuideID;
            if (CopyBoxControl.listItemValue == null)
            {
                BattleControl.backSceneName = "Home";
            }
        }
        else if(SceneControl.NewbieGuideCamera != null)
        {
            SceneControl.NewbieGuideCamera.GetComponent<NewbieGuide>().SelectBaseNewbieGuideNowDo(NewbieGuideTriggerType.Dialog_end,mDialogGuide.DialogGuideID);
        }
        // Called once and then cleared, so a later dialog without a callback cannot reuse it.
        if (DialogEndHandle != null)
        {
            DialogEndHandle();
            DialogEndHandle = null;
        }
        gameObject.SetActive(false);
    }
}
