/*
 * Keeps the home screen's menus in step with which game features the role has unlocked. Unlock
 * records from the server arrive in ServerSendRoleSystemOpen and are buffered in the static
 * roleSystemOpen list. Once the home UI camera is enabled, they are copied into
 * RoleData.roleSystemOpen and animated in three passes: menu entries make room, a copy of each
 * unlocked entry flies to its slot, then a message is shown and buttons are rewired to their real
 * handlers. TestSystemOpen does the reverse for every feature not yet unlocked, hiding entries or
 * routing their clicks to TestSystemOpenNO. The HomeController.CameraClose flag makes CloneMove
 * runs play one after another.
 */
using UnityEngine;
using System.Collections;
using Client;
using static Client.GameRoleData;
using static Client.GameFileData;
using GameServer.Model;
using System.Collections.Generic;
using GameServer;
using GameLib.GameService;
using System.Linq;

public class SystemOpen : MonoBehaviour {

    /// <summary>
    /// Unlock records received but not yet animated. Records are buffered here even outside the
    /// home scene, and RoleSystemOpenWhileHomeUICameraOpenCan empties the list. Because the field
    /// is static, it is shared by every instance.
    /// </summary>
    public static List<Role_System_Open> roleSystemOpen = new List<Role_System_Open>();

    /// <summary>
    /// Finds the bottom-right menu under HomeUICamera on first use and caches it. Unity's null
    /// check also treats a destroyed Transform as null, so a destroyed menu is looked up again.
    /// </summary>
    private Transform MenuBottom
    {
        get
        {
            if (menuBottom == null)
            {
                menuBottom = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom");
            }
            return menuBottom;
        }
        set
        {
            if (menuBottom != value)
            {
                menuBottom = value;
            }
        }
    }
    /// <summary>
    /// 右上角菜单
    /// </summary>
    private Transform MenuTop
    {
        get
        {
            if (menuTop == null)
            {
                menuTop = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop");
            }
            return menuTop;
        }
        set
        {
            if (menuTop != value)
            {
                menuTop = value;
            }
        }
    }

    private GameObject clone;
    private Transform menuBottom;
    private Transform menuTop;

    /// <summary>
    /// Maps each flying copy's Transform to the real menu entry it is heading for. An entry is
    /// removed when its copy arrives.
    /// </summary>
    public Dictionary<Transform, GameObject> CloneDictionary = new Dictionary<Transform, GameObject>();

    /// <summary>
    /// Registers this instance to receive the server notification with a Role_System_Open[]
    /// argument. The method name given here must match ServerSendRoleSystemOpen exactly.
    /// </summary>
    void Start()
    {
        //注册证明我要接受 服务器返回数据
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendRoleSystemOpen", new System.Type[] { typeof(Role_System_Open[]) });
    }

    /// <summary>
    /// Plays the fly-in for one unlocked entry: a copy appears in the reward panel, pauses, then
    /// moves onto the real entry, which is shown when the copy arrives.
    /// </summary>
    IEnumerator CloneMove(GameObject Prefab, Role_System_Open data, Base_System_Open oneBaseSystemOpen)
    {
        Transform BackgroundAllWindow = SceneControl.SceneControlSelf.transform.FindChild("HomeUICamera/Anchor/Panel/BackgroundAllWindow");
        // Once the camp has ended, the camp system (id 43) gets no animation at all, matching
        // SetCamp hiding the Camp button.
        if (CampGetServerResponse.IsCampEnd && oneBaseSystemOpen.sys_id == 43)
        {
            yield break;
        }
        // Waits while the full-window background is fully opaque, so the animation is not played
        // behind it.
        while (BackgroundAllWindow.GetComponent<UISprite>().alpha == 1)
        {
            yield return new WaitForEndOfFrame();
        }
        // Top-right entries (sys_type 2) fly to MenuTop, so this waits until that menu is visible,
        // meaning its scale is non-zero.
        while (oneBaseSystemOpen.sys_type == 2 && SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop").localScale == Vector3.zero)
        {
            yield return new WaitForEndOfFrame();
        }
        // Waits for any other fly-in to release the flag, then claims it. A second coroutine
        // started in the same frame therefore waits until the first one finishes.
        while (SceneControl.SceneControlSelf.GetComponent<HomeController>().CameraClose == true)
        {
            yield return new WaitForEndOfFrame();
        }
        SceneControl.SceneControlSelf.GetComponent<HomeController>().CameraClose = true;
        // A burst effect spawned at zero scale under the reward panel. It is destroyed after 3
        // seconds, whatever state the flight is in.
        GameObject Profusio = Instantiate(Resources.Load("HomeUI/AProfusio", typeof(GameObject)) as GameObject, this.transform.position, Quaternion.identity) as GameObject;
        Profusio.transform.parent = this.transform.FindChild("ReceiveRewardCamera/Anchor/Panel");
        Profusio.transform.localPosition = Vector3.zero;
        Profusio.transform.localScale = Vector3.zero;
        Destroy(Profusio, 3f);
        // The source entry may be inactive (TestSystemOpen and RoleSystemOpen hide entries), and
        // the copy inherits that state, so it is activated explicitly. Its collider is disabled so
        // the copy cannot be clicked mid-flight.
        clone = Instantiate(Prefab, this.transform.position, Quaternion.identity) as GameObject; 
        clone.transform.parent = this.transform.FindChild("ReceiveRewardCamera/Anchor/Panel");
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.SetActive(true);
        CloneDictionary.Add(clone.transform, Prefab);
        clone.layer = 14; // 14 vs ReceiveRewardUI
        clone.transform.FindChild("Background").gameObject.layer = 14; //14 vs ReceiveRewardUI
        clone.collider.enabled = false;
        // The copy stays centred for one second before it starts moving.
        yield return new WaitForSeconds(1);
        // Moves each copy toward its target's world position at 1 unit per second. MoveTowards
        // lands exactly on the target once the remaining distance is no larger than the step, so
        // the equality test is reached. The break is needed because removing from the dictionary
        // inside the foreach would make the enumerator throw.
        while (CloneDictionary.Count > 0)
        {
            foreach (KeyValuePair<Transform,GameObject> item in CloneDictionary)
            {
                item.Key.position = Vector3.MoveTowards(item.Key.position, item.Value.transform.position, Time.deltaTime * 1);
                if (item.Key.position == item.Value.transform.position)
                {
                    CloneDictionary.Remove(item.Key);
                    Destroy(clone);
                    item.Value.SetActive(true);
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // Only after the copy has landed does the newbie guide for this system run, and then the
        // flag is freed for the next fly-in.
        SceneControl.NewbieGuideCamera.GetComponent<NewbieGuide>().SelectBaseNewbieGuideNowDo( NewbieGuideTriggerType.System_open, data.base_system_open_id);
        SceneControl.SceneControlSelf.GetComponent<HomeController>().CameraClose = false;
    }
    /// <summary>
    /// 开启系统
    /// </summary>
    /// <param name="data"></param>
    [CommandID(75)]
    [MethodType(MethodTypeEnum.Notification)]
    public void ServerSendRoleSystemOpen(Role_System_Open[] data)
    {
        // Records are always buffered first. Outside the home scene they stay buffered until
        // TestSystemOpen starts the drain coroutine.
        roleSystemOpen.AddRange(data);
        if (Application.loadedLevel != 2)//1：登陆场景 2：首页场景
        {
            return;
        }
        StartCoroutine(RoleSystemOpenWhileHomeUICameraOpenCan());
    }

    /// <summary>
    /// Waits until the home UI camera is enabled, plus one extra frame, then publishes and animates
    /// everything buffered so far.
    /// </summary>
    IEnumerator RoleSystemOpenWhileHomeUICameraOpenCan()
    {
        while (SceneControl.HomeUICamera.camera.enabled != true)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        if (roleSystemOpen.Count > 0)
        {
            for (int i = 0; i < roleSystemOpen.Count; i++)
            {
                // Copying into RoleData.roleSystemOpen here is what makes IsSystemOpen report the
                // feature as open. A record that is still only buffered reads as closed.
                RoleData.roleSystemOpen.Add(roleSystemOpen[i]);
            }
            // The coroutine receives an array snapshot, so clearing the buffer right afterwards
            // does not affect it.
            StartCoroutine(RoleSystemOpen(roleSystemOpen.ToArray()));
            roleSystemOpen.Clear();
        }
    }

    /// <summary>
    /// Runs three passes over the batch: make room in the menus, start fly-ins, then show messages
    /// and rewire buttons. The third pass runs as soon as the fly-ins are started, not when they
    /// finish.
    /// </summary>
    IEnumerator RoleSystemOpen(Role_System_Open[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            List<Base_System_Open> BaseSystemOpen = BaseData.baseSystemOpen.ToList();
            Base_System_Open oneBaseSystemOpen = BaseSystemOpen.Where(c => c.sys_id == data[i].base_system_open_id).FirstOrDefault();
            Dictionary<Transform, Vector3> keyValuePairs = new Dictionary<Transform, Vector3>();
            // Bottom menu (sys_type 0): active siblings with a lower openLevel than the new entry
            // each shift right by MenuArrangement.space. The new entry takes the old spot of the
            // highest of them. For example, with siblings at levels 5, 10 and 20 and a new entry
            // at 15, the 5 and 10 entries slide and the new entry takes the 10 entry's old
            // position.
            if (oneBaseSystemOpen.sys_type == 0)
            {
                int maxInt = 0;
                int max = 0;
                for (int j = 0; j < MenuBottom.childCount; j++)
                {
                    if (MenuBottom.GetChild(j).gameObject.activeSelf && MenuBottom.GetChild(j).GetComponent<OpenLevel>().openLevel < MenuBottom.FindChild(oneBaseSystemOpen.sys_entity).GetComponent<OpenLevel>().openLevel)
                    {
                        // A sibling only becomes the reference if its level is above 0. If no
                        // sibling qualifies, max stays 0 and child 0's position is used.
                        if (MenuBottom.GetChild(j).GetComponent<OpenLevel>().openLevel > maxInt)
                        {
                            maxInt = MenuBottom.GetChild(j).GetComponent<OpenLevel>().openLevel;
                            max = j;
                        }
                        Vector3 endVector3 = new Vector3(MenuBottom.GetChild(j).localPosition.x + MenuBottom.GetComponents<MenuArrangement>()[0].space, MenuBottom.GetChild(j).localPosition.y, MenuBottom.GetChild(j).localPosition.z);
                        keyValuePairs.Add(MenuBottom.GetChild(j), endVector3);
                    }
                }
                // Reads the reference position before the slide loop below has moved anything, so
                // the new entry gets the vacated spot.
                MenuBottom.FindChild(oneBaseSystemOpen.sys_entity).localPosition = new Vector3(MenuBottom.GetChild(max).localPosition.x,
                    MenuBottom.GetChild(max).localPosition.y, MenuBottom.GetChild(max).localPosition.z);
            }            
            //右上角
            if (oneBaseSystemOpen.sys_type == 2)
            {                
                // Except for the ended camp, a top-right entry's openLevel is set to 999 before it
                // is hidden and MenuTop is re-laid out.
                if (!(CampGetServerResponse.IsCampEnd && oneBaseSystemOpen.sys_id == 43))//阵营
                {
                    GameObject.Find(oneBaseSystemOpen.sys_eneity_parents).transform.FindChild(oneBaseSystemOpen.sys_entity).GetComponent<OpenLevel>().openLevel = 999;
                }
                GameObject.Find(oneBaseSystemOpen.sys_eneity_parents).transform.FindChild(oneBaseSystemOpen.sys_entity).gameObject.SetActive(false);
                MenuTop.GetComponents<MenuArrangement>()[0].MenuGoPosition();
            }
            // Slides the shifted entries at 100 local units per second. Each data entry's slide
            // finishes before the next entry is laid out.
            while (keyValuePairs.Count > 0)
            {
                foreach (KeyValuePair<Transform, Vector3> item in keyValuePairs)
                {
                    item.Key.localPosition = Vector3.MoveTowards(item.Key.localPosition, item.Value, Time.deltaTime * 100);
                    if (item.Key.localPosition == item.Value)
                    {
                        keyValuePairs.Remove(item.Key);
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
        for (int i = 0; i < data.Length; i++)
        {
            List<Base_System_Open> BaseSystemOpen = BaseData.baseSystemOpen.ToList();
            Base_System_Open oneBaseSystemOpen = BaseSystemOpen.Where(c => c.sys_id == data[i].base_system_open_id).FirstOrDefault();
            // Entry types 0, 2, 4 and 5 get a fly-in, which triggers the newbie guide when it
            // lands. Other types trigger the guide immediately.
            if (oneBaseSystemOpen.sys_type == 0 || oneBaseSystemOpen.sys_type == 2 || oneBaseSystemOpen.sys_type == 4 || oneBaseSystemOpen.sys_type == 5)
            {
                StartCoroutine(CloneMove(GameObject.Find(oneBaseSystemOpen.sys_eneity_parents).transform.FindChild(oneBaseSystemOpen.sys_entity).gameObject, data[i], oneBaseSystemOpen));
            }else
            {
                SceneControl.NewbieGuideCamera.GetComponent<NewbieGuide>().SelectBaseNewbieGuideNowDo(NewbieGuideTriggerType.System_open, data[i].base_system_open_id);
            }
        }
        for (int i = 0; i < data.Length; i++)
        {
            List<Base_System_Open> BaseSystemOpen = BaseData.baseSystemOpen.ToList();
            Base_System_Open oneBaseSystemOpen = BaseSystemOpen.Where(c => c.sys_id == data[i].base_system_open_id).FirstOrDefault();
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(oneBaseSystemOpen.sys_name + ChineseScript.SystemOpenOK);
            // Type 1 buttons are pointed at HomeUI, using the entity name as the handler name.
            // This undoes the TestSystemOpenNO routing set by TestSystemOpen.
            if (oneBaseSystemOpen.sys_type == 1)
            {
                GameObject.Find(oneBaseSystemOpen.sys_eneity_parents).transform.FindChild(oneBaseSystemOpen.sys_entity).GetComponent<UIButtonMessage>().target = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI").gameObject;
                GameObject.Find(oneBaseSystemOpen.sys_eneity_parents).transform.FindChild(oneBaseSystemOpen.sys_entity).GetComponent<UIButtonMessage>().functionName = oneBaseSystemOpen.sys_entity;
            }
            //战术图鉴，按钮打开
            if (oneBaseSystemOpen.sys_id == 4)
            {
                Transform BaZhan = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page1");
                HaveCheck(BaZhan, SceneControl.TacticsPanel, "ClickBtn");
            }
            else if (oneBaseSystemOpen.sys_id == 8)
            {
                Transform MiaoSha = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2");
                HaveCheck(MiaoSha, SceneControl.TacticsPanel, "ClickBtn");
            }
            else if (oneBaseSystemOpen.sys_id == 18)
            {
                Transform ZhiXinJian = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2");
                HaveCheck(ZhiXinJian, SceneControl.TacticsPanel, "ClickBtn");
            }
            else if (oneBaseSystemOpen.sys_id == 19)//宝石锻造
            {
                Transform Diamond = SceneControl.jewelPanel.transform.FindChild("BG/Page/Page3");
                HaveCheck(Diamond, SceneControl.jewelPanel, "OnClickEquipment");
            }
            else if (oneBaseSystemOpen.sys_id == 35)
            {
                Transform CheckBox2 = SceneControl.HuoDong.transform.FindChild("Btns/CheckBox2");
                HaveCheck(CheckBox2, SceneControl.HuoDong, "ClickBtn");
            }
            else if (oneBaseSystemOpen.sys_id == 37)
            {
                Transform CheckBox3 = SceneControl.HuoDong.transform.FindChild("Btns/CheckBox3");
                HaveCheck(CheckBox3, SceneControl.HuoDong, "ClickBtn");
            }
            else if (oneBaseSystemOpen.sys_id == 39)
            {
                Transform GoBook = SceneControl.EnlistPanel.transform.FindChild("EnlistHero/Down/GoBook");
                GoBook.GetComponent<UIButtonMessage>().target = SceneControl.EnlistPanel.transform.FindChild("EnlistHero").gameObject;
                GoBook.GetComponent<UIButtonMessage>().functionName = "GoBook";
            }
            else if (oneBaseSystemOpen.sys_id == 15)
            {
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").GetComponent<UIButtonMessage>().target = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI").gameObject;
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").GetComponent<UIButtonMessage>().functionName = oneBaseSystemOpen.sys_entity;
            }
            else if (oneBaseSystemOpen.sys_id == 42)//武器强化
            {
                Transform Weapon = SceneControl.BlacksmithPanel.transform.FindChild("BG/Page/Page5");
                HaveCheck(Weapon, SceneControl.BlacksmithPanel, "OnClickEquipment");
            }
            else if (oneBaseSystemOpen.sys_id == 51)//冲锋陷阵
            {
                Transform CfxzPage3 = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3");
                HaveCheck(CfxzPage3, SceneControl.TacticsPanel, "ClickBtn");
            }
        }
    }

    /// <summary>
    /// Click handler for locked buttons, reached through UIButtonMessage with the clicked object.
    /// An openLevel below 100 is shown as a level requirement (25 gives "25级开放此功能"). At 100 or
    /// above, the player is asked to finish a prerequisite quest. Without an OpenLevel component, a
    /// generic message is shown.
    /// </summary>
    private void TestSystemOpenNO(GameObject gameObject)
    {
        if (gameObject.GetComponent<OpenLevel>() != null)
        {
            if (gameObject.GetComponent<OpenLevel>().openLevel < 100)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(gameObject.GetComponent<OpenLevel>().openLevel + "级开放此功能");
            }
            else
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请先完成前置任务");
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.SystemOpenNO);
        }
    }

    /// <summary>
    /// 测试系统开启
    /// </summary>
    public void TestSystemOpen()
    {
        // Starts from every base system and removes each one the role has already unlocked. An
        // unlocked id with no base row yields null, which Remove simply does not find. What is
        // left is the locked set.
        List<Role_System_Open> roleReturns = RoleData.roleSystemOpen;
        List<Base_System_Open> BaseSystemOpen = BaseData.baseSystemOpen.ToList();

        for (int i = 0; i < roleReturns.Count; i++)
        {
            BaseSystemOpen.Remove(BaseSystemOpen.Where(c => c.sys_id == roleReturns[i].base_system_open_id).FirstOrDefault());
        }
        for (int i = 0; i < BaseSystemOpen.Count; i++)
        {
            // Locked entries of types 0, 2, 4 and 5 are hidden. Locked type 1 buttons stay visible
            // but route clicks to TestSystemOpenNO, carrying the required sys_open_value.
            if (BaseSystemOpen[i].sys_type == 0 || BaseSystemOpen[i].sys_type == 2 || BaseSystemOpen[i].sys_type == 4 || BaseSystemOpen[i].sys_type == 5)
            {
                GameObject.Find(BaseSystemOpen[i].sys_eneity_parents).transform.FindChild(BaseSystemOpen[i].sys_entity).gameObject.SetActive(false);
            }
            else if (BaseSystemOpen[i].sys_type == 1)
            {
                GameObject.Find(BaseSystemOpen[i].sys_eneity_parents).transform.FindChild(BaseSystemOpen[i].sys_entity).GetComponent<UIButtonMessage>().target = this.gameObject;
                GameObject.Find(BaseSystemOpen[i].sys_eneity_parents).transform.FindChild(BaseSystemOpen[i].sys_entity).GetComponent<UIButtonMessage>().functionName = "TestSystemOpenNO";
                GameObject.Find(BaseSystemOpen[i].sys_eneity_parents).transform.FindChild(BaseSystemOpen[i].sys_entity).gameObject.AddComponent<OpenLevel>();
                GameObject.Find(BaseSystemOpen[i].sys_eneity_parents).transform.FindChild(BaseSystemOpen[i].sys_entity).GetComponent<OpenLevel>().openLevel = BaseSystemOpen[i].sys_open_value;
            }
            //战术图鉴
            if (BaseSystemOpen[i].sys_id == 4)
            {
                Transform BaZhan = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page1");
                HaveCheck(BaZhan, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 8)
            {
                Transform MiaoSha = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2");
                HaveCheck(MiaoSha, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 18)
            {
                Transform ZhiXinJian = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2");
                HaveCheck(ZhiXinJian, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 19)//宝石锻造
            {
                Transform Diamond = SceneControl.jewelPanel.transform.FindChild("BG/Page/Page3");
                HaveCheck(Diamond, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 35)
            {
                Transform CheckBox2 = SceneControl.HuoDong.transform.FindChild("Btns/CheckBox2");
                HaveCheck(CheckBox2, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 37)
            {
                Transform CheckBox3 = SceneControl.HuoDong.transform.FindChild("Btns/CheckBox3");
                HaveCheck(CheckBox3, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 39)
            {
                Transform GoBook = SceneControl.EnlistPanel.transform.FindChild("EnlistHero/Down/GoBook");
                GoBook.GetComponent<UIButtonMessage>().target = this.gameObject;
                GoBook.GetComponent<UIButtonMessage>().functionName = "TestSystemOpenNO";
                GoBook.gameObject.AddComponent<OpenLevel>();
                GoBook.GetComponent<OpenLevel>().openLevel = BaseSystemOpen[i].sys_open_value;
            }
            else if (BaseSystemOpen[i].sys_id == 15)
            {
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").GetComponent<UIButtonMessage>().target = this.gameObject;
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").GetComponent<UIButtonMessage>().functionName = "TestSystemOpenNO";
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").gameObject.AddComponent<OpenLevel>();
                GameObject.Find("NPCInBack").transform.FindChild("Mingge").GetComponent<OpenLevel>().openLevel = BaseSystemOpen[i].sys_open_value;
            }
            else if (BaseSystemOpen[i].sys_id == 42)//武器强化
            {
                Transform Weapon = SceneControl.BlacksmithPanel.transform.FindChild("BG/Page/Page5");
                HaveCheck(Weapon, BaseSystemOpen[i].sys_open_value);
            }
            else if (BaseSystemOpen[i].sys_id == 51)//冲锋陷阵
            {
                Transform CfxzPage3 = SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3");
                HaveCheck(CfxzPage3, BaseSystemOpen[i].sys_open_value);
            }
        }
        // The special buttons are set before both menus are re-laid out, so the layout reflects
        // their final visibility. Anything buffered while off the home scene is then animated.
        SetCamp();
        SetLucky();
        SetTheFirst();
        MenuBottom.GetComponents<MenuArrangement>()[0].MenuGoPosition();
        MenuTop.GetComponents<MenuArrangement>()[0].MenuGoPosition();
        StartCoroutine(RoleSystemOpenWhileHomeUICameraOpenCan());
    }

    /// <summary>
    /// 幸运夺宝
    /// </summary>
    private void SetLucky()
    {
        // Shows the top-right Lucky entry only while LuckyController reports it as open.
        if (!LuckyController.isOpen())
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Lucky").gameObject.SetActive(false);
        }
        else
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Lucky").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 首充豪礼
    /// </summary>
    private void SetTheFirst()
    {
        // Shows the top-right TheFirst entry only while ShouChong.openShouChong is set.
        if (ShouChong.openShouChong)
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/TheFirst").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/TheFirst").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置阵营按钮
    /// </summary>
    private void SetCamp()
    {
        // Leaves the Camp button untouched until system 43 is unlocked. After that, the button is
        // hidden once the camp has ended and shown otherwise.
        if (!IsSystemOpen(43))
        {
            return;
        }
        if (CampGetServerResponse.IsCampEnd)
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Camp").gameObject.SetActive(false);
        }
        else
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Camp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 判断该系统是否已开启
    /// </summary>
    public static bool IsSystemOpen(int baseSystemOpenId)
    {
        // Reads only RoleData.roleSystemOpen, not the pending buffer.
        if (RoleData.roleSystemOpen.Where(c => c.base_system_open_id == baseSystemOpenId).FirstOrDefault() == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Locks a page or tab: disabling the checkbox components stops a click from switching pages.
    /// The click goes to TestSystemOpenNO with the given level instead.
    /// </summary>
    private void HaveCheck(Transform one, int openLevel)
    {
        one.GetComponent<UICheckbox>().enabled = false;
        one.GetComponent<UICheckboxControlledObject>().enabled = false;
        one.GetComponent<UIButtonMessage>().target = this.gameObject;
        one.GetComponent<UIButtonMessage>().functionName = "TestSystemOpenNO";
        one.gameObject.AddComponent<OpenLevel>();
        one.GetComponent<OpenLevel>().openLevel = openLevel;
    }

    /// <summary>
    /// Unlocks a page or tab by re-enabling the checkbox components and sending clicks to the
    /// panel's own handler.
    /// </summary>
    private void HaveCheck(Transform one, GameObject target, string functionName)
    {
        one.GetComponent<UICheckbox>().enabled = true;
        one.GetComponent<UICheckboxControlledObject>().enabled = true;
        one.GetComponent<UIButtonMessage>().target = target;
        one.GetComponent<UIButtonMessage>().functionName = functionName;
    }
}
