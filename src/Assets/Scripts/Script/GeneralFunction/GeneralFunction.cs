/*
 * Static helpers shared by the client's UI scripts. GoTo sends a task-completion type id to the
 * panel or path-finding that handles it. SetMyGemParts, SetMyGemPartsNone and SetTitleSprite fill
 * NGUI widgets, and doYouHaveMoney checks the role's currency and reports a shortage. The Get
 * methods look up rows in the static tables of GameFileData.BaseData or in the player's lists in
 * GameRoleData.RoleData; with FirstOrDefault or Where, a missing row gives null or an empty list
 * that callers must handle. Panels are reached through SceneControl's static references, which
 * must be set before these helpers run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.BetterSerialize;
using GameServer.Model;
using GameServer.ShareModel;

namespace Client
{
    /// <summary>
    /// Derives from MonoBehaviour but every member is static, so callers use it without an
    /// instance.
    /// </summary>
    public class GeneralFunction : MonoBehaviour
    {
        /// <summary>
        /// Receives the byte count reported by the last GetMetagems deserialization; it is shared
        /// by all callers and overwritten on each call.
        /// </summary>
        public static int len;

        /// <summary>
        /// Dispatches on TaskCompleteTypeId to open the screen for that task type; 1004 and any id
        /// that matches no branch do nothing. groupScene and copyScene are read only on the dojo
        /// path and the path-finding branches.
        /// </summary>
        public static void GoTo(int TaskCompleteTypeId, int groupScene = 1, int copyScene = 1, bool PathBool = false)
        {
            // Checked before the type-id dispatch, so any groupScene from 30 to 32 with PathBool
            // false opens the dojo whatever TaskCompleteTypeId is; PathBool true forces the normal
            // dispatch.
            if (!PathBool&&groupScene >= 30 && groupScene <= 32 )
            {
                // Maps groupScene 30..32 onto copy index 0..2, e.g. groupScene 31 gives currCopy
                // 1.
                WuDojoController.currCopy = groupScene - 30;

                // The activity panel is opened with its first tab checked before deciding whether
                // the dojo itself can be shown.
                SceneControl.HuoDong.SetActive(true);
                SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().isChecked = true;
                // Without cached dojo data, only the GetBujinkanInfo request is sent and WuDojo is
                // not activated here.
                if (GameRoleData.RoleData.roleBujinkan == null)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(ServiceCode.GetBujinkanInfo);
                }
                else
                {
                    SceneControl.WuDojo.SetActive(true);
                }

                return;
            }

            if (TaskCompleteTypeId == 1009)
            {
                // 1009, 1002 and 1003 all make the same path-finding call with groupScene and
                // copyScene.
                SceneControl.CopyPanel.GetComponent<CopyControl>().PathFind(groupScene, copyScene);
            }
            else if (TaskCompleteTypeId == 1002)
            {
                SceneControl.CopyPanel.GetComponent<CopyControl>().PathFind(groupScene, copyScene);
            }
            else if (TaskCompleteTypeId == 1003)
            {
                SceneControl.CopyPanel.GetComponent<CopyControl>().PathFind(groupScene, copyScene);
            }
            else if (TaskCompleteTypeId == 1004)
            {
            }
            else if (TaskCompleteTypeId == 1006)
            {
                // The shop type is assigned before the store is activated, and the backpack is
                // opened alongside it.
                SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type = 0;
                SceneControl.ItemStore.SetActive(true);
                SceneControl.BackpackPanel.SetActive(true);
            }
            else if (TaskCompleteTypeId == 2001)//活动
            {
                SceneControl.HuoDong.SetActive(true);
                // Pattern used in several branches: clear startsChecked on one tab, check the
                // target tab, then call its UIButtonMessage.OnClick directly so the page's handler
                // runs as if the tab were clicked.
                SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().startsChecked = false;
                SceneControl.HuoDong.transform.FindChild("Btns/CheckBox1").GetComponent<UICheckbox>().isChecked = true;
                SceneControl.HuoDong.transform.FindChild("Btns/CheckBox1").GetComponent<UIButtonMessage>().OnClick();
            }
            else if (TaskCompleteTypeId == 2000)//战术
            {
                SceneControl.TacticsPanel.SetActive(true);

                // 2000 and 2010 both end on Page3; 2000 clears startsChecked on Page3 itself while
                // 2010 clears it on Page0.
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3").GetComponent<UICheckbox>().startsChecked = false;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3").GetComponent<UICheckbox>().isChecked = true;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3").GetComponent<UIButtonMessage>().OnClick();
            }
            else if (TaskCompleteTypeId == 2002)//角色
            {
                SceneControl.BackpackPanel.SetActive(true);
                SceneControl.CharacterPanel.SetActive(true);
            }
            else if (TaskCompleteTypeId == 2003)//锻造
            {
                SceneControl.BlacksmithPanel.GetComponent<BlacksmithController>().OpenStrengthenPanelS();
            }
            else if (TaskCompleteTypeId == 2004)//附魔
            {
                SceneControl.TacticsPanel.SetActive(true);
                // Only checks Page0 and does not invoke its OnClick, unlike the other TacticsPanel
                // branches.
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page0").GetComponent<UICheckbox>().isChecked = true;
            }
            else if (TaskCompleteTypeId == 2005)//技能
            {
                SceneControl.TacticsPanel.SetActive(true);
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page0").GetComponent<UICheckbox>().startsChecked = false;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page1").GetComponent<UICheckbox>().isChecked = true;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page1").GetComponent<UIButtonMessage>().OnClick();
            }
            else if (TaskCompleteTypeId == 2006)//鸿蒙
            {
                // 2006 opens the jewel compound panel and 2007 the inlay panel, both through
                // JewelScript.
                SceneControl.jewelPanel.GetComponent<JewelScript>().OpenCompoundPanelS();
            }
            else if (TaskCompleteTypeId == 2007)//鸿蒙
            {
                SceneControl.jewelPanel.GetComponent<JewelScript>().OpenInlayPanelS();
            }
            else if (TaskCompleteTypeId == 2008)//军衔
            {
                SceneControl.EnlistPanel.SetActive(true);
            }
            else if (TaskCompleteTypeId == 2009)//点化
            {
                SceneControl.TacticsPanel.SetActive(true);
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page0").GetComponent<UICheckbox>().startsChecked = false;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2").GetComponent<UICheckbox>().isChecked = true;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page2").GetComponent<UIButtonMessage>().OnClick();
            }
            else if (TaskCompleteTypeId == 2010)//神器
            {
                SceneControl.TacticsPanel.SetActive(true);
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page0").GetComponent<UICheckbox>().startsChecked = false;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3").GetComponent<UICheckbox>().isChecked = true;
                SceneControl.TacticsPanel.transform.FindChild("Buttons/Page3").GetComponent<UIButtonMessage>().OnClick();
            }
            else if (TaskCompleteTypeId == 2011)//武庄
            {
                SceneControl.GongzuoPanel.SetActive(true);
            }
            else if (TaskCompleteTypeId == 2012)//摇钱树
            {
                SceneControl.MoneyTreePanel.SetActive(true);
                // SetUp(false) is called after the panel is activated.
                SceneControl.MoneyTreePanel.GetComponent<MoneyTreeController>().SetUp(false);
            }
            else if (TaskCompleteTypeId == 2013)//命格
            {
                SceneControl.MinggePanel.SetActive(true);
            }
            else if (TaskCompleteTypeId == 1008)//加载玄冥商店
            {
                SceneControl.BlackShopPanel.SetActive(true);
            }

        }

        /// <summary>
        /// Clears a gem slot: the icon is set with GameDataType.Null and the attribute label
        /// emptied. Expects Icon and Attribute/Label children under aGem.
        /// </summary>
        public static void SetMyGemPartsNone(Transform aGem)
        {
            CommonMethod.SetSprite(GameDataType.Null, 0, aGem.FindChild("Icon").GetComponent<UISprite>());
            aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        }

        /// <summary>
        /// Sets the jewel icon from item_id, writes the stat name chosen by item_effect_type, then
        /// appends the effect value.
        /// </summary>
        public static void SetMyGemParts(Transform aGem, Base_Item myGem)
        {
            CommonMethod.SetSprite(GameDataType.ITEM_JEWEL, myGem.item_id, aGem.FindChild("Icon").GetComponent<UISprite>());
            // Effect types 8 to 14 have no branch; for those and any other unlisted type the label
            // keeps its previous text and the value is still appended to it.
            if (myGem.item_effect_type == 1)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.ATC;
            }
            else if (myGem.item_effect_type == 2)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.DEF;
            }
            else if (myGem.item_effect_type == 3)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.ATS;
            }
            else if (myGem.item_effect_type == 4)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.ADF;
            }
            else if (myGem.item_effect_type == 5)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.HP;
            }
            else if (myGem.item_effect_type == 6)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.MP;
            }
            else if (myGem.item_effect_type == 7)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.SPD;
            }
            else if (myGem.item_effect_type == 21)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.CHM;
            }
            else if (myGem.item_effect_type == 15)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.AGL;
            }
            else if (myGem.item_effect_type == 16)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.CRI;
            }
            else if (myGem.item_effect_type == 17)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.BLK;
            }
            else if (myGem.item_effect_type == 18)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.CTR;
            }
            else if (myGem.item_effect_type == 19)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.TGN;
            }
            else if (myGem.item_effect_type == 20)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.HIT;
            }
            else if (myGem.item_effect_type == 22)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.STR;
            }
            else if (myGem.item_effect_type == 23)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.SPR;
            }
            else if (myGem.item_effect_type == 24)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.INT;
            }
            else if (myGem.item_effect_type == 25)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.AGI;
            }
            else if (myGem.item_effect_type == 26)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.STA;
            }
            else if (myGem.item_effect_type == 27)
            {
                aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text = ChineseScript.ALL;
            }

            // Appends with +=, e.g. effect type 1 with item_effect 50 gives ChineseScript.ATC
            // followed by " 50".
            aGem.FindChild("Attribute").FindChild("Label").GetComponent<UILabel>().text += " " + myGem.item_effect;
        }

        /// <summary>
        /// Reads a 1-based bit: nIndex 1 is the lowest bit, and an index of 0 or less also reads
        /// the lowest bit. Example: GetBit(6, 2) shifts 6 right by 1 to 3, and 3 &amp; 1 gives 1.
        /// </summary>
        public static int GetBit(int num, int nIndex)
        {
            nIndex = nIndex <= 0 ? 0 : (nIndex - 1);
            return ((num >> nIndex) & 1);
        }

        /// <summary>
        /// Uses the same 1-based index, but XOR flips the bit, so a second call with the same index
        /// clears it again; e.g. num 4 with nIndex 3 becomes 0.
        /// </summary>
        public static void SetBit(ref int num, int nIndex)
        {
            nIndex = nIndex <= 0 ? 0 : (nIndex - 1);
            num = num ^ (1 << nIndex);
        }

        /// <summary>
        /// Formats theTime as colon-separated fields: theTime / 216000, then the remainder / 3600,
        /// then / 60, then what is left. Leading zero fields are dropped and every field after the
        /// first is padded to two digits.
        /// </summary>
        public static string UpdateTheTimeNew(int theTime, string str = "")
        {
            //返回时间显示文本23:59:59
            string theTimeStr = string.Empty;
            // Example: 3725 has no 216000 part, gives 1 in the 3600 field, 2 in the 60 field and 5
            // left over, producing "1:02:05"; 59 gives "59" and 65 gives "1:05".
            if (theTime > 0)
            {
                if (theTime / 216000 > 0)
                {
                    theTimeStr += (theTime / 216000) + ":";
                }
                // A field is written when it is nonzero or when an earlier field was already
                // written, so zeros inside the string become "00" while leading zeros are omitted.
                if ((theTime % 216000) / 3600 > 0 || theTimeStr != string.Empty)
                {
                    // The first field written gets no padding.
                    if (theTimeStr == string.Empty)
                    {
                        theTimeStr += (theTime % 216000) / 3600 + ":";
                    }
                    else
                    {
                        if ((theTime % 216000) / 3600 > 9)
                        {
                            theTimeStr += (theTime % 216000) / 3600 + ":";
                        }
                        else if ((theTime % 216000) / 3600 > 0)
                        {
                            theTimeStr += "0" + (theTime % 216000) / 3600 + ":";

                        }
                        else if ((theTime % 216000) / 3600 == 0)
                        {
                            theTimeStr += "00:";
                        }
                    }
                }

                if ((theTime % 216000) % 3600 / 60 > 0 || theTimeStr != string.Empty)
                {
                    if (theTimeStr == string.Empty)
                    {
                        theTimeStr += ((theTime % 216000) % 3600) / 60 + ":";
                    }
                    else
                    {
                        if (((theTime % 216000) % 3600) / 60 > 9)
                        {
                            theTimeStr += ((theTime % 216000) % 3600) / 60 + ":";
                        }
                        else if (((theTime % 216000) % 3600) / 60 > 0)
                        {
                            theTimeStr += "0" + ((theTime % 216000) % 3600) / 60 + ":";

                        }
                        else if (((theTime % 216000) % 3600) / 60 == 0)
                        {
                            theTimeStr += "00:";
                        }
                    }
                }

                // This test holds for any positive theTime, so the last field is always written
                // even when it is 0, e.g. 60 gives "1:00".
                if (((theTime % 216000) % 3600) % 60 / 1 >= 0)
                {
                    if (theTimeStr == string.Empty)
                    {
                        theTimeStr += (((theTime % 216000) % 3600) % 60) / 1;
                    }
                    else
                    {
                        if (((theTime % 216000) % 3600) % 60 / 1 > 9)
                        {
                            theTimeStr += (((theTime % 216000) % 3600) % 60) / 1;
                        }
                        else if (((theTime % 216000) % 3600) % 60 / 1 > 0)
                        {
                            theTimeStr += "0" + ((theTime % 216000) % 3600) % 60 / 1;

                        }
                        else if (((theTime % 216000) % 3600) % 60 / 1 == 0)
                        {
                            theTimeStr += "00";
                        }
                    }

                }
            }
            else if (str != string.Empty)
            {
                // Zero or negative time shows the caller's fallback text when one is given,
                // otherwise "00:00:00".
                theTimeStr = str;
            }
            else
            {
                theTimeStr = "00:00:00";
            }

            return theTimeStr;
        }

        public static void NotEnoughGold()
        {
            // Given as the popup callback in doYouHaveMoney; it opens the money tree through the
            // 2012 branch of GoTo.
            GoTo(2012,1,1,false); 
        }

        public static void NotEnoughINGOT()
        {
            // Popup callback for a shortage of ingots; it only opens the ChongZhi panel.
            SceneControl.ChongZhi.SetActive(true);
        }

        /// <summary>
        /// Any moneyType other than tongqian, reputation included, maps to the yuanbao sprite or
        /// word. isSprite false returns a display word instead of a sprite name.
        /// </summary>
        public static string GetMoneySpriteName(int moneyType, bool isSprite = true)
        {
            if (isSprite)
            {
                if (moneyType == (int)MoneyId.tongqian)
                {
                    return "_0052_jinbi";
                }
                return "_0018_yuanbao";
            }
            if (moneyType == (int)MoneyId.tongqian)
            {
                return "金币";
            }
            return "元宝";
        }

        /// <summary>
        /// Returns an empty string when the role has at least myMoney of the currency, otherwise
        /// the shortage message, so callers can test the result for emptiness. At most one of a
        /// popup or a floating message is shown.
        /// </summary>
        public static string doYouHaveMoney(int moneyType, int myMoney)
        {
            string str = string.Empty;
            bool openPopPanel = true;
            // The comparison is a strict <, so having exactly myMoney counts as enough.
            if (moneyType == (int)MoneyId.tongqian)//gold
            {
                if (GameRoleData.RoleData.roleInfo.role_gold < myMoney)
                {
                    // The gold popup needs loaded level 2 and the obtainMoney system open;
                    // otherwise the shortage goes to ShowMessage instead.
                    if (Application.loadedLevel == 2 && SystemOpen.IsSystemOpen(SystemOpenId.obtainMoney) )
					{
                        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.NotEnoughGold + ",使用摇钱树.", NotEnoughGold);
                        openPopPanel = false;
                    }

                    str = ChineseScript.NotEnoughGold;
                }
            }
            else if (moneyType == (int)MoneyId.yuanbao)//INGOT
            {
                if (GameRoleData.RoleData.roleInfo.role_gold_ingot < myMoney)
                {
                    // The ingot popup needs only loaded level 2.
                    if (Application.loadedLevel == 2)
                    {
                        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.NotEnoughIngot + ",请充值.", NotEnoughINGOT);
                        openPopPanel = false;
                    }

                    str = ChineseScript.NotEnoughIngot;
                }
            }
            else
            {
                // Every other moneyType is checked against reputation and never opens a popup.
                if (GameRoleData.RoleData.roleInfo.role_reputation < myMoney)
                {
                    str = ChineseScript.NotEnoughReputation;
                }
            }

            // openPopPanel false means a popup is already open, so the floating message is
            // skipped.
            if (str != string.Empty && openPopPanel)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(str);
            }
            return str;
        }

        /// <summary>
        /// Returns a fixed display name for each listed Profession value and an empty string for
        /// any other value.
        /// </summary>
        public static string GetProfession(int profession)
        {
            if (profession == (int)Profession.Assassin) // Assassin
            {
                return "刺客";
            }
            else if (profession == (int)Profession.Mage) // Mage
            {
                return "法师";
            }
            else if (profession == (int)Profession.Missing) // Missing
            {
                return "无职业";
            }
            else if (profession == (int)Profession.Warrior) // Warrior
            {
                return "战士";
            }
            return string.Empty;
        }

        public static List<int> GetMetagems(Role_Equipment myEquipment)
        {
            // Deserializes the equipment's packed metagem bytes from offset 0 into a list; the
            // consumed length goes into the shared len field.
            return Serialization.DeserializeFrom<Metagems>(myEquipment.equip_metagems, 0, out len).Metagem.ToList();
        }

        /// <summary>
        /// This lookup and those below return null from FirstOrDefault, or an empty list from
        /// Where, when no row matches, and take the first match when several do.
        /// </summary>
        public static Base_Item GetMyItem(int itemId)
        {
            return GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == itemId);
        }

        public static Base_Item GetNextGem(Base_Item gem)
        {
            // Finds the gem one level higher with the same item type and effect type; returns null
            // when no higher level exists.
            return GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_level == gem.item_level + 1 && c.item_type == gem.item_type && c.item_effect_type == gem.item_effect_type);
        }

        public static Role_Equipment GetMyEquipment(int equipId)
        {
            return GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == equipId);
        }

        public static Base_Equipment GetBaseEquipment(int equipTypeId)
        {
            return GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == equipTypeId);
        }

        public static Base_Data GetBaseData(int baseDataID)
        {
            return GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == baseDataID);
        }

        public static Base_Data GetBaseDataIndexOfType(int baseDataType)
        {
            return GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_type == baseDataType);
        }

        public static Base_Equipment_Up GetBaseEquipmentUp(int equipTypeId, int equipUpNumber)
        {
            // Looks up the row for the next strengthening level, e.g. equipUpNumber 3 finds
            // strengthen_level 4.
            return GameFileData.BaseData.baseEquipmentUps.FirstOrDefault(c => c.equip_type_id == equipTypeId && c.strengthen_level == equipUpNumber + 1);
        }

        public static Role_Pack GetPackItem(int itemID, ItemType itemType)
        {
            // Only pack entries in ActionState.Normal count; entries in any other state are
            // ignored.
            return GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == itemID && c.item_type_id == (int)itemType && c.item_state == (int)ActionState.Normal);
        }

        public static List<Role_Pack> GetPackItemIndexOfType(int itemtypeID)
        {
            // ToList builds a new list, so adding to or removing from it leaves rolePacks
            // unchanged.
            return GameRoleData.RoleData.rolePacks.Where(c => c.item_type_id == itemtypeID && c.item_state == (int)ActionState.Normal).ToList();
        }

        public static Base_Forge_Material GetBaseForgeMaterial(int equipmentID, int pos)
        {
            return GameFileData.BaseData.baseForgeMaterial.FirstOrDefault(c => c.forge_id == equipmentID && c.forge_material_pos == pos);
        }

        public static Base_Forge_Material GetBaseForgeEquipment(int equipmentID)
        {
            // Reverse of GetBaseForgeMaterial: matches the material column at position 0 instead
            // of forge_id.
            return
                GameFileData.BaseData.baseForgeMaterial.FirstOrDefault(
                    c => c.forge_material == equipmentID && c.forge_material_pos == 0);
        }

        public static Base_Enchants GetEnchant(int enchantsLevel, int enchantsPos, int enchantsType)
        {
            return GameFileData.BaseData.baseEnchants.FirstOrDefault(c => c.enchants_level == enchantsLevel && c.enchants_pos == enchantsPos && c.enchants_type == enchantsType);
        }

        public static Base_Baby GetBaseBaby(int baseBabyTypeId, int babyGradation)
        {
            return GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == baseBabyTypeId && c.baby_gradation == babyGradation);
        }

        public static List<Base_Recruit> GetBaseRecruit(int recruitType)
        {
            return GameFileData.BaseData.baseRecruit.Where(c => c.recruit_type == recruitType).ToList();
        }
        public static Role_Baby GetRoleBabyIndexOfType(int babyTypeID)
        {
            return GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.baby_type_id == babyTypeID);
        }

        public static Base_Growth GetBaseGrowth(int growThtype, int growthLevel)
        {
            return GameFileData.BaseData.baseGrowth.FirstOrDefault(c => c.growth_type == growThtype && c.growth_level == growthLevel);
        }

        public static Base_Baby_Exp GetBaseBabyExp(int babyLevel)
        {
            return GameFileData.BaseData.baseBabyExps.FirstOrDefault(c => c.baby_level == babyLevel);
        }

        public static Base_Role_Exp GetBaseRoleExp(int RoleLevel)
        {
            return GameFileData.BaseData.baseRoleExps.FirstOrDefault(c => c.role_level == RoleLevel);
        }

        public static Role_Task GetRoleTaskOfWork(int pos)
        {
            // Picks a Work task at the given position whose reward has not been received
            // (task_reward_receive 0).
            return GameRoleData.RoleData.roleTasks.FirstOrDefault(c => c.task_type == (int)TaskType.Work && c.task_reward_receive == 0 && c.task_pos == pos);
        }

        public static List<Role_Task> GetRoleTaskIndexOfType(int taskType)
        {
            return GameRoleData.RoleData.roleTasks.Where(c => c.task_type == taskType).ToList();
        }

        public static List<Base_Task> GetBaseTaskIndexOfType(int taskType)
        {
            return GameFileData.BaseData.baseTasks.Where(c => c.task_type == taskType).ToList();
        }

        public static Base_Task GetBaseTask(int taskId)
        {
            return GameFileData.BaseData.baseTasks.FirstOrDefault(c => c.task_id == taskId);
        }


        public static List<Item_Store> GetItemStore(int storeId)
        {
            // Reads from RoleData rather than the static base tables.
            return GameRoleData.RoleData.BaseItemStore.Where(c => c.store_id == storeId).ToList();
        }

        public static Base_Cost GetBaseCost(int buyCount)
        {
            // Only rows with cost_type 1 are considered.
            return
                GameFileData.BaseData.baseCost.FirstOrDefault(
                    c =>
                        c.buy_count == buyCount && c.cost_type == 1);
        }

        public static Base_PK_Hall GetBasePKHall(int hallType)
        {
            return GameFileData.BaseData.basePkHall.FirstOrDefault(c => c.hall_type == hallType);
        }

        /// <summary>
        /// Starts from the current role's title id; the overloads resolve the id to a table row and
        /// then draw it.
        /// </summary>
        public static void SetTitleSprite(UISprite sprite)
        {
            int title_id = GameRoleData.RoleData.roleInfo.role_title;
            SetTitleSprite(title_id,sprite);
        }
        public static void SetTitleSprite(int title_id, UISprite sprite)
        {
            Base_Title title_data = GameFileData.BaseData.baseTitle.FirstOrDefault(c => c.title_id == title_id);
            SetTitleSprite(title_data, sprite);
        }

        public static void SetTitleSprite(Base_Title title_data, UISprite sprite)
        {
            // A missing title row, including one for an unknown id, hides the sprite.
            if (title_data == null)
            {
                sprite.gameObject.SetActive(false);
            }
            else
            {
                sprite.gameObject.SetActive(true);
                // The atlas is loaded from Resources under Common/Atlases by the row's atlas name,
                // then MakePixelPerfect sizes the sprite to its source size.
                sprite.atlas = Resources.Load<UIAtlas>("Common/Atlases/" + title_data.titile_altas);
                sprite.spriteName = title_data.title_sprite;
                sprite.MakePixelPerfect();
            }

        }
    }
}
