/*
 * Drives a shop panel that sells items from the role's Marke store list in two tabs, the full list
 * and a subset filtered by the Boubigue sale type, with six slots per page. OnClickArms draws a
 * page and records in ArmsPanelDictionary which store entry each slot shows. The buy and icon
 * click handlers read that dictionary back to learn what was clicked. A buy goes through a
 * confirmation popup and a money check before the BlackShopBuyDogz request is sent, and the
 * server's answer arrives in BuyDogz. A side panel shows the role's current item, and while one is
 * held UpdateTime repeats every second to show the remaining time and unlocks Renew once it runs
 * out.
 */
using System;
using System.Collections.Generic;
using Client;
using GameLib.Command;
using GameLib.GameService;
using GameServer.Model;
using UnityEngine;
using System.Linq;

public class BlackShopController : MonoBehaviour
{

    private Transform IntroductionPanel;
    private Transform ArmsIntroduction;
    private Base_Dogz temBaseDogz;
    private Transform oneArms;

    private List<Item_Store> CommonStore;
    private List<Item_Store> BoutiqueStore;

    private Base_Dogz RoleDogz;

    /// <summary>
    /// Maps each slot transform drawn on the current page to the store entry it shows. It is
    /// cleared and refilled by every OnClickArms call, so it only holds the visible page.
    /// Level-locked slots are added too, so icon clicks also work on them.
    /// </summary>
    private Dictionary<Transform, Item_Store> ArmsPanelDictionary = new Dictionary<Transform, Item_Store>();

    /// <summary>
    /// Each tab keeps its own zero-based page, so switching tabs returns to the page that tab was
    /// left on.
    /// </summary>
    private int CommonPage = 0;
    private int BoutiquePage = 0;
    /// <summary>
    /// Selects which list the paging buttons act on: 0 is the common list, any other value is the
    /// boutique list.
    /// </summary>
    private int Who = 0;
    /// <summary>
    /// Set by OnClickBuy and read later by the PopUpBuy callback, so it holds the entry whose buy
    /// button was clicked last.
    /// </summary>
    private Item_Store buyItemStore;

    private void Start()
    {
        IntroductionPanel = gameObject.transform.FindChild("Introduction");
        ArmsIntroduction = gameObject.transform.FindChild("ArmsIntroduction").FindChild("Introduction");
        // Both lists are filtered once here, so entries added to BaseItemStore after Start are not
        // seen by this component.
        CommonStore = GameRoleData.RoleData.BaseItemStore.Where(c => c.store_id == (int)GameServer.ShareModel.StoreItemType.Marke).ToList();
        // Uses the same store_id test plus a sale_type test, so every boutique entry is also in
        // CommonStore.
        BoutiqueStore = GameRoleData.RoleData.BaseItemStore.Where(c => c.store_id == (int) GameServer.ShareModel.StoreItemType.Marke && c.sale_type == (int) GameServer.ShareModel.StoreItemSaleType.Boubigue).ToList();
        // Draws the common tab at its current page and then fills the side panel; both need the
        // transforms found above.
        OnClickCommon();
        Introduction();
        // Registers BuyDogz by name as the handler for its command's response, so the string must
        // match the method name.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "BuyDogz", new[] { typeof(int) });
    }

    private void OnEnable()
    {
        // Refreshes the gold label each time the panel is shown; BuyDogz calls this again to show
        // the balance after a purchase.
        transform.FindChild("Money").GetComponent<UILabel>().text = GameRoleData.RoleData.roleInfo.role_gold.ToString();
    }

    [CommandID((int)ClinetCommandNum.BlackShopBuyDogz)]
    [MethodType(MethodTypeEnum.Response)]
    public void BuyDogz(int retValue)
    {
        // A negative return value is treated as failure and leaves the panel unchanged.
        if(retValue >= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ModernBuyOK);
            OnEnable();
            // Introduction starts a new repeating UpdateTime whenever an item is held, so the
            // running one is cancelled first. Without this, each purchase would add another
            // per-second timer.
            CancelInvoke("UpdateTime");
            Introduction();
        }
    }

    private void OnClickLeft()
    {
        // Paging stops at page 0; a click there does nothing.
        if (Who == 0)
        {
            if (CommonPage>0)
            {
                CommonPage--;
                OnClickArms(CommonStore,CommonPage);
            }
        }
        else
        {
            if (BoutiquePage > 0)
            {
                BoutiquePage--;
                OnClickArms(BoutiqueStore, BoutiquePage);
            }
        }
    }

    private void OnClickRight()
    {
        if (Who == 0)
        {
            // The last page index is (Count - 1) / 6 in integer division. With 13 entries that is
            // 12 / 6 = 2, giving pages 0 to 2. An empty list gives -1 / 6 = 0 in C#, so there is
            // no next page.
            if (CommonPage<(CommonStore.Count -1)/6)
            {
                CommonPage++;
                OnClickArms(CommonStore, CommonPage);
            }
        }
        else
        {
            if (BoutiquePage < (BoutiqueStore.Count - 1)/6)
            {
                BoutiquePage++;
                OnClickArms(BoutiqueStore, BoutiquePage);
            }
        }
    }

    private void OnClickCommon()
    {
        Who = 0;
        OnClickArms(CommonStore, CommonPage);
    }

    private void OnClickBoutique()
    {
        Who = 1;
        OnClickArms(BoutiqueStore, BoutiquePage);
    }

    /// <summary>
    /// Draws one page into six slots named Arms0 to Arms5 under ArmsPanel; slots past the end of
    /// the list are hidden.
    /// </summary>
    private void OnClickArms(List<Item_Store> itemStore,int PageNum)
    {
        ArmsPanelDictionary.Clear();
        for (int i = 0; i < 6; i++)
        {
            oneArms = transform.FindChild("ArmsPanel/Arms" + i);
            // For example, page 2, slot 3 shows entry 3 + 2 * 6 = 15.
            int Index = i + PageNum*6;
            if (Index < itemStore.Count)
            {
                oneArms.gameObject.SetActive(true);
                // Art and name come from the base data entry whose dogz_id equals the store
                // entry's item_id cast to short.
                temBaseDogz = GameFileData.BaseData.baseDogzs.FirstOrDefault(c => c.dogz_id == (short)itemStore[Index].item_id);
                oneArms.FindChild("Icon").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + temBaseDogz.dogz_atlas, typeof(UIAtlas)) as UIAtlas;
                oneArms.FindChild("Icon").GetComponent<UISprite>().spriteName = temBaseDogz.dogz_sprite;
                oneArms.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                // The 0.65 scale is applied after MakePixelPerfect, so the icon is first set to
                // its native size and then shrunk.
                oneArms.FindChild("Icon").localScale = new Vector3(oneArms.FindChild("Icon").localScale.x * (float)0.65, oneArms.FindChild("Icon").localScale.y * (float)0.65, oneArms.FindChild("Icon").localScale.z);
                oneArms.FindChild("Name").GetComponent<UILabel>().text = temBaseDogz.dogz_name;
                // An entry is buyable only when its role_level is at or below the role's level.
                // Otherwise the buy button is swapped for a label giving the required level.
                if (itemStore[Index].role_level <= GameRoleData.RoleData.roleInfo.role_level )
                {
                    // The currency icon follows price_type: PayA gets one sprite and every other
                    // pay type gets the other.
                    if (itemStore[Index].price_type == (int)GameServer.ShareModel.StoreItemPayType.PayA)
                    {
                        oneArms.FindChild("Buy/MoneyS").GetComponent<UISprite>().spriteName = "_0052_jinbi";
                    }
                    else
                    {
                        oneArms.FindChild("Buy/MoneyS").GetComponent<UISprite>().spriteName = "_0018_yuanbao";
                    }
                    oneArms.FindChild("Level").gameObject.SetActive(false);
                    oneArms.FindChild("Buy").gameObject.SetActive(true);
                    // The shown price is original_price times price_discount, the same product
                    // that PopUpBuy checks against the role's money.
                    oneArms.FindChild("Buy/Money").GetComponent<UILabel>().text = (itemStore[Index].original_price*itemStore[Index].price_discount).ToString();
                    ArmsPanelDictionary.Add(oneArms, itemStore[Index]);
                } 
                else
                {
                    oneArms.FindChild("Buy").gameObject.SetActive(false);
                    oneArms.FindChild("Level").gameObject.SetActive(true);
                    oneArms.FindChild("Level/Level").GetComponent<UILabel>().text = "需" + itemStore[Index].role_level + "级后开放";
                    ArmsPanelDictionary.Add(oneArms, itemStore[Index]);
                }
            }
            else
            {
                oneArms.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The clicked object is the buy button, and its parent's parent is the slot transform keyed in
    /// ArmsPanelDictionary. The click therefore only resolves for slots drawn by the latest
    /// OnClickArms. When the role already holds an item, an extra message is put before the usual
    /// confirmation text.
    /// </summary>
    private void OnClickBuy(GameObject gameObject)
    {
        string str;
        if (GameRoleData.RoleData.roleDogz != null)
        {
            str = ChineseScript.ModernClickBuybefore + ChineseScript.ModernClickBuy;
        }
        else
        {
            str = ChineseScript.ModernClickBuy;
        }
        buyItemStore = ArmsPanelDictionary[gameObject.transform.parent.parent];
        // The purchase itself waits for PopUpBuy, which the popup calls back.
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(str, PopUpBuy, true);
    }

    private void PopUpBuy()
    {
        // The price is cast to int for the money check. The request is sent only when
        // doYouHaveMoney returns an empty string; any other result sends nothing here.
        string str = GeneralFunction.doYouHaveMoney(buyItemStore.price_type, (int)(buyItemStore.original_price*buyItemStore.price_discount));
        if (str == string.Empty)
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)ClinetCommandNum.BlackShopBuyDogz, new object[] { buyItemStore.store_item_id });
        }
    }

    private void ArmsIntroductionClose()
    {
        ArmsIntroduction.gameObject.SetActive(false);
    }

    private void OnClickIcon(GameObject gameObject)
    {
        // The clicked object is the icon, one level below the slot, so its parent is the
        // dictionary key. The detail panel is moved to that slot's local position.
        ArmsIntroduction.gameObject.SetActive(true);
        ArmsIntroduction.localPosition = gameObject.transform.parent.localPosition;
        short dogzId = (short)ArmsPanelDictionary[gameObject.transform.parent].item_id;
        temBaseDogz = GameFileData.BaseData.baseDogzs.FirstOrDefault(c => c.dogz_id == dogzId);
        ArmsIntroduction.FindChild("Name").GetComponent<UILabel>().text = temBaseDogz.dogz_name;
        ArmsIntroduction.FindChild("Icon").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + temBaseDogz.dogz_atlas, typeof(UIAtlas)) as UIAtlas;
        ArmsIntroduction.FindChild("Icon").GetComponent<UISprite>().spriteName = temBaseDogz.dogz_sprite;
        ArmsIntroduction.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
        ArmsIntroduction.FindChild("Attribute/Attribute0/Num").GetComponent<UILabel>().text = temBaseDogz.dogz_ATC.ToString();
        ArmsIntroduction.FindChild("Attribute/Attribute1/Num").GetComponent<UILabel>().text = ChineseScript.FullScreen;
        ArmsIntroduction.FindChild("Attribute/Attribute2/Label").GetComponent<UILabel>().text = ChineseScript.Introduction+":"+temBaseDogz.introducetion;
    }

    //店铺里面
    public void Introduction()
    {
           // With no item held, Renew is greyed and its collider is disabled, and the rest of the
           // panel is left unfilled. Otherwise RoleDogz is set from base data, which OnClickRenew
           // relies on, and UpdateTime starts after 0.1 seconds and repeats every second.
           if (GameRoleData.RoleData.roleDogz == null )
           {
               IntroductionPanel.FindChild("Renew").GetComponent<BoxCollider>().enabled = false;
               IntroductionPanel.FindChild("Renew").FindChild("Background").GetComponent<UISprite>().color = new Color(0, 0, 0);
               IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().text = "[3e3e3e]续费[-]";
               IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().effectColor = new Color(1, 1, 1);
           }
           else
           {
               RoleDogz = GameFileData.BaseData.baseDogzs.FirstOrDefault(c => c.dogz_id == GameRoleData.RoleData.roleDogz.dogz_id);
               IntroductionPanel.FindChild("Name").GetComponent<UILabel>().text = RoleDogz.dogz_name;
               IntroductionPanel.FindChild("Icon").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + RoleDogz.dogz_atlas, typeof(UIAtlas)) as UIAtlas;
               IntroductionPanel.FindChild("Icon").GetComponent<UISprite>().spriteName = RoleDogz.dogz_sprite;
               IntroductionPanel.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
               IntroductionPanel.FindChild("Attribute/Attribute0/Num").GetComponent<UILabel>().text = RoleDogz.dogz_ATC.ToString();
               IntroductionPanel.FindChild("Attribute/Attribute1/Num").GetComponent<UILabel>().text = ChineseScript.FullScreen;
               IntroductionPanel.FindChild("Attribute/Attribute2/Label").GetComponent<UILabel>().text = ChineseScript.Introduction + ":" + RoleDogz.introducetion;
               InvokeRepeating("UpdateTime", 0.1f, 1);
           }
    }

    private void UpdateTime()
    {
        if (GameRoleData.RoleData.roleDogz != null)
        {
            // While the due time is still ahead, Renew stays disabled and the remaining time is
            // shown. Once the due time has passed, Renew is enabled and the time reads [--].
            if (DateTime.Compare(GameRoleData.RoleData.roleDogz.dogz_Due_Time, DateTime.Now) > 0)
            {
                IntroductionPanel.FindChild("Renew").GetComponent<BoxCollider>().enabled = false;
                IntroductionPanel.FindChild("Renew").FindChild("Background").GetComponent<UISprite>().color = new Color(0, 0, 0);
                IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().text = "[3e3e3e]续费[-]";
                IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().effectColor = new Color(1, 1, 1);
                // The difference is taken through tick-based TimeSpans and made positive by
                // Duration.
                TimeSpan ts1 = new TimeSpan(GameRoleData.RoleData.roleDogz.dogz_Due_Time.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan ts = ts1.Subtract(ts2);
                TimeSpan TheDuration = ts.Duration();
                IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text = ChineseScript.Rest + "[";
                // Days appear only when above zero and are not padded; hours, minutes and seconds
                // are always two digits. For example, 1 day, 3 hours, 5 minutes and 42 seconds
                // shows as [1:03:05:42], and 4 minutes 0 seconds shows as [00:04:00].
                if (TheDuration.Days > 0)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += TheDuration.Days + ":";
                if (TheDuration.Hours > 9)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += TheDuration.Hours + ":";
                else if (TheDuration.Hours > 0)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "0" + TheDuration.Hours + ":";
                else
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "00:";
                if (TheDuration.Minutes > 9)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += TheDuration.Minutes + ":";
                else if (TheDuration.Minutes > 0)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "0" + TheDuration.Minutes + ":";
                else
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "00:";
                if (TheDuration.Seconds > 9)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "" + TheDuration.Seconds;
                else if (TheDuration.Seconds > 0)
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "0" + TheDuration.Seconds;
                else
                    IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "00";
                IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text += "]";
            }
            else
            {
                IntroductionPanel.FindChild("Renew").GetComponent<BoxCollider>().enabled = true;
                IntroductionPanel.FindChild("Renew").FindChild("Background").GetComponent<UISprite>().color = new Color(1,1,1);
                IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().text = "[ffffff]续费[-]";
                IntroductionPanel.FindChild("Renew").FindChild("Label").GetComponent<UILabel>().effectColor = new Color((float)0.5,(float)0.22,0);
                IntroductionPanel.FindChild("Time").GetComponent<UILabel>().text = ChineseScript.Rest + "[--]";
            }
        }
    }

    //店铺里面
    private void Close()
    {
        this.gameObject.SetActive(false);
    }

    private void OnClickRenew()
    {
        // Looks for a Marke store entry whose item_id equals the held item's id; Renew is only
        // enabled by UpdateTime, which runs only after Introduction has set RoleDogz. If no entry
        // matches, nothing is sent. Otherwise the same command as a normal purchase goes out,
        // without the popup.
        Item_Store itemStore = GameRoleData.RoleData.BaseItemStore.FirstOrDefault(c =>c.store_id==(int)GameServer.ShareModel.StoreItemType.Marke&& c.item_id == RoleDogz.dogz_id); //续费
        if (itemStore == null)
            return;
        Env.TheU3DClient.BeginInvokeServiceService((int)ClinetCommandNum.BlackShopBuyDogz, new object[] { itemStore.store_item_id });
    }
}
