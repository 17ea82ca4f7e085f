/*
 * Icon control for a slot that builds its ItemData lazily from the Icon sprite and the optional
 * Label child. On click it shows the item's introduction from baseItems with no action buttons,
 * and empty icons (GameDataType.Null) ignore the click.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ServerCommon;


/// <summary>
/// Item图标控制类
/// </summary>
public class JewelItemControl : ItemControl
{
    /// <summary>
    /// 数据源
    /// </summary>
    public override ItemData ItemData
    {
        get
        {
            // Built once and cached in itemData. A null count uses the icon-only constructor.
            if (itemData == null)
            {
                UISprite icon = transform.FindChild("Icon").GetComponent<UISprite>();
                UILabel count = transform.FindChild("Label").GetComponent<UILabel>();

                if (count == null)
                {
                    itemData = new ItemData(icon);
                }
                else
                {
                    itemData = new ItemData(icon, count);
                }
            }

            return itemData;
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    protected override void OnClick()
    {
        if (ItemData.ItemType == GameDataType.Null)
        {
            return;
        }

        Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == this.itemData.ItemID);
        SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem, IntroductionButtonType.Null, IntroductionButtonType.Null, false);
    }
}
