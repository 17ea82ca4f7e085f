/*
 * Runs the home scene. Start registers this controller's server-invoked methods, caches its camera
 * and panel objects, then starts the loading coroutine and the holiday picture downloads.
 * RegisterPanel moves the loading bar from 80% while reading the inherited panel members. It then
 * waits for role data and a Normal client status, and calls SetWaitRoleDataEnd to activate the
 * cameras. Each frame, Update pumps the client, sends exit statuses back to the Login scene and
 * gates UICamera input using CameraClose, the pop-up boxes and the count of open windows. The
 * static AdvanceType is set outside this class and is used once after loading, then reset to 0.
 */
using Client;
using static Client.GameFileData;
using static Client.GameRoleData;
using GameLib.GameService;
using GameServer.Model;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

public class HomeController : SceneControl
{
    /// <summary>
    /// Values 1 to 4 make AdvanceHandle open a specific panel after loading instead of running
    /// StartDelegate; AdvanceHandle resets it to 0 after every use.
    /// </summary>
    public static int AdvanceType = 0;

    /// <summary>
    /// Recomputed every frame in Update as the number of active children under WindowCamera's
    /// Anchor.
    /// </summary>
    private int windowAnchorChildCount = 0;

    /// <summary>
    /// While true, Update disables input on all four UI cameras; Wait sets it false 0.1 seconds
    /// after SetWaitRoleDataEnd starts the timer.
    /// </summary>
    public bool CameraClose = true;

    /// <summary>
    /// When true, Update disables HomeUICamera input last, overriding any enable made earlier in
    /// that frame.
    /// </summary>
    public bool UICameraClose = false;

    public AudioClip jiaYuan;
    public GameObject Portal;

    private Transform BackgroundAllWindow;

    public static GameObject ReceiveRewardCamera;
    public static Vector3 BackPos = Vector3.zero;
    public static bool PKOpen = false;

    private void Start()
    {
        CopyGridControl.isAuto = false;
        SceneControl.ClearDelegate();
        // Each registration pairs a method name on this instance with its parameter types; only
        // ServerSendForce passes a factory that returns this instance.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendUpdateMoney", new Type[] {typeof(long), typeof(int), typeof(int), typeof(int)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendShowMessage", new Type[] {typeof(string)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendOpenPopUp", new Type[] {typeof(string)});
        Env.TheU3DClient.RegisterInvokeInstance(() => { return this; }, this, "ServerSendForce", new Type[] {typeof(int)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendUpdateBabyInherit", new Type[] {typeof(Int16), typeof(int)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RoleUpgrade", new Type[] {typeof(int), typeof(int)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SendApply", new Type[] {typeof(int)});
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UpdateRoleTask", new Type[] { });
        SceneControlSelf = gameObject;
        BackCamera = transform.FindChild("BackCamera").gameObject;
        BackOfBackCamera = transform.FindChild("Back/BackOfBackCamera").gameObject;
        HomeUICamera = transform.FindChild("HomeUICamera").gameObject;
        NewbieGuideCamera = transform.FindChild("NewbieGuideCamera").gameObject;
        PopUpPanel = transform.FindChild("PopUpCamera/Anchor/PopUpPanel").gameObject;

        ShowMessage = PopUpPanel.transform.FindChild("ShowMessage").gameObject;
        ReceiveRewardCamera = transform.FindChild("ReceiveRewardCamera").gameObject;
        WaitDataCamera = transform.FindChild("WaitDataCamera").gameObject;
        WindowCamera = transform.FindChild("WindowCamera").gameObject;
        Portal = transform.Find("Back/Anchor/MainPanel/Portal").gameObject;
        BackgroundAllWindow = HomeUICamera.transform.FindChild("Anchor/Panel/BackgroundAllWindow");
        // Both coroutines start here and run side by side; RegisterPanel takes the bar from 0.8 to
        // 1.
        StartCoroutine(RegisterPanel());
        StartCoroutine(WaitDataCamera.GetComponent<WaitDataControl>().LoadEnd(null));
        DownLoadHolidayPic();
    }

    // Update is called once per frame
    private void Update()
    {
        // Only the listed statuses act: the three exit states reload Login, Connecting and Offline
        // show the waiting display, and Normal hides it.
        var result = Env.TheU3DClient.Run();

        switch (result)
        {
            case ClientStatus.NormalExit:
                Application.LoadLevel("Login");
                break;
            case ClientStatus.Connecting:
                WaitDataCamera.GetComponent<WaitDataControl>().WaitData();
                break;
            case ClientStatus.Offline:
                WaitDataCamera.GetComponent<WaitDataControl>().WaitData();
                break;
            case ClientStatus.TimeoutExit:
                Application.LoadLevel("Login");
                break;
            case ClientStatus.ForceExit_Relogin:
                Application.LoadLevel("Login");
                break;
            case ClientStatus.Normal:
                WaitDataCamera.GetComponent<WaitDataControl>().WaitDataEnd();
                break;
        }

        // Visible pop-up boxes or the startup CameraClose flag block input on every UI camera, so
        // nothing behind them can be clicked.
        if (PopUpPanel.transform.FindChild("PopUpBoxes").gameObject.activeSelf || CameraClose == true)
        {
            BackOfBackCamera.GetComponent<UICamera>().enabled = false;
            BackCamera.GetComponent<UICamera>().enabled = false;
            HomeUICamera.GetComponent<UICamera>().enabled = false;
            WindowCamera.GetComponent<UICamera>().enabled = false;
        }
        else
        {
            windowAnchorChildCount = 0;
            // The Anchor lookup is repeated on each iteration; the count includes only active
            // children.
            for (int i = 0; i < WindowCamera.transform.FindChild("Anchor").childCount; i++)
            {
                if (WindowCamera.transform.FindChild("Anchor").GetChild(i).gameObject.activeSelf == true)
                {
                    windowAnchorChildCount += 1;
                }
            }
            // With one open window, only WindowCamera gets input and the full-screen background
            // goes opaque; if LookOtherPanel is active, the method returns before the alpha change
            // and the UICameraClose check.
            if (windowAnchorChildCount > 0)
            {
                BackOfBackCamera.GetComponent<UICamera>().enabled = false;
                BackCamera.GetComponent<UICamera>().enabled = false;
                HomeUICamera.GetComponent<UICamera>().enabled = false;
                WindowCamera.GetComponent<UICamera>().enabled = true;
                if (LookOtherPanel.gameObject.activeSelf)
                {
                    return;
                }
                BackgroundAllWindow.GetComponent<UISprite>().alpha = 1;
            }
            else if (WindowCamera.gameObject.activeSelf == true)
            {
                // No window is open while WindowCamera is active, so input returns to every camera
                // and the background is hidden; if WindowCamera is inactive, nothing changes.
                BackOfBackCamera.GetComponent<UICamera>().enabled = true;
                BackCamera.GetComponent<UICamera>().enabled = true;
                HomeUICamera.GetComponent<UICamera>().enabled = true;
                WindowCamera.GetComponent<UICamera>().enabled = true;
                BackgroundAllWindow.GetComponent<UISprite>().alpha = 0;
            }
        }
        // This runs after the window logic, so a home UI closed by CloseHomeUIAll stays without
        // input even when a branch above re-enabled it.
        if (UICameraClose == true)
        {
            HomeUICamera.GetComponent<UICamera>().enabled = false;
        }
    }

    /// <summary>
    /// Moves the star marker along x to value times BarMax and shows value times 100 followed by
    /// "%", so 0.82 shows 82 percent.
    /// </summary>
    private void SetProgess(UISlider mSider, UILabel mLabel, float mValue)
    {
        mSider.sliderValue = mValue;
        WaitDataCamera.transform.FindChild("ProgressBar/Stars/Stars").localPosition = new Vector3(mSider.sliderValue * WaitDataControl.BarMax, 0, 0);
        mLabel.text = (mSider.sliderValue * 100) + "%";
    }

    /// <summary>
    /// Steps the bar from 0.8 to 0.94 in 0.02 increments, one frame apart. Then it waits for role
    /// data, activates the scene and waits for a Normal status before unloading assets.
    /// </summary>
    private IEnumerator RegisterPanel()
    {
        WaitDataCamera.transform.FindChild("ProgressBar/Label").GetComponent<UILabel>().text = WaitDataControl.labelTip;
        var slider = WaitDataCamera.transform.FindChild("ProgressBar/Bar").GetComponent<UISlider>();
        var labelProgess = WaitDataCamera.transform.FindChild("ProgressBar/Bar/Label").GetComponent<UILabel>();
        SetProgess(slider, labelProgess, 0.8f);
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.82f);
        var temp = TacticsPanel;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.84f);
        temp = HuoDong;
        temp = EnlistPanel;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.86f);
        temp = BlacksmithPanel;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.88f);
        temp = BackpackPanel;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.9f);
        temp = CharacterPanel;
        temp = Introduction;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.92f);
        temp = CopyPanel;
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.94f);
        temp = temp == null ? temp : null;
        // If role info never arrives with a profession above zero, the bar stays at 94% and the
        // cameras are never activated.
        while (RoleData.roleInfo == null || RoleData.roleInfo.role_profession <= 0)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.96f);
        // Back is activated before SetWaitRoleDataEnd turns on BackOfBackCamera, which is one of
        // its children.
        transform.FindChild("Back").gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.98f);
        SetWaitRoleDataEnd();

        yield return new WaitForEndOfFrame();
        SetProgess(slider, labelProgess, 0.99f);
        // Update also calls Run every frame, so Run is called twice per frame until the status
        // becomes Normal.
        while (Env.TheU3DClient.Run() != ClientStatus.Normal)
        {
            yield return new WaitForEndOfFrame();
        }

        labelProgess.text = (slider.sliderValue * 100) + "%";
        // Waits for unused assets to unload before clearing the inherited unLoadAssets list and
        // filling the bar.
        yield return Resources.UnloadUnusedAssets();            
        unLoadAssets.Clear();
        slider.sliderValue = 1;
    }

    /// <summary>
    /// Activates the seven camera roots and starts the 0.1 second timer that ends CameraClose. It
    /// runs StartDelegate only when AdvanceType is 0, then checks which systems are open, starts
    /// the home music and lets AdvanceHandle act.
    /// </summary>
    private void SetWaitRoleDataEnd()
    {
        transform.FindChild("Back/BackOfBackCamera").gameObject.SetActive(true);
        transform.FindChild("BackCamera").gameObject.SetActive(true);
        transform.FindChild("HomeUICamera").gameObject.SetActive(true);
        transform.FindChild("PopUpCamera").gameObject.SetActive(true);
        transform.FindChild("WindowCamera").gameObject.SetActive(true);
        transform.FindChild("NewbieGuideCamera").gameObject.SetActive(true);
        transform.FindChild("ReceiveRewardCamera").gameObject.SetActive(true);
        WaitTime(0.1f);
        // Clearing StartDelegate after one call keeps a later pass through this method from
        // repeating it.
        if (AdvanceType == 0 && StartDelegate != null)
        {
            StartDelegate.Invoke();
            StartDelegate = null;
        }
        SceneControlSelf.transform.GetComponent<SystemOpen>().TestSystemOpen();
        // A clip is assigned only when none is set, so a clip that is already playing is left
        // alone.
        if (transform.GetComponent<AudioSource>().clip == null)
        {
            transform.GetComponent<AudioSource>().clip = jiaYuan;
            transform.GetComponent<AudioSource>().Play();
        }
        AdvanceHandle();
    }

    /// <summary>
    /// Hides MenuTop by scaling it to zero rather than deactivating it; OpenHomeUI restores a scale
    /// of one.
    /// </summary>
    public void CloseHomeUI()
    {
        HomeUICamera.transform.FindChild("Anchor").FindChild("Panel").FindChild("HomeUI").FindChild("TopRight/MenuTop").localScale = Vector3.zero;
    }

    public void OpenHomeUI()
    {
        HomeUICamera.transform.FindChild("Anchor").FindChild("Panel").FindChild("HomeUI").FindChild("TopRight/MenuTop").localScale = Vector3.one;
    }

    /// <summary>
    /// Stops the camera from rendering and sets the flag that Update uses to keep HomeUICamera
    /// input off.
    /// </summary>
    public void CloseHomeUIAll()
    {
        HomeUICamera.camera.enabled = false;
        UICameraClose = true;
    }

    public void OpenHomeUIAll()
    {
        HomeUICamera.camera.enabled = true;
        UICameraClose = false;
    }

    public void WaitTime(float WaitForSecondsNum)
    {
        StartCoroutine(Wait(WaitForSecondsNum));
    }

    private IEnumerator Wait(float WaitForSecondsNum)
    {
        yield return new WaitForSeconds(WaitForSecondsNum);
        CameraClose = false;
    }

    /// <summary>
    /// Case 1 opens both the blacksmith and character panels; cases 1 to 4 also drop any pending
    /// StartDelegate, and other values open nothing.
    /// </summary>
    private void AdvanceHandle()
    {
        switch (AdvanceType)
        {
            case 1:
                StartDelegate = null;
                BlacksmithPanel.SetActive(true);
                CharacterPanel.SetActive(true);
                break;
            case 2:
                StartDelegate = null;
                EnlistPanel.SetActive(true);
                break;
            case 3:
                StartDelegate = null;
                TacticsPanel.SetActive(true);
                break;
            case 4:
                StartDelegate = null;
                MinggePanel.SetActive(true);
                break;
        }
        AdvanceType = 0;
    }

    private void DownLoadHolidayPic()
    {
        // Uses the holiday activity entry with id 1; introduce2 and loading_web serve as download
        // URLs and pic_name and loading_name as file names.
        var tb = BaseData.baseHolidayActivity.FirstOrDefault(c => c.id == 1);
        // Each material is fetched only while still null, so returning to this scene reuses a
        // material that already exists.
        if (HolidayActivityController.PicMaterial == null)
        {
            StartCoroutine(DownLoadPic(tb.introduce2, tb.pic_name));
        }

        if (HolidayActivityController.LoadingMaterial == null)
        {
            StartCoroutine(DownLoadPic(tb.loading_web, tb.loading_name, true));
        }
    }

    /// <summary>
    /// The file is downloaded into persistentDataPath under PicName only when it is not there yet;
    /// on a download error the coroutine stops without creating a material.
    /// </summary>
    private static IEnumerator DownLoadPic(string URL, string PicName, bool isLoading = false)
    {
        string path = Application.persistentDataPath + "/" + PicName ;
        if (!File.Exists(path))
        {
            WWW www = new WWW(URL);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                www.Dispose();
                yield break;
            }
            // FileMode.Create replaces any existing file at the path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                fs.Write(www.bytes, 0, www.bytes.Length);
                fs.Close();
            }
            www.Dispose();
        }

        // The texture is always read from the local copy, whether it was just downloaded or cached
        // earlier.
        var loaclURL = new WWW("file:///" + path);

        yield return loaclURL;

       var  mTex = loaclURL.texture;

        if (mTex != null)
        {
            var mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
            mMat.mainTexture = mTex;

            // isLoading picks the target, so one routine fills either LoadingMaterial or
            // PicMaterial.
            if (isLoading)
            {
                HolidayActivityController.LoadingMaterial = mMat;
            }
            else
            {
                HolidayActivityController.PicMaterial = mMat;
                // If the holiday view already exists, the new material is applied to it at once
                // and the background is resized to pixel size.
                if (HolidayActivityController.mInstance != null)
                {
                    HolidayActivityController.mInstance.Background.material = HolidayActivityController.PicMaterial;
                    HolidayActivityController.mInstance.Background.MakePixelPerfect();
                }
            }

        }

        loaclURL.Dispose();
    }


}
