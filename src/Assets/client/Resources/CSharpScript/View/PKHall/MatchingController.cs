/*
 * Drives the PK matching panel: it gets an opponent from the server, shows that opponent's sprite,
 * level, name, profession, record and win ratio, and offers three actions: buying extra challenge
 * attempts, changing the opponent and starting a challenge. Server replies arrive through the
 * three methods registered in Start. The matched opponent's login id is kept in PlayerPrefs under
 * "Match" plus the player's own login id, and the opponent record is kept in WhoIsHurt.whoIsHurt,
 * so reopening the panel can show the same opponent again instead of asking for a new one.
 * PKHallRoot.PKOpen is set when a challenge is sent, and it makes the panel reopen itself when
 * Start runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Client;
using UnityEngine;
using GameLib.GameService;
using GameServer.ShareModel;
using GameServer.Model;
using GameServer.Service;

public class MatchingController : MonoBehaviour
{
    /// <summary>
    /// Root of the opponent display; its children "Time", "Text", "OtherPlayer/Sprite" and
    /// "Information" are looked up by path on every update.
    /// </summary>
    public Transform Interface;
    /// <summary>
    /// Opponent currently shown by SetMatching; while it is null the buy, challenge and change
    /// handlers return without doing anything.
    /// </summary>
    private FindPlayerInfo playerInfoIsNull;
    void Start()
    {
        // Each registration binds the reply of a server command to the method of this instance
        // named by the string, with the argument type that method expects.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RandomMatch", typeof(FindPlayerInfo));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "BuyPkCount", typeof(int));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UpDateRolePkLastCount", typeof(int));
        // PKOpen stays true after a challenge is sent and is cleared by CloseMatchingPanel, so
        // returning here after a challenge reopens matching automatically.
        if (PKHallRoot.PKOpen)
        {
            StartCoroutine(PKOpen());
        }
    }
    /// <summary>
    /// 刚打开匹配界面，延迟0.2秒后响应匹配按钮方法。
    /// </summary>
    /// <returns>The open.</returns>
    IEnumerator PKOpen()
    {
        yield return new WaitForSeconds(0.2f);
        OnClickMatching();
    }
    /// <summary>
    /// 找人剩余次数修改
    /// </summary>
    /// <param name="data">Data.</param>
    [MethodType(MethodTypeEnum.Instance), CommandID(Command.UpDateRolePkLastCount)]
    public void UpDateRolePkLastCount(int data)
    {
        GameRoleData.RoleData.roleInfoOther.role_pk_last_count = data;
        // The cached count is always updated, but the label is only refreshed while the PKHall
        // scene is loaded.
        if (Application.loadedLevelName == "PKHall")
        {
            Interface.FindChild("Time").GetComponent<UILabel>().text = GameRoleData.RoleData.roleInfoOther.role_pk_last_count.ToString();
        }
    }
    /// <summary>
    /// 获得匹配到的玩家信息
    /// </summary>
    /// <param name="retValue">Ret value.</param>
    [CommandID(Command.RandomMatch), MethodType(MethodTypeEnum.Static)]
    public void RandomMatch(FindPlayerInfo retValue)
    {
        // A null reply leaves the panel, the cached record and the stored id unchanged.
        if (retValue != null)
        {
            WhoIsHurt.whoIsHurt = new FindPlayerInfo();
            WhoIsHurt.whoIsHurt = retValue;
            // Persisting the opponent id lets OnClickMatching recognise the same opponent later;
            // ReceivePkDataInPKHall deletes this key once a fight result arrives.
            PlayerPrefs.SetInt("Match" + GameRoleData.RoleData.roleInfo.login_id, (int)retValue.nLoginID);
            SetMatching(retValue);

        }
    }
    /// <summary>
    /// 购买挑战次数返回信息
    /// </summary>
    /// <param name="retValue">Ret value.</param>
    [MethodType(MethodTypeEnum.Static), CommandID(Command.BuyPkCount)]
    public void BuyPkCount(int retValue)
    {
        // A negative reply is a failed purchase; any other value is stored as the new total of
        // bought attempts.
        if (retValue < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ModernBuyNoOK);
        }
        else
        {
            GameRoleData.RoleData.roleInfoOther.role_pk_buycount = retValue;
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ModernBuyOK);
        }
    }
    //点击匹配
    void OnClickMatching()
    {
        // Three cases: a stored id that equals the cached WhoIsHurt record's id redisplays that
        // record without a server call; a stored id with no cached record asks the server for that
        // same opponent by id; no stored id requests a random match with -1. If an id is stored
        // and a cached record exists with a different id, nothing happens.
        if (PlayerPrefs.HasKey("Match" + GameRoleData.RoleData.roleInfo.login_id))
        {
            if (WhoIsHurt.whoIsHurt != null)
            {
                if (WhoIsHurt.whoIsHurt.nLoginID == PlayerPrefs.GetInt("Match" + GameRoleData.RoleData.roleInfo.login_id))
                {
                    SetMatching(WhoIsHurt.whoIsHurt);
                }
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)Command.RandomMatch, (long)PlayerPrefs.GetInt("Match" + GameRoleData.RoleData.roleInfo.login_id), false);
            }
        }
        else
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)Command.RandomMatch, -1L, true);
        }

    }
    //设置匹配对手界面
    void SetMatching(FindPlayerInfo playerInfo)
    {
        // Remembered for the button handlers, which treat null as no opponent shown.
        playerInfoIsNull = playerInfo;

        transform.FindChild("Anchor/MatchingPanel").gameObject.SetActive(true);
		Interface.FindChild("Time").GetComponent<UILabel>().text = GameRoleData.RoleData.roleInfoOther.role_pk_last_count.ToString();

        // With no opponent, the waiting text is shown, the sprite hidden, and every Information
        // child label set to "???".
        if (playerInfo == null)
        {
            Interface.FindChild("Text").gameObject.SetActive(true);
            Interface.FindChild("OtherPlayer/Sprite").gameObject.SetActive(false);
            for (int i = 0; i < Interface.FindChild("Information").childCount; i++)
            {
                Interface.FindChild("Information").GetChild(i).GetComponent<UILabel>().text = "???";
            }
        }
        else
        {
            Interface.FindChild("Text").gameObject.SetActive(false);
            Interface.FindChild("OtherPlayer/Sprite").gameObject.SetActive(true);
            Interface.FindChild("OtherPlayer/Sprite").GetComponent<UISpriteAnimation>().namePrefix = "daiji";
            CommonMethod.SetAnimation((AnimationType)playerInfo.nProfession, playerInfo.nSex, Interface.FindChild("OtherPlayer/Sprite").GetComponent<UISpriteAnimation>(), "daiji");
            Interface.FindChild("Information").FindChild("Leve").GetComponent<UILabel>().text = "Lv:" + playerInfo.nLevel;
            Interface.FindChild("Information").FindChild("Name").GetComponent<UILabel>().text = playerInfo.strName;
            Interface.FindChild("Information").FindChild("Occupation").GetComponent<UILabel>().text = GeneralFunction.GetProfession(playerInfo.nProfession);
            Interface.FindChild("Information").FindChild("Record").GetComponent<UILabel>().text = playerInfo.nWinCount + "胜" + playerInfo.nEqualCount + "平" + playerInfo.nLoseCount + "败";
            // The win ratio is wins over all games, shown as a raw float, e.g. 3 wins, 1 draw and
            // 1 loss give 3/5 = 0.6; with no games it shows "0" instead of dividing by zero.
            if (playerInfo.nWinCount + playerInfo.nEqualCount + playerInfo.nLoseCount != 0)
            {
                Interface.FindChild("Information").FindChild("Win").GetComponent<UILabel>().text = string.Empty + (float)playerInfo.nWinCount / (playerInfo.nWinCount + playerInfo.nEqualCount + playerInfo.nLoseCount);
            }
            else
            {
                Interface.FindChild("Information").FindChild("Win").GetComponent<UILabel>().text = "0";
            }
        }
    }
    /// <summary>
    /// 点击购买挑战次数
    /// </summary>
    void OnClickBuyButton()
    {
        if (playerInfoIsNull == null)
        {
            return;
        }
            // The cap is the BasePkCountMax entry for the player's VIP level. With a cap of 3:
            // after 2 purchases, 3 > 3 is false and the cost of purchase 3 is offered with
            // "(2/3)"; after 3 purchases, 4 > 3 is true and only the limit message with "(3/3)"
            // appears.
            if (GameRoleData.RoleData.roleInfoOther.role_pk_buycount + 1 > GameFileData.BaseData.baseVipExtraReward.FirstOrDefault((c) => { return c.base_type == (int)BaseDataType.BasePkCountMax && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip; }).total_count)
            {
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.BuyPKCountNull + Environment.NewLine + "(" + GameRoleData.RoleData.roleInfoOther.role_pk_buycount + "/" + GameFileData.BaseData.baseVipExtraReward.FirstOrDefault((c) => { return c.base_type == (int)BaseDataType.BasePkCountMax && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip; }).total_count + ")");
            }
            else
            {
                // The cost row is looked up by the number of the next purchase, not by a fixed
                // price.
                Base_Cost baseCost = GeneralFunction.GetBaseCost(GameRoleData.RoleData.roleInfoOther.role_pk_buycount + 1);
                string moneyType = GeneralFunction.GetMoneySpriteName(baseCost.money_type, false);
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.YouDetermineCost + baseCost.money_cost + moneyType + "?" + Environment.NewLine + "(" + GameRoleData.RoleData.roleInfoOther.role_pk_buycount + "/" + GameFileData.BaseData.baseVipExtraReward.FirstOrDefault((c) => { return c.base_type == (int)BaseDataType.BasePkCountMax && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip; }).total_count + ")", DoBuy);
            }
    }
    /// <summary>
    /// 确定购买挑战次数
    /// </summary>
    void DoBuy()
    {
        // The cost is looked up again at confirm time; the request for one attempt is sent only
        // when doYouHaveMoney returns an empty string, and the reply arrives in BuyPkCount.
        Base_Cost baseCost = GeneralFunction.GetBaseCost(GameRoleData.RoleData.roleInfoOther.role_pk_buycount + 1);
        string moneyType = GeneralFunction.doYouHaveMoney(baseCost.money_type, baseCost.money_cost);
        if (moneyType == string.Empty)
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)Command.BuyPkCount, 1);
        }
    }
    //点击挑战
    void OnClickInheritButton()
    {
        // A challenge needs at least one remaining attempt and a shown opponent; the target id is
        // read from PlayerPrefs, not from playerInfoIsNull.
        if (GameRoleData.RoleData.roleInfoOther.role_pk_last_count <= 0)
        {
            return;
        }
        if (playerInfoIsNull == null)
        {
            return;
        }
        // Set before the request, so the matching panel reopens the next time this controller's
        // Start runs.
        PKHallRoot.PKOpen = true;
        Env.TheU3DClient.BeginInvokeServiceService((int)Command.OtherPlayerInfo, (long)PlayerPrefs.GetInt("Match" + GameRoleData.RoleData.roleInfo.login_id));
    }

    //换一个
    void OnClickChangeButton()
    {
        if (GameRoleData.RoleData.roleInfoOther.role_pk_last_count <= 0)
        {
            return;
        }
        if (playerInfoIsNull == null)
        {
            return;
        }
        // The change cost is the BasePKFlushCost entry: base_value is the price, and base_type
        // picks the gold label for GoldMoney and the ingot label for any other type.
        Base_Data data = GameFileData.BaseData.baseDatas.FirstOrDefault((c) => { return c.base_id == (int)BasePK.BasePKFlushCost; });
        string moneyValue = string.Empty;
        if (data.base_type == (int)MoneyType.GoldMoney)
        {
            moneyValue = ChineseScript.Gold;
        }
        else
        {
            moneyValue = ChineseScript.GoldIngot;
        }
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.YouDetermineCost + data.base_value + moneyValue + "?", OnClickChangeButtonOK);
    }
    //换一个OK
    void OnClickChangeButtonOK()
    {
        // Asks for a new random opponent (-1) with the flag false, while the first request in
        // OnClickMatching passes true; the result arrives in RandomMatch and replaces the stored
        // id.
        Env.TheU3DClient.BeginInvokeServiceService((int)Command.RandomMatch, -1L, false);
    }
    //取消匹配
    void CloseMatchingPanel()
    {
        // Clearing the flag stops Start from reopening the panel automatically.
        PKHallRoot.PKOpen = false;
        SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().MatchingPanel.SetActive(false);

    }

}
