/*
 * Runs the PK hall scene. It fills the player header (name, head sprite, gold, ingot, reputation,
 * level and experience bar), builds one clickable avatar per hall player from server data, and
 * records other players' positions. Start caches the header widgets, registers the server reply
 * handlers and starts a coroutine that reports the player's position. A full player list from
 * OtherPlayerInfo rebuilds the avatar container, the dictionary keyed by login id, the branch
 * buttons and the two portals, and single players that arrive later are added to it. A branch or
 * hall change re-sends the player's own position, and a PK result fills BattleControl and loads
 * the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Service;
using GameServer.ShareModel;
using System.Linq;
using GameServer.Model;
public class PKHallController : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Width of the experience bar when it is full; SetExpAndUpgrade scales it by the fraction of
    /// the level's experience.
    /// </summary>
    const int PalyerExperienceMax = 237;//玩家经验条长度最大值

    UILabel BranchText;//分线

    UILabel PalyerName;//玩家名称标记
    UISprite PalyerHead;//玩家头像标记
    UILabel PalyerGold;//玩家金币标记
    UILabel PalyerIngot;//玩家金砖标记
    UILabel PalyerReputation;//玩家声望标记
    Transform PalyerExperience;//玩家经验条标记
    UILabel PalyerLevel;//玩家等级
        
    public Transform PlayerParent;//HallPlayerList节点
    /// <summary>
    /// Live copy of PlayerParent that holds the avatars; it is replaced on every full list, so the
    /// old avatars are destroyed with it.
    /// </summary>
    Transform PlayerParentClone;//HallPlayerList节点克隆体
    public GameObject PlayerPrefab;//HallPlayerList子节点预设
    public GameObject MenuBottom;//底部线路UIGrid

    /// <summary>
    /// 玩家信息静态类
    /// </summary>
    List<HallPlayer> HallPlayers;

	/// <summary>
	/// 玩家信息字典
	/// </summary>
    public Dictionary<long, HallPlayerDictionary> HallPlayersDictionary = new Dictionary<long,HallPlayerDictionary>();
    /// <summary>
    /// Latest PlayerMove per login id; each update overwrites the previous one, and this class
    /// never removes entries.
    /// </summary>
    public Dictionary<long, PlayerMove> playerMove = new Dictionary<long, PlayerMove>();

	/// <summary>
	/// Definitions of the lower and higher neighbouring halls; a null slot hides that portal.
	/// </summary>
	public Base_PK_Hall[] PortalNum = new Base_PK_Hall[2];

    /// <summary>
    /// Holds the most recently created avatar while ClonePlayerPrefab runs.
    /// </summary>
    GameObject clone;//实例HallPlayers预设
    #endregion
    void Start()
    {
        #region 玩家信息显示
        Transform PalyerInfo;
        PalyerInfo = GameObject.Find("PalyerInfo").transform;

        PalyerName = PalyerInfo.FindChild("Palyer/Name").GetComponent<UILabel>();
        PalyerHead = PalyerInfo.FindChild("PalyerHead/Sprite").GetComponent<UISprite>();
        PalyerGold = PalyerInfo.FindChild("Money/Gold").GetComponent<UILabel>();
        PalyerIngot = PalyerInfo.FindChild("Money/Ingot").GetComponent<UILabel>();
        PalyerReputation = PalyerInfo.FindChild("Money/Reputation").GetComponent<UILabel>();
        PalyerExperience = PalyerInfo.FindChild("Experience/Experience");
        PalyerLevel = PalyerInfo.FindChild("Palyer/Label").GetComponent<UILabel>();
        BranchText = PalyerInfo.FindChild("Branch").GetComponent<UILabel>();

        PalyerName.text = GameRoleData.RoleData.roleInfo.role_name;
        Client.CommonMethod.SetSprite((GameDataType)GameRoleData.RoleData.roleInfo.role_profession, GameRoleData.RoleData.roleInfo.role_sex, PalyerHead.GetComponent<UISprite>());

        SetExpAndUpgrade();
        SetMoney();
        // Hooking SetMoney and SetExpAndUpgrade into SceneControl's money and upgrade delegates
        // keeps the header refreshed after this first fill.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(SetMoney);
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddUpgradeDelegate(SetExpAndUpgrade);
        #endregion
        #region 通信接口
        // Binds server replies to the methods named by these strings, each with the listed
        // argument types.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SingleOtherPlayerInfo", typeof(HallPlayer));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "OtherPlayerInfo", typeof(List<HallPlayer>));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ChangeHallType", typeof(int));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ChangeBranch", typeof(bool));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "OtherPlayerPos", typeof(PlayerMove));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "OtherPlayersPos", typeof(List<PlayerMove>));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInPKHall", typeof(PkData), typeof(List<ItemValue>));
        #endregion
        StartCoroutine(SendHallPlayerMove());
    }
    /// <summary>
    /// 向服务器发送角色位置信息
    /// </summary>
    /// <returns>The hall player move.</returns>
	IEnumerator SendHallPlayerMove()
	{
		// Retries once per frame until the send call returns true, reporting PKHallRoot.BackPos
		// truncated to integers; ReceivePkDataInPKHall sets BackPos before a battle.
		while (!Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientHallPlayerMove, (int)PKHallRoot.BackPos.x, (int)PKHallRoot.BackPos.y,true))
		{
			yield return new WaitForEndOfFrame();
		}
    }
    #region 克隆子节点
    public void ClonePlayerPrefab(HallPlayer data)
    {
        // A login id that is already present is ignored, so a duplicate arrival never creates a
        // second avatar.
        if (!HallPlayersDictionary.ContainsKey(data.nLoginID))
        {//克隆Prefab各个值 
            clone = Instantiate(PlayerPrefab, transform.position, Quaternion.identity)as GameObject;
            clone.name = data.nLoginID.ToString();
            clone.transform.parent = PlayerParentClone.transform;
            clone.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            // z is tied to y, e.g. y = 200 gives z = 20, so an avatar's depth follows its vertical
            // position.
            clone.transform.localPosition = new Vector3(data.nXPos, data.nYPos, data.nYPos * 0.1f);
            clone.layer = 11;
            string titleName = GameFileData.baseData.baseTitle.FirstOrDefault((c) => { return c.title_id == data.nTitle; }).title_name;
            clone.transform.FindChild("Name").GetComponent<UILabel>().text = titleName + "\nLv:" + data.nLevel + " " + data.strName;
            CommonMethod.SetAnimation((AnimationType)data.nProfession, data.nSex, clone.transform.FindChild("Sprite").GetComponent<UISpriteAnimation>(), "daiji");
            // Clicks on the avatar go to the window camera; the player's own avatar has its
            // collider disabled below, so it cannot be clicked.
            clone.transform.GetComponent<UIButtonMessage>().target = SceneControl.WindowCamera;
            HallPlayerDictionary mHallPlayerDictionary = new HallPlayerDictionary();
            mHallPlayerDictionary.hallPlayer = data;
            mHallPlayerDictionary.PlayerPrefab = clone;
            HallPlayersDictionary.Add(data.nLoginID, mHallPlayerDictionary);
            if (data.nLoginID == GameRoleData.RoleData.roleInfo.login_id)
            {
                clone.collider.enabled = false;
            }
        }
    }
	/// <summary>
    /// 进入PKHall时，接收除玩家自己外，相同场景下的玩家信息
	/// </summary>
	/// <param name="data">玩家信息</param>
    [CommandID(Command.ReceiveOtherHallPlayerInfo), MethodType(MethodTypeEnum.Instance)]
    public void SingleOtherPlayerInfo(HallPlayer data)
    {
        if (Application.loadedLevelName != "PKHall")
        {
            return;
        }
        // Relies on OtherPlayerInfo having assigned HallPlayers first; the new player is appended
        // to that list and given an avatar.
        HallPlayers.Add(data);
        ClonePlayerPrefab(data);
    }
	/// <summary>
    /// PKHall服务器通知客户端场景时，把整个场景中的玩家信息发送给客户端
	/// </summary>
	/// <param name="data">玩家信息List</param>
    [CommandID(Command.ReceiveOtherHallPlayersInfo), MethodType(MethodTypeEnum.Instance)]
    public void OtherPlayerInfo(List<HallPlayer> data)
    {
        if (Application.loadedLevelName != "PKHall")
        {
            return;
        }
        // Returns early when this component's object has already been destroyed.
        if (!gameObject)
        {
            return;
        }
        // The previous container is destroyed with all its avatars, and a fresh copy of the
        // PlayerParent template takes the template's parent, scale and position.
        if (PlayerParentClone != null)
        {
            Destroy(PlayerParentClone.gameObject);
        }
        PlayerParentClone = Instantiate(PlayerParent, transform.position, Quaternion.identity)as Transform;
        PlayerParentClone.parent = PlayerParent.parent;
        PlayerParentClone.localScale = PlayerParent.localScale;
        PlayerParentClone.localPosition = PlayerParent.localPosition;
        // The dictionary is cleared to match the empty container, and HallPlayers then refers to
        // the server's list itself.
        HallPlayersDictionary.Clear();
        if (HallPlayers != null)
        {
            HallPlayers.Clear();
        }
        HallPlayers = data;
        for (int i = 0; i < HallPlayers.Count; i++)
        {
            ClonePlayerPrefab(HallPlayers[i]);
        }
        // The player's own login id must be in the list, because its avatar position seeds
        // PlayerMoveController.MyPosition.
        transform.FindChild("Back/Anchor/MainPanel/BG2").GetComponent<PlayerMoveController>().MyPosition = HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition;
        // Branch buttons are named by branch number, and the current one is marked by an "A"
        // prefix and zero scale. This loop first restores any previously marked button, e.g. "A3"
        // back to "3" with normal scale and the press effect enabled.
        for (int i = 0; i < MenuBottom.transform.childCount; i++)
        {
            if (MenuBottom.transform.GetChild(i).name.StartsWith("A"))
            {
                MenuBottom.transform.GetChild(i).name = MenuBottom.transform.GetChild(i).name.Substring(1, 1);
                MenuBottom.transform.GetChild(i).localScale = Vector3.one;
                MenuBottom.transform.GetChild(i).GetComponent<UIButtonScale>().enabled = true;

            }
        }
        // The branch of the first list entry is taken as the hall's branch, so the list must not
        // be empty. That button is then hidden and renamed, and the grid is laid out again.
        MenuBottom.transform.FindChild(string.Empty + HallPlayers[0].nHallBranch).GetComponent<UIButtonScale>().enabled = false;
        MenuBottom.transform.FindChild(string.Empty + HallPlayers[0].nHallBranch).localScale = Vector3.zero;
        MenuBottom.transform.FindChild(string.Empty + HallPlayers[0].nHallBranch).name = "A" + MenuBottom.transform.FindChild(string.Empty + HallPlayers[0].nHallBranch).name;
        MenuBottom.GetComponent<UIGrid>().repositionNow = true;

        BranchText.text = ChineseScript.BranchText + ":" + HallPlayers[0].nHallBranch;

        // The neighbouring halls are the types one below and one above, e.g. type 2 looks up 1 and
        // 3. Portal child "0" shows the lower hall and child "1" the higher one, and each is
        // hidden when its lookup returns null.
        PortalNum[0] = GeneralFunction.GetBasePKHall(HallPlayers[0].nHallType - 1);
        PortalNum[1] = GeneralFunction.GetBasePKHall(HallPlayers[0].nHallType + 1);

        if (PortalNum[0] != null)
        {
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("0").gameObject.SetActive(true);
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("0/Label").GetComponent<UILabel>().text = GetPortalName(PortalNum[0].hall_type);
        }
        else
        {
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("0").gameObject.SetActive(false);
        }
        if (PortalNum[1] != null)
        {
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("1").gameObject.SetActive(true);
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("1/Label").GetComponent<UILabel>().text = GetPortalName(PortalNum[1].hall_type);
        }
        else
        {
            SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().Portal.transform.FindChild("1").gameObject.SetActive(false);
        }


    }
    #endregion

    #region 同步角色位置
    //接受角色位置
    [MethodType(MethodTypeEnum.Instance), CommandID(Command.OtherPlayerMove)]
    public void OtherPlayerPos(PlayerMove data)
    {
        // Inserts or overwrites, so only the latest position per player is kept; this class does
        // not apply these entries to the avatars.
        if (!playerMove.ContainsKey(data.nLoginID))
        {
            playerMove.Add(data.nLoginID, data);
        }
        else
        {
            playerMove[data.nLoginID] = data;
        }
    }
    //接受角色位置列表（初次进入场景时获得）
    [CommandID(Command.OtherPlayersMove), MethodType(MethodTypeEnum.Instance)]
    public void OtherPlayersPos(List<PlayerMove> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (!playerMove.ContainsKey(data[i].nLoginID))
            {
                playerMove.Add(data[i].nLoginID, data[i]);
            }
            else
            {
                playerMove[data[i].nLoginID] = data[i];
            }
        } 

    }
    #endregion
    /// <summary>
    /// PKHall场景下接收PK结果信息。
    /// </summary>
    /// <param name="mPkData">PK结果信息</param>
    /// <param name="battleBonus">战利品信息</param>
    [MethodType(MethodTypeEnum.Instance), CommandID(Command.ChangeHallBranch)]
    public void ReceivePkDataInPKHall(PkData mPkData, List<ItemValue> battleBonus)
    {
        if (mPkData == null)
        {
            return;
        }
        // The own avatar's position, truncated to integers, is saved so SendHallPlayerMove can
        // report it when the hall loads again.
        PKHallRoot.BackPos = new Vector3((int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.x, (int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.y, 0);
        // Deleting the stored opponent makes the next OnClickMatching request a new random match.
        PlayerPrefs.DeleteKey("Match" + GameRoleData.RoleData.roleInfo.login_id);
        // backSceneName, battleBonus, isWin, targetName and the appended PkData are static
        // BattleControl fields, all set before "Battle" starts loading.
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;
        // isWin is 1 when the player's own login id is the winner and -1 otherwise; the loser's
        // name is recorded only on a win.
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
        {
            BattleControl.isWin = 1;
            BattleControl.targetName = mPkData.LostSeatData.name;
        }
        else
        {
            BattleControl.isWin = -1;
        }
        BattleControl.ListPkData.Add(mPkData);
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle");
    }
    #region 切换线路
    //切换线路
    [CommandID(Command.ChangeHallBranch), MethodType(MethodTypeEnum.Static)]
    public void ChangeBranch(bool retValue)
    {
        // On success the own avatar's position is re-sent, or (0, 0) when no avatar exists for the
        // player's own login id.
        if (retValue)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ChangeBranchOK);
            if (HallPlayersDictionary.ContainsKey(GameRoleData.RoleData.roleInfo.login_id))
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientHallPlayerMove, (int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.x, (int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.y, true);
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientHallPlayerMove, 0, 0, true);
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ChangeBranchNotOK);
        }
    }
    //切换场景
    [MethodType(MethodTypeEnum.Static), CommandID(Command.ChangeHallType)]
    public void ChangeHallType(int retValue)
    {
        // Only positive replies count as success. The re-sent position negates x and keeps y, e.g.
        // an avatar at (120, 40) reports (-120, 40), and (0, 0) is sent when the player has no
        // avatar.
        if (retValue > 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ChangeHallTypeOK);
            if (HallPlayersDictionary.ContainsKey(GameRoleData.RoleData.roleInfo.login_id))
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientHallPlayerMove, -(int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.x, (int)HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.y, true);
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientHallPlayerMove, 0, 0, true);
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ChangeHallTypeNotOK);
        }
    }
    #endregion
    #region 公共方法
    /// <summary>
    /// 设置玩家经验条
    /// </summary>
    public void SetExpAndUpgrade()
    {
       
        PalyerLevel.text = GameRoleData.RoleData.roleInfo.role_level.ToString();
        // With no experience row for the level the bar is drawn full; otherwise width = exp /
        // level_exp * 237, e.g. 50 of 200 gives 59.25. Both branches also pass the current y scale
        // as z.
        if (GeneralFunction.GetBaseRoleExp(GameRoleData.RoleData.roleInfo.role_level) == null)
        {
            PalyerExperience.localScale = new Vector3(PalyerExperienceMax, PalyerExperience.localScale.y, PalyerExperience.localScale.y);
        }
        else
        {
            PalyerExperience.localScale = new Vector3((float)GameRoleData.RoleData.roleInfo.role_exp / GeneralFunction.GetBaseRoleExp(GameRoleData.RoleData.roleInfo.role_level).level_exp * PalyerExperienceMax, PalyerExperience.localScale.y, PalyerExperience.localScale.y);
        }
       
    }
    /// <summary>
    /// 设置金钱
    /// </summary>
    void SetMoney()
    {
        PalyerGold.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold);
        PalyerIngot.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_gold_ingot);
        PalyerReputation.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_reputation);

    }
	/// <summary>
	/// 返回场景
	/// </summary>
	void GoBack()
	{
		// Tells the server the player is leaving the hall, then loads the Home scene.
		Env.TheU3DClient.BeginInvokeServiceService((int)Command.ClientExitPKHall);
		SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Home", 0.8f);
	}
    /// <summary>
    /// 切换线路
    /// </summary>
    /// <param name="gameObject">按钮名字表示切换线路</param>
    void ChangeLine(GameObject gameObject)
    {
         // The clicked button's name is the branch number, matching the names kept up in
         // OtherPlayerInfo; the reply arrives in ChangeBranch.
         Env.TheU3DClient.BeginInvokeServiceService((int)Command.ChangeHallBranch, (int.Parse(gameObject.name)));
    }

	/// <summary>
	/// 传送门名字
	/// </summary>
	/// <returns>传送门名字</returns>
	/// <param name="hallType">场景</param>
	string GetPortalName(int hallType)
	{
		// Types 1 and 2 have their own names; every other value falls back to PortalName3.
		if (hallType == 1)
		{
			return ChineseScript.PortalName1;
		}
		else if (hallType == 2)
		{
			return ChineseScript.PortalName2;
		}
		else
		{
			return ChineseScript.PortalName3;
		}

	}
    /// <summary>
    /// 打开声望商店
    /// </summary>
    void ReputationShop()
    {
        // The reputation shop opens together with the backpack panel.
        SceneControl.ItemStore.SetActive(true);
        SceneControl.BackpackPanel.SetActive(true);


    }

	/// <summary>
	/// 强化大师暂未开放
	/// </summary>
    void Enchant()
    {
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("功能暂未开放");
    }

    /// <summary>
    /// PK榜
    /// </summary>
    void PKRank()
    {
        SceneControl.PKRank.SetActive(true);
    }
    #endregion
}
