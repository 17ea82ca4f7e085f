/*
 * Shows the pack items of type 15008 in a 25-slot grid with paging, along with the gold, ingot and
 * reputation totals. On enable, it rebuilds the list at page 1; UpdateGemPanelWithPageNum rebuilds
 * while keeping the current page. Clicking a slot passes that item's id, or −1 for an empty slot,
 * to whichever of the compound or inlay panels is active. Start registers UpdateMoney with
 * SceneControl's money delegate so the totals can be refreshed from there.
 */
using UnityEngine;
using Client;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;

public class GemController : MonoBehaviour
{
    public GameObject Gems;
    public GameObject Money;
    public GameObject Page;
    /// <summary>
    /// Page count from the last rebuild; it is at least 1, even with no items.
    /// </summary>
    int pageMaxNum = 0;
    /// <summary>
    /// 当前选中玩家包裹宝石列表
    /// </summary>
    List<Role_Pack> gemInPack = new List<Role_Pack>();
    /// <summary>
    /// 当前选中页
    /// </summary>
    public int pageNum = 1;

    #region 初始化
    void Start()
    {
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(UpdateMoney);
    }

    void OnEnable()
    {
        UpdateGemPanel(1);
        UpdateMoney();
    }
    void UpdateMoney()
    {
        Money.transform.FindChild("Gold/Label").GetComponent<UILabel>().text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold);
        Money.transform.FindChild("Ingot/Label").GetComponent<UILabel>().text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold_ingot);
        Money.transform.FindChild("Reputation/Label").GetComponent<UILabel>().text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_reputation);
    }

    public void UpdateGemPanelWithPageNum()
    {
        UpdateGemPanel(pageNum);
    }

    void UpdateGemPanel(int page)
    {
        gemInPack = GeneralFunction.GetPackItemIndexOfType(15008);
        // The page count is the ceiling of count/25 with a minimum of one: 0 items give 1 page, 25
        // give 1, 26 give 2 and 50 give 2.
        if (gemInPack.Count % 25 == 0 && gemInPack.Count != 0)
        {
            pageMaxNum = gemInPack.Count / 25;
        }
        else
        {
            pageMaxNum = gemInPack.Count / 25 + 1;
        }
        // Clamps a page that no longer exists; for example, page 3 becomes page 2 when only 30
        // items remain.
        if (page > pageMaxNum)
        {
            page = pageMaxNum;
        }
        Page.transform.FindChild("Label").GetComponent<UILabel>().text = page + "/" + pageMaxNum;
        Page.SetActive(true);
        // The page indicator is hidden when everything fits on one page.
        if (gemInPack.Count <= 25)
        {
            Page.SetActive(false);
        }

        UpdateGem(page);
        // pageNum is stored only after the clamp, so the Left and Right buttons start from a valid
        // page.
        pageNum = page;
        return;
    }

    /// <summary>
    /// 更新宝石列表
    /// </summary>
    void UpdateGem(int page)
    {
        // Slot i on page p shows pack entry i + (p−1)*25; for example, slot 3 on page 2 shows
        // entry 28. Slots past the end are cleared, and both backgrounds are hidden with alpha 0.
        for (int i = 0; i < 25; i++)
        {
            if (i + (page - 1) * 25 < gemInPack.Count)
            {
                CommonMethod.SetSprite(GameDataType.ITEM_JEWEL, (int)gemInPack[i + (page - 1) * 25].item_id, Gems.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>(), -1);
                Gems.transform.FindChild("Gem" + i).FindChild("Label").GetComponent<UILabel>().text = gemInPack[i + (page - 1) * 25].item_num.ToString();
                // The level is read from the base item entry with the same item_id and is followed
                // by the suffix 级.
                Gems.transform.FindChild("Gem" + i).FindChild("level").GetComponent<UILabel>().text = GameFileData.BaseData.baseItems.FirstOrDefault((GameServer.Model.Base_Item c) => { return c.item_id == gemInPack[i + (page - 1) * 25].item_id; }).item_level + "级";
                Gems.transform.FindChild("Gem" + i).FindChild("BG3").GetComponent<UISprite>().alpha = 1;
                Gems.transform.FindChild("Gem" + i).FindChild("BG2").GetComponent<UISprite>().alpha = 1;
            }
            else
            {
                CommonMethod.SetSprite(GameDataType.Null, 0, Gems.transform.FindChild("Gem" + i).FindChild("Icon").GetComponent<UISprite>(), -1);
                Gems.transform.FindChild("Gem" + i).FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                Gems.transform.FindChild("Gem" + i).FindChild("level").GetComponent<UILabel>().text = string.Empty;
                Gems.transform.FindChild("Gem" + i).FindChild("BG3").GetComponent<UISprite>().alpha = 0;
                Gems.transform.FindChild("Gem" + i).FindChild("BG2").GetComponent<UISprite>().alpha = 0;
            }
        }
    }
    #endregion

    #region 按钮响应方法
    void OnClickGem(GameObject gameObject)
    {
        // Slots are named "Gem" plus their index, so Substring(3) gives the index; for example,
        // "Gem12" gives 12.
        int gemIndex = int.Parse(gameObject.name.Substring(3));
        //如果点击的是非空的宝石
        if (gemIndex + (pageNum - 1) * 25 < gemInPack.Count)
        {
            //选择宝石
            OnClickGem((int)gemInPack[gemIndex + (pageNum - 1) * 25].item_id);
        }
        else
        {
            OnClickGem(-1);
        }
    }

    /// <summary>
    /// Sends the choice to the compound panel if it is active, or else to the inlay panel if that
    /// is active; with neither active, the click does nothing.
    /// </summary>
    void OnClickGem(int gemID)
    {
        if (SceneControl.CompoundPanel.activeSelf)
        {
            SceneControl.CompoundPanel.GetComponent<CompoundController>().ChooseMyCompoundGem(gemID);
        }
        else if (SceneControl.InlayPanel.activeSelf)
        {
            SceneControl.InlayPanel.GetComponent<InlayController>().ChooseMyInlayGem(gemID);
        }
    }

    void OnClickLeft()
    {
        // Paging reuses gemInPack as it is, without rereading the pack; only the label and the
        // slots change.
        if (pageNum - 1 > 0)
        {
            pageNum = pageNum - 1;
            Page.transform.FindChild("Label").GetComponent<UILabel>().text = pageNum + "/" + pageMaxNum;
            UpdateGem(pageNum);
        }
    }
    void OnClickRight()
    {
        if (pageNum < pageMaxNum)
        {
            pageNum = pageNum + 1;
            Page.transform.FindChild("Label").GetComponent<UILabel>().text = pageNum + "/" + pageMaxNum;
            UpdateGem(pageNum);
        }
    }
    void Close()
    {
        // Closing switches back to the character panel.
        SceneControl.GemPanel.SetActive(false);
        SceneControl.CharacterPanel.SetActive(true);
    }

    #endregion
}
