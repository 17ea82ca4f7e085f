/*
 * Shows one cell of the slot-machine board that LuckyController drives. Assigning SlotData fills
 * the reward icon, the count badge and the quality frame. Selected toggles the highlight object.
 * ShowResult lights the cell and adds its reward text to the controller's own record. After a spin
 * the controller calls Blink on every cell, but only selected cells flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuckyItemObject : MonoBehaviour {

    public LuckyController luckyController;
    private GameServer.Model.Base_Slot_Machine_Reward slotData;
    public GameObject Num;
    public UISprite Kuang;
    public GameObject Select;

    private bool mSelected = false;
    /// <summary>
    /// Cached board index; -1 means it has not yet been parsed from the object name.
    /// </summary>
    private int pos = -1;

    public GameServer.Model.Base_Slot_Machine_Reward SlotData
    {
        get { return slotData; }
        set 
        {
            slotData = value;
            UpdateInfo();
        }
    }

    public bool Selected
    {
        get { return mSelected; }
        set 
        {
            mSelected = value;
            Select.gameObject.SetActive(mSelected);
        }
    }

    /// <summary>
    /// Parsed once from the GameObject name with "Lucky" removed, so "Lucky7" gives 7. The
    /// controller's landing arithmetic treats this number as the cell's index in Luckys.
    /// </summary>
    public int Pos { get { if (pos < 0) { pos = int.Parse(this.name.Replace("Lucky", string.Empty)); } return pos; } }

    public void ShowResult()
    {
        Selected = true;
        luckyController.UpdateRecord(string.Format(LuckyController.MyRecordText, LuckyController.GetItemName(slotData)));
    }

    public void Blink()
    {
        if (mSelected)
        {
            StartCoroutine(blink());
        }
    }

    /// <summary>
    /// Seven toggles 0.2 s apart take 1.4 s, the same time StartLottery waits. The odd count means
    /// a lit highlight ends up switched off.
    /// </summary>
    IEnumerator blink()
    {
        for (int i = 0; i < LuckyController.BlinkNum; i++)
        {
            yield return new WaitForSeconds(LuckyController.BlinkRate);
            Select.SetActive(!Select.activeSelf);
        }
    }
	
    void UpdateInfo()
    {
        GameServer.ShareModel.ItemValue ItemData = new GameServer.ShareModel.ItemValue 
        {
            nItemID = SlotData.item_id,
            nType = SlotData.item_type,
            nValue = SlotData.item_num
        };
        transform.GetComponent<EmailRewardObject>().UpdateInfo(ItemData);

        // Item type 15001 hides the badge. Otherwise the badge background is stretched to the
        // label's scaled width plus 8.
        if (SlotData.item_type != 15001)
        {
            Num.gameObject.SetActive(true);
            Num.transform.Find("Label").GetComponent<UILabel>().text = Client.CommonMethod.SwapNum(SlotData.item_num);
            Num.transform.Find("Sprite").localScale = new Vector3(Num.transform.Find("Label").GetComponent<UILabel>().relativeSize.x * Num.transform.Find("Label").transform.localScale.x + 8,
                Num.transform.Find("Sprite").localScale.y, Num.transform.Find("Sprite").localScale.z);
        }
        else
        {
            Num.gameObject.SetActive(false);
        }
        // Any reward_quality not listed here keeps the previous frame sprite.
        switch (SlotData.reward_quality)
        {
            case 11001: Kuang.spriteName = "huangkuang"; break;
            case 11002: Kuang.spriteName = "huangkuang"; break;
            case 11003: Kuang.spriteName = "zikuang"; break;
            case 11004: Kuang.spriteName = "lankuang"; break;
            case 11005: Kuang.spriteName = "putongkuang"; break;
        }
    }

    void OnClick()
    {

    }
}
