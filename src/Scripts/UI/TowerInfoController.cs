/*
 * Drives the trial-tower detail panel. Choosing a copy group loads that group's copies in copy_id
 * order, fills the layer nodes, draws the role's avatar, and shows or hides the fight buttons
 * according to the role's saved progress. CurrCopyID is the central value: setting it clamps the
 * layer and calls UpdateCurrCopy, which adds a result line to the shared log, refreshes the drop
 * preview, and either snaps or animates the avatar and map. Server reset results arrive through
 * ResetTrailCopy, which Awake registers. The static flags isAnimation and isFastFight block all
 * four button handlers while coroutines run.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameLib.GameService;

public class TowerInfoController : MonoBehaviour
{
    public static TowerInfoController mInstance;
    private Base_Copy_Group baseCopyGroup;
    /// <summary>
    /// Copies of the selected group sorted by copy_id, so index i belongs to node "Node(i+1)"; null
    /// when no group is selected.
    /// </summary>
    private List<Base_Copy> baseCopy;

    public Transform NodesPanel;
    public Transform ItemsPanel;
    public Transform MapPanel;
    public Transform WayPanel;
    public Transform MyAvatar;

    public UILabel TowerName;
    public UILabel TowerLayer;
    public UILabel LabelLog;

    public GameObject BtnFight,BtnFastFight;

    /// <summary>
    /// perNum layers share one map screen, and deltaY is the vertical distance between screens;
    /// both feed VectorByCurrID and the waypoint in UpdateCurrCopy.
    /// </summary>
    private int perNum = 5;
    private int deltaY = 568;

    /// <summary>
    /// The 1-based layer currently shown, where 0 means none; it is static, so OnClickClose resets
    /// it to 0 explicitly.
    /// </summary>
    public static int currCopyID = 0;
    public int CurrCopyID
    {
        get { return currCopyID; }
        set
        {
            int lastID = currCopyID;
            // Clamps the value to the copy count. With 10 copies and now_copy_id 10, UpdateInfo
            // passes 11 and the value becomes 10. baseCopy must be loaded before this setter runs.
            if (value > baseCopy.Count)
            {
                currCopyID = baseCopy.Count;
            }
            else
            {
                currCopyID = value;
            }
            // Moving forward from a real previous layer animates from that layer. A first
            // placement, or a drop after a reset, snaps instead. A value of 0 updates nothing.
            if (CurrCopyID >= lastID && lastID > 0)
            {
                UpdateCurrCopy(CurrCopyID, lastID);
            }
            else if (CurrCopyID > 0)
            {
                UpdateCurrCopy(CurrCopyID);
            }
        }
    }

    public Base_Copy_Group BaseCopyGroup
    {
        get { return baseCopyGroup; }
        set
        {
            baseCopyGroup = value;
            if (baseCopyGroup != null)
            {
                baseCopy = Client.GameFileData.BaseData.baseCopys
                    .Where(c => c.group_id == baseCopyGroup.base_group_id).OrderBy(c => c.copy_id).ToList();
            }
            else
            {
                baseCopy = null;
            }
            // Runs for null too, so clearing the group hides this panel and shows the main one.
            UpdateInfo();
        }
    }

    void Awake()
    {
        // Registers ResetTrailCopy by name for server results; the type array must match that
        // method's parameters exactly.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ResetTrailCopy", new System.Type[] { typeof(int), typeof(int), typeof(Role_Trail_Copy) });
    }

    [CommandID((int)ProcessID.CS_RESET_TRAIL_COPY)]
    [MethodType(MethodTypeEnum.RESULT)]
    public void ResetTrailCopy(int nFreeCount, int nMoneyCount, Role_Trail_Copy value)
    {
        if (value == null)
        {
            return;
        }
        // Replaces the role's record that has the same id with the server's copy, so later lookups
        // by group_id see the new progress.
        Role_Trail_Copy item = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.id == value.id);
        Client.GameRoleData.RoleData.roleTrailCopy.Remove(item);
        Client.GameRoleData.RoleData.roleTrailCopy.Add(value);
        Client.GameRoleData.RoleData.roleInfoOther.role_trailcopy_free_count = nFreeCount;
        Client.GameRoleData.RoleData.roleInfoOther.role_trailcopy_ingot_count = nMoneyCount;

        // UpdateInfo recomputes CurrCopyID from the new now_copy_id. After a reset that value is
        // lower, so the setter snaps rather than animates.
        UpdateInfo();
        TrailTowerController.mInstance.UpdateResetCount();
    }

    void UpdateInfo()
    {
        UpdateLog();
        // The main panel and this panel swap: the main panel is shown only while no group is
        // selected.
        TrailTowerController.mInstance.MainPanel.gameObject.SetActive(baseCopyGroup == null);
        if (BaseCopyGroup == null)
        {
            gameObject.SetActive(false);
            TrailTowerController.TrailTowerID = 0;
            return;
        }
        TrailTowerController.TrailTowerID = BaseCopyGroup.base_group_id;
        gameObject.SetActive(true);

        // With fashion equipped, the sprite name is the role's sex, then the fashion item sprite,
        // then "D". Otherwise it is the base role sprite plus "D". The atlas always comes from the
        // role info that matches profession and sex.
        if (Client.GameRoleData.RoleData.roleInfo.role_equip_fashion > 0)
        {
            int fashionTypeId = Client.GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == Client.GameRoleData.RoleData.roleInfo.role_equip_fashion).equip_type_id;
            Base_Equipment fashion = Client.GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == fashionTypeId);
            Base_Role_Info baseInfo = Client.GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == Client.GameRoleData.RoleData.roleInfo.role_profession && c.role_sex == Client.GameRoleData.RoleData.roleInfo.role_sex);

            MyAvatar.FindChild("GameObject/Sprite").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + baseInfo.role_altas) as UIAtlas;
            MyAvatar.FindChild("GameObject/Sprite").GetComponent<UISprite>().spriteName = Client.GameRoleData.RoleData.roleInfo.role_sex + fashion.item_sprite + "D";
        }
        else
        {
            Base_Role_Info baseInfo = Client.GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == Client.GameRoleData.RoleData.roleInfo.role_profession && c.role_sex == Client.GameRoleData.RoleData.roleInfo.role_sex);
            MyAvatar.FindChild("GameObject/Sprite").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + baseInfo.role_altas) as UIAtlas;
            MyAvatar.FindChild("GameObject/Sprite").GetComponent<UISprite>().spriteName = baseInfo.role_sprite + "D";
        }
        MyAvatar.FindChild("GameObject/Sprite").GetComponent<UISprite>().MakePixelPerfect();

        TowerName.text = BaseCopyGroup.group_name;

        // Both loops share i. The first fills Node1..NodeN with the copies, and the second carries
        // on from N to hide the leftover nodes. With 8 copies and 10 children, Node9 and Node10
        // are hidden.
        int i = 0;
        for (; i < baseCopy.Count; i++)
        {
            Transform nodeP = NodesPanel.FindChild("Node" + (i + 1));
            if (nodeP != null)
            {
                nodeP.GetComponent<TowerNode>().BaseCopy = baseCopy[i];
            }
        }

        for (; i < NodesPanel.childCount; i++)
        {
            Transform nodeP = NodesPanel.FindChild("Node" + (i + 1));
            if (nodeP != null)
            {
                nodeP.GetComponent<TowerNode>().BaseCopy = null;
            }
        }

        // Assumes the role already has a trail record for this group.
        Role_Trail_Copy myTowerData = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.group_id == BaseCopyGroup.base_group_id);

        // The shown layer is one past the highest cleared layer: now_copy_id 3 shows layer 4.
        CurrCopyID = myTowerData.now_copy_id + 1;

        // If every layer is cleared, neither button shows. If the current layer is below the best
        // record (now 2, max 5), only fast fight shows. Otherwise only the normal fight button
        // shows.
        if (myTowerData.now_copy_id >= baseCopy.Count)
        {
            BtnFight.SetActive(false);
            BtnFastFight.SetActive(false);
        }
        else if (myTowerData.now_copy_id < myTowerData.max_copy_id)
        {
            BtnFight.SetActive(false);
            BtnFastFight.SetActive(true);
        }
        else
        {
            BtnFight.SetActive(true);
            BtnFastFight.SetActive(false);
        }
    }

    /// <summary>
    /// mLastID -1 means there is no previous layer, so the node lookup and the Log lookup for it
    /// both find nothing.
    /// </summary>
    void UpdateCurrCopy(int mCurrID, int mLastID = -1)
    {
        Transform curNodeP = NodesPanel.FindChild("Node" + CurrCopyID);
        Transform lastNodeP = NodesPanel.FindChild("Node" + mLastID);

        // Removes the first type-14004 entry from the shared Log list for the cleared layer, then
        // lists the remaining items or writes a line saying nothing was won. The removal changes
        // TrailTowerController.Log itself.
        if (TrailTowerController.Log.ContainsKey(mLastID))
        {
            ItemValue gold = TrailTowerController.Log[mLastID].FirstOrDefault(c => c.nType == 14004);
            TrailTowerController.Log[mLastID].Remove(gold);

            string str = "[eede8b]你成功挑战了[F26801]" + mLastID + "[-]层\n";
            if (TrailTowerController.Log[mLastID].Count > 0)
            {
                str += "获得了";
                for (int i = 0; i < TrailTowerController.Log[mLastID].Count; i++)
                {
                    str += (i == 0 ? string.Empty : "和") + TrailTowerController.GetItemName(TrailTowerController.Log[mLastID][i]);
                }
            }
            else
            {
                str += "很遗憾没有获得任何物品.";
            }
            UpdateLog(str + "[-]");
        }


        UpdateCurrDrops();

        // With no previous node, the avatar is placed 20 units above the current node, the path is
        // redrawn and the map jumps straight to its screen. Otherwise the avatar and map start at
        // the previous layer and move only if the node changed.
        if (lastNodeP == null && curNodeP != null)
        {
            MyAvatar.localPosition = new Vector3(curNodeP.localPosition.x, curNodeP.localPosition.y + 20, -10);
            UpdateWay();
            MapPanel.localPosition = VectorByCurrID(mCurrID);
        }
        else if (curNodeP != null)
        {
            MyAvatar.localPosition = new Vector3(lastNodeP.localPosition.x, lastNodeP.localPosition.y + 20, -10);
            MapPanel.localPosition = VectorByCurrID(mLastID);
            if (curNodeP != lastNodeP)
            {
                List<Vector3> endPos = new List<Vector3>();
                // A layer that opens a new screen gets a waypoint first. Layer 6 gives y = 292 +
                // (6/5 - 1)*568 = 292; layer 11 gives 860.
                if ((mCurrID - 1) % perNum == 0)//向下一层
                {
                    endPos.Add(new Vector3(-270, 292 + ((mCurrID / perNum - 1) * deltaY), -10));
                }
                endPos.Add(new Vector3(curNodeP.localPosition.x, curNodeP.localPosition.y + 20, -10));
                // Both coroutines run at the same time; only AvatarMove sets isAnimation.
                StartCoroutine(AvatarMove(endPos));
                StartCoroutine(MapMove(VectorByCurrID(mCurrID)));
            }
            else
            {
                UpdateWay();
            }
        }
    }

    void UpdateCurrDrops()
    {
        TowerLayer.text = "总层数:" + baseCopy.Count + "层\n当前层:" + CurrCopyID + "层";

        // If no sort row exists for this layer, the method returns and the reward slots keep their
        // previous contents.
        Base_Copy_Sort myCopySort = Client.GameFileData.BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == BaseCopyGroup.base_group_id && c.copy_id == CurrCopyID);
        if (myCopySort == null)
        {
            return;
        }

        // sort_monster holds ';'-separated entries of the form "id,...". Entries with fewer than
        // two fields are skipped. Only the first entry whose monster has monster_type 1 supplies
        // the drops, because of the break.
        string[] strMonsters = myCopySort.sort_monster.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        List<Base_Drop> dropData = new List<Base_Drop>();
        foreach (var m in strMonsters)
        {
            string[] id = m.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (id.Length < 2)
            {
                continue;
            }
            Base_Monster monster = Client.GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id.ToString() == id[0] && c.monster_type == 1);
            if (monster != null)
            {
                dropData = Client.GameFileData.BaseData.baseDrops.Where(c => c.drop_id == monster.monster_id).ToList();
                break;
            }
        }

        List<ItemValue> allDrops = new List<ItemValue>();
        foreach (var drop in dropData)
        {
            if (drop.item_type == 14001)
            {
                continue;
            }
            allDrops.Add(new ItemValue() { nItemID = drop.item_id, nType = drop.item_type, nValue = drop.item_value });
        }

        // When nothing is left to show, a placeholder (id -1, type 14013) fills the first slot.
        if (allDrops.Count == 0)
        {
            allDrops.Add(new ItemValue() { nItemID = -1, nType = 14013 });
        }

        // Slots are found as Reward00, Reward01 and so on by two-digit index; slots beyond the
        // drop count get null.
        for (int i = 0; i < ItemsPanel.childCount; i++)
        {
            Transform item = ItemsPanel.FindChild("Reward" + i.ToString("00"));
            if (i < allDrops.Count)
            {
                item.GetComponent<EmailRewardObject>().UpdateInfo(allDrops[i]);
            }
            else
            {
                item.GetComponent<EmailRewardObject>().UpdateInfo(null);
            }
        }
    }

    void UpdateWay()
    {
        for (int i = 0; i < WayPanel.childCount; i++)
        {
            GameObject p = WayPanel.GetChild(i).gameObject;
            // Path children must be named with plain integers, or int.Parse throws. CurrCopyID 4
            // shows segments 1 to 3.
            int indexID = int.Parse(p.name);
            p.SetActive(indexID < CurrCopyID);
        }
    }

    /// <summary>
    /// Shared across instances and cleared only by OnClickClose; only the last four entries are
    /// shown, so 6 entries display entries 2 to 5.
    /// </summary>
    public static List<string> sLog = new List<string>();
    void UpdateLog(string str = null)
    {
        if (str != null)
        {
            sLog.Add(str);
        }

        LabelLog.text = string.Empty;
        if (sLog.Count <= 4)
        {
            for (int i = 0; i < sLog.Count; i++)
            {
                LabelLog.text += sLog[i] + "\n";
            }
        }
        else
        {
            for (int i = sLog.Count - 4; i < sLog.Count; i++)
            {
                LabelLog.text += sLog[i] + "\n";
            }
        }
    }

    public static bool isAnimation = false;
    IEnumerator AvatarMove(List<Vector3> EndPos)
    {
        isAnimation = true;
        // The half-second pause is skipped during fast fight so stepping moves faster.
        if (!isFastFight)
        {
            yield return new WaitForSeconds(0.5f);
        }
        UpdateWay();
        // Moves at 400 units per second through the waypoints in order. MoveTowards lands exactly
        // on a target within one step, so the equality check can drop each reached waypoint.
        // isAnimation clears only after the last one.
        while (EndPos.Count > 0)
        {
            float mSpeed = 400;
            MyAvatar.localPosition = Vector3.MoveTowards(MyAvatar.localPosition, EndPos[0], mSpeed * Time.deltaTime);
            if (MyAvatar.localPosition == EndPos[0])
            {
                EndPos.RemoveAt(0);
            }
            yield return new WaitForEndOfFrame();
        }
        isAnimation = false;
    }

    IEnumerator MapMove(Vector3 EndPos)
    {
        if (!isFastFight)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // The map has no flag of its own; it moves at 500 units per second until it reaches its
        // target.
        while (MapPanel.localPosition != EndPos)
        {
            float mSpeed = 500;
            MapPanel.localPosition = Vector3.MoveTowards(MapPanel.localPosition, EndPos, mSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    public static bool isFastFight = false;
    /// <summary>
    /// EndID is read once at the start. Each time no animation is running, CurrCopyID advances one
    /// layer, which starts the next move; from layer 3 with EndID 7 it steps through 4, 5, 6 and 7.
    /// UpdateInfo then resyncs the layer and the buttons.
    /// </summary>
    public IEnumerator FastFight()
    {
        isFastFight = true;
        int EndID = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.group_id == BaseCopyGroup.base_group_id).now_copy_id;
        while (true)
        {
            if (!isAnimation)
            {
                if (CurrCopyID >= EndID)
                {
                    break;
                }
                CurrCopyID = CurrCopyID + 1;
            }
            yield return new WaitForEndOfFrame();
        }
        UpdateInfo();
        isFastFight = false;
    }

    private Vector3 VectorByCurrID(int id)
    {
        // Screens hold perNum layers each: layers 1–5 give y 0, and layers 6–10 give y -568.
        int level = (id - 1) / perNum;
        Vector3 v = new Vector3(0, -deltaY * level, 0);
        return v;
    }

    void OnClickFight()
    {
        if (isAnimation || isFastFight)
        {
            return;
        }

        // If 16 or more horcrux entries have state 16001, a confirmation is shown first, and
        // SendFight sends the same request after the player confirms.
        if (Client.GameRoleData.RoleData.roleHorcrux.Where(c=>c.horcrux_state == 16001).ToList().Count >= 16)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("魂器背包已满,继续挑战将无法获得魂器,是否继续?", this.SendFight, true);
            return;
        }

        Env.TheU3DClient.BeginInvokeServiceService((int)ProcessID.CS_FIGHT_TRAIL_COPY, new object[] { BaseCopyGroup.base_group_id, 0 });
    }
    void SendFight()
    {
        Env.TheU3DClient.BeginInvokeServiceService((int)ProcessID.CS_FIGHT_TRAIL_COPY, new object[] { BaseCopyGroup.base_group_id, 0 });
    }

    void OnClickFastFight()
    {
        if (isAnimation || isFastFight)
        {
            return;
        }

        Role_Trail_Copy myTowerData = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.group_id == BaseCopyGroup.base_group_id);
        // Fast fight needs a nonzero best record for this group.
        if (myTowerData.max_copy_id == 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该试炼无最高纪录,不能进行快速挑战");
            return;
        }

        Env.TheU3DClient.BeginInvokeServiceService((int)ProcessID.CS_FAST_FIGHT_TRAIL_COPY, new object[] { BaseCopyGroup.base_group_id });
    }

    void OnClickReset()
    {
        if (isAnimation || isFastFight)
        {
            return;
        }

        Role_Trail_Copy myTowerData = Client.GameRoleData.RoleData.roleTrailCopy.FirstOrDefault(c => c.group_id == BaseCopyGroup.base_group_id);
        if (myTowerData.now_copy_id == 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("已在最底层,不需要重置");
            return;
        }

        string str = string.Empty;
        // A free reset is offered while the used free count is below FreeCount; after that, a paid
        // reset is allowed while the used paid count is below IngotCount. If doYouHaveMoney
        // returns a non-empty string, this method shows nothing itself.
        if (TrailTowerController.mInstance.FreeCount > Client.GameRoleData.RoleData.roleInfoOther.role_trailcopy_free_count)
        {
            str = "是否免费重置?";
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(str, SendReset, true);
            return;
        }
        else if (TrailTowerController.mInstance.IngotCount <= Client.GameRoleData.RoleData.roleInfoOther.role_trailcopy_ingot_count)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日重置次数已用完");
            return;
        }
        else
        {
            string strMoney = GeneralFunction.doYouHaveMoney(TrailTowerController.mInstance.ResetMoneyType, TrailTowerController.mInstance.ResetMoney);
            if (strMoney == string.Empty)
            {
                // The currency word is chosen by comparing ResetMoneyType with 14001.
                str = "是否花费" + TrailTowerController.mInstance.ResetMoney + (TrailTowerController.mInstance.ResetMoneyType == 14001 ? "金币" : "元宝") + "重置?";
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(str, SendReset, true);
                return;
            }
        }
    }

    void SendReset()
    {
        // The server's reply comes back through ResetTrailCopy.
        Env.TheU3DClient.BeginInvokeServiceService((int)ProcessID.CS_RESET_TRAIL_COPY, new object[] { BaseCopyGroup.base_group_id });
    }

    void OnClickClose()
    {
        if (isAnimation || isFastFight)
        {
            return;
        }

        // Setting 0 goes through the setter but triggers no redraw, because neither branch accepts
        // 0.
        CurrCopyID = 0;
        sLog.Clear();
        TrailTowerController.TrailTowerID = 0;
        TrailTowerController.Log.Clear();
        gameObject.SetActive(false);
        TrailTowerController.mInstance.MainPanel.gameObject.SetActive(true);
    }
}
