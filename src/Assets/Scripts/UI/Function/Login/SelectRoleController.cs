/*
 * Runs the character-creation screen. Start registers this object's server callbacks and
 * highlights the default role from a temporary object named in "sex_PROFESSION" form. It also
 * starts a request for a suggested name. Update polls the client connection every frame and
 * returns to Login on any disconnect status. Buttons dispatch through OnClickButton, which checks
 * the name and sends command 41 or 129. The matching callbacks store results or register the role
 * and begin loading Home.
 */
using UnityEngine;
using System.Collections;
using GameLib.GameService;
using Client;
using GameServer.Model;

public class SelectRoleController : MonoBehaviour
{
    public ShowMessage showMessage;
    public GameObject SceneAnimation;
    public GameObject LoadingPanel;
    public GameObject SelectRoleModern;
    /// <summary>
    /// Values of currModernSex, sent as a short with command 41.
    /// </summary>
    private const int SELECT_FEMALE = 0;
    private const int SELECT_MALE = 1;
    public int currModernSex = 0;
    public UILabel InputName;
    public GameObject Male;
    public GameObject MaleSelected;
    public GameObject Female;
    public GameObject FemaleSelected;
    public GameObject SelectRoleAncient;
    public GameObject SelectRolePanel;
    public GameObject AnimationPanel;
    /// <summary>
    /// Static, so the value set on a successful modern registration survives the SelectRole scene
    /// reload.
    /// </summary>
    public static int nCreateType;
    public WaitDataControl waitData;
    public RoleAnimation[] roleAnimations;
    public UILabel endLabel;

    /// <summary>
    /// Start combines these defaults into "1_ASSASSIN" to highlight the initial role.
    /// </summary>
    public GameServer.ShareModel.RoleProfession currProfession = GameServer.ShareModel.RoleProfession.ASSASSIN;
    public int currSex = 1;


    void Start()
    {
        //注册消息处理方法
        Client.Env.TheU3DClient.RegisterInvokeInstance(new SwitchAction(() => { return this; }), this, "ServerSendShowMessage", new System.Type[] { typeof(string) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "RegisterModernRole", new System.Type[] { typeof(GameServer.Model.Role_Info), typeof(GameServer.Model.Role_Info_Other), typeof(bool) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "RegisterAncientRole", new System.Type[] { typeof(bool) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "Register", new System.Type[] { typeof(bool) });
        SelectRoleAncient.GetComponent<UIPanel>().Refresh();

        GameObject fakego;
        // Only the name is read; OnSelectRole parses it, and then the object is discarded.
        fakego = new GameObject(currSex + "_" + currProfession.ToString());
        OnSelectRole(fakego);
        Destroy(fakego);

        GameObject fakeName = new GameObject("BtnGetName");
        // StartCoroutine runs synchronously up to the first yield, so go.name is read before
        // Destroy, which Unity defers to frame end anyway.
        StartCoroutine(OnClickButton(fakeName));
        Destroy(fakeName);
    }

    public void OnApplicationQuit()
    {
        Env.TheU3DClient.Close();
    }
    void Update()
    {
        // Run is polled once per frame; its status alone decides the UI reaction.
        ClientStatus status = Env.TheU3DClient.Run();
        switch (status)
        {
            // Three statuses (closed, not connected, server not found) all send the player back to
            // Login.
            case ClientStatus.CONNECT_CLOSED:
                {
                    // 掉线需要跳转到登录界面
                    Application.LoadLevel("Login");
                    break;
                }
            case ClientStatus.HAS_RECEIVE:
                {
                    // HAS_RECEIVE and NONE both call WaitData; only SEND_QUERY calls WaitDataEnd.
                    waitData.WaitData();
                    break;
                }
            case ClientStatus.NONE:
                {
                    waitData.WaitData();
                    break;
                }
            case ClientStatus.NOT_CONNECT_SERVER:
                {
                    Application.LoadLevel("Login");
                    break;
                }
            case ClientStatus.NOT_FIND_SERVER:
                {
                    Application.LoadLevel("Login");
                    break;
                }
            case ClientStatus.SEND_QUERY:
                {
                    waitData.WaitDataEnd();
                    break;
                }
        }
    }

    public void OnClickAnimation()
    {
        SceneAnimation.SetActive(false);
        waitData.LoadBegin("Home");
    }

    /// <summary>
    /// Callback for the command 41 request sent from BtnDefineSex.
    /// </summary>
    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(41)]
    public void RegisterModernRole(GameServer.Model.Role_Info data, GameServer.Model.Role_Info_Other otherData, bool success)
    {
        // All three must hold; any failure is ignored without a message.
        if (success == true && data != null && otherData != null)
        {
            Client.GameRoleData.RoleData.roleInfo = data;
            Client.GameRoleData.RoleData.roleInfoOther = otherData;
            nCreateType = (short)GameServer.ShareModel.SelectRoleType.MODERN_ROLE;
            // Reloads this same scene asynchronously after storing the new role data.
            Application.LoadLevelAsync("SelectRole");
        }
        else
        {
        }
    }


    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(42)]
    public void RegisterAncientRole(bool seccuss)
    {
        if (seccuss)
        {
            // Order: local registration, then service call 0, then the Home load; Register below
            // uses the same sequence.
            Client.GameRoleData.RoleData.Register();
            Client.Env.TheU3DClient.BeginInvokeServiceService(0);
            waitData.LoadBegin("Home");
        }
        else
        {

        }
    }

    /// <summary>
    /// Callback for the command 129 request sent from BtnBegin.
    /// </summary>
    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(129)]
    public void Register(bool seccuss)
    {
        if (seccuss)
        {
            Client.GameRoleData.RoleData.Register();
            Client.Env.TheU3DClient.BeginInvokeServiceService(0);
            waitData.LoadBegin("Home");
        }
        else
        {

        }
    }

    IEnumerator PlayEndAni(string name)
    {
        // The typed name is placed into a fixed multi-line introduction.
        endLabel.text = "大家好\n" + "我叫" + name + "\n" + "是一名时空猎人\n我的工作就是\n穿越到各个时代";
        endLabel.gameObject.SetActive(true);
        TypewriterEffect te = endLabel.GetComponent<TypewriterEffect>();

        // Checks every 0.5 s until the typewriter component is disabled, then waits 1 s more
        // before loading Home.
        while (te.enabled)
        {
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1f);
        waitData.LoadBegin("Home");
    }

    /// <summary>
    /// 处理消息代理, 此方法为服务器发来
    /// </summary>
    /// <param name="str">发来的消息</param>
    [MethodType(MethodTypeEnum.Query)]
    [CommandID(37)]
    public void ServerSendShowMessage(string str)
    {
        showMessage.Show(str);
    }

    // button 选择男
    void OnSelectMale(bool selected)
    {
        // Toggle callbacks also fire on deselection; those are ignored so only the newly chosen
        // sex acts.
        if (selected == false)
        {
            return;
        }

        currModernSex = SELECT_MALE;
        // Each sex swaps its plain and selected images; a new suggested name is then requested.
        Male.SetActive(false);
        MaleSelected.SetActive(true);
        Female.SetActive(true);
        FemaleSelected.SetActive(false);
        GameObject Btn = new GameObject("BtnGetName");
        StartCoroutine(OnClickButton(Btn));
        Destroy(Btn);
    }

    // button 选择女
    void OnSelectFemale(bool selected)
    {
        if (selected == false)
        {
            return;
        }

        currModernSex = SELECT_FEMALE;
        Male.SetActive(true);
        MaleSelected.SetActive(false);
        Female.SetActive(false);
        FemaleSelected.SetActive(true);
        GameObject Btn = new GameObject("BtnGetName");
        StartCoroutine(OnClickButton(Btn));
        Destroy(Btn);
    }


    /// <summary>
    /// 选择角色
    /// </summary>
    /// <param name="Btn"></param>
    void OnSelectRole(GameObject Btn)
    {
        // A null button changes nothing.
        if (Btn != null)
        {
            // The old role's child is reset before currSex and currProfession are overwritten;
            // after that line its name can no longer be built.
            SelectRolePanel.transform.FindChild(this.currSex + "_" + currProfession.ToString()).FindChild("select").gameObject.SetActive(true);
            SelectRolePanel.transform.FindChild(this.currSex + "_" + currProfession.ToString()).FindChild("ani").gameObject.SetActive(false);

            // The name must be "<int>_<RoleProfession>", e.g. "0_ASSASSIN" gives currSex 0 and
            // ASSASSIN; any other form makes Parse throw.
            string[] tempRoleData = Btn.name.Split('_');
            currSex = int.Parse(tempRoleData[0]);
            currProfession = (GameServer.ShareModel.RoleProfession)System.Enum.Parse(typeof(GameServer.ShareModel.RoleProfession), tempRoleData[1]);
            SelectRolePanel.transform.FindChild(this.currSex + "_" + currProfession.ToString()).FindChild("select").gameObject.SetActive(false);
            SelectRolePanel.transform.FindChild(this.currSex + "_" + currProfession.ToString()).FindChild("ani").gameObject.SetActive(true);
            // Restarts the chosen role's sprite animation from its first frame.
            SelectRolePanel.transform.FindChild(this.currSex + "_" + currProfession.ToString()).FindChild("ani").GetComponent<UISpriteAnimation>().Reset();
            // RoleAnimation objects must carry the same "sex_PROFESSION" names to be matched.
            RoleAnimation.Play(roleAnimations, Btn.name);
        }
    }


    IEnumerator OnClickButton(GameObject go)
    {
        // Dispatches on the button's object name, so unknown names only reach the final yield.
        if (go.name == "BtnGetName")
        {
            // A fresh Guid makes every request URL different.
            string Url = string.Format(URLHelper.getNameURL, currSex) + "&guid=" + System.Guid.NewGuid();
            WWW www = new WWW(Url);
            yield return www;
            // On a failed request the name field keeps its current text.
            if (www.error == null)
            {
                InputName.text = www.text;
            }
        }
        else if (go.name == "BtnDefineSex")
        {
            if (InputName.text != string.Empty)
            {
                // Only the ASCII space is rejected; other whitespace passes.
                if (InputName.text.IndexOf(" ") < 0)
                {
                    // 向服务器发送注册账号消息
                    Client.Env.TheU3DClient.BeginInvokeServiceService(41, InputName.text, (short)currModernSex);
                }
                else
                {
                    showMessage.Show("昵称不能包含空格.");
                }
            }
            else
            {
                showMessage.Show("请输入角色昵称.");
            }
        }
        else if (go.name == "BtnBegin")
        {

            if (InputName.text != string.Empty)
            {
                if (InputName.text.IndexOf(" ") < 0)
                {
                    // 向服务器发送创建选择角色消息
                    Env.TheU3DClient.BeginInvokeServiceService(129, InputName.text, (short)currSex, (short)currProfession);
                }
                else
                {
                    showMessage.Show("昵称不能包含空格.");
                }
            }
            else
            {
                showMessage.Show("请输入角色名字");
            }
        }

        // Makes every path, including unknown button names, a valid iterator.
        yield return 0;
    }
}
