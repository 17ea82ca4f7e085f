/*
 * Drives the login scene of a Unity client. It derives two encryption keys from a bundled asset,
 * asks a login web service for the game version and the server list, and loads the base data. It
 * then handles account login, registration and trial play, and finally opens a TCP connection to
 * the chosen game server. Web requests run as coroutines through SendLoginMsg, which branches on
 * the request type and stores results in static Env fields, in PlayerPrefs keys and in a
 * last-server file in persistent storage. Update polls the game-server client every frame, shows a
 * popup on failure and loads the Home scene once login succeeds.
 */
using UnityEngine;
using System.Collections;
using GameLib.GameService;
using GameServer.IService;
using GameServer.Model;
using Client;
using GameServer;
using GameServer.ShareModel;
using System;
using System.IO;
using System.Net;
using GameLib.Enc;
using GameLib.BetterSerialize;
using System.Collections.Generic;
using GameLib.Zip;
using System.Text;
using System.Linq;

public class LoginScript : MonoBehaviour
{
    /// <summary>
    /// 获取游戏版本号
    /// </summary>
    public const string TYPE_GETGAMEVERSION = "getgameversion";

    /// <summary>
    /// 新用户注册
    /// </summary>
    public const string TYPE_REGIST = "regist";
    /// <summary>
    /// 登录
    /// </summary>
    public const string TYPE_LOGIN = "login";
    /// <summary>
    /// 获取服务器列表
    /// </summary>
    public const string TYPE_GETSERVERLIST = "getserverlist";
    /// <summary>
    /// 免费试玩
    /// </summary>
    public const string TYPE_TRYPLAY = "";
    /// <summary>
    /// 玩家SDK登录。
    /// </summary>
    public const string TYPE_SDK_LOGIN = "sdklogin";
    /// <summary>
    /// 玩家SDK试玩登录。
    /// </summary>
    public const string TYPE_SDK_TRYPLAY = "sdktryplay";

    /// <summary>
    /// Set outside this script before the scene loads. Start shows the banned-account message once
    /// and then clears the flag, so the message does not repeat on a later visit.
    /// </summary>
    public static bool isBan;

    /// <summary>
    /// Scene references wired in the inspector. The panel objects are switched on and off together
    /// to show one screen at a time: main/title, login, register, server list or loading.
    /// </summary>
    public UITexture Background;
    public GameObject TitlePanel;
    public GameObject LoadingPanel;
    public GameObject MainPanel;
    public GameObject LoginPanel;
    public GameObject RegistPanel;
    public GameObject ServerListPanel;

    public UILabel loginName;       //登陆界面_用户名框
    public UILabel loginPwd;        //登陆界面_密码框
    public UILabel registName;      //登陆界面_注册名框
    public UILabel registPwd1;      //登陆界面_注册密码1
    public UILabel registPwd2;      //登陆界面_注册密码2

    public UILabel UserName;
    public GameObject ServerObj;
    /// <summary>
    /// Static, so the chosen server survives scene reloads. Awake fills it from the last-server
    /// file, the server-list reply may replace it, and OnEnterGame and the login reply read it to
    /// decide where to connect.
    /// </summary>
    public static ServerModel lastServer = null;
    public UILabel lastServerID;
    public UISprite BtnLabel;

    public UILabel lastServerName;
    public UILabel GameVersion;

    public ShowMessage showMessage;

    public GameObject TipPanel;

    public WaitDataControl waitData;

    /// <summary>
    /// Makes a connection or login failure popup appear once per connection attempt.
    /// ConnectToGameServer clears it again for each new attempt.
    /// </summary>
    bool isShow = false;
    /// <summary>
    /// Makes the login-success steps in Update run a single time. Nothing in this class sets it
    /// back to false, so they run at most once per instance of this script.
    /// </summary>
    bool isSend = false;

    /// <summary>
    /// Bundled asset whose raw bytes Start folds into the game-server key and the login-server key.
    /// </summary>
    public TextAsset KPlan;

    public static int NCreateType;

    /// <summary>
    /// 读取本地存储的最后玩的服务器信息
    /// </summary>
    /// <returns></returns>
    public static byte[] LastServerInfo()
    {
        // Fixed file name under persistent storage. ConnectToGameServer and the server-list branch
        // of SendLoginMsg overwrite this same path, and Awake reads it back through this method.
        string filePath = Application.persistentDataPath + "/LastServerInfo_CY.txt";
        if (File.Exists(filePath) == false)
        {
            // A missing file means no server has been saved yet. Awake then leaves lastServer
            // null, and the first server-list reply picks a server instead.
            return null;
        }

        using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
            // Reads the whole file into a buffer sized from the stream length. The bytes hold one
            // serialized ServerModel as written by SerializeTo elsewhere in this class.
            var info = new byte[(Int32)fs.Length];
            fs.Read(info, 0, (int)fs.Length);

            return info;
        }
    }
    void Awake()
    {
        // Restores the last-played server before Start fires its requests. The server-list reply
        // can then check that this server is still listed.
        byte[] infos = LastServerInfo();
        if (infos != null)
        {
            int len;
            var lastServer = Serialization.DeserializeFrom<ServerModel>(infos, 0, out len);
            LoginScript.lastServer = lastServer;
        }

        // Seeds the stored version with the built-in client version only on first run. The version
        // check in SendLoginMsg compares against this stored value, so it must exist before that
        // check runs.
        if (!PlayerPrefs.HasKey("gameversion_cy"))//缓存中保存本地游戏版本信息
        {
            PlayerPrefs.SetString("gameversion_cy", Env.LocalGameVersion);
        }
        // ShowJuHua and EndJuHua look up WaitDataControl through this static reference, so it must
        // be set before either of them is called.
        SceneControl.WaitDataCamera = waitData.gameObject;

        // Clears state left over from an earlier session. Role data and camp data are reset, and a
        // stale start delegate is dropped when the player comes back to this scene.
        GameRoleData.CleanRoleData();

        SceneControl.StartDelegate = null;

        CleanCampData();

        SceneControl.PopUpPanel = TipPanel;
    }

    /// <summary>
    /// 清空Camp数据，切回主页时候用。
    /// </summary>
    private void CleanCampData()
    {
        CampReadyScript.IsEnterCampBool = false;
        CampGetServerResponse.IsCampEnd = false;

        // Clears the collections in place rather than replacing them, so any code holding these
        // static lists sees them empty.
        CampGetServerResponse.mYCampReports.Clear();
        CampGetServerResponse.NowCampMembers.Clear();
    }

    void Start()
    {
        URLHelper.Setup();

        // Within a fixed date window, the login background is swapped for an alternate material
        // loaded from Resources.
        if (System.DateTime.Now >= new System.DateTime(2014, 9, 6) && System.DateTime.Now < new System.DateTime(2014, 9, 9))
        {
            Background.material = Resources.Load("Login/Background2", typeof(Material)) as Material;
        }

        byte[] loginFile = KPlan.bytes;

        // 获取Key
        Client.Env.KeyWithGameServer = new ulong[6];
        Client.Env.KeyWithLoginServer = new ulong[6];

        Client.Env.KeyWithGameServer[0] = (ulong)loginFile.Length;
        Client.Env.KeyWithLoginServer[5] = (ulong)loginFile.Length;

        int y = 0;
        for (int i = 0; i < loginFile.Length; i++)
        {
            Client.Env.KeyWithGameServer[y] += (ulong)loginFile[i] + (ulong)loginFile[i] <<
                (loginFile[i] & 63);
            Client.Env.KeyWithLoginServer[y] -= (ulong)loginFile[i] + (ulong)loginFile[i] <<
                (loginFile[i] / 2 & 63);

            y++;
            if (y == 6)
            {
                y = 0;
            }
        }
        Client.Env.KeyWithGameServer[0] += 0x0000000000000000UL;
        Client.Env.KeyWithGameServer[1] += 0x0000000000000000UL;
        Client.Env.KeyWithGameServer[2] += 0x0000000000000000UL;
        Client.Env.KeyWithGameServer[3] += 0x0000000000000000UL;
        Client.Env.KeyWithGameServer[4] += 0x0000000000000000UL;
        Client.Env.KeyWithGameServer[5] += 0x0000000000000000UL;

        Client.Env.KeyWithLoginServer[0] += 0x0000000000000000UL;
        Client.Env.KeyWithLoginServer[1] += 0x0000000000000000UL;
        Client.Env.KeyWithLoginServer[2] += 0x0000000000000000UL;
        Client.Env.KeyWithLoginServer[3] += 0x0000000000000000UL;
        Client.Env.KeyWithLoginServer[4] += 0x0000000000000000UL;
        Client.Env.KeyWithLoginServer[5] += 0x0000000000000000UL;

        // The cipher for login-server replies is built here from the finished login key.
        // SendLoginMsg and TryPlay decrypt with it, so it must exist before either reply arrives.
        Client.Env.EncWithLoginServer = new FastEncrypt(Client.Env.KeyWithLoginServer);

        // Both requests start at once and finish in any order. The version request loads base data
        // and then calls the SDK login, while the server-list request only settles lastServer
        // because isEnterGame is false.
        StartCoroutine(SendLoginMsg(TYPE_GETGAMEVERSION, string.Empty, string.Empty));
        StartCoroutine(SendLoginMsg(TYPE_GETSERVERLIST, string.Empty, string.Empty));

        if (isBan == true)
        {
            isBan = false;
            showMessage.Show("此账号已被封!");
        }

        // Pre-fills the login box with the last saved name, if one is stored and it is not empty.
        if (PlayerPrefs.HasKey("username_cy"))
        {
            if (PlayerPrefs.GetString("username_cy") != string.Empty)
            {
                loginName.text = PlayerPrefs.GetString("username_cy");
            }
        }
    }

    /// <summary>
    /// Frame countdown for the wait indicator. Update subtracts one per frame and calls EndJuHua
    /// when it reaches zero, and DirectLogin sets it to 1000. At 60 frames per second, 1000 frames
    /// is about 16.7 seconds.
    /// </summary>
    public static int JuHuaCount = 500;
    public static bool isFinishLogin = false;
    /// <summary>
    /// Loading step counter. Update swaps the loading panel for the main panel when it equals 2 and
    /// then resets it to 0. The version branch of SendLoginMsg adds one, and ServerListRequest and
    /// OnClickRegistCancel set it to -1.
    /// </summary>
    public static int progressInt = 0;
    /// <summary>
    /// 服务器调用此函数 创建角色
    /// </summary>
    /// <param name="nCreateType"></param>
    /// <param name="data"></param>
    /// <param name="otherData"></param>
    [CommandID(51)]
    [MethodType(GameLib.GameService.MethodTypeEnum.Report)]
    public void CreateRole(int nCreateType, GameServer.Model.Role_Info data, GameServer.Model.Role_Info_Other otherData)
    {
        // ConnectToGameServer registers this method so the game server can call it with command
        // 51. Role data is copied only for type 2, and that case stops with a message if the role
        // info is null. Every other type goes straight to the SelectRole scene.
        if (nCreateType == 2)
        {
            if (data == null)
            {
                showMessage.Show("RoleInfo为null");
                return;
            }
            Client.GameRoleData.RoleData.roleInfo = data;
            Client.GameRoleData.RoleData.roleInfoOther = otherData;
        }

        SelectRoleController.nCreateType = nCreateType;
        Application.LoadLevel("SelectRole");
    }

    void OnApplicationQuit()
    {
        // Closes the game-server connection if one was opened, so the socket is not left open when
        // the application exits.
        if (Client.Env.TheU3DClient != null)
        {
            Client.Env.TheU3DClient.Close();
        }
    }

    public static event EventHandler OpenSDKLoginPressed;
    public static event EventHandler SDKDirectLogin;
    public static event EventHandler SDKPayPage;

    void Update()
    {
        #region 连接服务器处理.
        // Run() advances the client and returns its state every frame. Connecting shows the wait
        // indicator, a failure opens a popup that leads back to the main panel, and success
        // registers the role data, calls service 0 and starts loading the Home scene.
        if (Client.Env.TheU3DClient != null)
            switch (Client.Env.TheU3DClient.Run())
            {
                case ClientStatus.NoStart:
                    break;
                case ClientStatus.ConnectingServer:
                    waitData.WaitData(2);
                    break;
                case ClientStatus.ConnectServerFailure:
                    if (!isShow)
                    {
                        TipPanel.GetComponent<PopUpController>().Open("登录失败", OnClickBackToMain, true);
                        waitData.WaitDataEnd();
                        isShow = true;
                    }
                    break;
                case ClientStatus.LoginFailure:
                    if (!isShow)
                    {
                        TipPanel.GetComponent<PopUpController>().Open("登录验证信息错误", OnClickBackToMain, true);
                        waitData.WaitDataEnd();
                        isShow = true;
                    }
                    break;
                case ClientStatus.LoginSucceed:
                    if (!isSend)
                    {
                        isSend = true;
                        waitData.WaitDataEnd();
                        GameRoleData.RoleData.Register();
                        Client.Env.TheU3DClient.BeginInvokeServiceService(0, new object[] { });
                        waitData.LoadBegin("Home", 0.8f);
                    }
                    break;
            }
        #endregion

        // Refreshes the main panel labels every frame while it is visible. The server line shows
        // the id minus 202001 as a zone number; for example, server 202005 named X is shown as "4区
        // X". Status 4 appends the maintenance suffix. The user label falls back to a guest name
        // when the stored name fails UserName_Reg.
        if (MainPanel.activeInHierarchy == true)
        {
            if (lastServer != null)
            {
                lastServerID.text = lastServer.ServerId.ToString();
                if (BtnLabel.spriteName != "_0004_")
                {
                    BtnLabel.spriteName = "_0004_";
                    BtnLabel.MakePixelPerfect();
                }
                lastServerName.text = (lastServer.ServerId - 202001) + "区 " + lastServer.ServerName + (lastServer.ServerStatus == 4 ? "(维护)" : string.Empty);
            }
            if (UserName_Reg(PlayerPrefs.GetString("username_cy")) == false)
            {
                if (PlayerPrefs.HasKey("userid_cy"))
                {
                    UserName.text = "游客" + PlayerPrefs.GetString("userid_cy");
                }
                else
                {
                    UserName.text = "游客登录";
                }
            }
            else
            {

                UserName.text = PlayerPrefs.GetString("username_cy");
            }
        }
        // Reads the stored version every frame, so the label follows any update that SendLoginMsg
        // writes to PlayerPrefs.
        GameVersion.text = "版本号:" + PlayerPrefs.GetString("gameversion_cy");
        if (JuHuaCount <= 0)
        {
            JuHuaCount = 0;
            EndJuHua();
        }
        else
        {
            JuHuaCount -= 1;
        }
        if (progressInt == 2)
        {
            URLHelper.labelText = string.Empty;
            TitlePanel.SetActive(true);
            MainPanel.SetActive(true);
            MainPanel.GetComponent<UIPanel>().Refresh();
            LoadingPanel.SetActive(false);
            progressInt = 0;
        }
    }

    /// <summary>
    /// Handles every login-service request. The URL format is filled with type, user name, password
    /// and server id in that order, and only '@' is percent-encoded. The reply body is then read
    /// according to the request type: version check, login, registration or server list. Any
    /// network error shows a single failure message.
    /// </summary>
    public IEnumerator SendLoginMsg(string type, string userName, string userPwd, bool isEnterGame = false, int serverid = 0)
    {
        //发送GetGameVersion 、Login、Register请求.

        string URL = string.Format(URLHelper.LoginURL, type, userName, userPwd, serverid);
        URL = URL.Replace("@", "%40");
        URLHelper.labelText = URL;
        WWW www = new WWW(URL);

        yield return www;

        if (www.error == null)
        {

            if (type == TYPE_GETGAMEVERSION)
            {
                int len;

                var gameModel = Serialization.DeserializeFrom<GameModel>(www.bytes, 0, out len);

                bool isDownLoad = false;

                // When the server version equals the version built into the client, base data
                // comes from the copy packed in streaming assets. That copy is decompressed and
                // deserialized, and no download is made.
                if (Env.LocalGameVersion == gameModel.GameVersion)
                {
                    string filePath = Application.streamingAssetsPath + "/CYQZ_BaseData.data";

                    byte[] zipBytes = null;
                    WWW bd = new WWW(filePath);

                    yield return bd;

                    zipBytes = bd.bytes;

                    Byte[] byteArray = null;

                    ZipHelper.Decompress(zipBytes, out byteArray);

                    int nCount = 0;
                    GameFileData.baseData = Serialization.DeserializeFrom<GBase_Datas>(byteArray, 0, out nCount);

                    PlayerPrefs.SetString("gameversion_cy", gameModel.GameVersion);

                }
                else
                {
                    #region 有新版本
                    // Compares only the major number, the part before the first '.'. The local
                    // value is the larger of the stored and built-in majors. For example, stored
                    // "1.3", built-in "2.0" and server "3.1" give 2 < 3, which asks for a
                    // reinstall and ends the coroutine. A higher local major asks the player to
                    // wait. Version strings must start with an integer, or Convert.ToInt32 throws.
                    bool NewVersion = false;
                    string strVersion = PlayerPrefs.GetString("gameversion_cy");
                    int localClientV = Convert.ToInt32(strVersion.Split('.')[0]);
                    if (localClientV < Convert.ToInt32(Env.LocalGameVersion.Split('.')[0]))
                    {
                        localClientV = Convert.ToInt32(Env.LocalGameVersion.Split('.')[0]);
                    }
                    int newClientV = Convert.ToInt32(gameModel.GameVersion.Split('.')[0]);
                    if (localClientV < newClientV)
                    {
                        TipPanel.GetComponent<PopUpController>().Open("客户端有新版本，请前往商城重新下载。" + Environment.NewLine + "下载前请确认商城中的版本号第一个数字为" + newClientV, GotoDownLoad, true);
                        NewVersion = true;
                    }
                    else if (localClientV > newClientV)
                    {
                        TipPanel.GetComponent<PopUpController>().Open("客户端已是最新版,请等待服务器重启,稍后再登录游戏", GotoNull, true);
                        NewVersion = true;
                    }
                    if (NewVersion == true)
                    {
                        yield break;
                    }
                    #endregion
                    Env.BaseDataFilePath = Application.persistentDataPath + "/BaseData";

                    FileInfo fileDown = new FileInfo(Env.BaseDataFilePath);

                    // With equal majors, base data is downloaded again when the server version
                    // differs from the stored one or the cached file is missing. The raw
                    // compressed bytes are saved to persistent storage before they are
                    // decompressed and deserialized.
                    if (isDownLoad == true ||
                        gameModel.GameVersion != strVersion ||
                        fileDown.Exists == false)
                    {
                        WWW download = new WWW(gameModel.FtpAddress);

                        URLHelper.labelText += ",start down basedata," + progressInt;
                        yield return download;

                        URLHelper.labelText += ",finish down basedata," + progressInt;
                        if (download.error == null)//将服务器数据写入到本地文件中去.
                        {

                            var downloadBytes = download.bytes;

                            using (FileStream fs = new FileStream(fileDown.FullName, FileMode.Create))
                            {
                                fs.Write(downloadBytes, 0, downloadBytes.Length);
                                fs.Close();
                            }

                            Byte[] byteArray = null;

                            ZipHelper.Decompress(downloadBytes, out byteArray);

                            int nCount = 0;
                            GameFileData.baseData = Serialization.DeserializeFrom<GBase_Datas>(byteArray, 0, out nCount);
                            URLHelper.labelText += ",basedata serialization," + progressInt;
                            // The stored version is updated only after a successful download. A
                            // failed download keeps the old version, so the next start tries
                            // again.
                            PlayerPrefs.SetString("gameversion_cy", gameModel.GameVersion);
                        }
                        else
                        {
                            showMessage.Show("更新失败!");
                        }
                    }

                    // If no base data has been loaded at this point, for example because the cache
                    // was current or the download failed, the previously saved compressed file is
                    // read back from persistent storage.
                    if (GameFileData.baseData == null)
                    {
                        var bytes = SaveAndLoad.LoadData(Env.BaseDataFilePath);
                        if (bytes != null)
                        {
                            Byte[] byteArray = null;

                            ZipHelper.Decompress(bytes, out byteArray);

                            int nCount = 0;
                            GameFileData.baseData = Serialization.DeserializeFrom<GBase_Datas>(byteArray, 0, out nCount);

                        }
                    }

                }

                //随包的新手引导与剧情对话放到读取的位置
                foreach (string xmlPath in new string[] { Application.persistentDataPath + "/NewbieGuide.xml", Env.DialogGuideFilePath, Env.DialogFilePath })
                {
                    WWW xml = new WWW(Application.streamingAssetsPath + "/" + Path.GetFileName(xmlPath));
                    yield return xml;
                    File.WriteAllBytes(xmlPath, xml.bytes);
                }

                // This step runs only when the version check did not stop early. It moves the
                // loading counter toward the value 2 that Update waits for, and then starts the
                // SDK login.
                progressInt++;
                URLHelper.labelText += ",BaseDataDone," + progressInt;
                //登录渠道
                LJSDK.Instance.Login(TYPE_LOGIN);
            }
            else if (type == TYPE_LOGIN || type == TYPE_SDK_LOGIN)
            {
                var loginResult = www.bytes;
                //判断是否能进行登陆


                if (loginResult != null && loginResult.Length == 4)
                {

                    PlayerPrefs.SetString("uid_cy", userName);
                    PlayerPrefs.SetString("username_cy", userName);
                    PlayerPrefs.SetString("password_cy", userPwd);

                }
                else if (loginResult != null && loginResult.Length == 48)
                {
                    #region 解密登录信息
                    Env.EncWithLoginServer.Decrypt(loginResult, 0, 48, Env.KeyWithLoginServer[0]);
                    #endregion

                    Env.LoginMessage = loginResult;

                    var br = new BytesReader(32, 1024, loginResult);

                    Env.LoginID = br.ReadInt64();



                    DateTime serverNowDT = br.ReadDateTime();

                    // Stores the clock offset as server time minus local time. For example, a
                    // server time of 10:00:05 against a local time of 10:00:00 gives +5 seconds.
                    Env.TheSubTimeWithLoginServer = serverNowDT - DateTime.Now;




                    PlayerPrefs.SetString("uid_cy", userName);
                    PlayerPrefs.SetString("username_cy", userName);
                    PlayerPrefs.SetString("password_cy", userPwd);
                    //是否进入游戏
                    if (isEnterGame == true && LoginScript.lastServer != null)
                    {
                        ConnectToGameServer(LoginScript.lastServer);
                    }
                }
                else
                {
                    showMessage.Show(System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length));
                }

            }
            else if (type == TYPE_REGIST)
            {

                // Success is signalled by a body equal to the text compared here. The registration
                // name and password are then copied into the login boxes and the login panel is
                // shown. Any other body is shown as the error text.
                if (System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length) == "123456")
                {
                    loginName.text = registName.text;
                    loginPwd.text = registPwd1.text;
                    loginName.text = registName.text;
                    loginPwd.text = registPwd1.text;
                    loginPwd.password = true;
                    showMessage.Show("注册成功");
                    TitlePanel.SetActive(false);
                    MainPanel.SetActive(false);
                    LoginPanel.SetActive(true);
                    RegistPanel.SetActive(false);
                    ServerListPanel.SetActive(false);
                }
                else
                {
                    showMessage.Show(System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length));
                }
            }
            else if (type == TYPE_GETSERVERLIST)
            {
                List<ServerModel> ServerList = null;
                int nCount = 0;
                ServerList = Serialization.DeserializeFrom<List<ServerModel>>(www.bytes, 0, out nCount);

                // Sorts by ServerOrder so that servers are listed, and the first recommended one
                // is found, in that order.
                ServerList = ServerList.OrderBy(c => c.ServerOrder).ToList();

                #region 进入游戏
                // With isEnterGame, the server list panel opens. The saved server, if any, is
                // added under MyServers and every server whose status is not Disable is added
                // under AllServers. Nothing is added when the list is empty.
                if (isEnterGame == true)
                {
                    TitlePanel.SetActive(false);
                    MainPanel.SetActive(false);
                    LoginPanel.SetActive(false);
                    RegistPanel.SetActive(false);
                    ServerListPanel.SetActive(true);

                    if (ServerList.Count > 0)
                    {
                        if (lastServer != null)
                        {
                            //有最新服务器才显示
                            CreateServerObj(lastServer, ServerListPanel.transform.FindChild("MyServers").FindChild("Servers"), true);
                        }
                        for (int i = 0; i < ServerList.Count; i++)
                        {
                            if (ServerList[i].ServerStatus == ServerStateType.Disable)//开发中的服务器不做处理
                            {
                                continue;
                            }
                            CreateServerObj(ServerList[i], ServerListPanel.transform.FindChild("AllServers").FindChild("Servers"));
                        }
                    }
                }
                #endregion
                else
                {
                    #region 登录游戏服务器
                    // Without isEnterGame, lastServer is settled in one of two ways. If no server
                    // was saved, the first Tuijian server is chosen and written to the last-server
                    // file. Otherwise the saved server is replaced by the listed entry with the
                    // same id, or by the first Tuijian server if that id is gone. This refreshed
                    // choice is not written back to the file, and it stays null when neither entry
                    // is found.
                    if (LoginScript.lastServer == null)//如果没有读取到之前的最后一次服务器的信息
                    {
                        byte[] infos = null;
                        //服务器协议返回的服务区列表中找到第一个推荐服务器
                        LoginScript.lastServer = ServerList.Find(c => c.ServerStatus == ServerStateType.Tuijian);

                        if (LoginScript.lastServer != null)
                        {
                            GameLib.BetterSerialize.Serialization.SerializeTo(LoginScript.lastServer, ref infos, 0);

                            using (FileStream fs = new FileStream(Application.persistentDataPath + "/LastServerInfo_CY.txt", FileMode.Create))
                            {
                                //3.开始写入。

                                fs.Write(infos, 0, infos.Length);//这就是原生的方法。向 file 写入一个字节序列。

                                //4.关闭流的连接

                                fs.Close();
                            }
                        }
                    }
                    else
                    {
                        LoginScript.lastServer = ServerList.Find(c => c.ServerId == LoginScript.lastServer.ServerId);
                        if (LoginScript.lastServer == null)
                        {
                            LoginScript.lastServer = ServerList.Find(c => c.ServerStatus == ServerStateType.Tuijian);
                        }
                    }
                    #endregion
                }
            }
        }
        else
        {
            showMessage.Show("网络连接失败!");
        }
    }

    /// <summary>
    /// Trial play keyed by the device identifier. The returned user id, name and password are saved
    /// to PlayerPrefs. If the reply names a server, its login key is decrypted and read like a
    /// 48-byte login reply, and the client connects straight to that server. Otherwise the server
    /// list opens.
    /// </summary>
    public IEnumerator TryPlay()
    {
        string URL = string.Format(URLHelper.TryPlayURL, SystemInfo.deviceUniqueIdentifier);
        WWW www = new WWW(URL);

        yield return www;

        if (www.error == null)
        {
            int nCount = 0;

            var tryUser = Serialization.DeserializeFrom<GameServer.ShareModel.TryPlay>(www.bytes, 0, out nCount);

            PlayerPrefs.SetString("userid_cy", tryUser.UuserId.ToString());
            PlayerPrefs.SetString("username_cy", tryUser.UserName);
            PlayerPrefs.SetString("password_cy", tryUser.PassWord);

            if (tryUser.ServerModel != null)
            {
                var key = tryUser.LoginKey;

                // Decrypts the first 48 bytes in place with the login-server key, so LoginKey must
                // hold at least 48 bytes.
                Env.EncWithLoginServer.Decrypt(key, 0, 48, Env.KeyWithLoginServer[0]);

                Env.LoginMessage = key;

                var br = new BytesReader(32, 1024, key);

                Env.LoginID = br.ReadInt64();
                DateTime serverNowDT = br.ReadDateTime();

                Env.TheSubTimeWithLoginServer = serverNowDT - DateTime.Now;

                ConnectToGameServer(tryUser.ServerModel);
            }
            else
            {
                ServerListRequest();
            }
        }
        else
        {
            showMessage.Show("网络连接失败!");
        }
    }

    /// <summary>
    /// Adds one server entry to the given grid and points it back at this script so a selection can
    /// reach it. The entry is named after its ServerOrder padded to five digits; for example, 7
    /// becomes "00007", which compares before "00012" as text. The grid is repositioned after every
    /// entry.
    /// </summary>
    void CreateServerObj(ServerModel serverInfo, Transform ParentPanel, bool isLastServer = false)
    {
        GameObject go = (GameObject)GameObject.Instantiate(ServerObj, new Vector3(1, 1, 1), Quaternion.identity);
        go.GetComponent<ServerPrefab>().ServerInfo = serverInfo;
        go.GetComponent<ServerPrefab>().lastServer = isLastServer;
        go.GetComponent<ServerPrefab>().loginScript = this;
        go.name = System.Convert.ToString(serverInfo.ServerOrder).PadLeft(5, '0');
        go.transform.parent = ParentPanel;
        go.transform.localScale = new Vector3(1, 1, 1);
        // Keeps the grid's x and y but sets z to -5.
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -5);
        ParentPanel.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Login-button handler: hands the login to the SDK instead of posting the typed credentials.
    /// </summary>
    private void OnClickEnterLogin()
    {
        LJSDK.Instance.Login(TYPE_LOGIN);
    }
    private void OnClickLoginCancel()
    {
        TitlePanel.SetActive(true);
        MainPanel.SetActive(true);
        LoginPanel.SetActive(false);
        RegistPanel.SetActive(false);
        ServerListPanel.SetActive(false);
    }
    private void OnClickEnterRegist()
    {
        TitlePanel.SetActive(false);
        MainPanel.SetActive(false);
        LoginPanel.SetActive(false);
        RegistPanel.SetActive(true);
        ServerListPanel.SetActive(false);
    }
    private void OnClickRegistCancel()
    {
        TitlePanel.SetActive(false);
        MainPanel.SetActive(false);
        LoginPanel.SetActive(true);
        RegistPanel.SetActive(false);
        ServerListPanel.SetActive(false);
        // Sets the loading counter to -1. A later version check then raises it only to 0, which is
        // below the value 2 that Update waits for.
        progressInt = -1;
    }
    void OnClickBackToMain()
    {
        LoadingPanel.SetActive(false);
        TitlePanel.SetActive(true);
        MainPanel.SetActive(true);
        LoginPanel.SetActive(false);
        RegistPanel.SetActive(false);
        ServerListPanel.SetActive(false);
    }
    private void OnClickLogin()
    {
        // Checks the name and password before sending. The login is sent without isEnterGame, so a
        // successful reply only stores the credentials and clock offset and does not connect.
        if (UserName_Reg(loginName.text) == false)
        {
            showMessage.Show("账号为4-20位数字与字母的组合.");
        }
        else if (loginPwd.text == string.Empty)
        {
            showMessage.Show("请输入密码!");
        }
        else
        {
            StartCoroutine(SendLoginMsg(TYPE_LOGIN, loginName.text, loginPwd.text));
        }
    }
    private void OnClickRegist()
    {
        // Checks run in order and stop at the first failure: name rules, password rules, then an
        // exact match between the two password boxes.
        if (UserName_Reg(registName.text) == false)
        {
            showMessage.Show("账号为4-20位数字与字母的组合!");
        }
        else if (UserPwd_Reg(registPwd1.text) == false)
        {
            showMessage.Show("密码必须为6-20位数字与字母的组合!");
        }
        else if (registPwd1.text != registPwd2.text)
        {
            showMessage.Show("两次密码不正确,请重新输入!");
        }
        else
        {
            StartCoroutine(SendLoginMsg(TYPE_REGIST, registName.text, registPwd1.text));
        }
    }

    /// <summary>
    /// With no saved server the player picks from the server list. Otherwise DirectLogin logs in
    /// through the SDK path with the saved server's id.
    /// </summary>
    public void OnEnterGame()
    {
        if (lastServer == null)
        {
            ServerListRequest();
        }
        else
        {
            LoginScript.DirectLogin(lastServer.ServerId);
        }
    }


    void ServerListRequest()
    {
        // Opens the list view (isEnterGame true) instead of only refreshing lastServer.
        StartCoroutine(SendLoginMsg(TYPE_GETSERVERLIST, string.Empty, string.Empty, true));
        progressInt = -1;
    }

    /// <summary>
    /// 用户名正则.
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool UserName_Reg(string str)
    {
        // Returns false for an empty string, a length outside 4 to 20, or any space anywhere in
        // the string. No other characters are checked. Throws on null.
        if (str.IndexOf(" ") > 0)
            return false;
        else if (str == string.Empty)
            return false;
        else if (str.Length < 4 || str.Length > 20)
            return false;
        else if (str.IndexOf(" ") >= 0)
            return false;

        return true;
    }


    public static bool UserPwd_Reg(string str)
    {
        // Same checks as UserName_Reg with a length range of 6 to 20. For example, "abc12" fails
        // on length and "abc 123" fails on the space.
        if (str.IndexOf(" ") > 0)
            return false;
        else if (str == string.Empty)
            return false;
        else if (str.Length < 6 || str.Length > 20)
            return false;
        else if (str.IndexOf(" ") >= 0)
            return false;

        return true;
    }
    /// <summary>
    /// 链接游戏服务器
    /// </summary>
    /// <param name="serverInfo"></param>
    public void ConnectToGameServer(ServerModel serverInfo)
    {
        // Uses the game-server key from Start, so Start must have run first. The same IP and port
        // are passed as both endpoints, and IPAddress.Parse and int.Parse throw if the server
        // entry holds malformed text. CreateRole is registered before connecting, so the server's
        // command 51 can reach this instance.
        Client.Env.TheU3DClient = new Client<IServerService, Client.IClientService>(1024 * 300, 1024 * 2, 10000, 1024 * 4, Client.Env.KeyWithGameServer, true);

        Client.Env.ServerID = serverInfo.ServerId;
        isShow = false;

        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "CreateRole", typeof(int), typeof(Role_Info),
            typeof(Role_Info_Other));

        Client.Env.TheU3DClient.ConnectTo(new IPEndPoint(IPAddress.Parse(serverInfo.tcp_server_ip), int.Parse(serverInfo.tcp_server_port)),
            new IPEndPoint(IPAddress.Parse(serverInfo.tcp_server_ip), int.Parse(serverInfo.tcp_server_port)), Client.Env.OnSendLoginInfo, Client.Env.OnReportInfo);

        //将本次登录的游戏服务器信息写入本地,以便下次直接进游戏

        byte[] lastServerInfo = null;
        // Serializes the chosen server and overwrites the last-server file (FileMode.Create
        // truncates it), so Awake restores this server on the next visit.
        GameLib.BetterSerialize.Serialization.SerializeTo(serverInfo, ref lastServerInfo, 0);

        using (System.IO.FileStream fs = new System.IO.FileStream(Application.persistentDataPath + "/LastServerInfo_CY.txt", System.IO.FileMode.Create))
        {
            //3.开始写入。
            fs.Write(lastServerInfo, 0, lastServerInfo.Length);//这就是原生的方法。向 file 写入一个字节序列。
            //4.关闭流的连接
            fs.Close();
        }
        // Only the loading panel stays visible. Update then follows the connection state each
        // frame.
        LoadingPanel.SetActive(true);

        TitlePanel.SetActive(false);
        MainPanel.SetActive(false);
        LoginPanel.SetActive(false);
        RegistPanel.SetActive(false);
        ServerListPanel.SetActive(false);
    }

    void GotoDownLoad()
    {

    }
    void GotoNull()
    {

    }



    #region SDK相关

    /// <summary>
    /// 角色登录游戏。
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="token"></param>
    /// <param name="isTry"></param>
    public static void SDKLoginGame(string uid, string password, string token, string isTry)
    {
        // Stores the SDK login result in PlayerPrefs. LoginToGame later reads uid_cy and
        // password_cy from here to build the login request.
        PlayerPrefs.SetString("token_cy", token);
        PlayerPrefs.SetString("uid_cy", uid);
        PlayerPrefs.SetString("username_cy", uid);
        PlayerPrefs.SetString("password_cy", password);
        PlayerPrefs.SetString("try_cy", isTry);
    }
    public static void SDKShowUserName(string username)
    {
        // An empty name marks the session as a trial through try_cy. A non-empty name is stored
        // under the password_cy key, which is the key GetUsername reads.
        if (string.IsNullOrEmpty(username))
        {
            PlayerPrefs.SetString("try_cy", "1");
        }
        else
        {
            PlayerPrefs.SetString("password_cy", username);
        }
    }

    /// <summary>
    /// 登录网络游戏。
    /// </summary>
    /// <param name="serverID"></param>
    public static void DirectLogin(int serverID)
    {
        // Shows the wait indicator and saves the server id. It then needs a LoginScript in the
        // loaded scene, because it calls LoginToGame on the instance it finds there. Afterwards
        // the countdown gives Update 1000 frames before it ends the indicator.
        ShowJuHua();
        PlayerPrefs.SetInt("serverid_cy", serverID);
        LoginScript l = (LoginScript)GameObject.FindObjectOfType(typeof(LoginScript));

        l.LoginToGame();
        JuHuaCount = 1000;
    }
    public void LoginToGame()
    {
        EndJuHua();
        // With a saved server id, sends an SDK login with isEnterGame set, so a 48-byte reply
        // connects to lastServer. Without a saved id, the server list opens instead.
        if (PlayerPrefs.HasKey("serverid_cy"))
        {
            StartCoroutine(SendLoginMsg(TYPE_SDK_LOGIN, PlayerPrefs.GetString("uid_cy"), PlayerPrefs.GetString("password_cy"), true, PlayerPrefs.GetInt("serverid_cy")));
        }
        else
        {
            ServerListRequest();
        }
    }

    /// <summary>
    /// 获取服务器ID标识。
    /// </summary>
    /// <returns></returns>
    public static int GetServerID()
    {
        return PlayerPrefs.GetInt("serverid_cy");
    }
    /// <summary>
    /// 获取SDK用户标识Token。
    /// </summary>
    /// <returns></returns>
    public static string GetToken()
    {
        return PlayerPrefs.GetString("token_cy");
    }
    /// <summary>
    /// 获取SDK用户Uid。
    /// </summary>
    /// <returns></returns>
    public static string GetUid()
    {
        return PlayerPrefs.GetString("uid_cy");
    }
    /// <summary>
    /// Returns the value stored under password_cy, which SDKShowUserName sets to the user name.
    /// </summary>
    public static string GetUsername()
    {
        return PlayerPrefs.GetString("password_cy");
    }
    /// <summary>
    /// 获取充值金额100元宝=1元
    /// </summary>
    /// <returns></returns>
    public static int GetPrice()
    {
        return PlayerPrefs.GetInt("chongzhi_price_cy");
    }
    /// <summary>
    /// 获取商品ID。
    /// </summary>
    /// <returns></returns>
    public static int GetStoreItemID()
    {
        return PlayerPrefs.GetInt("chongzhi_store_item_id_cy");
    }

    /// <summary>
    /// 发送消息_显示支付界面。
    /// </summary>
    public static void ShowSDKPayPage()
    {
        // Price, item id and coin count must already be in PlayerPrefs. The stored price is
        // multiplied by 100 before it is passed on; for example, 6 becomes 600. The extra field
        // joins server id, item id and uid with commas, as in "202005,3,abc".
        int price = PlayerPrefs.GetInt("chongzhi_price_cy");
        int storeitem = PlayerPrefs.GetInt("chongzhi_store_item_id_cy");
        int coin = PlayerPrefs.GetInt("chongzhi_item_number_cy");

        int serverID = PlayerPrefs.GetInt("serverid_cy");
        string uId = PlayerPrefs.GetString("uid_cy");
        string extra = serverID + "," + storeitem + "," + uId;
        LJSDK.Instance.pay(price * 100, "元宝", coin, extra, URLHelper.LJSDKPayURL);
    }
    public static string getTimeStamp()
    {
        // The "hh" format is the 12-hour clock, so 15:04:09 on 2 March 2024 renders as
        // "20240302030409".
        return DateTime.Now.ToString("yyyyMMddhhmmss");
    }

    public static string GetUserGameName()
    {
        // Returns an empty string until role info has been set, for example by CreateRole or by
        // the game-server login.
        if (GameRoleData.RoleData.roleInfo == null)
        {
            return string.Empty;
        }

        return GameRoleData.RoleData.roleInfo.role_name;
    }
    /// <summary>
    /// 显示菊花
    /// </summary>
    public static void ShowJuHua()
    {
        // Needs SceneControl.WaitDataCamera set, as Awake does. The component lookup skips the
        // call when that object has no WaitDataControl.
        if (SceneControl.WaitDataCamera.GetComponent<WaitDataControl>() != null)
        {
            SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitData(0.0f);
        }
    }
    /// <summary>
    /// 菊花结束
    /// </summary>
    public static void EndJuHua()
    {
        // Hides the indicator through the same static camera reference. Update also calls this
        // every frame while JuHuaCount stays at zero.
        if (SceneControl.WaitDataCamera.GetComponent<WaitDataControl>() != null)
        {
            SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitDataEnd();
        }
    }
    #endregion

}
