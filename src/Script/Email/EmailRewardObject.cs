/*
 * Draws one reward entry of a mail: UpdateInfo picks an icon and a numeric label from the item's
 * nType, and a click opens the introduction panel for rewards that have base data. Several types
 * load a fixed atlas and sprite from Resources, Gold, Ingot and Reputation use
 * CommonMethod.SetSprite with a colour-tagged label, and any other type falls back to SetSprite by
 * the cast type. A null item hides the whole entry.
 */
using UnityEngine;
using System.Linq;
using GameServer.ShareModel;
using Client;
using GameLib.BetterSerialize;

public class EmailRewardObject : MonoBehaviour 
{
	/// <summary>
	/// Kept so OnClick can look up the clicked reward; UpdateInfo stores it even when null, and
	/// OnClick then does nothing.
	/// </summary>
	public ItemValue ItemData;
	public UISprite Icon;
	public UILabel label;
	/// <summary>
	/// Optional backing sprite stretched to the label's width; left untouched when unassigned.
	/// </summary>
	public UISprite heidi;

	public void UpdateInfo(ItemValue data)
	{
		ItemData = data;
		if (ItemData == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		// The fixed-sprite branches swap the atlas before the sprite name, and MakePixelPerfect
		// then resizes the sprite to its native size; some of them append a unit word after the
		// number formatted by CommonMethod.SwapNum.
		if (ItemData.nType==(int)GameServer.GameDataType.Strength)
        {
            Icon.atlas = Resources.Load("Common/Atlases/Icon", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "jingyan";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue)+"经验";
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Energy)
        {
            Icon.atlas = Resources.Load("Common/Atlases/sucai1", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "_0023_tili";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Gold)
        {
            // Gold, Ingot and Reputation take their sprite from CommonMethod.SetSprite by item id,
            // and their label is prefixed with an NGUI [rrggbb] colour tag so each currency shows
            // in its own colour.
            CommonMethod.SetSprite(GameDataType.Gold, ItemData.nItemID, Icon, -1);
            label.text = "[fffffb]"+CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Ingot)
        {
            CommonMethod.SetSprite(GameDataType.Ingot, ItemData.nItemID, Icon, -1);
            label.text = "[ffcc52]"+CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Reputation)
        {
            CommonMethod.SetSprite(GameDataType.Reputation, ItemData.nItemID, Icon, -1);
            label.text ="[ffa200]"+CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.VIPLevel)
        {
            Icon.atlas = Resources.Load("Common/Atlases/sucai1", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "_0022_anniuVIPliang";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.InternalPower)
        {
            Icon.atlas = Resources.Load("Common/Atlases/Icon", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "neili";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue)+"内力";
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Replica)
        {
            Icon.atlas = Resources.Load("Common/Atlases/Icon", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "caijin";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue)+"灵石";
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.DrawPoint)
        {
            Icon.atlas = Resources.Load("Common/Atlases/Icon", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "choujiangquan";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.BaptizeLump)
        {
            Icon.atlas = Resources.Load("Baptize/BaptizeAtlas", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "_0017_";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.Professional)
        {
            Icon.atlas = Resources.Load("Common/Atlases/Items1", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "bg";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
        else if (ItemData.nType == (int)GameServer.GameDataType.BabyExp)
        {
            Icon.atlas = Resources.Load("BabyCulture/BabyCultureAtlas", typeof(UIAtlas)) as UIAtlas;
            Icon.spriteName = "sz1";
            Icon.MakePixelPerfect();
            label.text = CommonMethod.SwapNum(data.nValue);
        }
		else{
			// Any type without its own branch, including equipment and props, uses SetSprite with
			// nType cast to GameDataType.
			label.text = CommonMethod.SwapNum(data.nValue);
			CommonMethod.SetSprite((GameDataType)ItemData.nType, ItemData.nItemID, Icon, -1);
		}
        // Widens heidi to the label's rendered width plus 8 and keeps its y and z scale: a
        // relativeSize.x of 3 at a label x scale of 20 gives an x scale of 68.
        if (heidi != null) heidi.transform.localScale = new Vector3(label.relativeSize.x * label.transform.localScale.x + 8, heidi.transform.localScale.y, heidi.transform.localScale.z);

	}
    /// <summary>
    /// A click resolves the reward to base data by nItemID and passes it to IntroductionControl
    /// with no action buttons; types outside the listed groups, such as currencies, open nothing.
    /// </summary>
    void OnClick()
    {
        if (ItemData == null)
            return;
        if ((GameDataType)ItemData.nType == GameDataType.Equipment)
        {
            // Equipment matches on equip_type_id, the first match is used, and a missing entry
            // skips the panel.
            var equip = GameFileData.BaseData.baseEquipments.Where(c => c.equip_type_id == ItemData.nItemID).FirstOrDefault();
            if(equip != null)
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(equip, IntroductionButtonType.Null, IntroductionButtonType.Null);            
        }
        else if ((GameDataType)ItemData.nType == GameDataType.Props
            || (GameDataType)ItemData.nType == GameDataType.FragmentsItem
            || (GameDataType)ItemData.nType == GameDataType.SoulItem
            || (GameDataType)ItemData.nType == GameDataType.StoneItem
            || (GameDataType)ItemData.nType == GameDataType.StyleItem
            || (GameDataType)ItemData.nType == GameDataType.TitleItem
            || (GameDataType)ItemData.nType == GameDataType.BabyFood
            || (GameDataType)ItemData.nType == GameDataType.BabySkillItem
            || (GameDataType)ItemData.nType == GameDataType.WeddingItem
            || (GameDataType)ItemData.nType == GameDataType.ActiveItem)
        {
            // All these item-like types share the baseItems table, keyed by item_id.
            var item = GameFileData.BaseData.baseItems.Where(c => c.item_id == ItemData.nItemID).FirstOrDefault();
            if (item != null)
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(item, IntroductionButtonType.Null, IntroductionButtonType.Null);
        }
        else if ((GameDataType)ItemData.nType == GameDataType.Horcrux)
        {
            // Horcrux entries come from baseHorcruxes and use the single-argument RefreshData
            // overload.
            var horcrux = GameFileData.BaseData.baseHorcruxes.Where(c => c.horcrux_id == ItemData.nItemID).FirstOrDefault();
            if (horcrux != null)
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(horcrux);
        }
        else if ((GameDataType)ItemData.nType == GameDataType.BabyOrnamentItem)
        {
            // Ornament rewards are looked up in baseMingge by mingge_id.
            var orn = GameFileData.BaseData.baseMingge.Where(c => c.mingge_id == ItemData.nItemID).FirstOrDefault();
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(orn);
        }
    }
}
