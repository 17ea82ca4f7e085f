// Host example: what the Unity player does for the client scripts. Scenes are not written: each scene is its root script(s),
// and the engine stand-in makes the blank objects they look up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client;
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
        EngineHost.RegisterScene("Battle", LoadBattle);
        EngineHost.RegisterScene("Copy", LoadCopy);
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
            Forward(select.transform.Find(button).gameObject, select.gameObject, "OnClickButton");
        }
    }

    // A button whose tap NGUI forwards to target.functionName (UIButtonMessage).
    private static void Forward(GameObject button, GameObject target, string functionName)
    {
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = functionName;
    }

    private static void LoadCopy()
    {
        CopyGridControl grid = new GameObject("Copy").AddComponent<CopyGridControl>();
        // the stage prefab, whose floor and object tween in; the stage panels hidden until a stage opens one
        grid.gridItem.Find("1").gameObject.AddComponent<TweenScale>();
        grid.gridItem.Find("wu").gameObject.AddComponent<TweenAlpha>();
        foreach (GameObject panel in new GameObject[] { grid.questionPanel, grid.challengePanel, grid.boxPanel })
        {
            panel.SetActive(false);
        }
        // the quiz: four answers, one to choose, each telling the panel it is chosen; confirm (Btn1) and close (Btn2)
        CopyQuestionControl question = grid.questionPanel.AddComponent<CopyQuestionControl>();
        question.checks = new UICheckbox[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject answer = question.transform.Find("Answers/" + i).gameObject;
            question.checks[i] = answer.AddComponent<UICheckbox>();
            question.checks[i].radioButtonRoot = answer.transform.parent;
            Forward(answer, question.gameObject, "OnBtn");
        }
        question.btn = question.transform.Find("Btn1").GetComponent<UIImageButton>();
        Forward(question.btn.gameObject, question.gameObject, "OnBtn");
        Forward(question.transform.Find("Btn2").gameObject, question.gameObject, "OnBtn");
        // the challenge: the player's three counts and five hero places; fight and close
        CopyChallengeControl challenge = grid.challengePanel.AddComponent<CopyChallengeControl>();
        challenge.labels = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            challenge.labels[i] = challenge.transform.Find("Labels/" + i).GetComponent<UILabel>();
        }
        challenge.babys = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            challenge.babys[i] = challenge.transform.Find("Babys/" + i);
        }
        Forward(challenge.transform.Find("BtnPK").gameObject, challenge.gameObject, "OnPKClick");
        Forward(challenge.transform.Find("BtnClose").gameObject, challenge.gameObject, "OnCloseClick");
        // the pass reward's cards: "0" to "3" for every player, "4" for VIP players; "5" turns them at random
        CopyBoxControl box = grid.boxPanel.AddComponent<CopyBoxControl>();
        box.gos = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            box.gos[i] = box.transform.Find(i.ToString()).gameObject;
            Forward(box.gos[i], box.gameObject, i < 5 ? "ClickKa" : "ClickBtn1");
        }
    }

    private static void LoadBattle()
    {
        BattleControl battle = new GameObject("UI Root (2D)").AddComponent<BattleControl>();
        // the seats, six formation places a side, whose hit effect plays once
        foreach (string side in new string[] { "Left", "Right" })
        {
            for (int i = 1; i <= 6; i++)
            {
                battle.transform.Find("BattleCamera/Anchor/" + side + "/" + i + "/SkillEffect/Animation").gameObject.AddComponent<UISpriteAnimation>().loop = false;
            }
        }
        // the art: an action ends after its last frame, and the placeholder atlases have none. Each model of the config
        // rows gets frames of its four actions in the atlas CommonMethod.SetAnimation loads, the hit effect its own.
        GiveFrames("SkillEffect/SingleSkill/gongji", "");
        IEnumerable<string> models = GameFileData.BaseData.baseRoleInfos.Select(c => "Player/" + c.role_animation)
            .Concat(GameFileData.BaseData.baseBabys.Select(c => "Baby/" + c.baby_type_id))
            .Concat(GameFileData.BaseData.baseMonsters.Select(c => "Monster/" + c.monster_animation));
        foreach (string model in models)
        {
            GiveFrames("Animation/" + model, "daiji", "gongji", "shoushang", "siwang");
        }
        // the result panel, shown when the fight ends with the part of its outcome (won 1, lost -1, a replay 0);
        // after a loss, its four buttons to the screens that make the role stronger
        battle.bonus.SetActive(false);
        foreach (string outcome in new string[] { "1", "-1", "0" })
        {
            battle.bonus.transform.Find("Centre/" + outcome).gameObject.SetActive(false);
        }
        BonusControl result = battle.bonus.AddComponent<BonusControl>();
        // each reward item comes in a frame after the one before it
        result.goodsItem.gameObject.AddComponent<SimpleAnimationControl>().frames = new int[] { 0 };
        for (int i = 1; i <= 4; i++)
        {
            battle.bonus.transform.Find("Centre/-1/Items/" + i).gameObject.AddComponent<UISprite>();
        }
    }

    // Two frames (prefix1, prefix2) of each prefix in the placeholder atlas of a path, once.
    private static void GiveFrames(string atlasPath, params string[] prefixes)
    {
        UIAtlas atlas = Resources.Load<UIAtlas>(atlasPath);
        if (atlas.spriteList.Count > 0)
        {
            return;
        }
        foreach (string prefix in prefixes)
        {
            for (int i = 1; i <= 2; i++)
            {
                UIAtlas.Sprite sprite = new UIAtlas.Sprite();
                sprite.name = prefix + i;
                atlas.spriteList.Add(sprite);
            }
        }
    }

    private static void LoadHome()
    {
        GameObject home = new GameObject("UI Root (2D)");
        GameObject homeUI = home.transform.Find("HomeUICamera/Anchor/Panel/HomeUI").gameObject;
        // the sign-in button, the scene's own object, which the shipped newbie guide points at and arms
        GameObject check = new GameObject("Check");
        check.transform.parent = homeUI.transform.Find("TopRight/MenuTop");
        Forward(check, homeUI, "Check");
        home.AddComponent<AudioSource>();
        home.AddComponent<SystemOpen>();
        home.AddComponent<HomeController>();
        home.AddComponent<PKHallControllerNew>();
        homeUI.AddComponent<HomeUIController>();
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
