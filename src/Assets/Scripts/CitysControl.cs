/*
 * Drives the city screen for one group of copies. On enable it loads and shows the scene prefab
 * for baseGroup.group_scene, switches the music and colors each building by the state
 * CopySceneTypeJudge returns. Clicking a state-2 building sends request 44 to the server. The
 * server's EnterCopy notification stores the sort logs and calls EnterBuild, which plays an effect
 * and loads the Copy level. Clicks in other states open the saoDang panel, and sweep notifications
 * 118 and 119 fill saoDangJiangLi and show it. BackCopy is registered with SceneControl's start
 * delegate.
 */
using GameLib.GameService;
using GameServer.Model;
using Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CitysControl : MonoBehaviour
{
    /// <summary>
    /// 查找大关卡用的变量
    /// </summary>
    public static Base_Copy_Group baseGroup;
    public CopyControl copyControl;
    public SaoDangControl saoDang;
    public SaoDangJiangLi saoDangJiangLi;
    /// <summary>
    /// Indexed by group_scene - 1, so group_scene 1 plays audios[0]. Each group_scene used must be
    /// at least 1 and no larger than the array length.
    /// </summary>
    public AudioClip[] audios;



    void Start()
    {
        // Registers the three notification handlers by method name and parameter types so server
        // messages are dispatched to this instance. Each Type array must match the named method's
        // signature.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "EnterCopy", new Type[] { typeof(Role_Copy_Sort_Log[]) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "CopySweepOneTimes", new Type[] { typeof(List<GameServer.ShareModel.ItemValue>), typeof(List<GameServer.ShareModel.ItemValue>), typeof(int) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "CopySweepTenTimes", new Type[] { typeof(List<List<GameServer.ShareModel.ItemValue>>), typeof(List<GameServer.ShareModel.ItemValue>), typeof(int) });
    }

    void OnEnable()
    {
        if (CitysControl.baseGroup == null)
        {
			copyControl.OpenWorldMap();
            return;
        }
        HomeController hCtrl = SceneControl.SceneControlSelf.GetComponent<HomeController>();
        if (hCtrl != null)
        {
            hCtrl.OpenHomeUIAll();
            hCtrl.CloseHomeUI();
        }
        // The prefab is instantiated only once per group_scene. The instance takes the prefab's
        // name, which comes from the Resources path ending in group_scene, so this lookup finds it
        // on later enables.
        if (transform.FindChild(CitysControl.baseGroup.group_scene.ToString()) == null)
        {
            Transform oldCity = Resources.Load<Transform>("Copy/CityPrefabs/" + CitysControl.baseGroup.group_scene);
            Transform city = Instantiate(oldCity) as Transform;
            city.parent = transform;
            city.localPosition = oldCity.localPosition;
            city.localScale = oldCity.localScale;
            city.name = oldCity.name;

            // Points every UIButtonMessage under Building at this object so the buttons' messages
            // are sent to this component.
            UIButtonMessage[] buildingMessage = city.FindChild("Building").GetComponentsInChildren<UIButtonMessage>();
            foreach (UIButtonMessage message in buildingMessage)
            {
                message.target = this.gameObject;
            }
        }
        // Only the child for the current group is activated. Every other child except Back is
        // deactivated, and Back is left as it is.
        foreach (Transform child in transform)
        {
            if (child.name == CitysControl.baseGroup.group_scene.ToString())
            {
                child.gameObject.SetActive(true);
                this.ShowBuildings();
                //切换音乐
                AudioSource aSource = SceneControl.SceneControlSelf.GetComponent<AudioSource>();
                if (aSource.clip != this.audios[CitysControl.baseGroup.group_scene - 1])
                {
                    aSource.Stop();
                    aSource.clip = this.audios[CitysControl.baseGroup.group_scene - 1];
                    aSource.Play();
                }
                // Scenes from 3 upward use a bundle cached at
                // persistentDataPath/<group_scene><extension>. For example, group_scene 4 checks
                // persistentDataPath/4 plus the extension, and the download starts only when that
                // file is missing.
                if (CitysControl.baseGroup.group_scene >= 3 && !File.Exists(Application.persistentDataPath + "/" + CitysControl.baseGroup.group_scene + CommonMethod.AssetEXTHandle()))
                {
                    StartCoroutine(DownLoadbgAssetBundle(CitysControl.baseGroup.group_scene));
                }
            }
            else 
            {
                if (child.name != "Back")
                {
                    child.gameObject.SetActive(false);
                }
                
            }
        }
        //其他指引触发
        DialogGuideControl.TriggerJudge(DialogGuideTriggerType.Enter_Scene,CitysControl.baseGroup.group_scene.ToString(), null);

        // Registers ShowBuildings with SceneControl's upgrade delegate so the building states are
        // redrawn through it.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddUpgradeDelegate(this.ShowBuildings);
    }

    IEnumerator DownLoadbgAssetBundle(int groupScene)
    {
        //加载资源包
        Base_Data data = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 50000);
        if (data != null)
        {
            string url = data.base_value + groupScene + CommonMethod.AssetEXTHandle();
            WWW www = new WWW(url);
            yield return www;
            // On a download error nothing is written, so the file stays missing and the next
            // OnEnable starts the download again.
            if (www.error == null)
            {
                using (FileStream fs = new FileStream(Application.persistentDataPath + "/" + groupScene + CommonMethod.AssetEXTHandle(), FileMode.Create))
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Close();
                }
            }
        }
    }

    /// <summary>
    /// Redraws each building under &lt;group_scene&gt;/Building by its CopySceneTypeJudge state.
    /// State 2 is bright, clickable and animated; state 1 is bright and clickable with the static
    /// 1-1 title sprite; state 0 is grayed to 0.75 with colliders off and the 0 sprite. Afterwards
    /// it whitens the Sprite children that OnBuildPress turned black.
    /// </summary>
    void ShowBuildings()
    {
        foreach (Transform obj in transform.FindChild(CitysControl.baseGroup.group_scene + "/Building"))
        {
            Transform trans = obj;
            UIWidget build = trans.FindChild("Build").GetComponent<UIWidget>();
            build.MakePixelPerfect();
            build.alpha = 1f;

            // Each building's name must parse as an int equal to some Base_Copy.copy_scene. A
            // non-numeric name makes int.Parse throw.
            Base_Copy baseCopy = GameFileData.BaseData.baseCopys.FirstOrDefault(c => c.copy_scene == int.Parse(trans.name));
            int result = this.CopySceneTypeJudge(baseCopy);
            trans.FindChild("Name").GetComponent<UILabel>().text = baseCopy.introduction;
            if (result == 2)
            {
                build.color = Color.white;
                build.collider.enabled = true;
                trans.FindChild("Title").collider.enabled = true;
                // Reset restarts the title animation so it plays from the beginning again.
                trans.FindChild("Title").GetComponent<UISpriteAnimation>().enabled = true;
                //重新设置一下动画
                trans.FindChild("Title").GetComponent<UISpriteAnimation>().Reset();
            }
            else if (result == 1)
            {
                build.color = Color.white;
                build.collider.enabled = true;
                trans.FindChild("Title").collider.enabled = true;
                trans.FindChild("Title").GetComponent<UISprite>().spriteName = "1-1";
                trans.FindChild("Title").GetComponent<UISprite>().MakePixelPerfect();
                trans.FindChild("Title").GetComponent<UISpriteAnimation>().enabled = false;
            }
            else
            {
                build.color = new Color(0.75f, 0.75f, 0.75f);
                build.collider.enabled = false;
                trans.FindChild("Title").collider.enabled = false;
                trans.FindChild("Title").GetComponent<UISprite>().spriteName = "0";
                trans.FindChild("Title").GetComponent<UISprite>().MakePixelPerfect();
                trans.FindChild("Title").GetComponent<UISpriteAnimation>().enabled = false;
            }
        }
        Transform sprite = this.transform.FindChild(CitysControl.baseGroup.group_scene + "/Sprite");
        foreach (Transform sp in sprite)
        {
            sp.GetComponent<UIWidget>().color = Color.white;
        }
    }

    /// <summary>
    /// Returns 0, 1 or 2, and copy_condition must read level;group,copy. Example: "10;3,2" with
    /// role level 12 gives 1 if the role already has a Role_Copy_Log for this copy. Otherwise it
    /// gives 2 when a log for group 3, copy 2 exists, and 0 when it does not. No Base_Copy_Sort
    /// rows, a malformed condition or a level above the role's all give 0.
    /// </summary>
    int CopySceneTypeJudge(Base_Copy baseCopy)
    {
        //副本场景按钮判定
        List<Base_Copy_Sort> baseSorts = GameFileData.BaseData.baseCopySorts.Where(c => c.group_id == baseCopy.group_id && c.copy_id == baseCopy.copy_id).ToList();
        if (baseSorts.Count == 0)
        {
            return 0;
        }
        string[] limitLevel = baseCopy.copy_condition.Split(';');
        if (limitLevel.Length != 2)
        {
            return 0;
        }
        if (int.Parse(limitLevel[0]) > GameRoleData.RoleData.roleInfo.role_level)
        {
            return 0;
        }
        string[] copyMsg = limitLevel[1].Split(',');
        if (copyMsg.Length != 2)
        {
            return 0;
        }
        Role_Copy_Log log = GameRoleData.RoleData.roleCopyLogs.FirstOrDefault(c => c.group_id == baseCopy.group_id && c.copy_id == baseCopy.copy_id);
        // The prerequisite group and copy ids are parsed inside the lambda, so a non-numeric part
        // throws during the search.
        Role_Copy_Log needLog = GameRoleData.RoleData.roleCopyLogs.FirstOrDefault(c => c.group_id == int.Parse(copyMsg[0]) && c.copy_id == int.Parse(copyMsg[1]));
        if (log != null)
        {
            return 1;
        }
        if (needLog == null)
        {
            // "-1,-1" means there is no prerequisite copy, so such a copy reaches 2 once the level
            // check has passed.
            if (limitLevel[1] == "-1,-1")
            {
                return 2;
            }
            return 0;
        }
        return 2;
    }

    /// <summary>
    /// Turns every other building's Build widget and all Sprite children black while the pressed
    /// building keeps its color. The parent of go is the building being compared.
    /// </summary>
    void OnBuildPress(GameObject go)
    {
        Transform transform = this.transform.FindChild(CitysControl.baseGroup.group_scene + "/Building");
        foreach (Transform t in transform)
        {
            if (t != go.transform.parent)
            {
                Transform tBuild = t.FindChild("Build");
                tBuild.GetComponent<UIWidget>().color = Color.black;
            }
        }
        Transform sprite = this.transform.FindChild(CitysControl.baseGroup.group_scene + "/Sprite");
        foreach (Transform sp in sprite)
        {
            sp.GetComponent<UIWidget>().color = Color.black;
        }
    }

    /// <summary>
    /// A state-2 building sends request 44 with its group and copy ids, and the reply arrives
    /// through EnterCopy. Any other state redraws the buildings, clears the black from the Sprite
    /// children and opens the saoDang panel for this copy.
    /// </summary>
    public void OnBuildClick(GameObject go)
    {
        Base_Copy baseCopy = BuildToBaseCopy(go.transform.parent);
        //Build按钮的特殊判断
        if (CopySceneTypeJudge(baseCopy) == 2)
        {
            Env.TheU3DClient.BeginInvokeServiceService(44, new object[] { baseCopy.group_id, baseCopy.copy_id });
        }
        else
        {
            this.ShowBuildings();
            Transform sprite = this.transform.FindChild(CitysControl.baseGroup.group_scene + "/Sprite");
            foreach (Transform sp in sprite)
            {
                sp.GetComponent<UIWidget>().color = Color.white;
            }
            saoDang.baseCopy = baseCopy;
            saoDang.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 进入副本前提示
    /// </summary>
    /// <param name="mLog"></param>
    [MethodType(MethodTypeEnum.Notification), CommandID(44)]
    public void EnterCopy(Role_Copy_Sort_Log[] mLog)
    {
        // A null array is ignored. Otherwise mLog must hold at least one entry: the whole array
        // replaces roleSortLogs, and its first element picks the Base_Copy to enter.
        if (mLog == null)
        {
            return;
        }
        GameRoleData.RoleData.roleSortLogs = mLog.ToList();
        Base_Copy baseCopy = GameFileData.BaseData.baseCopys.FirstOrDefault(c => c.group_id == mLog[0].group_id && c.copy_id == mLog[0].copy_id);
        EnterBuild(baseCopy, true);
    }

    /// <summary>
    /// 副本扫荡消息
    /// </summary>
    /// <param name="itemValue"></param>
    /// <param name="extraValue"></param>
    /// <param name="saoDangNum"></param>
    [CommandID(119), MethodType(MethodTypeEnum.Notification)]
    public void CopySweepOneTimes(List<GameServer.ShareModel.ItemValue> itemValue, List<GameServer.ShareModel.ItemValue> extraValue, int saoDangNum)
    {
        // A negative saoDangNum is ignored. The single reward list is wrapped as a one-element
        // outer list, so saoDangJiangLi receives the same shape as from CopySweepTenTimes.
        if (saoDangNum < 0)
        {
            return;
        }
        this.saoDangJiangLi.itemValues = new List<List<GameServer.ShareModel.ItemValue>>() { itemValue };
        this.saoDangJiangLi.extraValue = extraValue;
        this.saoDangJiangLi.gameObject.SetActive(true);
    }

    /// <summary>
    /// 副本扫荡数据处理
    /// </summary>
    /// <param name="itemValues"></param>
    /// <param name="extraValue"></param>
    /// <param name="saoDangNum"></param>
    [CommandID(118), MethodType(MethodTypeEnum.Notification)]
    public void CopySweepTenTimes(List<List<GameServer.ShareModel.ItemValue>> itemValues, List<GameServer.ShareModel.ItemValue> extraValue, int saoDangNum)
    {
        // Same flow as CopySweepOneTimes, but itemValues already holds one reward list per sweep.
        if (saoDangNum < 0)
        {
            return;
        }
        this.saoDangJiangLi.itemValues = itemValues;
        this.saoDangJiangLi.extraValue = extraValue;
        this.saoDangJiangLi.gameObject.SetActive(true);
    }

    /// <summary>
    /// 进入关卡地图
    /// </summary>
    /// <param name="mBaseCopy"></param>
    /// <param name="mPlayEffect"></param>
    public void EnterBuild(Base_Copy mBaseCopy, bool mPlayEffect)
    {
        HomeController hCtrl = SceneControl.SceneControlSelf.GetComponent<HomeController>();
        if (hCtrl != null)
        {
            hCtrl.CloseHomeUIAll();
        }
        CopyGridControl.baseCopy = mBaseCopy;
        // Without the effect, the load starts right away through WaitDataControl. With it,
        // EnterBuildEffect first plays the animation. Both paths register BackCopy, call
        // ClearDelegate, stop the music and store the current clip in CopyGridControl.music.
        if (!mPlayEffect)
        {

            SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Copy", 1);
            SceneControl.AddStartDelegate(BackCopy);
            SceneControl.ClearDelegate();
            SceneControl.SceneControlSelf.GetComponent<AudioSource>().Stop();
            CopyGridControl.music = SceneControl.SceneControlSelf.GetComponent<AudioSource>().clip;
        }
        else
        {

            this.StartCoroutine(EnterBuildEffect(mBaseCopy));
        }
    }

    /// <summary>
    /// Activates the Effect child and textures the Player material by profession and sex; for
    /// example, profession 2 with sex 1 loads Copy/Effect/2-1. Each tween is reset before Play so a
    /// repeated entry replays from the start. After waiting 0.6 seconds it loads the Copy level
    /// asynchronously.
    /// </summary>
    IEnumerator EnterBuildEffect(Base_Copy mBaseCopy)
    {
        HomeController hCtrl = SceneControl.SceneControlSelf.GetComponent<HomeController>();
        hCtrl.CameraClose = true;
        Transform effect = transform.FindChild("Effect");
        effect.gameObject.SetActive(true);
        // This is the loaded material asset itself, so the new texture applies wherever that
        // material is used.
        Material player = Resources.Load<Material>("Copy/Effect/Player");
        player.mainTexture = Resources.Load<Texture>("Copy/Effect/" + GameRoleData.RoleData.roleInfo.role_profession + "-" + GameRoleData.RoleData.roleInfo.role_sex);
        effect.FindChild("Player1").GetComponent<UIWidget>().MakePixelPerfect();
        effect.FindChild("Player2").GetComponent<UIWidget>().MakePixelPerfect();
        effect.FindChild("Player3").GetComponent<UIWidget>().MakePixelPerfect();
        effect.FindChild("Texture").GetComponent<TweenPosition>().Reset();
        effect.FindChild("Texture").GetComponent<TweenPosition>().Play(true);
        effect.FindChild("Player1").GetComponent<TweenAlpha>().Reset();
        effect.FindChild("Player1").GetComponent<TweenAlpha>().Play(true);
        effect.FindChild("Player1").GetComponent<TweenPosition>().Reset();
        effect.FindChild("Player1").GetComponent<TweenPosition>().Play(true);
        effect.FindChild("Player2").GetComponent<TweenAlpha>().Reset();
        effect.FindChild("Player2").GetComponent<TweenAlpha>().Play(true);
        effect.FindChild("Player2").GetComponent<TweenPosition>().Reset();
        effect.FindChild("Player2").GetComponent<TweenPosition>().Play(true);
        effect.FindChild("Player3").GetComponent<TweenAlpha>().Reset();
        effect.FindChild("Player3").GetComponent<TweenAlpha>().Play(true);
        effect.FindChild("Player3").GetComponent<TweenPosition>().Reset();
        effect.FindChild("Player3").GetComponent<TweenPosition>().Play(true);
        yield return new WaitForSeconds(0.6f);
        Application.LoadLevelAsync("Copy");
        SceneControl.AddStartDelegate(BackCopy);
        SceneControl.ClearDelegate();
        SceneControl.SceneControlSelf.GetComponent<AudioSource>().Stop();
        CopyGridControl.music = SceneControl.SceneControlSelf.GetComponent<AudioSource>().clip;
    }

    /// <summary>
    /// Shows the city view and hides the world-map cities and the Back button. A positive
    /// triggerBackCityId triggers the newbie guide when its camera exists. The id is then reset to
    /// 0 in every case, so it fires at most once.
    /// </summary>
    void BackCopy()
    {
        SceneControl.CopyPanel.SetActive(true);
        SceneControl.CopyPanel.transform.FindChild("Citys").gameObject.SetActive(true);
        SceneControl.CopyPanel.transform.FindChild("WorldMap/Citys").gameObject.SetActive(false);
        SceneControl.CopyPanel.transform.FindChild("Back").gameObject.SetActive(false);
        if (CopyControl.triggerBackCityId > 0 && SceneControl.NewbieGuideCamera != null)
        {
            SceneControl.NewbieGuideCamera.GetComponent<NewbieGuide>().SelectBaseNewbieGuideNowDo(NewbieGuideTriggerType.Dialog_end, CopyControl.triggerBackCityId);
        }
        CopyControl.triggerBackCityId = 0;
    }

    /// <summary>
    /// Finds a building from its copy by joining the group's group_scene with copy_scene; for
    /// example, group_scene 2 and copy_scene 105 give 2/Building/105. A group_id missing from
    /// baseCopyGroup makes the lookup throw.
    /// </summary>
    public Transform BaseCopyToBuild(Base_Copy mBaseCopy)
    {
        if (mBaseCopy == null)
        {
            return null;
        }
        int scene = GameFileData.BaseData.baseCopyGroup.FirstOrDefault(c => c.base_group_id == mBaseCopy.group_id).group_scene;
        return transform.FindChild(scene + "/Building/" + mBaseCopy.copy_scene);
    }

    /// <summary>
    /// Inverse of BaseCopyToBuild: parses the building name as a copy_scene. It returns null for a
    /// null building or when no copy matches.
    /// </summary>
    public Base_Copy BuildToBaseCopy(Transform mBuild)
    {
        if (mBuild == null)
        {
            return null;
        }
        return GameFileData.BaseData.baseCopys.FirstOrDefault(c => c.copy_scene == int.Parse(mBuild.name));
    }
}
