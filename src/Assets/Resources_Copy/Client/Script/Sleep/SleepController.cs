/*
 * Drives a paged screen of sleep cards: each card is built from the static sleep table, and
 * picking one asks the server for a sleep, then plays a chained animation. Start builds the cards
 * and registers the two server replies, and each enable asks for the role's sleep records. Sleep
 * and DoSleep check the shared role data before sending command 117. DaySleep starts the
 * animation, which passes through SleepFirstAni, SleepR, SleepRFinish/CL and SFinish/SleepFinish.
 * Clicks stay disabled until SleepFinish, or SleepFirstAni when IsClick is set, turns them back
 * on. Card lookups rely on clickName naming the selected card.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using Client.Props;
using Client.ModelData;
using GameLib.GameService;

/// <summary>
/// Card children under Panel/Panel are named by sleep_id, and both the index math in Sleep/DoSleep
/// and the loop in SetCardsClickable need ids to run 1..baseSleep.Count in table order.
/// </summary>
public class SleepController : MonoBehaviour {
    /// <summary>
    /// Seconds counted by SleepFinish, added 0.1 per call.
    /// </summary>
    float aniTime;
    public string clickName;
    /// <summary>
    /// Step of the CL reveal: 0..4 show numbered pairs, 5 shows the last piece.
    /// </summary>
    int CLNum;
    /// <summary>
    /// Index of the first card on the visible page, always a multiple of 4.
    /// </summary>
    public int pageNum;
    public List<Base_Sleep> baseSleep;
    /// <summary>
    /// Step counter for SleepFirstAni, cycling 1..4.
    /// </summary>
    int AniNum;
    /// <summary>
    /// When set by the time SleepFirstAni reaches step 4, the bobbing ends without the flip and
    /// clicks come back.
    /// </summary>
    public bool IsClick;
    public AudioClip[] music;

    void Start() {
        CLNum = 0;
        pageNum = 0;
        // Copied to a list so the cards can be indexed by position.
        baseSleep = GameFileData.BaseData.baseSleep.ToList();
        IsClick = false;
        AniNum = 1;
        SetUp();
        // Binds the reply handlers by method name and parameter types, so renaming either method
        // or changing its signature breaks the binding.
        Env.TheU3DClient.RegisterInvokeInstance((SwitchAction)null, this, "RequestRoleSleep", new System.Type[] { typeof(List<Role_Sleep_Record>) });
        Env.TheU3DClient.RegisterInvokeInstance((SwitchAction)null, this, "DaySleep", new System.Type[] { typeof(Role_Sleep_Record) });
    }

    void OnEnable() {
        // Runs on every enable, so reopening the screen refreshes the sleep records.
        Env.TheU3DClient.BeginInvokeServiceService(116, new object[0]);
    }

    [CommandID(116)]
    [MethodType(MethodTypeEnum.Normal)]
    public void RequestRoleSleep(List<Role_Sleep_Record> mRoleSleepRecord) {
        // An empty reply leaves the records already held in place.
        if (mRoleSleepRecord.Count != 0) {
            GameRoleData.RoleData.roleSleepRecord = mRoleSleepRecord;
        }
    }

    [CommandID(117)]
    [MethodType(MethodTypeEnum.Normal)]
    public void DaySleep(Role_Sleep_Record mRoleSleepRecord) {
        // A null reply counts as a failed request: a message is shown and nothing changes.
        if (mRoleSleepRecord != null) {
            TweenPosition picTween = CardPart("Pic").GetComponent<TweenPosition>();
            picTween.enabled = true;
            // The first bob goes from 32 up to 50; SleepFirstAni then alternates the direction
            // using these same two points.
            picTween.to = new Vector3(-320f, 50f, -1f);
            picTween.from = new Vector3(-320f, 32f, -1f);
            // Locks every button until the animation chain re-enables them.
            SetClickable(false);
            picTween.eventReceiver = gameObject;
            // Adding the record makes the next Sleep call on this baby report that it has already
            // slept today.
            GameRoleData.RoleData.roleSleepRecord.Add(mRoleSleepRecord);
        } else {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("网络连接失败。");
        }
    }

    public void BoxCControll() {
        // Only the cards are locked; Close and the page arrows stay usable.
        SetCardsClickable(false);
    }

    void OnClickRight() {
        // Moves one page of 4 cards, 880 units wide. With 10 entries pageNum goes 0 to 4 to 8,
        // then stops because 8 < 6 is false, so the last page shows two cards.
        if (pageNum < baseSleep.Count - 4) {
            Transform panel = transform.FindChild("Panel/Panel");
            Vector3 position = panel.localPosition;
            TweenPosition tween = panel.GetComponent<TweenPosition>();
            tween.to = new Vector3(position.x - 880f, position.y, position.z);
            tween.enabled = true;
            pageNum += 4;
        }
    }

    void OnClickLeft() {
        if (pageNum > 0) {
            Transform panel = transform.FindChild("Panel/Panel");
            Vector3 position = panel.localPosition;
            TweenPosition tween = panel.GetComponent<TweenPosition>();
            tween.to = new Vector3(position.x + 880f, position.y, position.z);
            tween.enabled = true;
            pageNum -= 4;
        }
    }

    void Fly() {
        Transform panel = transform.FindChild("Panel/Panel");
        TweenPosition tween = panel.GetComponent<TweenPosition>();
        // Stores the resting position as the next tween's start, so the following page move is
        // measured from where the panel stopped.
        tween.from = panel.localPosition;
        tween.enabled = false;
        tween.Reset();
    }

    void Close() {
        gameObject.SetActive(false);
    }

    public void Sleep() {
        // clickName is the card name (a sleep_id) and is assumed to be 1-based and numeric.
        Base_Sleep chosen = baseSleep[int.Parse(clickName) - 1];
        Role_Sleep_Record record = GameRoleData.RoleData.roleSleepRecord.FirstOrDefault(c => c.baby_type_id == chosen.sleep_baby_id);
        // With no record, or a record whose is_sleep is 0, the sleep is still allowed today.
        if (record == null || record.is_sleep == 0) {
            // Babies the role does not own need a paid confirmation, while owned ones send the
            // request straight away.
            if (GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.baby_type_id == chosen.sleep_baby_id) == null) {
                // Any cost type other than these two shows no popup, so nothing happens.
                if (chosen.sleep_cost_type == 14001) {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("侍寝一次需要花费" + chosen.sleep_cost_value + "金钱", new PopUpController.PopUpDelegate(DoSleep), true);
                } else if (chosen.sleep_cost_type == 14008) {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("侍寝一次需要花费" + chosen.sleep_cost_value + "现钞", new PopUpController.PopUpDelegate(DoSleep), true);
                }
            } else {
                Env.TheU3DClient.BeginInvokeServiceService(117, new object[] { int.Parse(clickName) });
            }
        } else {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该角色今日已侍寝过。");
        }
    }

    void DoSleep() {
        // Reads the card again on confirmation, so clickName must not change while the popup is
        // open.
        Base_Sleep chosen = baseSleep[int.Parse(clickName) - 1];
        if (chosen.sleep_cost_type == 14001) {
            // The funds check is only on the client; the server reply still decides whether the
            // sleep happens.
            if (GameRoleData.RoleData.roleInfo.role_gold >= chosen.sleep_cost_value) {
                Env.TheU3DClient.BeginInvokeServiceService(117, new object[] { int.Parse(clickName) });
            } else {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.NotEnoughGold);
            }
        } else if (chosen.sleep_cost_type == 14008) {
            if (GameRoleData.RoleData.roleInfo.role_cash >= chosen.sleep_cost_value) {
                Env.TheU3DClient.BeginInvokeServiceService(117, new object[] { int.Parse(clickName) });
            } else {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.NotEnoughCash);
            }
        }
    }

    void SleepFirstAni() {
        Transform pic = CardPart("Pic");
        // Calls with AniNum 1..3 each reverse the bob, odd steps going 50 to 32 and even steps 32
        // to 50. The call at step 4 ends the bobbing and resets the counter to 1.
        if (AniNum == 4) {
            if (!IsClick) {
                pic.GetComponent<TweenPosition>().enabled = false;
                // Starting Pic's rotation carries the chain into SleepR through the eventReceiver
                // set in SetUp.
                pic.GetComponent<TweenRotation>().enabled = true;
            } else {
                IsClick = false;
                SetClickable(true);
            }
            AniNum = 1;
        } else {
            TweenPosition tween = pic.GetComponent<TweenPosition>();
            tween.enabled = true;
            if (AniNum % 2 == 1) {
                tween.from = new Vector3(-320f, 50f, -1f);
                tween.to = new Vector3(-320f, 32f, -1f);
            } else {
                tween.to = new Vector3(-320f, 50f, -1f);
                tween.from = new Vector3(-320f, 32f, -1f);
            }
            // Reset makes the tween start again from its new from value.
            tween.Reset();
            AniNum++;
        }
    }

    void SleepR() {
        Transform pic = CardPart("Pic");
        Transform pic2 = CardPart("Pic2");
        Transform sprite = CardPart("Sprite");
        // Pic is reset and hidden so that Pic2 and Sprite can carry on the flip in its place.
        pic.GetComponent<TweenRotation>().Reset();
        pic.GetComponent<TweenRotation>().enabled = false;
        pic.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        pic.gameObject.SetActive(false);
        pic2.GetComponent<TweenRotation>().enabled = true;
        pic2.gameObject.SetActive(true);
        sprite.GetComponent<TweenRotation>().enabled = true;
        sprite.gameObject.SetActive(true);
    }

    void SleepRFinish() {
        Transform bed = transform.FindChild("CLPanel/Bed");
        Transform people = transform.FindChild("CLPanel/People");
        Transform bedBack = transform.FindChild("CLPanel/BedBack");
        bed.gameObject.SetActive(true);
        people.gameObject.SetActive(true);
        bedBack.gameObject.SetActive(true);
        bed.GetComponent<TweenAlpha>().enabled = true;
        people.GetComponent<TweenAlpha>().enabled = true;
        bedBack.GetComponent<TweenAlpha>().enabled = true;
        bed.GetComponent<TweenScale>().enabled = true;
        people.GetComponent<TweenScale>().enabled = true;
        // After 0.5s, CL runs every 0.2s, so all six reveal steps appear within about 1.5s.
        InvokeRepeating("CL", 0.5f, 0.2f);
    }

    void CL() {
        if (CLNum == 5) {
            transform.FindChild("CLPanel/15").gameObject.SetActive(true);
            // Setting -1 followed by the increment below leaves CLNum at 0, ready for the next
            // sleep.
            CLNum = -1;
            CancelInvoke("CL");
            PlayMusic(music[0]);
        } else {
            transform.FindChild("CLPanel/1" + CLNum).gameObject.SetActive(true);
            transform.FindChild("CLPanel/2" + CLNum).gameObject.SetActive(true);
        }
        CLNum++;
    }

    void SFinish() {
        Transform pic2 = CardPart("Pic2");
        Transform sprite = CardPart("Sprite");
        CardPart("Pic").gameObject.SetActive(true);
        pic2.GetComponent<TweenRotation>().enabled = false;
        pic2.GetComponent<TweenRotation>().Reset();
        pic2.gameObject.SetActive(false);
        sprite.GetComponent<TweenRotation>().enabled = false;
        sprite.GetComponent<TweenRotation>().Reset();
        sprite.gameObject.SetActive(false);
        // Starts the 0.1s tick that counts down roughly four seconds before the scene is cleared.
        InvokeRepeating("SleepFinish", 0.5f, 0.1f);
    }

    void SleepFinish() {
        // With 0.1 added each tick, the threshold is reached after about 40 ticks.
        if (aniTime >= 4f) {
            // Hides the same objects CL revealed: pairs 10..14 and 20..24, then 15.
            for (int a = 0; a <= 5; a++) {
                if (a == 5) {
                    transform.FindChild("CLPanel/15").gameObject.SetActive(false);
                } else {
                    transform.FindChild("CLPanel/1" + a).gameObject.SetActive(false);
                    transform.FindChild("CLPanel/2" + a).gameObject.SetActive(false);
                }
            }
            Transform bed = transform.FindChild("CLPanel/Bed");
            Transform people = transform.FindChild("CLPanel/People");
            Transform bedBack = transform.FindChild("CLPanel/BedBack");
            Transform pic = CardPart("Pic");
            bed.gameObject.SetActive(true);
            people.gameObject.SetActive(true);
            bedBack.gameObject.SetActive(true);
            // Alphas are zeroed by hand along with resetting the tweens, so the objects stay
            // invisible until SleepRFinish fades them in again.
            bed.GetComponent<UITexture>().alpha = 0f;
            people.GetComponent<UISprite>().alpha = 0f;
            bedBack.GetComponent<UITexture>().alpha = 0f;
            bed.GetComponent<TweenAlpha>().Reset();
            people.GetComponent<TweenAlpha>().Reset();
            bedBack.GetComponent<TweenAlpha>().Reset();
            bed.GetComponent<TweenScale>().Reset();
            people.GetComponent<TweenScale>().Reset();
            pic.GetComponent<TweenPosition>().Reset();
            bed.GetComponent<TweenAlpha>().enabled = false;
            people.GetComponent<TweenAlpha>().enabled = false;
            bedBack.GetComponent<TweenAlpha>().enabled = false;
            bed.GetComponent<TweenScale>().enabled = false;
            people.GetComponent<TweenScale>().enabled = false;
            pic.GetComponent<TweenPosition>().enabled = false;
            // Puts Pic back at the bob's lower point, which DaySleep uses as the start of the next
            // run.
            pic.GetComponent<TweenPosition>().from = new Vector3(-320f, 32f, -1f);
            pic.localPosition = new Vector3(-320f, 32f, -1f);
            SetClickable(true);
            aniTime = 0f;
            CancelInvoke("SleepFinish");
            PlayMusic(music[1]);
        }
        aniTime += 0.1f;
    }

    void SetUp() {
        foreach (Base_Sleep bs in baseSleep) {
            // Instances are placed at the origin, and the UIGrid below lays them out.
            GameObject b = Instantiate(Resources.Load<GameObject>("Sleep/SleepPic")) as GameObject;
            b.transform.parent = transform.FindChild("Panel/Panel");
            b.transform.localScale = new Vector3(1f, 1f, 1f);
            b.transform.localPosition = new Vector3(0f, 0f, -1f);
            // The name is what clickName later holds and what CardPart and SetCardsClickable
            // search for.
            b.name = bs.sleep_id.ToString();
            // Every sleep entry is expected to reference a baby present in baseBabys.
            Base_Baby baby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == bs.sleep_baby_id);
            UISprite body = b.transform.FindChild("Sprite").GetComponent<UISprite>();
            body.atlas = Resources.Load<UIAtlas>("Common/Atlases/" + baby.baby_bodypicture_altas);
            body.spriteName = baby.baby_bodypicture;
            b.transform.FindChild("Label").GetComponent<UILabel>().text = bs.introduce;
            // Pic and Pic2 report their rotation events to this controller, which links the
            // animation steps across cards.
            b.transform.FindChild("Pic").GetComponent<TweenRotation>().eventReceiver = gameObject;
            b.transform.FindChild("Pic2").GetComponent<TweenRotation>().eventReceiver = gameObject;
            body.MakePixelPerfect();
            // Random.Range with ints excludes the upper bound, so the card back is kp_1, kp_2 or
            // kp_3.
            b.transform.FindChild("Pic").GetComponent<UISprite>().spriteName = "kp_" + Random.Range(1, 4);
        }
        transform.FindChild("Panel/Panel").GetComponent<UIGrid>().repositionNow = true;
    }

    Transform CardPart(string part) {
        // Resolves a child of the selected card, and returns null if clickName matches no card.
        return transform.FindChild("Panel/Panel/" + clickName + "/" + part);
    }

    void SetCardsClickable(bool value) {
        for (int a = 1; a <= baseSleep.Count; a++) {
            transform.FindChild("Panel/Panel/" + a).GetComponent<BoxCollider>().enabled = value;
            transform.FindChild("Panel/Panel/" + a + "/Choose").GetComponent<BoxCollider>().enabled = value;
        }
    }

    void SetClickable(bool value) {
        transform.FindChild("Close").GetComponent<BoxCollider>().enabled = value;
        SetCardsClickable(value);
        transform.FindChild("TheLeftButton").GetComponent<BoxCollider>().enabled = value;
        transform.FindChild("TheRightButton").GetComponent<BoxCollider>().enabled = value;
    }

    void PlayMusic(AudioClip clip) {
        // Uses the scene's single AudioSource, so this sound stops whatever clip was playing
        // before.
        AudioSource source = SceneControl.SceneControlSelf.GetComponent<AudioSource>();
        source.Stop();
        source.clip = clip;
        source.Play();
    }
}
