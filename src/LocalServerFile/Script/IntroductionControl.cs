/*
 * Shows a popup describing one game object (mingge, horcrux, gossip, antique, equipment, hero or
 * generic item) and acts on up to two buttons. Each RefreshData overload activates the popup,
 * destroys jewel rows left from the last showing, sets the icon and type caption, configures Btn1
 * and Btn2, then calls the matching Show method to write the name and description. Some overloads
 * also store itemType, itemId and isInStroe, which OnBtn reads, so a RefreshData call must come
 * before a button press. OnBtn picks its action from the visible caption, sends a server request
 * or opens another panel, then calls Close.
 */
using UnityEngine;
using GameLib.BetterSerialize;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// 介绍界面控制类
/// </summary>
public class IntroductionControl : MonoBehaviour
{   
    /// <summary>
    /// 物品类型
    /// </summary>
    GameDataType itemType;
    /// <summary>
    /// 物品id
    /// </summary>
    int itemId;
    /// <summary>
    /// 是否是仓库
    /// </summary>
    bool isInStroe;
    /// <summary>
    /// 品阶对应的字符串
    /// </summary>
    static readonly Dictionary<Quality, string> qualityName = new Dictionary<Quality, string>()
    {
        {Quality.Piece, "碎片"},
        {Quality.Fourth,"丁"},
        {Quality.Third,"丙"},
        {Quality.Second,"乙"},
        {Quality.First,"甲"},
        {Quality.Super,"特"},
    };
    /// <summary>
    /// 按钮的文字
    /// </summary>
    static readonly Dictionary<IntroductionButtonType, string> btnName = new Dictionary<IntroductionButtonType, string>()
    {
        {IntroductionButtonType.BabyUpgrade, "升阶"},
        {IntroductionButtonType.BabyInherit, "传承"},
        {IntroductionButtonType.BabyExchange,"兑换"},
        {IntroductionButtonType.Buy, "购买"},
        {IntroductionButtonType.Sell, "出售"},
        {IntroductionButtonType.Use, "使用"},
        {IntroductionButtonType.Store, "放入"},
        {IntroductionButtonType.TakeOut, "取出"},
        {IntroductionButtonType.Equip, "装备"},
        {IntroductionButtonType.NoEquip, "卸下"},
        {IntroductionButtonType.Strengthen, "强化"},
        {IntroductionButtonType.Forge, "锻造"},
        {IntroductionButtonType.Pathfinding, "寻路"},
        {IntroductionButtonType.Compound, "合成"},
        {IntroductionButtonType.Decomposition, "分解"},
        {IntroductionButtonType.EquipGossip, "携带"},
        {IntroductionButtonType.NoEquipGossip, "取下"},
        {IntroductionButtonType.SellGossip, "卖出"},

    };
    /// <summary>
    /// 物品分类
    /// </summary>
    static readonly Dictionary<ItemType, String> itemSprite = new Dictionary<ItemType, string>()
    {
        {ItemType.ITEM_SOUL, "魂魄"},
        {ItemType.ITEM_JEWEL, "宝石"},
        {ItemType.ITEM_MATERIAL, "材料"},
        {ItemType.ITEM_DRAWING, "图纸"}
    };
    /// <summary>
    /// 格斗家职业对应的字符串
    /// </summary>
    static readonly Dictionary<int, String> professionText = new Dictionary<int, string>()
    {
        {13001,"战士"},
        {13002,"法师"},
        {13003,"刺客"},
        {13004,"无职业"}
    };
    /// <summary>
    /// 刷新数据(命格)
    /// </summary>
    /// <param name="mRoleMingge"></param>
    public void RefreshData(Role_Mingge mRoleMingge)
    {
        // Every overload begins this way. It shows the popup, then removes jewel rows cloned by an
        // earlier ShowEquipment(Role_Equipment) call so they do not pile up under Text/Panel.
        SceneControl.Introduction.SetActive(true);
        // GetComponentsInChildren without includeInactive returns only active objects. The
        // activated jewel clones are found, and an inactive object under the panel is not
        // returned.
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old rows still exist
            // while the rest of this call runs and builds the new content.
            Destroy(item.gameObject);
        }
        // The id must exist in baseMingge, because the result is dereferenced below without a null
        // check.
        Base_Mingge baseMingge = GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == mRoleMingge.base_mingge_id);
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        // Both mingge overloads load the Items2 atlas through Resources. Horcrux overloads instead
        // read the atlas name from each definition.
        sprite.atlas = Resources.Load("Common/Atlases/Items2", typeof(UIAtlas)) as UIAtlas;
        sprite.spriteName = baseMingge.mingge_sprite;
        // MakePixelPerfect resets the sprite to its native pixel size, so the 1.5 factor that
        // follows scales from that size and does not compound across openings. A 64-pixel sprite
        // ends at 96.
        sprite.MakePixelPerfect();
        sprite.transform.localScale *= 1.5f;
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "命格";
        // Mingge views offer no actions, so both buttons are hidden. itemId and itemType are not
        // updated here and keep what an earlier overload stored.
        transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        ShowMingge(mRoleMingge);
        // Runs after the text is written, so the draggable panel is reset against the new content
        // and the view starts at the top.
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(魂器)
    /// </summary>
    /// <param name="mRoleHorcrux"></param>
    public void RefreshData(Role_Horcrux mRoleHorcrux)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        // The player's horcrux record carries only horcrux_id. The atlas, sprite and name come
        // from the matching Base_Horcrux, which must exist.
        Base_Horcrux baseHorcrux = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == mRoleHorcrux.horcrux_id);
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        // The atlas path is built from the definition: a horcrux_altas value X loads
        // Common/Atlases/X. The as-cast yields null if nothing is loaded or the asset is not a
        // UIAtlas.
        sprite.atlas = Resources.Load("Common/Atlases/" + baseHorcrux.horcrux_altas, typeof(UIAtlas)) as UIAtlas;
        sprite.spriteName = baseHorcrux.horcrux_sprite;
        // Unlike the mingge overloads, no extra scale follows, so horcrux icons stay at native
        // size.
        sprite.MakePixelPerfect();
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "魂器";
        transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        // The Role_Horcrux variant also prints the three attribute values stored on the player's
        // own horcrux.
        ShowHorcrux(mRoleHorcrux);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(魂器）
    /// </summary>
    /// <param name="mBaseHorcrux"></param>
    public void RefreshData(Base_Horcrux mBaseHorcrux)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        sprite.atlas = Resources.Load("Common/Atlases/" + mBaseHorcrux.horcrux_altas, typeof(UIAtlas)) as UIAtlas;
        sprite.spriteName = mBaseHorcrux.horcrux_sprite;
        sprite.MakePixelPerfect();
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "魂器";
        transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        // This uses the same layout as the Role_Horcrux overload but reads only the definition, so
        // the description shows quality and introduction without attribute lines.
        ShowHorcrux(mBaseHorcrux);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(八卦)
    /// </summary>
    /// <param name="mBaseGossip"></param>
    public void RefreshData(Base_Gossip mBaseGossip, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        // Gossip icons are set by gossip_id through CommonMethod.SetSprite, passing -1 where the
        // hero overloads pass baby_gradation.
        CommonMethod.SetSprite(GameDataType.ITEM_GOSSIP, mBaseGossip.gossip_id, sprite, -1, null);
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "八卦";
        // Button rule used by every overload with button arguments. None hides the button. Any
        // other value shows it with the caption from btnName, so that type needs a btnName entry
        // or the dictionary indexer throws KeyNotFoundException.
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            // The caption doubles as the dispatch key. OnBtn compares label text, so 携带, 取下 and 卖出
            // lead to GossipController rather than to the stored itemId.
            transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        }
        // Gossip leaves itemId, itemType and isInStroe untouched. Its button handlers act on
        // GossipController.mInstance.CurrGossip instead.
        ShowGossip(mBaseGossip);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(命格)
    /// </summary>
    /// <param name="mBaseMingge"></param>
    public void RefreshData(Base_Mingge mBaseMingge)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        sprite.atlas = Resources.Load("Common/Atlases/Items2", typeof(UIAtlas)) as UIAtlas;
        sprite.spriteName = mBaseMingge.mingge_sprite;
        sprite.MakePixelPerfect();
        // The 1.5 enlargement matches the Role_Mingge overload and is applied after the
        // pixel-perfect reset, so it does not accumulate across openings.
        sprite.transform.localScale *= 1.5f;
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "命格";
        transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        // The definition-only description shows quality, level and introduction, but no experience
        // line, since there is no player record.
        ShowMingge(mBaseMingge);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(古董)
    /// </summary>
    /// <param name="mBaseAntique"></param>
    public void RefreshData(Base_Antique mBaseAntique, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }

        itemType = GameDataType.ITEM_ANTIQUE;
        // OnBtn reads these values later. For example, 出售 sends antique_id together with
        // ITEM_ANTIQUE as the type.
        itemId = mBaseAntique.antique_id;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        CommonMethod.SetSprite(GameDataType.ITEM_ANTIQUE, mBaseAntique.antique_id, sprite, -1, null);

        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "古董";
        // A TakeOut first button marks the item as stored. OnBtn's 出售 branch then sends 16003
        // instead of 16001 as the location value.
        if(mBtn1==IntroductionButtonType.TakeOut){
            isInStroe = true;
        }else{
            isInStroe = false;
        }
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        }
        // Antique text starts directly with the introduction and may end with a price line.
        ShowAntique(mBaseAntique);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(装备)
    /// </summary>
    /// <param name="mRoleEquipment"></param>
    public void RefreshData(Role_Equipment mRoleEquipment, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2)
    {

        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        itemType = GameDataType.ITEM_EQUIP;
        // For owned equipment, itemId is the per-instance role_equip_id, which 装备, 卸下, 强化 and 锻造
        // pass on. The icon is still chosen by equip_type_id.
        itemId = mRoleEquipment.role_equip_id;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        CommonMethod.SetSprite(GameDataType.ITEM_EQUIP, mRoleEquipment.equip_type_id, sprite, -1, null);
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "装备";
        // The storage flag works as in the antique overload: only a TakeOut first button sets it.
        if (mBtn1 == IntroductionButtonType.TakeOut)
        {
            isInStroe = true;
        }
        else
        {
            isInStroe = false;
        }
        
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
            
        }
        // Writes stats, jewel slots, enhancement, enchant and level requirement for this instance.
        // Jewel rows are cloned here, which is why RefreshData and Close destroy them first.
        ShowEquipment(mRoleEquipment);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(装备)
    /// </summary>
    /// <param name="mBaseEquipment"></param>
    public void RefreshData(Base_Equipment mBaseEquipment, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }

        itemType = GameDataType.ITEM_EQUIP;
        // For a definition, itemId holds equip_type_id, while the Role_Equipment overload stores
        // role_equip_id. OnBtn handlers receive whichever value was stored last.
        itemId = mBaseEquipment.equip_type_id;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        CommonMethod.SetSprite(GameDataType.ITEM_EQUIP, mBaseEquipment.equip_type_id, sprite, -1, null);
        transform.FindChild("Item/Type").GetComponent<UILabel>().text = "装备";
        // This overload does not assign isInStroe, so its value from the previous call remains for
        // 出售.
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        }
        ShowEquipment(mBaseEquipment);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(宝宝)
    /// </summary>
    /// <param name="mRoleBaby"></param>
    public void RefreshData(Role_Baby mRoleBaby, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        itemType = GameDataType.BabyBody;
        // itemType records BabyBody while the icon below is drawn as BabyHead. itemId becomes
        // role_baby_id.
        itemId = mRoleBaby.role_baby_id;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        // Hero icons pass baby_gradation where the other SetSprite calls pass -1.
        CommonMethod.SetSprite(GameDataType.BabyHead, mRoleBaby.baby_type_id, sprite, mRoleBaby.baby_gradation, null); 
        // Both branches write 英雄, so the type caption reads the same whatever baby_profession
        // holds.
        if (professionText.ContainsKey(mRoleBaby.baby_profession))
        {
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = "英雄";
        }
        else
        {
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = "英雄";
        }
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        }
        // Builds the full stat sheet, adding equipment, mingge, formation, skill and mingjiang
        // bonuses to the baby's own values.
        ShowBaby(mRoleBaby);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(宝宝)
    /// </summary>
    /// <param name="mBaseBaby"></param>
    public void RefreshData(Base_Baby mBaseBaby)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        // Only itemType is set. itemId and isInStroe keep their earlier values, and both buttons
        // are hidden below.
        itemType = GameDataType.BabyBody;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        CommonMethod.SetSprite(GameDataType.BabyHead, mBaseBaby.baby_type_id, sprite, mBaseBaby.baby_gradation, null); 
        if (professionText.ContainsKey(mBaseBaby.baby_profession))
        {
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = "英雄";
        }
        else
        {
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = "英雄";
        }
        transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        // Shows definition stats without equipment, mingge, formation or skill bonuses.
        ShowBaby(mBaseBaby);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 刷新数据(其它)
    /// </summary>
    /// <param name="mBaseItem"></param>
    public void RefreshData(Base_Item mBaseItem, IntroductionButtonType mBtn1, IntroductionButtonType mBtn2,bool iconScale=false)
    {
        SceneControl.Introduction.SetActive(true);
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        // item_type is cast straight to GameDataType, so item type codes serve as GameDataType
        // values both here and in SetSprite.
        itemType = (GameDataType)mBaseItem.item_type;
        itemId = mBaseItem.item_id;
        UISprite sprite = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        CommonMethod.SetSprite((GameDataType)mBaseItem.item_type, mBaseItem.item_id, sprite, -1, null); 
        
        // When iconScale is true, the icon is forced to 75 by 75 whatever the sprite's size. When
        // false, the scale is left as SetSprite produced it.
        if (iconScale)
        {
            sprite.transform.localScale = new Vector3(75, 75, 1);
        }
        // The category caption comes from itemSprite for soul, jewel, material and drawing items.
        // Any other type falls back to 道具.
        if(itemSprite.ContainsKey((ItemType)mBaseItem.item_type)){
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = itemSprite[(ItemType)mBaseItem.item_type];
        }else{
            transform.FindChild("Item/Type").GetComponent<UILabel>().text = "道具";
        }
        if(mBtn1 == IntroductionButtonType.TakeOut){
            isInStroe = true;
        }else{
            isInStroe = false;
        }
        if (mBtn1 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(true);
            // A treasure item with item_effect above 0 and a Use button is captioned 打开 instead of
            // 使用. OnBtn accepts both captions for the same use path, where item_effect is treated
            // as the key item.
            if (mBaseItem.item_type == (int)ItemType.ITEM_TREASURE &&mBaseItem.item_effect > 0 &&mBtn1 == IntroductionButtonType.Use)
            {
                transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = "打开";
            }
            else
            {
                transform.FindChild("Buttons/Btn1/Label").GetComponent<UILabel>().text = btnName[mBtn1];
            }
        }
        else
        {
            transform.FindChild("Buttons/Btn1").gameObject.SetActive(false);
        }
        if (mBtn2 != IntroductionButtonType.None)
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(true);
            transform.FindChild("Buttons/Btn2/Label").GetComponent<UILabel>().text = btnName[mBtn2];
        }
        else
        {
            transform.FindChild("Buttons/Btn2").gameObject.SetActive(false);
        }
        // Writes level, introduction and, where they apply, the key count and the sale price.
        ShowItem(mBaseItem);
        transform.FindChild("Text/Panel").GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 显示命格信息
    /// </summary>
    /// <param name="mRoleMingge"></param>
    private int ShowMingge(Role_Mingge mRoleMingge)
    {
        // The definition is found by base_mingge_id. Name, quality, level and exp threshold come
        // from it; the current exp comes from the player's record.
        Base_Mingge baseMingge = GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == mRoleMingge.base_mingge_id);
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = baseMingge.mingge_name;
        // lineCount counts the quality line plus the lines of the introduction. The level and exp
        // lines are appended to the text without changing it.
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        // [f9e492]…[-] are NGUI colour tags: the prefix is tinted and [-] restores the previous
        // colour. qualityName must hold the quality code or the indexer throws.
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)baseMingge.mingge_quality];
        lineCount++;
        label.text += "\n等级:" + baseMingge.mingge_level;
        // Example: exp 120 with a threshold of 300 prints 经验:120/300.
        label.text += "\n经验:" + mRoleMingge.mingge_exp + "/" + baseMingge.mingge_up_exp;
        label.text += "\n" + baseMingge.introducetion;
        // Splitting on '\n' counts the introduction's lines. "a\nb" adds 2, and an empty string
        // still adds 1 because Split returns one empty element.
        lineCount += baseMingge.introducetion.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示魂器信息
    /// </summary>
    /// <param name="mRoleHorcrux"></param>
    private int ShowHorcrux(Role_Horcrux mRoleHorcrux)
    {
        // As in RefreshData, the horcrux definition is found by horcrux_id and must exist.
        Base_Horcrux baseHorcrux = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == mRoleHorcrux.horcrux_id);
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = baseHorcrux.horcrux_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)baseHorcrux.horcrux_quality];
        lineCount++;

        // Each attribute prints its name from BaptizeController.AttributeLabel, indexed by the
        // stored type, followed by the stored value. The type must be a valid key there.
        label.text += "\n" + BaptizeController.AttributeLabel[mRoleHorcrux.horcrux_attribute_1_type] + ":" + mRoleHorcrux.horcrux_attribute_1;
        label.text += "\n" + BaptizeController.AttributeLabel[mRoleHorcrux.horcrux_attribute_2_type] + ":" + mRoleHorcrux.horcrux_attribute_2;
        label.text += "\n" + BaptizeController.AttributeLabel[mRoleHorcrux.horcrux_attribute_3_type] + ":" + mRoleHorcrux.horcrux_attribute_3;
        label.text += "\n" + baseHorcrux.introduction;
        lineCount += baseHorcrux.introduction.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示魂器信息
    /// </summary>
    /// <param name="mBaseHorcrux"></param>
    private int ShowHorcrux(Base_Horcrux mBaseHorcrux)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseHorcrux.horcrux_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)mBaseHorcrux.horcrux_quality];
        lineCount++;
        label.text += "\n" + mBaseHorcrux.introduction;
        // lineCount here is 1 for quality plus the introduction's line count.
        lineCount += mBaseHorcrux.introduction.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示八卦
    /// </summary>
    /// <param name="mBaseGossip"></param>
    /// <returns></returns>
    private int ShowGossip(Base_Gossip mBaseGossip)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseGossip.gossip_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)mBaseGossip.gossip_quality];
        lineCount++;
        // Only positive bonuses are printed, in the fixed order HP, ATC, DEF, AGL, CRI, TGN, HIT,
        // SPD. A gossip with HP 50 and ATC 20 shows 生命+50 and 攻击+20. These lines do not change
        // lineCount.
        if (mBaseGossip.gossip_HP > 0)
        {
            label.text += "\n生命+" + mBaseGossip.gossip_HP;
        }
        if (mBaseGossip.gossip_ATC > 0)
        {
            label.text += "\n攻击+" + mBaseGossip.gossip_ATC;
        }
        if (mBaseGossip.gossip_DEF > 0)
        {
            label.text += "\n防御+" + mBaseGossip.gossip_DEF;
        }

        if (mBaseGossip.gossip_AGL > 0)
        {
            label.text += "\n闪避+" + mBaseGossip.gossip_AGL;
        }
        if (mBaseGossip.gossip_CRI > 0)
        {
            label.text += "\n暴击+" + mBaseGossip.gossip_CRI;
        }
        if (mBaseGossip.gossip_TGN > 0)
        {
            label.text += "\n韧性+" + mBaseGossip.gossip_TGN;
        }
        if (mBaseGossip.gossip_HIT > 0)
        {
            label.text += "\n命中+" + mBaseGossip.gossip_HIT;
        }
        if (mBaseGossip.gossip_SPD > 0)
        {
            label.text += "\n速度+" + mBaseGossip.gossip_SPD;
        }
    
        // The introduction follows the bonus lines, and its line count is added to the single
        // quality line.
        label.text += "\n" + mBaseGossip.gossip_introduct;
        lineCount += mBaseGossip.gossip_introduct.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示命格信息
    /// </summary>
    /// <param name="mBaseMingge"></param>
    private int ShowMingge(Base_Mingge mBaseMingge)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseMingge.mingge_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)mBaseMingge.mingge_quality];
        lineCount++;
        // There is no experience line here, because a definition has no current exp.
        label.text += "\n等级:" + mBaseMingge.mingge_level;
        label.text += "\n" + mBaseMingge.introducetion;
        lineCount += mBaseMingge.introducetion.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示装备信息
    /// </summary>
    /// <param name="mBaseEquipment"></param>
    private int ShowEquipment(Base_Equipment mBaseEquipment)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseEquipment.equip_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)mBaseEquipment.equip_quality];
        lineCount++;
        // Stat lines appear only for positive values, and each one adds 1 to lineCount. ATC 40 and
        // HP 200 give 攻击：+40 and 生命：+200, for a count of 3 including quality.
        if (mBaseEquipment.equip_ATC > 0)
        {
            label.text += "\n[f9e492]攻击：[-]+" + mBaseEquipment.equip_ATC;
            lineCount++;
        }
        if (mBaseEquipment.equip_DEF > 0)
        {
            label.text += "\n[f9e492]防御：[-]+" + mBaseEquipment.equip_DEF;
            lineCount++;
        }
        if (mBaseEquipment.equip_HP > 0)
        {
            label.text += "\n[f9e492]生命：[-]+" + mBaseEquipment.equip_HP;
            lineCount++;
        }
        if (mBaseEquipment.equip_SPD > 0)
        {
            label.text += "\n[f9e492]速度：[-]+" + mBaseEquipment.equip_SPD;
            lineCount++;
        }
        // The position caption comes from comparing equip_position with the GameDataType slot
        // values. A position matching none adds no text, yet lineCount still grows by one below.
        if (mBaseEquipment.equip_position == (int)GameDataType.EquipHelmet) label.text += "\n[f9e492]装备位置：[-]头盔";
        else if (mBaseEquipment.equip_position == (int)GameDataType.EquipWeapons) label.text += "\n[f9e492]装备位置：[-]武器";
        else if (mBaseEquipment.equip_position == (int)GameDataType.EquipClothes) label.text += "\n[f9e492]装备位置：[-]衣服";
        else if (mBaseEquipment.equip_position == (int)GameDataType.EquipGloves) label.text += "\n[f9e492]装备位置：[-]手套";
        else if (mBaseEquipment.equip_position == (int)GameDataType.EquipShoes) label.text += "\n[f9e492]装备位置：[-]鞋子";
        else if (mBaseEquipment.equip_position == (int)GameDataType.EquipBracelet) label.text += "\n[f9e492]装备位置：[-]饰品";
        lineCount++;
        //根据玩家当前等级显示红色标识
        #region
        int profession = (int)ProfessionType.Non;
        int level = 0;
        // A negative CheckId means the player's own character is viewed. Any other value is
        // treated as a role_baby_id, and that baby and its Base_Baby must both exist, because
        // neither lookup is null-checked here.
        if (CharacterControl.CheckId < 0)
        {
            profession = GameRoleData.RoleData.roleInfo.role_profession;
            level = GameRoleData.RoleData.roleInfo.role_level;
        }
        else
        {
            Role_Baby roleBaby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CharacterControl.CheckId);
            Base_Baby baseBaby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == roleBaby.baby_type_id);
            profession = baseBaby.baby_profession;
            level = roleBaby.baby_level;
        }
        // Requirement colouring: an equip_level above the viewer's level is red, equal or lower is
        // green. Equip level 30 shows red at viewer level 25 and green at level 30.
        if (mBaseEquipment.equip_level > level)
        {
            label.text += "\n[FF0000]装备等级：" + mBaseEquipment.equip_level + "[-]";
        }
        else
        {
            label.text += "\n[00FF00]装备等级：" + mBaseEquipment.equip_level + "[-]";
        }
        #endregion
        lineCount++;
        label.text += "\n" + mBaseEquipment.introduction;
        // The final count is quality, shown stats, position, level line and the introduction's
        // lines.
        lineCount += mBaseEquipment.introduction.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示装备信息
    /// </summary>
    /// <param name="mRoleEquipment"></param>
    private int ShowEquipment(Role_Equipment mRoleEquipment)
    {
        // The instance holds per-item state such as jewels, enhancement and enchant. Base stats,
        // name, position and required level come from the Base_Equipment matched by equip_type_id.
        Base_Equipment baseEquipment = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == mRoleEquipment.equip_type_id);
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = baseEquipment.equip_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "[f9e492]品阶：[-]" + qualityName[(Quality)baseEquipment.equip_quality];
        lineCount++;
        if (baseEquipment.equip_ATC > 0)
        {
            label.text += "\n[f9e492]攻击：[-]+" + baseEquipment.equip_ATC;
            lineCount++;
        }
        if (baseEquipment.equip_DEF > 0)
        {
            label.text += "\n[f9e492]防御：[-]+" + baseEquipment.equip_DEF;
            lineCount++;
        }
        if (baseEquipment.equip_HP > 0)
        {
            label.text += "\n[f9e492]生命：[-]+" + baseEquipment.equip_HP;
            lineCount++;
        }
        if (baseEquipment.equip_SPD > 0)
        {
            label.text += "\n[f9e492]速度：[-]+" + baseEquipment.equip_SPD;
            lineCount++;
        }
        // The jewel section is skipped when equip_metagems is null. Otherwise the data is decoded
        // with GameLib's Serialization into a Metagems array, reading from offset 0.
        if (mRoleEquipment.equip_metagems != null)
        {
            int useLength;
            Metagems Jewels = Serialization.DeserializeFrom<Metagems>(mRoleEquipment.equip_metagems, 0, out useLength);
            for (int metagemIndex = 0; metagemIndex < Jewels.Metagem.Length; metagemIndex++)
            {
                // Slot values: a negative value skips the slot. 0 shows an empty 插槽 slot with its
                // collider off so it cannot be clicked. A positive value is a Base_Item id, shown
                // as a jewel with clicks enabled.
                if (Jewels.Metagem[metagemIndex] >= 0)
                {
                    Transform transform1 = transform.FindChild("Text/Panel/Jewel");
                    // Each visible slot clones the Text/Panel/Jewel template under the same parent
                    // and activates it. Being active lets the lookups in RefreshData and Close
                    // find and destroy it.
                    Transform trans = Instantiate(transform1) as Transform;
                    trans.parent = transform1.parent;
                    trans.gameObject.SetActive(true);
                    trans.localScale = transform1.localScale;
                    // Rows are placed from the current lineCount at 28.9 units per line. With
                    // lineCount 4, the row sits at y = -24 - 115.6 = -139.6; the next slot, after
                    // lineCount rises to 6, sits at -197.4.
                    trans.localPosition = new Vector3(20, -24 - 28.9f * lineCount, -2);
                    // Two blank lines are added so the cloned row has room and the following text
                    // starts below it. lineCount rises by 2 to keep later rows aligned.
                    label.text += "\n";
                    label.text += "\n";
                    lineCount += 2;
                    UILabel name = trans.FindChild("Label").GetComponent<UILabel>() as UILabel;
                    if (Jewels.Metagem[metagemIndex] == 0)
                    {
                        trans.GetComponent<JewelItemControl>().ItemData.SetItemSprite(GameDataType.Null, 0);
                        name.text = "插槽";
                        trans.collider.enabled = false;
                    }
                    else
                    {
                        // The jewel's Base_Item must exist, because item_id and item_name are read
                        // without a null check.
                        Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == Jewels.Metagem[metagemIndex]);
                        trans.GetComponent<JewelItemControl>().ItemData.SetItemSprite(GameDataType.ITEM_JEWEL, baseItem.item_id);
                        name.text = baseItem.item_name;
                        trans.collider.enabled = true;
                    }
                }
            }
        }
        // The enhancement count is shown only when above 0, and it adds one counted line.
        if (mRoleEquipment.equip_up_number > 0)
        {
            label.text += "\n[f9e492]强化：[-]" + mRoleEquipment.equip_up_number;
            lineCount++;
        }
        // An enchant line is added only when equip_enchants_type is above 0. Types 1 and 2 are
        // captioned 魔血 and 麻痹, and lineCount grows by one whenever this outer test passes.
        if (mRoleEquipment.equip_enchants_type > 0)
        {
            if (mRoleEquipment.equip_enchants_type == 0)
            {
                label.text += "\n[f9e492]附魔：[-]红魔";
            }
            else if (mRoleEquipment.equip_enchants_type == 1)
            {
                label.text += "\n[f9e492]附魔：[-]魔血";
            }
            else if (mRoleEquipment.equip_enchants_type == 2)
            {
                label.text += "\n[f9e492]附魔：[-]麻痹";
            }
            lineCount++;
        }
        if (baseEquipment.equip_position == (int)GameDataType.EquipHelmet) label.text += "\n[f9e492]装备位置：[-]头盔";
        else if (baseEquipment.equip_position == (int)GameDataType.EquipWeapons) label.text += "\n[f9e492]装备位置：[-]武器";
        else if (baseEquipment.equip_position == (int)GameDataType.EquipClothes) label.text += "\n[f9e492]装备位置：[-]衣服";
        else if (baseEquipment.equip_position == (int)GameDataType.EquipGloves) label.text += "\n[f9e492]装备位置：[-]手套";
        else if (baseEquipment.equip_position == (int)GameDataType.EquipShoes) label.text += "\n[f9e492]装备位置：[-]鞋子";
        else if (baseEquipment.equip_position == (int)GameDataType.EquipBracelet) label.text += "\n[f9e492]装备位置：[-]饰品";
        lineCount++;
        #region
        //根据玩家当前等级显示红色标识
        int profession = baseEquipment.equip_profession;
        // profession and level start from the equipment's own values. If CheckId names a baby that
        // is not found, level stays equal to equip_level and the requirement line is drawn green.
        int level = baseEquipment.equip_level;

        if (CharacterControl.CheckId < 0)
        {
            profession = GameRoleData.RoleData.roleInfo.role_profession;
            level = GameRoleData.RoleData.roleInfo.role_level;
        }
        else
        {
            Role_Baby roleBaby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CharacterControl.CheckId);
            // Unlike the Base_Equipment variant, a missing baby is tolerated here. Its Base_Baby
            // must still exist when the baby is found.
            if (roleBaby != null)
            {
                Base_Baby baseBaby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == roleBaby.baby_type_id);
                profession = baseBaby.baby_profession;
                level = roleBaby.baby_level;
            }
        }
        if (baseEquipment.equip_level > level)
        {
            label.text += "\n[FF0000]装备等级：" + baseEquipment.equip_level + "[-]";
        }
        else
        {
            label.text += "\n[00FF00]装备等级：" + baseEquipment.equip_level + "[-]";
        }
        #endregion
        lineCount++;
        label.text += "\n" + baseEquipment.introduction;
        lineCount += baseEquipment.introduction.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示宝宝信息
    /// </summary>
    /// <param name="mRoleBaby"></param>
    private int ShowBaby(Role_Baby mRoleBaby)
    {
        // The name comes from the player's baby record; the introduction comes from the Base_Baby
        // matched by baby_type_id.
        Base_Baby baseBaby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == mRoleBaby.baby_type_id);
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mRoleBaby.baby_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        // The text begins with a newline, so the first visible row is blank and 等级 appears on the
        // second row.
        label.text = "\n[f9e492]等级：[-]" + mRoleBaby.baby_level;
        #region
        lineCount++;
        // attributes is indexed by AttributeType. Flat stats are seeded from the baby record.
        // Other slots, including the ATCP, DEFP, HPP and SPDP percentage slots, start at zero and
        // are filled by the bonus passes below.
        int[] attributes = new int[12];
        attributes[(int)AttributeType.ATC] = mRoleBaby.baby_ATC;
        attributes[(int)AttributeType.DEF] = mRoleBaby.baby_DEF;
        attributes[(int)AttributeType.HP] = mRoleBaby.baby_HP;
        attributes[(int)AttributeType.SPD] = mRoleBaby.baby_SPD;
        attributes[(int)AttributeType.CRI] = mRoleBaby.baby_CRI;
        attributes[(int)AttributeType.TGN] = mRoleBaby.baby_TGN;
        attributes[(int)AttributeType.AGL] = mRoleBaby.baby_AGL;
        attributes[(int)AttributeType.HIT] = mRoleBaby.baby_HIT;

        // The six equipped slots are looked up by role_equip_id. An empty or unmatched slot gives
        // null, which is passed to CommonMethod.GetAttribute as is.
        Role_Equipment[] re = new Role_Equipment[]{
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_helmet),
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_weapon),
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_clothes),
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_bracelet1),
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_shoes),
        GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleBaby.baby_equip_ring1)
        };
        foreach (Role_Equipment equip in re)
        {
            CommonMethod.GetAttribute(attributes, equip);
        }
        //命格信息
        MinggeArray mingge;
        int m;
        // baby_mingge is decoded into a MinggeArray. Each positive id is a player mingge id,
        // resolved to its base_mingge_id and then to the Base_Mingge whose bonuses are added. The
        // player mingge must exist or reading base_mingge_id throws.
        mingge = Serialization.DeserializeFrom<MinggeArray>(mRoleBaby.baby_mingge, 0, out m);
        {
            foreach (long key in mingge.MinggeID)
            {
                long item = key;
                if (item > 0)
                {
                    int baseMingegeId = GameRoleData.RoleData.roleMingges.FirstOrDefault(c => c.mingge_id == item).base_mingge_id;
                    Base_Mingge baseData = GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == baseMingegeId);
                    CommonMethod.GetAttribute(attributes, baseData);
                }
            }
        }
        //小队信息
        BabyFormation bf = GameRoleData.RoleData.babyFormation.FirstOrDefault(c => c.nBabyID == mRoleBaby.role_baby_id);
        // The formation bonus applies only when the baby has a BabyFormation entry with nBabyPos
        // above 0. That position's level (roleFormations) and type (baseFormationPos) select one
        // Base_Formation, whose effect type and value go to AttributeJudge.
        if (bf != null && bf.nBabyPos > 0)
        {
            int fmLevel = GameRoleData.RoleData.roleFormations.FirstOrDefault(c => c.formation_pos == bf.nBabyPos).formation_level;
            int fmType = GameFileData.BaseData.baseFormationPos.FirstOrDefault(c => c.formation_pos == bf.nBabyPos).formation_type_id;
            Base_Formation bFM = GameFileData.BaseData.baseFormations.FirstOrDefault(c => c.formation_type == fmType && c.formation_level == fmLevel);
            CommonMethod.AttributeJudge(attributes, (AttributeType)bFM.formation_effect_type, bFM.formation_effect);
        }
        //技能信息
        List<Role_Skill> SkillData = GameRoleData.RoleData.roleSkills.FindAll(delegate(Role_Skill c) { return c.baby_id == mRoleBaby.role_baby_id; });
        // Skills owned by this baby are matched on both skill_id and skill_level, and the first
        // match wins. With no match, tempbs stays null and is still passed to GetAttribute.
        Base_Skill tempbs;
        foreach (Role_Skill item in SkillData)
        {
            tempbs = null;
            foreach (Base_Skill itemBaseSkill in GameFileData.BaseData.baseSkills)
            {
                if (itemBaseSkill.skill_id == item.skill_id
                    && itemBaseSkill.skill_level == item.skill_level)
                {
                    tempbs = itemBaseSkill;
                    break;
                }
            }
            CommonMethod.GetAttribute(attributes, tempbs);
        }
        //合击技
        foreach (Role_Union_Skill item in GameRoleData.RoleData.roleUnionSkill)
        {
            // Union skills come from the whole roleUnionSkill list without filtering by this baby,
            // and they are matched the same way on id and level.
            tempbs = null;
            foreach (Base_Skill itemBaseSkill in GameFileData.BaseData.baseSkills)
            {
                if (itemBaseSkill.skill_id == item.union_skill_id
                    && itemBaseSkill.skill_level == item.union_skill_level)
                {
                    tempbs = itemBaseSkill;
                    break;
                }
            }
            CommonMethod.GetAttribute(attributes, tempbs);
        }
        //名匠属性
        foreach (Role_Mingjiang rmj in GameRoleData.RoleData.roleMingjiang)
        {
            // Mingjiang and mingjiang-combine bonuses are likewise added from every record the
            // player owns, matched by id.
            Base_Mingjiang bg = GameFileData.BaseData.baseMingjiang.FirstOrDefault(c => c.id == rmj.mingjiang_id);
            CommonMethod.GetAttribute(attributes, bg);
        }
        //名匠合击属性
        foreach (Role_Mingjiang_Combine rmj in GameRoleData.RoleData.roleMingjiangCombine)
        {
            Base_Mingjiang_Combine bs = GameFileData.BaseData.baseMjCombine.FirstOrDefault(c => c.id == rmj.mj_combine_id);
            CommonMethod.GetAttribute(attributes, bs);
        }
        #endregion
        lineCount++;
        // Shown value = flat × (10000 + percent) / 10000, truncated to int. ATC 500 with ATCP 2000
        // gives (12000 × 0.0001) × 500 = 600; with ATCP 0 it stays 500.
        label.text += "\n[f9e492]攻击：[-]" + (int)(((attributes[(int)AttributeType.ATCP] + 10000) * 0.0001) * attributes[(int)AttributeType.ATC]);
        lineCount++;
        label.text += "\n[f9e492]防御：[-]" + (int)(((attributes[(int)AttributeType.DEFP] + 10000) * 0.0001) * attributes[(int)AttributeType.DEF]);
        lineCount++;
        label.text += "\n[f9e492]生命：[-]" + (int)(((attributes[(int)AttributeType.HPP] + 10000) * 0.0001) * attributes[(int)AttributeType.HP]);
        lineCount++;
        label.text += "\n[f9e492]速度：[-]" + (int)(((attributes[(int)AttributeType.SPDP] + 10000) * 0.0001) * attributes[(int)AttributeType.SPD]);
        lineCount++;
        // Secondary stats are printed as raw totals. The float cast only affects string
        // formatting, so a total of 15 prints as 15.
        label.text += "\n[f9e492]暴击：[-]" + (float)attributes[(int)AttributeType.CRI];
        lineCount++;
        label.text += "\n[f9e492]韧性：[-]" + (float)attributes[(int)AttributeType.TGN];
        lineCount++;
        label.text += "\n[f9e492]闪避：[-]" + (float)attributes[(int)AttributeType.AGL];
        lineCount++;
        label.text += "\n[f9e492]命中：[-]" + (float)attributes[(int)AttributeType.HIT];
        lineCount++;
        label.text += "\n" + baseBaby.introducetion;
        lineCount += baseBaby.introducetion.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示宝宝信息
    /// </summary>
    /// <param name="mBaseBaby"></param>
    private int ShowBaby(Base_Baby mBaseBaby)
    {
        // The definition is looked up again by baby_type_id, so the introduction comes from the
        // table entry, while the name and stats come from the passed object.
        Base_Baby baseBaby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == mBaseBaby.baby_type_id);
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseBaby.baby_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        label.text = "\n[f9e492]等级：[-]" + mBaseBaby.baby_level;
        #region

        lineCount++;
        int[] attributes = new int[12];
        // Attack, defense and speed use the _max fields; HP and secondary stats use single fields.
        // No bonuses are added, so the percent slots stay 0 and each formula below returns the
        // flat value.
        attributes[(int)AttributeType.ATC] = mBaseBaby.baby_ATC_max;
        attributes[(int)AttributeType.DEF] = mBaseBaby.baby_DEF_max;
        attributes[(int)AttributeType.HP] = mBaseBaby.baby_HP;
        attributes[(int)AttributeType.SPD] = mBaseBaby.baby_SPD_max;
        attributes[(int)AttributeType.CRI] = mBaseBaby.baby_CRI;
        attributes[(int)AttributeType.TGN] = mBaseBaby.baby_TGN;
        attributes[(int)AttributeType.AGL] = mBaseBaby.baby_AGL;
        attributes[(int)AttributeType.HIT] = mBaseBaby.baby_HIT;
        #endregion
        lineCount++;
        label.text += "\n[f9e492]攻击：[-]" + (int)(((attributes[(int)AttributeType.ATCP] + 10000) * 0.0001) * attributes[(int)AttributeType.ATC]);
        lineCount++;
        label.text += "\n[f9e492]防御：[-]" + (int)(((attributes[(int)AttributeType.DEFP] + 10000) * 0.0001) * attributes[(int)AttributeType.DEF]);
        lineCount++;
        label.text += "\n[f9e492]生命：[-]" + (int)(((attributes[(int)AttributeType.HPP] + 10000) * 0.0001) * attributes[(int)AttributeType.HP]);
        lineCount++;
        label.text += "\n[f9e492]速度：[-]" + (int)(((attributes[(int)AttributeType.SPDP] + 10000) * 0.0001) * attributes[(int)AttributeType.SPD]);
        lineCount++;
        label.text += "\n[f9e492]暴击：[-]" + (float)attributes[(int)AttributeType.CRI];
        lineCount++;
        label.text += "\n[f9e492]韧性：[-]" + (float)attributes[(int)AttributeType.TGN];
        lineCount++;
        label.text += "\n[f9e492]闪避：[-]" + (float)attributes[(int)AttributeType.AGL];
        lineCount++;
        label.text += "\n[f9e492]命中：[-]" + (float)attributes[(int)AttributeType.HIT];
        lineCount++;
        label.text += "\n" + baseBaby.introducetion;
        lineCount += baseBaby.introducetion.Split('\n').Length;
        return lineCount;
    }
    /// <summary>
    /// 显示物品信息
    /// </summary>
    /// <param name="baseItem"></param>
    private int ShowItem(Base_Item baseItem)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = baseItem.item_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        // Items list level, introduction, then an optional key count and sale price. Level 5, a
        // one-line introduction and price 100 give a last line of 出售价格：100金币 and lineCount 3.
        label.text = "[f9e492]等级：[-]" + baseItem.item_level;
        lineCount++;
        label.text += "\n" + baseItem.introduction;
        lineCount += baseItem.introduction.Split('\n').Length;
        // For a treasure item, item_effect is the key's item id. The count shown is item_num of
        // the first rolePacks entry with that id, or 0 when there is none.
        if (baseItem.item_type == (int)ItemType.ITEM_TREASURE && baseItem.item_effect > 0)
        {
            Role_Pack rolePack = GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == baseItem.item_effect);
            label.text += "\n[f9e492]钥匙数量：[-]" + (rolePack != null ? rolePack.item_num : 0);
            lineCount++;
        }
        if (baseItem.item_price > 0)
        {
            label.text += "\n[f9e492]出售价格：[-]" + baseItem.item_price + "金币";
            lineCount++;
        }
        return lineCount;
    }
    /// <summary>
    /// 显示古董信息
    /// </summary>
    /// <param name="mBaseAntique"></param>
    private int ShowAntique(Base_Antique mBaseAntique)
    {
        UILabel label = transform.FindChild("Item/Labe_Name").GetComponent<UILabel>();
        label.text = mBaseAntique.antique_name;
        int lineCount = 0;
        label = transform.FindChild("Text/Panel/Label").GetComponent<UILabel>();
        // Antique text starts directly with the introduction, with no quality or level line.
        label.text = mBaseAntique.introduct;
        lineCount += mBaseAntique.introduct.Split('\n').Length;
        // The price appears only when positive and the price type is 14001 (suffix 金币) or 14002
        // (suffix 元宝). Any other price type shows no price.
        if (mBaseAntique.antique_price > 0 && mBaseAntique.antique_price_type == 14001)
        {
            label.text += "\n[f9e492]出售价格：[-]" + mBaseAntique.antique_price + "金币";
            lineCount++;
        }
        else if (mBaseAntique.antique_price > 0 && mBaseAntique.antique_price_type == 14002)
        {
            label.text += "\n[f9e492]出售价格：[-]" + mBaseAntique.antique_price + "元宝";
            lineCount++;
        }
        return lineCount;
    }
    /// <summary>
    /// 按钮
    /// </summary>
    /// <param name="go"></param>
    void OnBtn(GameObject go)
    {

        // Dispatch is by the caption on the clicked button's Label child. Captions written by
        // RefreshData, from btnName or the literal 打开, must match these strings exactly, or the
        // click does nothing but close the popup.
        UILabel label = go.transform.FindChild("Label").GetComponent<UILabel>();
        if (label.text == "使用" || label.text == "打开")
        {
            int roleLevel = 0;
            // Same viewer rule as ShowEquipment: a negative CheckId uses the player's level.
            // Otherwise the baby with that id must exist for its baby_level to be read.
            if (CharacterControl.CheckId < 0)
            {
                roleLevel = GameRoleData.RoleData.roleInfo.role_level;
            }
            else
            {
                Role_Baby roleBaby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CharacterControl.CheckId);
                roleLevel = roleBaby.baby_level;
            }
            // itemId is looked up as a Base_Item id, as stored by the Base_Item overload. A
            // level-10 item with viewer level 8 opens the NotEnoughLevel popup and returns, so the
            // introduction stays open.
            Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == itemId);
            if (baseItem.item_use_level > roleLevel)
            {
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.NotEnoughLevel, true);
                return;
            }
            // Opening a chest also requires at least one key (item_effect) in rolePacks. Otherwise
            // a popup explains this and the method returns before Close.
            if (baseItem.item_type == (int)ItemType.ITEM_TREASURE && baseItem.item_effect > 0)
            {
                Role_Pack rolePack = GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == baseItem.item_effect);
                if (rolePack == null || rolePack.item_num <= 0)
                {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("您没有宝箱的钥匙", true);
                    return;
                }
            }

            // Payload: item id, item type as short, count 1, and the CheckId of the character
            // using it. The popup closes right after the request is sent. 出售 sends id, type and
            // the storage-dependent location value in the same way.
            Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.UseItemReqEvent, new object[] { itemId, (short)baseItem.item_type, 1, CharacterControl.CheckId });
        }
        else if (label.text == "出售")
        {
            //获取物品在服务器中的ID，忽略物品放在哪一位置
            Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.ItemStartSellReqEvent, new object[] { itemId, (short)itemType, isInStroe ? (short)16003 : (short)16001 });
        }
        else if (label.text == "放入")
        {
            // 放入 finds the pack entry with matching id and type whose item_state is 16001, the
            // value 出售 sends for unstored items. It passes that entry to UseWarehouseJudge with
            // BackpackStore.Store, so the entry must exist.
            Role_Pack rolePack= GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == itemId && c.item_type_id==(int)itemType && c.item_state == 16001);
            BackpackControl.UseWarehouseJudge(rolePack.item_id, rolePack.item_type_id, -1, (int)BackpackStore.Store);
        }
        else if (label.text == "取出")
        {
            // 取出 does the reverse: it matches item_state ItemPackType.ItemStore and passes
            // BackpackStore.TakeOut.
            Role_Pack rolePack = GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == itemId && c.item_type_id == (int)itemType && c.item_state == (int)ItemPackType.ItemStore);
            BackpackControl.UseWarehouseJudge(rolePack.item_id, rolePack.item_type_id, -1, (int)BackpackStore.TakeOut);
        }
        else if (label.text == "合成")
        {
            // 合成 hides the backpack, character and store panels before opening the compound view
            // for itemId.
            SceneControl.BackpackPanel.SetActive(false);
            SceneControl.CharacterPanel.SetActive(false);
            SceneControl.ItemStore.SetActive(false);
            SceneControl.jewelPanel.GetComponent<JewelScript>().OpenCompoundPanel(itemId);
        }
        else if (label.text == "强化")
        {
            SceneControl.BackpackPanel.SetActive(false);
            // 强化 finds BlacksmithPanel by path under WindowCamera/Anchor and passes the item
            // together with CheckId.
            GameObject go1 = GameObject.Find("WindowCamera").transform.FindChild("Anchor/BlacksmithPanel").gameObject;
            go1.GetComponent<BlacksmithController>().OpenStrengthenPanel(itemId, CharacterControl.CheckId);

        }
        else if (label.text == "锻造")
        {
            SceneControl.BackpackPanel.SetActive(false);
            SceneControl.ForgePanel.SetActive(true);
            // 锻造 swaps the backpack for the forge panel, then hands itemId and CheckId to
            // SceneControl.OnClickEquipment.
            SceneControl.SceneControlSelf.GetComponent<SceneControl>().OnClickEquipment(itemId, CharacterControl.CheckId);
        }
        else if (label.text == "装备")
        {
            //是否宝物装备
            Role_Equipment Equipments = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == itemId);
            // Equipment whose record has position EquipThings goes through UseTreasearEquipEvent
            // with its id. Other equipment, and ids with no Role_Equipment record, go to
            // UseEuipmentJudge with false.
            if (Equipments != null && Equipments.equip_position == (int)GameDataType.EquipThings)
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.UseTreasearEquipEvent, new object[] { itemId });
            }
            else
            {
                CharacterControl.UseEuipmentJudge(itemId, false, CharacterControl.CheckId);
            }

        }
        else if (label.text == "卸下")
        {
            Role_Equipment Equipments = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == itemId);
            // Unequipping a treasure item sends -1 instead of an id. Other equipment calls
            // UseEuipmentJudge with true.
            if (Equipments != null && Equipments.equip_position == (int)GameDataType.EquipThings)
            {
                Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.UseTreasearEquipEvent, new object[] { -1 });
            }
            else
                CharacterControl.UseEuipmentJudge(itemId, true, CharacterControl.CheckId);
        }
        else if (label.text == "寻路")
        {
            Base_Forge_Material material = GameFileData.BaseData.baseForgeMaterial.FirstOrDefault(c => c.forge_material == itemId);
            // 寻路 works only for ids listed as forge materials. It opens the activity panel on its
            // first checkbox, requests Bujinkan data when none is held or else shows the dojo
            // panel, and hides the equipment-related panels. Other ids get a message.
            if (material != null)
            {
                SceneControl.HuoDong.SetActive(true);
                SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().isChecked = true;
                if (GameRoleData.RoleData.roleBujinkan == null)
                {
                    Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.GetBujikanDataReqEvent, new object[0]);
                }
                else
                {
                    SceneControl.WuDojo.SetActive(true);
                }
                SceneControl.ForgePanel.SetActive(false);
                SceneControl.BlacksmithPanel.SetActive(false);
                SceneControl.CharacterPanel.SetActive(false);
                SceneControl.ItemStore.SetActive(false);
                SceneControl.BackpackPanel.SetActive(false);
            }
            else
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("此物品无法寻路");
            }
        }
        else if (label.text == "分解")
        {
            // 分解 sends only itemId; its outcome is left to the server reply.
            Env.TheU3DClient.BeginInvokeServiceService((int)UI2GSEventName.DecomposeReqEvent, new object[] { itemId });
        }
        else if (label.text == "携带" || label.text == "取下")
        {
            // Gossip actions use GossipController's current gossip and are skipped when no
            // controller instance exists. 携带 and 取下 both call UseGossip.
            if (GossipController.mInstance != null)
            {
                GossipController.mInstance.CurrGossip.UseGossip();
            }
        }
        else if (label.text == "卖出")
        {
            if (GossipController.mInstance != null)
            {
                GossipController.mInstance.CurrGossip.SellGossip();
            }
        }
        // Every branch that does not return early reaches this point, including a caption that
        // matched nothing.
        Close();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    private void Close()
    {
        // Mirrors RefreshData's cleanup: it destroys the active jewel rows so the next showing
        // starts empty, then deactivates this object.
        JewelItemControl[] firstGem = transform.FindChild("Text/Panel").GetComponentsInChildren<JewelItemControl>();
        foreach (JewelItemControl item in firstGem)
        {
            Destroy(item.gameObject);
        }
        gameObject.SetActive(false);
    }
}
