/*
 * Shows a bounty board of copies three per page, taken from the first copy group whose type is 6.
 * Awake registers server handlers and builds the list. Until first-kill data has been loaded once,
 * Awake also requests it with command 223, and the reply redraws the board. OnEnable picks the
 * page from the number of warrant copies the role has. SetWanted records in nShowMessage what a
 * click on each of slots "0", "1" and "2" should do. GoAWanted either shows that message or asks
 * the server (222) to start the chosen copy. Battle results arrive through ReceivePkDataInWanted,
 * which switches to the Battle scene.
 */
using UnityEngine;
using System.Linq;
using Client;
using System.Collections.Generic;
using GameServer.Model;
using GameLib.GameService;
using GameServer.ShareModel;
using Protocol;
using GameServer.Service;
using System;

public class WantedScript : MonoBehaviour
{
    /// <summary>
    /// Static, so once set it stays true for later boards and the first-kill request is not sent
    /// again.
    /// </summary>
    public static bool FirstKillsBool = false;
    Transform WantedList;

    /// <summary>
    /// Index in baseCopy of the copy shown in slot "0". Page moves change it by 3.
    /// </summary>
    int PageNun;

    List<Base_Copy> baseCopy;
    /// <summary>
    /// Per slot: empty means a click starts the challenge. "NULL" means the slot is blank and
    /// clicks do nothing. Any other text is shown as a message.
    /// </summary>
    private Dictionary<string, string> nShowMessage = new Dictionary<string, string>();
    void Awake()
    {
        Debug.Log(222);
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ChallengeWarrant", new Type[] { typeof(Role_Warrant_Copy) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInWanted", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
        WantedList = transform.Find("WantedList");
        SetData();
        if (!FirstKillsBool)
        {

            Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetWarrantFirstKills", new Type[] { typeof(List<TheFirstKill>) });
            Env.TheU3DClient.BeginInvokeServiceService(223);
        }
    }
    [CommandID(223)]
    [MethodType(MethodTypeEnum.Service)]
    public void GetWarrantFirstKills(List<TheFirstKill> data)
    {
        GameRoleData.RoleData.theFirstKills = data;
        FirstKillsBool = true;
        // Redraws directly. The OnEnable that ran after Awake skipped drawing because the data had
        // not arrived yet.
        OnEnable();

    }




    void SetData()
    {
        Debug.Log(GameFileData.BaseData.baseCopyGroup);
        int groupId = GameFileData.BaseData.baseCopyGroup.FirstOrDefault(c => c.group_type == 6).base_group_id;
        baseCopy = GameFileData.BaseData.baseCopys.Where(c => c.group_id == groupId).ToList();
        // Keys match the slot object names, so GoAWanted can look up the clicked slot by name.
        nShowMessage.Add("0", string.Empty);
        nShowMessage.Add("1", string.Empty);
        nShowMessage.Add("2", string.Empty);
    }


    void OnEnable()
    {
        if (FirstKillsBool)
        {
            // Rounds the cleared count down to a multiple of 3. Example: 7 cleared gives 6. With
            // 10 copies the page starts at 6. With 6 copies, 6 is past the end, so it starts at 3.
            int temp = GameRoleData.RoleData.roleWarrantCopy.Count / 3 * 3;

            if (temp >= baseCopy.Count)
            {

                PageNun = temp - 3;
            }
            else
            {
                PageNun = temp;
            }
            SetWantedList(PageNun);
        }
    }
    void Start()
    {
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// 关闭悬赏榜页面
    /// </summary>
    void Close()
    {
        gameObject.SetActive(false);
    }

    [MethodType(MethodTypeEnum.Service)]
    [CommandID(222)]
    public void ChallengeWarrant(Role_Warrant_Copy data)
    {
        if (data != null)
        {
            // Records the cleared copy locally. The board is not redrawn here, so the change
            // appears on the next SetWantedList.
            GameRoleData.RoleData.roleWarrantCopy.Add(data);
        }


    }

    /// <summary>
    /// 进入悬赏挑战
    /// </summary>
    void GoAWanted(GameObject gameObject)
    {
        if(nShowMessage[gameObject.name]=="NULL")
        {
            return;
        }
        if (nShowMessage[gameObject.name] != string.Empty)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(nShowMessage[gameObject.name]);
        }
        else
        {
            // The slot name is the offset from PageNun. Example: on page 3, slot "2" starts
            // baseCopy[5].
            Env.TheU3DClient.BeginInvokeServiceService(222, baseCopy[PageNun + int.Parse(gameObject.name)].group_id,
                                    baseCopy[PageNun + int.Parse(gameObject.name)].copy_id);
        }
    }

    /// <summary>
    /// 点击左边面板
    /// </summary>
    void OnClickLeft()
    {
        // Left moves to the next three copies (higher indices) and stops when none remain.
        if (PageNun + 3 >= baseCopy.Count)
        {
            return;
        }
        PageNun += 3;
        SetWantedList(PageNun);
    }
    /// <summary>
    /// 点击右边页面
    /// </summary>
    void OnClickRight()
    {
        // Right moves back three copies and stops at the first page.
        if (PageNun == 0)
        {
            return;
        }
        PageNun -= 3;
        SetWantedList(PageNun);
    }

    /// <summary>
    /// 设置悬赏榜面板
    /// </summary>
    void SetWantedList(int i)
    {
        // Only indices i to i+2 are drawn into slots "0" to "2".
        for (int j = 0; j < baseCopy.Count; j++)
        {
            if (j == i)
            {
                SetWanted("0", baseCopy[j]);
            }
            if (j == i + 1)
            {
                SetWanted("1", baseCopy[j]);
            }
            if (j == i + 2)
            {
                SetWanted("2", baseCopy[j]);
            }
        }
        // Slots past the end of the list are blanked and marked "NULL".
        if (i + 1 >= baseCopy.Count)
        {
            SetWantedNull("1");
        }
        if (i + 2 >= baseCopy.Count)
        {
            SetWantedNull("2");
        }
    }

    /// <summary>
    /// 赋值悬赏面板数据,xxx+0表示左边的窗口。（xxx+1表示中间窗口,xxx+2表示右边窗口）
    /// </summary>
    void SetWanted(string str, Base_Copy mbaseCopy)
    {
        TheFirstKill theFirstKill = GameRoleData.RoleData.theFirstKills.FirstOrDefault(c => c.copy_id == mbaseCopy.copy_id);
        // If the copy has a first kill, shows the killer's name. Otherwise it shows the first-kill
        // drop item and its amount.
        if (theFirstKill != null)
        {

            WantedList.Find(str + "/Before/KillMan").gameObject.SetActive(true);
            WantedList.Find(str + "/Before/KillReward").gameObject.SetActive(false);
            WantedList.Find(str + "/Before/KillMan/Name").GetComponent<UILabel>().text = theFirstKill.killer_name;
        }
        else
        {
            WantedList.Find(str + "/Before/KillMan").gameObject.SetActive(false);
            WantedList.Find(str + "/Before/KillReward").gameObject.SetActive(true);
            Base_Copy_Drop baseCopyDrop = GameFileData.BaseData.baseCopyDrops.FirstOrDefault(c => c.group_id == mbaseCopy.group_id && c.copy_id == mbaseCopy.copy_id);
            Debug.Log(mbaseCopy.group_id);
            Debug.Log(baseCopyDrop);
            Base_Item mBaseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == baseCopyDrop.item_id);
            WantedList.Find(str + "/Before/KillReward/Item").GetComponent<OnClickItem>().NbaseItem = mBaseItem;
            CommonMethod.SetSprite((GameDataType)mBaseItem.item_type, mBaseItem.item_id,
                WantedList.Find(str + "/Before/KillReward/Item/Movable/Icon").GetComponent<UISprite>());
            WantedList.Find(str + "/Before/KillReward/Item/Movable/Label").GetComponent<UILabel>().text = baseCopyDrop.item_value.ToString();
        }

        WantedList.Find(str + "/Before/Name").GetComponent<UILabel>().text = mbaseCopy.introduction;//名字
        // Fields 1 and 2 name a prerequisite group and copy, and -1 means none. Example: fields
        // [.., "3", "12"] require copy 12 of group 3 to be cleared first.
        string[] condition = mbaseCopy.copy_condition.Split(';', ',');//挑战悬赏条件
        if (condition[1] != "-1" && condition[2] != "-1")
        {
            if (GameRoleData.RoleData.roleWarrantCopy != null && GameRoleData.RoleData.roleWarrantCopy.FirstOrDefault(c => c.group_id == int.Parse(condition[1]) && c.copy_id == int.Parse(condition[2])) != null)
            {
                WantedList.Find(str + "/Before/Picture/Picture").GetComponent<UISprite>().color = Color.white;
                nShowMessage[str] = string.Empty;
            }
            else
            {

                // A locked copy shows a black picture and a message naming the prerequisite copy.
                WantedList.Find(str + "/Before/Picture/Picture").GetComponent<UISprite>().color = Color.black;
                string temp = baseCopy.FirstOrDefault(c => c.group_id == int.Parse(condition[1]) && c.copy_id == int.Parse(condition[2])).introduction;
                nShowMessage[str] = "通关" + temp + "后开放";
            }
        }
        else
        {
            WantedList.Find(str + "/Before/Picture/Picture").GetComponent<UISprite>().color = Color.white;
            nShowMessage[str] = string.Empty;
        }
        // This runs after the prerequisite check. For a cleared copy, "已斩杀" replaces any earlier
        // message, so a click shows it instead of starting a challenge.
        if (GameRoleData.RoleData.roleWarrantCopy.FirstOrDefault(c => c.copy_id == mbaseCopy.copy_id) != null)//是否悬赏成功
        {
            WantedList.Find(str + "/Before/Pass").GetComponent<UISprite>().alpha = 1;
            nShowMessage[str] = "已斩杀";
        }
        else
        {
            WantedList.Find(str + "/Before/Pass").GetComponent<UISprite>().alpha = 0;
        }
        //悬赏图片
        Base_Copy_Sort baseCopySort = GameFileData.BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == mbaseCopy.group_id && c.copy_id == mbaseCopy.copy_id);
        string[] monsters = baseCopySort.sort_monster.Split(';', ',');//找到boss
        int bossId = -1;//本层boss
        // The list is read in pairs and only even indices are taken as monster ids. Each monster
        // of type 1 sets the picture, so the last one found wins.
        for (int i = 0; i < monsters.Length; i += 2)
        {
            Base_Monster baseMonster = GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == int.Parse(monsters[i]));
            if (baseMonster.monster_type == 1)
            {
                bossId = baseMonster.monster_id;
                //悬赏图片
                CommonMethod.SetSprite(GameDataType.MonsterBody, baseMonster.monster_id,
                                 WantedList.Find(str + "/Before/Picture/Picture").GetComponent<UISprite>());
            }
        }
    }

    void SetWantedNull(string str)
    {
        WantedList.Find(str + "/Before/KillMan").gameObject.SetActive(false);
        WantedList.Find(str + "/Before/KillReward").gameObject.SetActive(false);
        WantedList.Find(str + "/Before/Name").GetComponent<UILabel>().text = string.Empty;
        WantedList.Find(str + "/Before/Pass").GetComponent<UISprite>().alpha = 0;
        WantedList.Find(str + "/Before/Picture/Picture").GetComponent<UISprite>().atlas = null;
        // Marks the slot so clicks on it are ignored.
        nShowMessage[str] = "NULL";
    }

    /// <summary>
    /// 从悬赏战斗中获取数据
    /// </summary>
    [CommandID(135)]
    [MethodType(MethodTypeEnum.Notification)]
    public void ReceivePkDataInWanted(PkData mPkData, List<ItemValue> battleBonus)
    {
        if (mPkData == null)
        {
            return;
        }
        // Stores the scene to return to and the battle rewards for the battle scene.
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;

        // The result is 1 when the winner id equals the role's login id, and -1 otherwise.
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
        {
            BattleControl.isWin = 1;
        }
        else
        {
            BattleControl.isWin = -1;
        }

        BattleControl.ListPkData.Add(mPkData);//战斗记录
        // Appends the battle record, then loads the Battle scene through the waiting camera.
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
    }



}
