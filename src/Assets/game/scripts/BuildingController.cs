/*
 * Popup panel that shows details for whichever building was clicked and offers one use button.
 * When enabled, it copies the building's name, description and sprite, and labels the button by
 * building type. For Home, it also starts a coroutine that counts down the owned house item's
 * cooldown and hides the button until it ends. The use button calls back into the building's own
 * Use, then closes the panel. Closing stops the countdown and hides the panel.
 */
using UnityEngine; 
using System;
using System.Collections;
using System.Linq;

public class BuildingController : MonoBehaviour {
    public BuildingObject buildingObject;
    public UILabel buildingName;
    public UILabel buildingLv;
    public UILabel buildingDesc;
    public UISprite buildSprite;

    public enum BuildingType
    {
        None, // 禁用
        Forge, //锻造厂
        Home,
        Shop, //商店
        MoneyTree, //摇钱树(许愿树)
        Work,
        BlackShop, // 黑市
        Antique,  //古董商
        Fate, //命格店
        Company, //公司
    }
    /// <summary>
    /// Runs on each activation and reads buildingObject at once, so the caller must assign it
    /// before activating the panel.
    /// </summary>
    void OnEnable()
    {
        buildingName.text = buildingObject.buildingName;
        buildingDesc.text = buildingObject.buildingDesc;
        buildSprite.atlas = buildingObject.buildingSprite.atlas;
        buildSprite.spriteName = buildingObject.buildingSprite.spriteName;
        buildSprite.MakePixelPerfect();
        // Re-shown on every open because the Home countdown hides this button while the cooldown
        // is running.
        transform.FindChild("BtnUse").gameObject.SetActive(true);
        UILabel btnLabel = transform.FindChild("BtnUse").GetComponentInChildren<UILabel>();   
        switch (buildingObject.buildingType)
        {
            case BuildingType.None:
                break;
            case BuildingType.Forge:
                btnLabel.text = "科技中心";
                break;
            case BuildingType.Home:
                btnLabel.text = "家园";
                // Started by name so OnClickClose can stop it with the same string.
                StartCoroutine("SetRoomsAndCarsTime");
                break;
            case BuildingType.Shop:
                // Shrinks the Shop sprite to 90% of the size left by MakePixelPerfect above; Fate
                // below uses 80%.
                buildSprite.transform.localScale = new Vector3(buildSprite.transform.localScale.x * 0.9f, buildSprite.transform.localScale.y * 0.9f, 1.0f);
                btnLabel.text = "商店";
                break;
            case BuildingType.MoneyTree:
                btnLabel.text = "许愿树";
                break;
            case BuildingType.Work:
                btnLabel.text = "公司";
                break;
            case BuildingType.BlackShop:
                btnLabel.text = "黑市";
                break;
            case BuildingType.Antique:
                btnLabel.text = "古董店";
                break;
            case BuildingType.Fate:
                btnLabel.text = "占卜师";
                buildSprite.transform.localScale = new Vector3(buildSprite.transform.localScale.x * 0.8f, buildSprite.transform.localScale.y * 0.8f, 1.0f);
                break;
            case BuildingType.Company:
                btnLabel.text = "公会";
                break;
        }
    }

    /// <summary>
    /// Stops the Home countdown by name before hiding, so the description and button are no longer
    /// rewritten while closed.
    /// </summary>
    void OnClickClose()
    {        
        StopCoroutine("SetRoomsAndCarsTime");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Delegates the building's action to BuildingObject.Use and then closes the panel; does
    /// nothing when no building is assigned.
    /// </summary>
    private void OnCliclUse()
    {
        if (buildingObject != null)
        {
            buildingObject.Use();
            OnClickClose();
        }
    }
    /// <summary>
    /// Does work only when the role owns a house, whose id is role_house. Once a second while the
    /// ready time is in the future, it shows the remaining time and keeps the button hidden. After
    /// that, it shows the claimable amount and re-enables the button as a claim button.
    /// </summary>
    IEnumerator SetRoomsAndCarsTime()
    {
        if (Client.GameRoleData.RoleData.roleInfoOther.role_house > 0)
        {
            UILabel btnLabel = transform.FindChild("BtnUse").GetComponentInChildren<UILabel>();
            GameServer.Model.Base_Item baseItem = Client.GeneralFunction.GetMyItem(Client.GameRoleData.RoleData.roleInfoOther.role_house);
            // Ready time is the last use time plus the house base item's item_cooling_time in
            // seconds; e.g. last use 10:00:00 with cooling 3600 gives 11:00:00.
            DateTime houseUseTime = Client.GameRoleData.RoleData.roleInfoOther.role_house_use_time.AddSeconds(Client.GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == Client.GameRoleData.RoleData.roleInfoOther.role_house).item_cooling_time);
            // Compares against the local clock on each pass, so the loop ends on the first tick
            // after the ready time; if it has already passed, the loop body never runs.
            while (DateTime.Compare(houseUseTime, DateTime.Now) > 0)
            {                
                buildingDesc.text = SetTheTime(houseUseTime) + System.Environment.NewLine + "后可可领取" + System.Environment.NewLine + baseItem.item_effect + "点体力点";
                transform.FindChild("BtnUse").gameObject.SetActive(false);
                yield return new WaitForSeconds(1);
            }
            buildingDesc.text = "可领取" + baseItem.item_effect + "点体力点";
            transform.FindChild("BtnUse").gameObject.SetActive(true);
            btnLabel.text = "领取";
        }
        yield return new WaitForEndOfFrame();
    }  
    /// <summary>
    /// Returns an empty string unless the target is still in the future. Otherwise it returns the
    /// Rest label, a newline, then an optional unpadded day count and HH:MM:SS; e.g. 1 day 2 h 5
    /// min 30 s gives "1:02:05:30", and 45 s gives "00:00:45".
    /// </summary>
    string SetTheTime(DateTime TimeAft)
    {        
        string timeFormPersAfk = string.Empty;
        if (DateTime.Compare(TimeAft, DateTime.Now) > 0)
        {
            System.TimeSpan startTimeSpn = new System.TimeSpan(TimeAft.Ticks);
            System.TimeSpan longTimeSpan;
            System.TimeSpan ts1 = new System.TimeSpan(System.DateTime.Now.Ticks);

            System.TimeSpan ts = startTimeSpn.Subtract(ts1);
            // Target is already known to be later than now, so Duration only guarantees a
            // non-negative span.
            longTimeSpan = ts.Duration();

            timeFormPersAfk = Client.ChineseScript.Rest + ":" + System.Environment.NewLine;
            if (longTimeSpan.Days > 0)
            {
                timeFormPersAfk += longTimeSpan.Days + ":";
            }
            // Each part pads the same way: above 9 as is, 1 to 9 with a leading zero, 0 as "00".
            if (longTimeSpan.Hours>9)
            {
                timeFormPersAfk += longTimeSpan.Hours+":";
            }
            else if (longTimeSpan.Hours>0)
            {
                timeFormPersAfk += "0" + longTimeSpan.Hours + ":";
            }
            else
                 timeFormPersAfk += "00:";
            if (longTimeSpan.Minutes>9)
            {
                timeFormPersAfk += longTimeSpan.Minutes + ":";
            }
            else if (longTimeSpan.Minutes>0)
            {
                timeFormPersAfk += "0" + longTimeSpan.Minutes + ":";
            }
            else
                timeFormPersAfk += "00:";
            if (longTimeSpan.Seconds > 9)
            {
                timeFormPersAfk += string.Empty + longTimeSpan.Seconds;
            }
            else if (longTimeSpan.Seconds > 0)
            {
                timeFormPersAfk += "0" + longTimeSpan.Seconds;
            }
            else
                timeFormPersAfk += "00";
        }
        return timeFormPersAfk;
    }
}
