/*
 * Runs a configuration-driven tutorial overlay one step at a time. On start it resumes a recorded
 * in-progress guide, or else picks a guide matching the scene-entry trigger, the trigger ID and
 * the role level. TriggerTheNextStep then shows each step's mark and highlight and arms how that
 * step is answered. A step is answered either by a TriggerNewbieGuide component calling back by
 * message, or by Update polling a condition the step switched on. Progress is sent to the server
 * as command 97 at the first step and at completion, and SaveGuide keeps the local role record in
 * step. While NewbieGuidePanel is active, no other guide can be selected or resumed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Client;
using GameServer.ShareModel;
using System.Linq;

/// <summary>
/// 新手引导
/// </summary>
public class NewbieGuide : MonoBehaviour
{
    /// <summary>
    /// 触发标记
    /// </summary>
    private GameObject clone;

    /// <summary>
    /// 标记依附的父亲变换
    /// </summary>
    private Transform markParent;

    /// <summary>
    /// 触发响应后新手引导的标识
    /// </summary>
    private string onSkillUsedString = string.Empty;

    /// <summary>
    /// 标识当前要执行的新手引导
    /// </summary>
    private BaseNewbieGuide baseNewbieGuideNowDo;

    /// <summary>
    /// 标记当前新手引导的步骤
    /// </summary>
    private int stepNewbieGuideNowDo;

    /// <summary>
    /// Set false while SelectBaseNewbieGuideNowDo runs and true when it ends; WaitEnter_Scene waits
    /// for it to be true before selecting.
    /// </summary>
    private bool NewbieGuideNowDobool = true;

    /// <summary>
    /// Switched on by a DragFormation step; Update polls the formation slots until more than one is
    /// filled, then advances and clears it.
    /// </summary>
    private bool dragFormationBool;

    /// <summary>
    /// Seconds to wait, set by a WaitForSeconds step; Update starts one Wait coroutine and resets
    /// it to 0 so the wait is started only once.
    /// </summary>
    private float WaitForSecondsNum;

    /// <summary>
    /// Switched on by a DragMinggeBool step; Update polls the stat labels until one is no longer
    /// "0".
    /// </summary>
    private bool dragMinggeBool;

    /// <summary>
    /// 引导放大
    /// </summary>
    private Transform ToBig;

    /// <summary>
    /// 碰撞器放大
    /// </summary>
    private Transform Collider;

    /// <summary>
    /// 遮挡（呼吸动画）
    /// </summary>
    private Transform Occlusion;

    /// <summary>
    /// The order matters: the handler is registered and the overlay parts found before
    /// DoGuideUnfinished can show a step that uses them. If a guide is resumed here, the panel is
    /// already active and the later scene-entry selection returns at once.
    /// </summary>
    void Start()
    {
        NewbieGuide Tem = this;
        // Registers this instance with the client under the method name SaveGuide, with a
        // Role_Guide argument.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "SaveGuide", typeof(GameServer.Model.Role_Guide));
        //初始化控件
        this.ToBig = this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").FindChild("ToBig");
        // Collider and Occlusion are children of ToBig and are only positioned by Occlusion steps.
        this.Collider = this.ToBig.FindChild("Collider");
        this.Occlusion = this.ToBig.FindChild("Occlusion");
        Tem.DoGuideUnfinished();
        Tem.StartCoroutine(WaitEnter_Scene());
    }

    IEnumerator WaitEnter_Scene()
    {
        // Polls once per frame end until no selection is in progress.
        while (!NewbieGuideNowDobool)
        {
            yield return new WaitForEndOfFrame();
        }

        // The trigger ID for scene entry is the index of the loaded level.
        SelectBaseNewbieGuideNowDo(NewbieGuideTriggerType.Enter_Scene, Application.loadedLevel);
    }

    //触发技能使用的引导
    void Update()
    {
        // Only one polled condition is checked per frame, in this priority: skill icon, formation,
        // timer, stat labels.
        if (onSkillUsedString != string.Empty)
        {
            // Checks the skill bar slots Item1 to Item4 for an icon with the recorded sprite name.
            for (int i = 1; i < 5; i++)
            {
                //寻找到技能图表的名称
                if (SceneControl.SkillPanel.transform.FindChild("UsedSkills").FindChild("Item" + i).FindChild("Icon").GetComponent<UISprite>().spriteName == onSkillUsedString)
                {
                    StartCoroutine(TriggerTheNextStep());
                    // Cleared so that one matching icon advances the guide only once.
                    onSkillUsedString = string.Empty;
                    break;
                }
            }
        }
        else if (dragFormationBool)
        {
            int num = 0;
            // Slots are named "1" up to the child count; a slot counts as filled when its
            // Animation sprite has an atlas.
            for (int i = 1; i < SceneControl.FormationPanel.transform.FindChild("MembersInFormation").childCount + 1; i++)
            {
                if (SceneControl.FormationPanel.transform.FindChild("MembersInFormation").FindChild(i.ToString()).FindChild("Animation").GetComponent<UISprite>().atlas != null)
                {
                    num++;
                }
            }
            // At least two filled slots are needed, so one filled slot alone does not advance the
            // step.
            if (num > 1)
            {

                StartCoroutine(TriggerTheNextStep());
                dragFormationBool = false;
            }
        }
        else if (WaitForSecondsNum > 0)
        {
            StartCoroutine(Wait(WaitForSecondsNum));
            WaitForSecondsNum = 0;
        }
        else if (dragMinggeBool)
        {


            // Any of the eight stat labels on the Mingge main panel reading other than "0"
            // advances the step.
            if (SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelAGL.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelATK.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelCRI.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelDEF.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelHIT.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelHP.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelSPD.GetComponent<UILabel>().text != "0" ||
                SceneControl.MinggePanel.GetComponent<MinggeController>().mainPanelTGN.GetComponent<UILabel>().text != "0")
            {

                StartCoroutine(TriggerTheNextStep());
                dragMinggeBool = false;
            }

        }


    }

    /// <summary>
    /// The parameter shadows the field, which Update has already reset to 0 before this runs.
    /// </summary>
    IEnumerator Wait(float WaitForSecondsNum)
    {
        yield return new WaitForSeconds(WaitForSecondsNum);
        StartCoroutine(TriggerTheNextStep());
    }

    /// <summary>
    /// 提交数据库保存当前新手步骤
    /// </summary>
    [GameLib.GameService.CommandID(97)]
    public void SaveGuide(GameServer.Model.Role_Guide roleGuide)
    {
        // Removes any record with the same id before adding, so the list holds at most one record
        // per id.
        GameRoleData.RoleData.roleGuide.RemoveAll(c => c.id == roleGuide.id);
        GameRoleData.RoleData.roleGuide.Add(roleGuide);
        // Only records of type Guide pass the guide_id on to the dialog guide as the end of that
        // tutorial.
        if (roleGuide.guide_type == (int)GuideType.Guide)
        {
            DialogGuideControl.TriggerJudge(DialogGuideTriggerType.NewBieGuide_End, roleGuide.guide_id.ToString(), null);
        }
    }

    /// <summary>
    /// 根据触发条件选择当前要执行的新手引导
    /// </summary>
    public void SelectBaseNewbieGuideNowDo(NewbieGuideTriggerType triggerType, int triggerID)
    {
        // Returns when a guide is already on screen, so a new trigger never interrupts it.
        if (this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.activeSelf)
        {
            return;
        }

        // Marks a selection in progress for WaitEnter_Scene; it is set true again at the end,
        // whether or not a guide starts.
        NewbieGuideNowDobool = false;

        //筛选出符合触发的范围的所有新手引导指示
        List<BaseNewbieGuide> temBaseNewbieGuideNowDo = GameFileData.NewbieGuideData.baseNewbieGuideData.Where(c => c.triggerType == triggerType.ToString() && c.triggerID == triggerID && c.triggerLevel <= GameRoleData.RoleData.roleInfo.role_level).ToList();
        // Candidates are visited in configuration order, and the first with no record of type 0 or
        // 2 is started.
        for (int i = 0; i < temBaseNewbieGuideNowDo.Count; i++)
        {
            //如果该新手引导为空则跳过
            if (temBaseNewbieGuideNowDo[i] == null)
            {
                continue;
            }

            //判断新手引导是否完成，若完成则跳过
            if (GameRoleData.RoleData.roleGuide.Where(c => c.guide_id == temBaseNewbieGuideNowDo[i].newbieGuideID && c.guide_type == 0).FirstOrDefault() != null)
            {
                continue;
            }

            // Guides with a type 2 record are not started here; DoGuideUnfinished is the path that
            // resumes them.
            if (GameRoleData.RoleData.roleGuide.Where(c => c.guide_id == temBaseNewbieGuideNowDo[i].newbieGuideID && c.guide_type == 2).FirstOrDefault() != null)
            {
                continue;
            }

            // Set to -1 because TriggerTheNextStep increments before reading, so the first step
            // shown is index 0.
            stepNewbieGuideNowDo = -1;
            baseNewbieGuideNowDo = temBaseNewbieGuideNowDo[i];
            this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.SetActive(true);
            StartCoroutine(TriggerTheNextStep());
            break;
        }

        NewbieGuideNowDobool = true;
    }

    /// <summary>
    /// 判断游戏是否创建新手引导缓存恢复到断点触发
    /// </summary>
    private void DoGuideUnfinished()
    {
        // Does nothing if a guide is already showing.
        if (this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.activeSelf)
        {
            return;
        }

        //筛选出未完成和已完成的新手引导记录
        List<GameServer.Model.Role_Guide> roleGuides = GameRoleData.RoleData.roleGuide.Where(c => c.guide_type == 2).ToList();
        List<GameServer.Model.Role_Guide> roleGuidesiFaced = GameRoleData.RoleData.roleGuide.Where(c => c.guide_type == 0).ToList();
        // Goes through type 2 records in list order and resumes the first one that fits the
        // current scene.
        for (int i = 0; i < roleGuides.Count; i++)
        {
            BaseNewbieGuide baseNewbieGuide = GameFileData.NewbieGuideData.baseNewbieGuideData.Where(c => c.newbieGuideID == roleGuides[i].guide_id).FirstOrDefault();

            // A scene-entry guide resumes only in the level it names, and a guide with any other
            // trigger type resumes only in level 2.
            if (baseNewbieGuide.triggerType == NewbieGuideTriggerType.Enter_Scene.ToString())
            {
                if (baseNewbieGuide.triggerID != Application.loadedLevel)
                {
                    continue;
                }
            }
            else if (Application.loadedLevel != 2)
            {
                continue;
            }

            // Compares against the last type 0 record in the list. For example, if that record has
            // guide_id 105, a type 2 guide with ID 103 is skipped.
            if (roleGuidesiFaced.Count - 1 >= 0 && baseNewbieGuide.newbieGuideID < roleGuidesiFaced[roleGuidesiFaced.Count - 1].guide_id)
            {
                continue;
            }
            // A resumed guide starts again from its first step, because only the guide ID is
            // recorded.
            this.stepNewbieGuideNowDo = -1;
            this.baseNewbieGuideNowDo = baseNewbieGuide;
            this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.SetActive(true);
            this.StartCoroutine(this.TriggerTheNextStep());
            break;
        }


    }

    /// <summary>
    /// 触发下一步新手引导
    /// </summary>
    IEnumerator TriggerTheNextStep()
    {
        #region 清除上次触发的标记

        // Removes the previous step's mark before the next one is built.
        if (clone != null)
        {
            Destroy(clone);
        }

        #endregion

        // Steps are counted only after the current frame has finished.
        yield return new WaitForEndOfFrame();

        stepNewbieGuideNowDo++;

        // Within the step list, the step is shown; once past the end, the else branch reports
        // completion.
        if (stepNewbieGuideNowDo < baseNewbieGuideNowDo.baseNewbieGuideInformation.Count)
        {
            BaseNewbieGuideInformation newbieGuideInformation = baseNewbieGuideNowDo.baseNewbieGuideInformation[stepNewbieGuideNowDo];

            Transform shade;
            // An empty shade means the panel's own Shade object marks the target area.
            if (newbieGuideInformation.shade == string.Empty)
            {
                shade = this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").FindChild("Shade");
            }
            else
            {
                // If the configured shade object is not found, the coroutine ends with no mark and
                // no response armed.
                if (GetGameObject(newbieGuideInformation.shade) == null)
                {
                    yield break;
                }
                shade = GetGameObject(newbieGuideInformation.shade).transform;
            }

            // The mark prefab is loaded from Resources under NewbieGuide/ plus markName.
            if (newbieGuideInformation.markName != string.Empty)
            {
                GameObject Prefab = Resources.Load("NewbieGuide/" + newbieGuideInformation.markName, typeof(GameObject)) as GameObject;
                clone = Instantiate(Prefab, this.transform.position, Quaternion.identity) as GameObject;

                // A ResponsePath with no "/" keeps the mark under the panel's Mark node; otherwise
                // the mark is attached near the response target.
                if (newbieGuideInformation.ResponsePath.IndexOf("/") == -1)
                {//如果触发回调是从本身走则把当前的标记传进去
                    markParent = this.transform.FindChild("Anchor/NewbieGuidePanel/Mark");
                }
                else
                {//如果触发回调是从终点走则把目的点传进去
                    markParent = GetGameObject(newbieGuideInformation.ResponsePath).transform;
                    // Climbs past UISprite ancestors so the mark is attached to the first ancestor
                    // without a UISprite.
                    while (markParent.GetComponent<UISprite>() != null)
                    {
                        markParent = markParent.parent;
                    }
                }

                // The clone and each child take the parent's layer, so they render with the object
                // they are attached to.
                clone.transform.parent = markParent;
                clone.layer = markParent.gameObject.layer;
                for (int i = 0; i < clone.transform.childCount; i++)
                {
                    clone.transform.GetChild(i).gameObject.layer = markParent.gameObject.layer;

                    if (clone.transform.GetChild(i).name == "Effect")
                    {
                        // Sets the Effect's scale so its world scale matches the shade's. For
                        // example, shade world x of 2 and Effect world x of 0.5 at local scale 1
                        // give local x of 4.
                        float size_x = shade.lossyScale.x / clone.transform.GetChild(i).lossyScale.x;
                        float size_y = shade.lossyScale.y / clone.transform.GetChild(i).lossyScale.y;
                        clone.transform.GetChild(i).localScale = new Vector3(size_x, size_y, 0);

                        // A shade wider than it is tall gets a fixed inner scale, and its arrow is
                        // lowered by 30 and turned 90 degrees.
                        if (shade.localScale.x > shade.localScale.y)
                        {
                            clone.transform.GetChild(i).GetChild(0).localScale = new Vector3(0.18f, 0.27f, 0);
                            clone.transform.GetChild(i).GetChild(0).GetChild(0).localPosition = new Vector3(0, -30, 0);
                            clone.transform.GetChild(i).GetChild(0).GetChild(0).localRotation = Quaternion.Euler(0, 0, 90);
                        }

                        clone.transform.GetChild(i).GetChild(0).gameObject.layer = markParent.gameObject.layer;
                        clone.transform.GetChild(i).GetChild(0).GetChild(0).gameObject.layer = markParent.gameObject.layer;
                    }
                }
                // x and y come from the shade's world position, then the local z is forced to
                // -100.
                clone.transform.position = new Vector3(shade.position.x, shade.position.y, 0);
                clone.transform.localPosition = new Vector3(clone.transform.localPosition.x, clone.transform.localPosition.y, -100);
                // scaleX and scaleY are used as the local position offset of the Sprite, not as a
                // scale.
                clone.transform.FindChild("Sprite").localPosition = new Vector3(newbieGuideInformation.scaleX, newbieGuideInformation.scaleY, -1);
                clone.transform.FindChild("Label").GetComponent<UILabel>().text = newbieGuideInformation.markText;

                // The reversal flag is only honoured for this one mark name; it mirrors the
                // Sprite's x offset and turns it 270 degrees.
                if (newbieGuideInformation.markName == "xinshouyindao_jiantou" && newbieGuideInformation.reversal)
                {
                    clone.transform.FindChild("Sprite").localPosition = new Vector3(-clone.transform.FindChild("Sprite").localPosition.x, clone.transform.FindChild("Sprite").localPosition.y, clone.transform.FindChild("Sprite").localPosition.z);
                    clone.transform.FindChild("Sprite").localRotation = Quaternion.Euler(0, 0, 270);
                }
            }

            GameObject responseGameObject = null;
            // Both click and occlusion steps add a TriggerNewbieGuide to the response object,
            // which sends TriggerTheNextStep back to this object when clicked.
            if (newbieGuideInformation.ResponseType == ResponseType.OnClickButton.ToString() || newbieGuideInformation.ResponseType == ResponseType.Occlusion.ToString())
            {
                responseGameObject = GetGameObject(newbieGuideInformation.ResponsePath);
                // The component is not added again if one is already present.
                if (responseGameObject.GetComponent<TriggerNewbieGuide>() == null)
                {
                    responseGameObject.AddComponent<TriggerNewbieGuide>();
                    responseGameObject.GetComponent<TriggerNewbieGuide>().target = this.gameObject;
                    responseGameObject.GetComponent<TriggerNewbieGuide>().functionName = "TriggerTheNextStep";
                }
            }
            else if (newbieGuideInformation.ResponseType == ResponseType.OnSkillUsed.ToString())
            {
                // Stores the sprite name of the object at ResponsePath; Update advances when a
                // skill bar slot shows the same icon.
                onSkillUsedString = this.transform.parent.FindChild(baseNewbieGuideNowDo.baseNewbieGuideInformation[stepNewbieGuideNowDo].ResponsePath).GetComponent<UISprite>().spriteName;
            }
            else if (newbieGuideInformation.ResponseType == ResponseType.DragFormation.ToString())
            {
                dragFormationBool = true;
            }
            else if (newbieGuideInformation.ResponseType == ResponseType.DragMinggeBool.ToString())
            {
                dragMinggeBool = true;
            }
            else if (newbieGuideInformation.ResponseType == ResponseType.WaitForSeconds.ToString())
            {
                // For WaitForSeconds steps, ResponsePath holds the delay as a number, such as
                // "1.5".
                WaitForSecondsNum = float.Parse(baseNewbieGuideNowDo.baseNewbieGuideInformation[stepNewbieGuideNowDo].ResponsePath);
            }
            else if (newbieGuideInformation.ResponseType == ResponseType.NewIntroduction.ToString())
            {
                // An introduction step needs a mark: the clone's BtnBind button messages this
                // object, and ResponsePath supplies the title text.
                clone.transform.FindChild("BtnBind").GetComponent<UIButtonMessage>().target = this.gameObject;
                clone.transform.FindChild("Title").GetComponent<UILabel>().text = baseNewbieGuideNowDo.baseNewbieGuideInformation[stepNewbieGuideNowDo].ResponsePath;
            }


            // Occlusion steps show ToBig sized to the shade; all other steps hide it.
            if (newbieGuideInformation.ResponseType == ResponseType.Occlusion.ToString())
            {
                ToBig.gameObject.SetActive(true);
                // The ratio turns the shade's world size into the Collider's local units.
                float size_x = shade.lossyScale.x / Collider.lossyScale.x;
                float size_y = shade.lossyScale.y / Collider.lossyScale.y;

                Occlusion.position = new Vector3(shade.position.x, shade.position.y, Occlusion.position.z);
                // The occlusion is 40 units larger than the shade on each axis.
                Occlusion.localScale = new Vector3(size_x + 40, size_y + 40, 1);

                Collider.position = new Vector3(shade.position.x, shade.position.y, Collider.position.z);

                // Index 0 of GetComponentsInChildren is Collider itself, so items 1 to 4 are
                // placed right, left, above and below. For example, size_x 200 puts them at x of
                // 110 and -110.
                Collider.GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(size_x / 2 + 10, 0, 0);
                Collider.GetComponentsInChildren<Transform>()[2].localPosition = new Vector3(-(size_x / 2 + 10), 0, 0);
                Collider.GetComponentsInChildren<Transform>()[3].localPosition = new Vector3(0, size_y / 2 + 10, 0);
                Collider.GetComponentsInChildren<Transform>()[4].localPosition = new Vector3(0, -(size_y / 2 + 10), 0);
            }
            else
            {
                ToBig.gameObject.SetActive(false);
            }

            //如果是第一次触发就发送一个提交标记到服务器表示该新手引导已经开始
            if (stepNewbieGuideNowDo == 0 && GameRoleData.RoleData.roleGuide.Where(c => c.guide_id == baseNewbieGuideNowDo.newbieGuideID).FirstOrDefault() == null)
            {
                // Retries the start report every frame until the client accepts the call.
                while (!Client.Env.TheU3DClient.BeginInvokeServiceService(97, new object[] { baseNewbieGuideNowDo.newbieGuideID, GuideType.GuideUnfinished }))
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // When the last step's shade ends in "/Title", completion is sent while that step is
            // still on screen. Otherwise it is sent on the call after the last step.
            if (stepNewbieGuideNowDo == baseNewbieGuideNowDo.baseNewbieGuideInformation.Count - 1 && newbieGuideInformation.shade.EndsWith("/Title"))
            {
                // Yields one extra frame when rewards are pending before reporting completion.
                if (GameRoleData.RoleData.receiveReward.Count > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                while (!Client.Env.TheU3DClient.BeginInvokeServiceService(97, new object[] { baseNewbieGuideNowDo.newbieGuideID, GuideType.Guide }))
                {
                    yield return new WaitForEndOfFrame();
                }
                // Hiding the panel lets the next guide be selected.
                this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.SetActive(false);
            }
        }
        else
        {
            // Index stepNewbieGuideNowDo - 1 is the last step; if its shade ends in "/Title",
            // completion was already sent, so nothing is done.
            if (!baseNewbieGuideNowDo.baseNewbieGuideInformation[stepNewbieGuideNowDo - 1].shade.EndsWith("/Title"))
            {
                if (GameRoleData.RoleData.receiveReward.Count > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                while (!Client.Env.TheU3DClient.BeginInvokeServiceService(97, new object[] { baseNewbieGuideNowDo.newbieGuideID, GuideType.Guide }))
                {
                    yield return new WaitForEndOfFrame();
                }
                this.transform.FindChild("Anchor").FindChild("NewbieGuidePanel").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 自定义的获得GameObejct的方法
    /// </summary>
    private GameObject GetGameObject(string Path)
    {
        // Paths are resolved relative to this object's parent.
        Transform temGameObject;
        // "NewbieGuideGetChild" is 19 characters long, so index + 19 is the single digit that
        // follows it. For example, "Panel/ListNewbieGuideGetChild2/Icon" finds "Panel/List", takes
        // child 2, then finds "Icon".
        int index = Path.IndexOf("NewbieGuideGetChild");
        if (index == -1)
        {
            temGameObject = this.transform.parent.FindChild(Path);
        }
        else
        {
            temGameObject = this.transform.parent.FindChild(Path.Substring(0, index));
            // Only one digit is read, so child indices 0 to 9 can be addressed; an index out of
            // range returns null.
            if (temGameObject.childCount > int.Parse(Path.Substring(index + 19, 1)))
            {
                temGameObject = temGameObject.transform.GetChild(int.Parse(Path.Substring(index + 19, 1)));
            }
            else
            {
                return null;
            }
            // Text after the digit means a further path, read from index + 21 so the separator
            // after the digit is skipped.
            if (Path.Substring(index + 20) != string.Empty)
            {
                temGameObject = temGameObject.transform.FindChild(Path.Substring(index + 21));
            }
        }

        if (temGameObject != null)
        {
            return temGameObject.gameObject;
        }

        return null;
    }
}

/// <summary>
/// Added at run time to a step's response object; when it is clicked, it calls a named method on
/// the target once.
/// </summary>
public class TriggerNewbieGuide : MonoBehaviour
{
    /// <summary>
    /// 目标body
    /// </summary>
    public GameObject target;

    /// <summary>
    /// 点击后回调的方法
    /// </summary>
    public string functionName;

    /// <summary>
    /// OnClick is the message NGUI sends when the object is clicked.
    /// </summary>
    public void OnClick()
    {
        Send();
    }

    public void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }

        // Without a target, the message goes to this object itself.
        if (target == null)
        {
            target = gameObject;
        }

        // Passes its own GameObject as the argument and does not require a receiver.
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        // Removes only this component, so each one fires once; a later step adds a new one if it
        // needs one.
        Destroy(gameObject.GetComponent<TriggerNewbieGuide>());
    }
}
