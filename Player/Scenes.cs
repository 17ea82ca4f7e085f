// Host example: what the Unity player does for the client scripts. Scenes are not written: each scene is its root script(s),
// and the engine stand-in makes the blank objects they look up.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The client's key plan (LoginScript.KPlan), shipped in StreamingAssets.
    /// </summary>
    public static string KPlanPath = Path.Combine(Application.streamingAssetsPath, "KPlan.bytes");

    public static void Register()
    {
        EngineHost.RegisterScene("Login", LoadLogin);
        EngineHost.RegisterScene("SelectRole", LoadSelectRole);
        EngineHost.RegisterScene("Home", LoadHome);
        EngineHost.RegisterScene("Battle", () => new GameObject("UI Root (2D)").AddComponent<BattleControl>());
        EngineHost.RegisterScene("Copy", () => new GameObject("Copy").AddComponent<CopyGridControl>());
    }

    private static void LoadLogin()
    {
        LoginScript login = new GameObject("Login").AddComponent<LoginScript>();
        login.KPlan = new TextAsset(File.ReadAllBytes(KPlanPath));
        // the server-list entry prefab and the tip panel's pop-up, as the scene wires them
        login.ServerObj = Resources.Load<GameObject>("Login/ServerObj");
        login.ServerObj.AddComponent<ServerPrefab>();
        login.TipPanel.AddComponent<PopUpController>();
    }

    private static void LoadSelectRole()
    {
        SelectRoleController select = new GameObject("SelectRole").AddComponent<SelectRoleController>();
        // the buttons that name the new role and begin with it, as the scene wires them
        foreach (string button in new string[] { "BtnDefineSex", "BtnBegin" })
        {
            UIButtonMessage message = select.transform.Find(button).gameObject.AddComponent<UIButtonMessage>();
            message.target = select.gameObject;
            message.functionName = "OnClickButton";
        }
    }

    private static void LoadHome()
    {
        GameObject home = new GameObject("UI Root (2D)");
        home.AddComponent<AudioSource>();
        home.AddComponent<SystemOpen>();
        home.AddComponent<HomeController>();
        home.AddComponent<PKHallControllerNew>();
        home.transform.Find("HomeUICamera/Anchor/Panel/HomeUI").gameObject.AddComponent<HomeUIController>();
        // the newbie guide, its panel hidden until a guide shows
        home.transform.Find("NewbieGuideCamera").gameObject.AddComponent<NewbieGuide>();
        home.transform.Find("NewbieGuideCamera/Anchor/NewbieGuidePanel").gameObject.SetActive(false);
        // the cameras that HomeController turns on once the role data is in
        foreach (string camera in new string[] { "Back/BackOfBackCamera", "BackCamera", "HomeUICamera", "PopUpCamera", "WindowCamera", "NewbieGuideCamera", "ReceiveRewardCamera" })
        {
            home.transform.Find(camera).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A tap as NGUI delivers it: "Name" sends OnClick to the named object; "Target.Method" is what a UIButtonMessage
    /// with that target and functionName forwards.
    /// </summary>
    public static void Tap(string name)
    {
        int dot = name.LastIndexOf('.');
        if (dot > 0)
        {
            GameObject.Find(name.Substring(0, dot)).SendMessage(name.Substring(dot + 1));
        }
        else
        {
            EngineHost.Click(GameObject.Find(name));
        }
    }
}
