/*
 * Backs one horcrux slot, either in the backpack or in the worn panel, plus a drop target that
 * sells a dragged horcrux. Assigning HorcruxData looks up the matching Base_Horcrux and redraws
 * the slot: the icon, a black tint when the horcrux's equip position differs from the equipment
 * selected in BaptizeController, and, for worn slots, three attribute bars. Dragging moves only
 * the icon; on release it snaps back, and the drop target chooses the action: put on through
 * BaptizeController, take off, or swap backpack seats through HorcruxBackpack.
 * SellHorcruxController keeps the dropped HorcruxObject and calls its Sell on confirm, which sends
 * a server request.
 */
using UnityEngine;
using System.Linq;
using GameServer.Model;
using GameServer.ShareModel;
using static Client.Env;
using Client;

/// <summary>
/// 魂器栏的魂器物品
/// </summary>
public class HorcruxObject : MonoBehaviour {

    /// <summary>
    /// The player's own horcrux instance; the static table entry is kept separately in
    /// BaseHorcruxData.
    /// </summary>
    Role_Horcrux horcruxData;
    public Role_Horcrux HorcruxData
    {
        get { return horcruxData; }
        // Every assignment, including null, refreshes the whole slot, so the drop handlers clear a
        // source slot just by setting null.
        set
        {
            horcruxData = value;
            if (horcruxData == null)
            {
                BaseHorcruxData = null;
            }
            else
            {
                // FirstOrDefault yields null when no table entry has this horcrux_id; UpdateInfo
                // then reads that null entry.
                BaseHorcruxData = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == horcruxData.horcrux_id);
            }

            UpdateInfo();
        }
    }
    /// <summary>
    /// Static definition matching horcruxData; it supplies the equip position that decides the icon
    /// tint.
    /// </summary>
    Base_Horcrux BaseHorcruxData;

    //魂器的位置状态
    public ItemState state = ItemState.ITEM_PACK;

    //图标对象
    public Transform Icon;

    //拖拽前的位置
    public Vector3 currPos;

    //更新信息
    void UpdateInfo()
    {
        // Attributes are redrawn before the null check, so an empty worn slot still gets its
        // labels and bars reset.
        SetAttribute();

        if(HorcruxData == null)
        {
            Icon.gameObject.SetActive(false);
            return;
        }
        else
        {
            Icon.gameObject.SetActive(true);
        }

        //设置图标
        CommonMethod.SetSprite(GameDataType.ITEM_HORCRUX, HorcruxData.horcrux_id, Icon.GetComponent<UISprite>());

        //判断是否可以佩戴
        Base_Equipment baseEquipment = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == BaptizeController.mInstance.Equipment.equip_type_id);
        // The tint compares the horcrux's position with the position of the equipment currently
        // selected in BaptizeController. Black marks a horcrux that cannot go on that equipment,
        // white one that can. This path needs BaptizeController.mInstance.Equipment to be set and
        // to have a table entry.
        if(BaseHorcruxData.horcrux_equip_pos != baseEquipment.equip_position)
        {
            Icon.GetComponent<UISprite>().color = Color.black;
        }
        else
        {
            Icon.GetComponent<UISprite>().color = Color.white;
        }
    }

    void SetAttribute()
    {
        // Only worn slots own the Property0–2 children, so backpack slots skip all attribute
        // drawing.
        if (state == ItemState.ITEM_WEAR)
        {
            if (HorcruxData == null)
            {
                // Empty worn slot: placeholder labels, blank values and empty bars on the "lv"
                // sprite.
                transform.FindChild("Property0/Label").GetComponent<UILabel>().text = "属性";
                transform.FindChild("Property0/Value").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("Property1/Label").GetComponent<UILabel>().text = "属性";
                transform.FindChild("Property1/Value").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("Property2/Label").GetComponent<UILabel>().text = "属性";
                transform.FindChild("Property2/Value").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().fillAmount = 0;
                transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().fillAmount = 0;
                transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().fillAmount = 0;
                transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().spriteName = "lv";
                transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().spriteName = "lv";
                transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().spriteName = "lv";
            }
            else
            {
                // AttributeLabel is indexed by the attribute type, so every type the data can hold
                // needs an entry there.
                transform.FindChild("Property0/Label").GetComponent<UILabel>().text = BaptizeController.AttributeLabel[HorcruxData.horcrux_attribute_1_type];
                transform.FindChild("Property0/Value").GetComponent<UILabel>().text = "+" + HorcruxData.horcrux_attribute_1;
                transform.FindChild("Property1/Label").GetComponent<UILabel>().text = BaptizeController.AttributeLabel[HorcruxData.horcrux_attribute_2_type];
                transform.FindChild("Property1/Value").GetComponent<UILabel>().text = "+" + HorcruxData.horcrux_attribute_2;
                transform.FindChild("Property2/Label").GetComponent<UILabel>().text = BaptizeController.AttributeLabel[HorcruxData.horcrux_attribute_3_type];
                transform.FindChild("Property2/Value").GetComponent<UILabel>().text = "+" + HorcruxData.horcrux_attribute_3;

                // Each attribute's allowed range is found by pairing the horcrux id with that
                // attribute's type in the baptize table.
                Base_Baptize base_Baptize1 = GameFileData.BaseData.baseBaptizes.FirstOrDefault(c => c.horcrux_id == HorcruxData.horcrux_id && c.horcrux_attribute_type == HorcruxData.horcrux_attribute_1_type);
                Base_Baptize base_Baptize2 = GameFileData.BaseData.baseBaptizes.FirstOrDefault(c => c.horcrux_id == HorcruxData.horcrux_id && c.horcrux_attribute_type == HorcruxData.horcrux_attribute_2_type);
                Base_Baptize base_Baptize3 = GameFileData.BaseData.baseBaptizes.FirstOrDefault(c => c.horcrux_id == HorcruxData.horcrux_id && c.horcrux_attribute_type == HorcruxData.horcrux_attribute_3_type);

                // The value becomes its position within the table range: with min 10, max 30 and
                // value 20 the bar fills (20-10)/(30-10) = 0.5. A value at max gives exactly 1,
                // which selects the last colour band below. When min equals max the divisor is
                // zero.
                float v1 = (float)(HorcruxData.horcrux_attribute_1 - base_Baptize1.horcrux_attribute_min) / (float)(base_Baptize1.horcrux_attribute_max - base_Baptize1.horcrux_attribute_min);
                float v2 = (float)(HorcruxData.horcrux_attribute_2 - base_Baptize2.horcrux_attribute_min) / (float)(base_Baptize2.horcrux_attribute_max - base_Baptize2.horcrux_attribute_min);
                float v3 = (float)(HorcruxData.horcrux_attribute_3 - base_Baptize3.horcrux_attribute_min) / (float)(base_Baptize3.horcrux_attribute_max - base_Baptize3.horcrux_attribute_min);

                transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().fillAmount = v1;
                transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().fillAmount = v2;
                transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().fillAmount = v3;

                //设置进度条颜色
                if (v1 < 1f / 3f)
                {
                    // Four bands colour the label and value: below 1/3, below 2/3, below 1, and 1
                    // or more. The sprite name is the same "tiao1" in every band, so only the text
                    // colour changes. For example, v1 = 0.5 falls in the second band.
                    transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property0/Label").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                    transform.FindChild("Property0/Value").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                }
                else if (v1 < 2f / 3f)
                {
                    transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property0/Label").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                    transform.FindChild("Property0/Value").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                }
                else if (v1 < 1)
                {
                    transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property0/Label").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                    transform.FindChild("Property0/Value").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                }
                else
                {
                    transform.FindChild("Property0/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property0/Label").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                    transform.FindChild("Property0/Value").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                }

                //设置进度条颜色
                if (v2 < 1f / 3f)
                {
                    // Same banding as Property0, applied to the second attribute.
                    transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property1/Label").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                    transform.FindChild("Property1/Value").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                }
                else if (v2 < 2f / 3f)
                {
                    transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property1/Label").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                    transform.FindChild("Property1/Value").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                }
                else if (v2 < 1)
                {
                    transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property1/Label").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                    transform.FindChild("Property1/Value").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                }
                else
                {
                    transform.FindChild("Property1/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property1/Label").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                    transform.FindChild("Property1/Value").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                }

                //设置进度条颜色
                if (v3 < 1f / 3f)
                {
                    // Same banding again for the third attribute.
                    transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property2/Label").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                    transform.FindChild("Property2/Value").GetComponent<UILabel>().color = new Color(45f / 255f, 211f / 255f, 13f / 255f);
                }
                else if (v3 < 2f / 3f)
                {
                    transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property2/Label").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                    transform.FindChild("Property2/Value").GetComponent<UILabel>().color = new Color(0 / 255f, 114f / 255f, 1f);
                }
                else if (v3 < 1)
                {
                    transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property2/Label").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                    transform.FindChild("Property2/Value").GetComponent<UILabel>().color = new Color(181f / 255f, 13f / 255f, 211f / 255f);
                }
                else
                {
                    transform.FindChild("Property2/Progess/Sprite").GetComponent<UISprite>().spriteName = "tiao1";
                    transform.FindChild("Property2/Label").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                    transform.FindChild("Property2/Value").GetComponent<UILabel>().color = new Color(254f / 255f, 254f / 255f, 112f / 255f);
                }
            }
        }
    }

    /// <summary>
    /// NGUI press callback. The icon's world position is saved on press and restored on release, so
    /// a dragged icon always returns to its slot. The actual move is handled by the drop target.
    /// </summary>
    void OnPress(bool press)
    {
        // Empty slots cannot be dragged, so neither saving nor restoring happens.
        if (HorcruxData == null)
            return;

        if(press)
        {
            currPos = Icon.position;
        }
        else
        {
            Icon.position = currPos;
        }
    }

    void OnDrag()
    {
        if (HorcruxData == null)
            return;

        //设置位置
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2);

        Icon.position = Camera.main.ScreenToWorldPoint(mousePos);

        //保证其在最前面
        Icon.localPosition = new Vector3(Icon.localPosition.x, Icon.localPosition.y, -20);
    }

    /// <summary>
    /// Runs on the slot that receives the drop; DragObject is the slot the icon was dragged from.
    /// Objects without HorcruxObject, such as other UI, are ignored.
    /// </summary>
    void OnDrop(GameObject DragObject)
    {
        HorcruxObject dragObject = DragObject.GetComponent<HorcruxObject>();

        if (dragObject == null)
            return;

        //判断此物品不属于魂器背包
        if(state == ItemState.ITEM_WEAR)
        {
            // An empty worn slot accepts the dragged horcrux. The source is cleared only when
            // PutOn reports success, so a refused put-on leaves the backpack unchanged.
            if(HorcruxData == null)
            {
                if(BaptizeController.mInstance.PutOn(dragObject.HorcruxData))
                {
                    //移交属性
                    dragObject.HorcruxData = null;
                }
            }
            else
            {
                // An occupied worn slot refuses the drop until its horcrux is taken off.
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请先取下魂器.");
            }
            return;
        }

        //判断是否在已经穿戴的魂器上面，如果是，则取下
        if (dragObject.horcruxData != null && dragObject.horcruxData.horcrux_state == 16002)
        {
            BaptizeController.mInstance.PutOff();

            dragObject.HorcruxData = null;

            return;
        }

        //更换位置
        HorcruxBackpack.mInstance.ChangeSeats(int.Parse(name), int.Parse(DragObject.name));
    }

    /// <summary>
    /// Backpack slots open the introduction panel for their horcrux. Worn slots first require
    /// selected equipment, then open the backpack if it is not open yet, and otherwise show the
    /// introduction.
    /// </summary>
    void OnClick()
    {
        //判断是否是魂器栏的魂器
        if(state == ItemState.ITEM_PACK)
        {
            if(HorcruxData != null)
            {
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(HorcruxData);
            }
        }
        else if(state == ItemState.ITEM_WEAR)
        {
            if(BaptizeController.mInstance.Equipment == null)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请先选择装备.");
            }
            else
            {
                // A null instance is taken to mean the backpack panel is closed, so the first
                // click opens it in place of the character panel.
                if(HorcruxBackpack.mInstance == null)
                {
                    SceneControl.HorcruxBackpack.SetActive(true);

                    SceneControl.CharacterPanel.SetActive(false);
                }
                else
                {
                    if(HorcruxData != null)
                    {
                        SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(HorcruxData);
                    }
                }
                
            }
        }
    }

    //出售
    public void Sell()
    {
        // Sends service request 187 with this instance's role_horcrux_id. The slot is not cleared
        // here; any update must come from elsewhere. Calling it on an empty slot throws.
        TheU3DClient.BeginInvokeServiceService(187, new object[] { HorcruxData.role_horcrux_id });
    }
}

/// <summary>
/// 出售魂器控制
/// </summary>
public class SellHorcruxController : MonoBehaviour {

    /// <summary>
    /// Confirmation panel shown after a drop and hidden by either button.
    /// </summary>
    public GameObject SellPanel;

    public UILabel Label;

    /// <summary>
    /// {0} is the quality colour prefix, {1} the name, {2} the soul stones and {3} the gold from
    /// the table. [-] closes the most recent NGUI colour tag.
    /// </summary>
    string str = "卖出{0}【{1}】[-]\n获得 [00FF55]{2}[-] 魂石 和 [00FF55]{3}[-] 金币";

    /// <summary>
    /// Remembered from the last drop so the confirm button knows what to sell; it is not cleared
    /// after selling or closing.
    /// </summary>
    HorcruxObject horcrux;

    /// <summary>
    /// The field is overwritten before validation, so a rejected drop still replaces the remembered
    /// horcrux.
    /// </summary>
    void OnDrop(GameObject DragHorcrux)
    {
        horcrux = DragHorcrux.GetComponent<HorcruxObject>();

        if (horcrux == null || horcrux.HorcruxData == null)
            return;

        // Worn horcruxes are refused and must be taken off before they can be sold.
        if(horcrux.HorcruxData.horcrux_state == 16002)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请先取下魂器.");

            return;
        }

        SellPanel.SetActive(true);

        Base_Horcrux baseHorcrux = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == horcrux.HorcruxData.horcrux_id);

        // Prices and name come from the horcrux table, not from the player's instance.
        Label.text = string.Format(str, TrailTowerController.GetItemQualityColor(baseHorcrux.horcrux_quality), baseHorcrux.horcrux_name, baseHorcrux.horcrux_sell_soul_stone, baseHorcrux.horcrux_sell_price);
    }

    /// <summary>
    /// Confirm sells whatever horcrux was stored by the last drop, then hides the panel.
    /// </summary>
    void OnClickDefine()
    {
        if (horcrux == null)
            return;

        horcrux.Sell();

        SellPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancel only hides the panel; the remembered horcrux stays set.
    /// </summary>
    void OnClickClose()
    {
        SellPanel.gameObject.SetActive(false);
    }
}
