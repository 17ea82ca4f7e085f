/*
 * Drives the equipment inlay panel. A chosen equipment's holes are loaded into myMetagems and
 * copied into myTemporaryMetagems, which holds pending edits. In myMetagems, -1 marks a hole still
 * to be opened, 0 an open empty hole, and a value above 0 a gem item id, as the branches below
 * show. Clicking a hole stores its index in holeNum, which the later choose, open, inlay and
 * retrieve steps all read, so a hole must be clicked first. Opening a hole sends service command
 * 11, and an inlay or retrieve sends command 10 with a whole hole array. The replies arrive at
 * OpenEquipHole and EquipSetJewel, which reload the equipment so the panel is redrawn.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib.GameService;
using GameServer.Model;
using Client;
using GameLib.BetterSerialize;
using GameServer.ShareModel;

public class InlayController : MonoBehaviour {
    public GameObject Gem;
    public GameObject InlayButton;
    public GameObject Item;

    /// <summary>
    /// -1 means no equipment is chosen; the click handlers here and in GemDrag act only when this
    /// is above 0.
    /// </summary>
    public int myInlayEquipmentId = -1;
    /// <summary>
    /// Hole states as loaded from the equipment, indexed by hole number; GemDrag reads it to allow
    /// drags only from holes with no loaded gem.
    /// </summary>
    public List<int> myMetagems = new List<int>();
    /// <summary>
    /// Pending copy of myMetagems, edited by gem choice and by GemDrag; the inlay button sends this
    /// whole array.
    /// </summary>
    public List<int> myTemporaryMetagems = new List<int>();
    /// <summary>
    /// 我选择要镶嵌的装备
    /// </summary>
    Role_Equipment myEquipment;
    /// <summary>
    /// 我选择要镶嵌的宝石
    /// </summary>
    Base_Item myGem;

    /// <summary>
    /// Index of the last clicked hole, parsed from the slot name; the choose, open, inlay and
    /// retrieve steps and EquipSetJewel all read it.
    /// </summary>
    int holeNum;
    Role_Pack packGem;
    /// <summary>
    /// Price entry looked up when an unopened hole is clicked, and read again by DoUnLock after the
    /// player confirms.
    /// </summary>
    Base_Data baseData;
    /// <summary>
    /// Message queued by the inlay or retrieve button; EquipSetJewel shows it and clears it after a
    /// successful reply.
    /// </summary>
    string showMessage;

    // Use this for initialization
    void Start () {
        // Registers this instance so the asynchronous replies reach the CommandID-tagged methods
        // below.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "OpenEquipHole", typeof(bool));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "EquipSetJewel", typeof(bool));
    }

    /// <summary>
    /// 选择要镶嵌的物品触发事件
    /// </summary>
    /// <param name="chooseMyInlayEquipmentId">我们选择的要镶嵌的装备ID</param>
    public void ChooseMyInlayEquipment(int chooseMyInlayEquipmentId) {
        myInlayEquipmentId = chooseMyInlayEquipmentId;
        myEquipment = GeneralFunction.GetMyEquipment(myInlayEquipmentId);
        myMetagems = GeneralFunction.GetMetagems(myEquipment);
        // Serializing and then deserializing gives myTemporaryMetagems a separate list, so pending
        // edits leave myMetagems as loaded.
        byte[] bt = new byte[0];
        Serialization.SerializeTo(myMetagems, ref bt, 0);
        int length;
        myTemporaryMetagems = Serialization.DeserializeFrom<List<int>>(bt, 0, out length);

        CommonMethod.SetSprite(GameDataType.ITEM_EQUIP, myEquipment.equip_type_id, Item.transform.FindChild("Icon").GetComponent<UISprite>());
        // Redraws each hole from its state, so a slot named Gem0, Gem1 and so on must exist under
        // Gem for every list entry.
        for (int i = 0; i < myMetagems.Count; i++) {
            if (myMetagems[i] == -1) {
                CommonMethod.SetSprite(GameDataType.Null, -1, Gem.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>());
                Gem.transform.FindChild("Gem" + i).FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            }
            else if (myMetagems[i] == 0) {
                CommonMethod.SetSprite(GameDataType.Null, 0, Gem.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>());
                Gem.transform.FindChild("Gem" + i).FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            }
            else if (myMetagems[i] > 0) {
                CommonMethod.SetSprite(GameDataType.ITEM_JEWEL, myMetagems[i], Gem.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>());
                myGem = GeneralFunction.GetMyItem(myMetagems[i]);
                GeneralFunction.SetMyGemParts(Gem.transform.FindChild("Gem" + i), myGem);
            }
        }
        // Clears every hole checkmark after the reload.
        ChooseInlayGem(-1);
    }

    /// <summary>
    /// 清空我们选择的装备ID
    /// </summary>
    public void ChooseMyInlayEquipmentNull() {
        myInlayEquipmentId = -1;
        Item.transform.FindChild("Icon").GetComponent<UISprite>().atlas = null;
        // Every hole is set to -1, and its icon and label are blanked.
        for (int i = 0; i < myMetagems.Count; i++) {
            myMetagems[i] = -1;
            CommonMethod.SetSprite(GameDataType.Null, -1, Gem.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>());
            Gem.transform.FindChild("Gem" + i).FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        }
        ChooseInlayGem(-1);
    }

    /// <summary>
    /// 点击孔触发事件
    /// </summary>
    /// <param name="game">点击的孔</param>
    /// <param name="OnClickBool">是否弹出取回宝石的确认</param>
    private void OnClickTheGem(GameObject game, bool OnClickBool = true) {
        if (myInlayEquipmentId > 0) {
            // Slot names carry the index after a three-character prefix, so "Gem2" gives 2.
            holeNum = int.Parse(game.name.ToString().Substring(3));
            ChooseInlayGem(holeNum);
            if (myMetagems[holeNum] == -1) {
                // num is 3 minus the number of unopened holes, and it picks the price entry: with
                // holes [5, -1, -1], num is 1 and entry 20003 is read.
                int num = 3;
                for (int i = 0; i < myMetagems.Count; i++) {
                    if (myMetagems[i] == -1) {
                        num--;
                    }
                }
                baseData = GeneralFunction.GetBaseData(20002 + num);
                string str = ChineseScript.YouDetermineCost +
                    int.Parse(baseData.base_value) + System.Environment.NewLine +
                    GeneralFunction.GetMoneySpriteName(baseData.base_type, false) +
                    "打开这个孔吗";
                // Confirming the prompt calls DoUnLock, which sends the open request.
                UnLock(str);
            }
            else if (myMetagems[holeNum] == 0) {
                // An open empty hole shows the gem panel so that a gem can be chosen for it.
                SceneControl.GemPanel.SetActive(true);
                SceneControl.GemPanel.transform.FindChild("BG/Close").gameObject.SetActive(true);
                SceneControl.CharacterPanel.SetActive(false);
            }
            else if (myMetagems[holeNum] > 0) {
                SceneControl.GemPanel.SetActive(true);
                SceneControl.GemPanel.transform.FindChild("BG/Close").gameObject.SetActive(true);
                SceneControl.CharacterPanel.SetActive(false);
                // EquipSetJewel passes false, so reselecting a hole after a server reply does not
                // ask again whether to retrieve the gem.
                if (OnClickBool == true) {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("取回该宝石？", OnClickBackButton, true);
                }
            }
        }
    }

    /// <summary>
    /// 打开和关闭宝石面板
    /// </summary>
    /// <param name="game">点击的孔</param>
    private void OnClickGem(GameObject game) {
        OnClickTheGem(game);
    }

    /// <summary>
    /// 勾选镶嵌的宝石
    /// </summary>
    /// <param name="j">孔编号</param>
    private void ChooseInlayGem(int j) {
        // Hides the checkmarks by child index, so the children of Gem must be named from Gem0
        // upward in order; a j of -1 leaves none checked.
        for (int i = 0; i < Gem.transform.childCount; i++) {
            Gem.transform.FindChild("Gem" + i).FindChild("Checkmark").gameObject.SetActive(false);
        }
        if (j >= 0) {
            Gem.transform.FindChild("Gem" + j).FindChild("Checkmark").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 往洞孔里镶嵌宝石触发事件
    /// </summary>
    /// <param name="chooseMyInlayGemID">我们选择的要镶嵌的宝石ID</param>
    public void ChooseMyInlayGem(int chooseMyInlayGemID) {
        // Only a hole that is open and empty in the loaded list accepts a gem, and it is the hole
        // from the last click.
        if (myMetagems[holeNum] == 0) {
            packGem = GeneralFunction.GetPackItem(chooseMyInlayGemID, ItemType.ITEM_JEWEL);
            if (packGem == null) {
                return;
            }
            // jewelCount is how many more copies of this gem the pending list uses than the loaded
            // list. For example, if the pack holds 2, the pending list has the gem in two holes
            // and the loaded list in none, the count is 2 and the choice is refused because 2 <=
            // 2.
            int jewelCount = 0;
            for (int i = 0; i < myTemporaryMetagems.Count; i++) {
                if (myTemporaryMetagems[i] == packGem.item_id) {
                    jewelCount++;
                }
            }
            for (int i = 0; i < myMetagems.Count; i++) {
                if (myMetagems[i] == packGem.item_id) {
                    jewelCount--;
                }
            }
            if (packGem.item_num <= jewelCount) {
                return;
            }
            // Stores only the pending choice; nothing is sent until the inlay button is pressed.
            myTemporaryMetagems[holeNum] = chooseMyInlayGemID;
            if (packGem != null) {
                myGem = GeneralFunction.GetMyItem(chooseMyInlayGemID);
                GeneralFunction.SetMyGemParts(Gem.transform.FindChild("Gem" + holeNum), myGem);
            }
            else {
                GeneralFunction.SetMyGemPartsNone(Gem.transform.FindChild("Gem" + holeNum));
            }
        }
    }

    private void UnLock(string str) {
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(str, DoUnLock, true);
    }

    private void DoUnLock() {
        // The open request goes out only when the money check returns an empty string.
        string str = GeneralFunction.doYouHaveMoney(baseData.base_type, int.Parse(baseData.base_value));
        if (str == string.Empty) {
            Env.TheU3DClient.BeginInvokeServiceService(11, new object[] { myInlayEquipmentId, holeNum });
        }
    }

    /// <summary>
    /// 开装备孔服务器端的返回
    /// </summary>
    /// <param name="retValue">返回值</param>
    [MethodType(MethodTypeEnum.Asynchronism)]
    [CommandID(11)]
    public void OpenEquipHole(bool retValue) {
        if (retValue == true) {
            // Reloading the equipment redraws the holes, including the newly opened one.
            ChooseMyInlayEquipment(myInlayEquipmentId);
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.OpenEquipHole, null);
        }
    }

    /// <summary>
    /// 装备镶嵌宝石服务器端的返回
    /// </summary>
    /// <param name="retValue">返回值</param>
    [MethodType(MethodTypeEnum.Asynchronism)]
    [CommandID(10)]
    public void EquipSetJewel(bool retValue) {
        if (retValue == true) {
            // The reload resets myTemporaryMetagems from the server state, and the same hole is
            // then reselected without the retrieve prompt.
            ChooseMyInlayEquipment(myInlayEquipmentId);
            OnClickTheGem(Gem.transform.FindChild("Gem" + holeNum).gameObject, false);
            SceneControl.GemPanel.transform.GetComponent<GemController>().UpdateGemPanelWithPageNum();
            // After an inlay the gem panel closes and the character panel returns; after a
            // retrieve the gem panel stays open.
            if (showMessage == ChineseScript.EquipSetJewel1) {
                SceneControl.GemPanel.SetActive(false);
                SceneControl.CharacterPanel.SetActive(true);
            }
            if (showMessage != string.Empty) {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(showMessage, null);
                showMessage = string.Empty;
            }
            // Character items are refreshed only when that panel is showing.
            if (SceneControl.CharacterPanel != null && SceneControl.CharacterPanel.activeSelf == true) {
                SceneControl.CharacterPanel.GetComponent<CharacterControl>().RefreshItems();
            }
        }
    }

    private void OnClickInlayButton() {
        if (myInlayEquipmentId > 0) {
            // The selected hole must hold a pending gem above 0, and the whole pending array is
            // sent, including any other edited holes.
            if (myTemporaryMetagems[holeNum] <= 0) {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ClickGem, null);
            }
            else {
                Env.TheU3DClient.BeginInvokeServiceService(10, new object[] { myInlayEquipmentId, myTemporaryMetagems.ToArray() });
                showMessage = ChineseScript.EquipSetJewel1;
            }
        }
    }

    private void OnClickBackButton() {
        if (myInlayEquipmentId > 0) {
            // Retrieving edits the loaded list, not the pending one, and sends it with this hole
            // set to 0 through the same command 10 that an inlay uses.
            myMetagems[holeNum] = 0;
            Env.TheU3DClient.BeginInvokeServiceService(10, new object[] { myInlayEquipmentId, myMetagems.ToArray() });
            showMessage = ChineseScript.EquipSetJewel2;
        }
    }
}
