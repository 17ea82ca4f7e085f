using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.BetterSerialize;
using GameServer.Model;
using GameServer.ShareModel;
using UnityEngine;

namespace Client
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class CommonMethod
    {
        #region 数字与图片

        /// <summary>
        /// 大于十万的数字显示为"万"
        /// </summary>
        public static string SwapNum(long num)
        {
            return num > 100000 ? num / 10000 + "万" : num.ToString();
        }

        /// <summary>
        /// 设置图标: 按类型查配置表的图集和图片; background 为品质框(other 为品质)
        /// 主角类型(13001~13003): id 为性别, other 为时装的装备类型(-1 没有时装)
        /// </summary>
        public static void SetSprite(GameDataType type, int id, UISprite sprite, int other = -1, UISprite background = null)
        {
            string atlas = null;
            string spriteName = null;
            switch (type)
            {
                case GameDataType.Null:
                    break;
                case GameDataType.Skill:
                    Base_Skill skill = GameFileData.BaseData.baseSkills.FirstOrDefault(c => c.skill_id == id);
                    atlas = skill.skill_altas;
                    spriteName = skill.skill_sprite;
                    break;
                case GameDataType.BabyHead:
                case GameDataType.ITEM_SOULHead:
                    Base_Baby babyHead = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == id);
                    atlas = babyHead.baby_bodypicture_altas;
                    spriteName = babyHead.baby_bodypicture + "D";
                    break;
                case GameDataType.BabyBody:
                    Base_Baby babyBody = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == id);
                    atlas = babyBody.baby_bodypicture_altas;
                    spriteName = babyBody.baby_bodypicture;
                    break;
                case GameDataType.MonsterHead:
                    Base_Monster monsterHead = GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == id);
                    atlas = monsterHead.monster_atlas;
                    spriteName = monsterHead.monster_sprite;
                    break;
                case GameDataType.MonsterBody:
                    Base_Monster monsterBody = GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == id);
                    atlas = monsterBody.monster_badyatlas;
                    spriteName = monsterBody.monster_bodysprite;
                    break;
                case GameDataType.Reputation:
                    atlas = "sucai1";
                    spriteName = "_0017_shengwang";
                    break;
                case GameDataType.Gold:
                    atlas = "sucai1";
                    spriteName = "_0052_jinbi";
                    break;
                case GameDataType.Ingot:
                    atlas = "sucai1";
                    spriteName = "_0018_yuanbao";
                    break;
                case GameDataType.Box:
                    atlas = "Icon";
                    spriteName = "baoxiang";
                    break;
                case GameDataType.Soldier:
                case GameDataType.Magic:
                case GameDataType.Assassin:
                    Base_Role_Info role = GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == (int)type && c.role_sex == id);
                    atlas = role.role_altas;
                    spriteName = role.role_sprite + "D";
                    if (other > 0)
                    {
                        spriteName = id + GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == other).item_sprite + "D";
                    }
                    break;
                case GameDataType.ITEM_EQUIP:
                    atlas = "Items1";
                    spriteName = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == id).item_sprite;
                    break;
                case GameDataType.ITEM_HORCRUX:
                    Base_Horcrux horcrux = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == id);
                    atlas = horcrux.horcrux_altas;
                    spriteName = horcrux.horcrux_sprite;
                    break;
                case GameDataType.ITEM_GOSSIP:
                    Base_Gossip gossip = GameFileData.BaseData.baseGossips.FirstOrDefault(c => c.gossip_id == id);
                    atlas = gossip.gossip_altas;
                    spriteName = gossip.gossip_sprite;
                    break;
                default:
                    Base_Item item = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == id);
                    if (item != null)
                    {
                        atlas = item.item_altas;
                        spriteName = item.item_sprite;
                    }
                    break;
            }
            if (atlas == null)
            {
                sprite.atlas = null;
            }
            else
            {
                sprite.atlas = Resources.Load<UIAtlas>("Common/Atlases/" + atlas);
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }
            if (background != null)
            {
                BabyWorkController.SetQualityKuang(other, background);
            }
        }

        /// <summary>
        /// 设置动画: 模型的图集, action 为动作(daiji, paobu, gongji...)
        /// 主角类型(13001~13003): id 为性别, fashion 为时装的装备类型(-1 没有时装)
        /// </summary>
        public static void SetAnimation(AnimationType type, long id, UISpriteAnimation animation, string action, int fashion = -1, bool reset = false)
        {
            string atlas;
            if (type == AnimationType.Baby)
            {
                atlas = "Baby/" + id;
            }
            else if (type == AnimationType.Monster)
            {
                atlas = "Monster/" + GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == id).monster_animation;
            }
            else if (type == AnimationType.Dogz)
            {
                atlas = "Dogz/" + GameFileData.BaseData.baseDogzs.FirstOrDefault(c => c.dogz_id == id).dogz_atlas;
            }
            else if (fashion > 0)
            {
                atlas = "Player/" + id + GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == fashion).item_sprite;
            }
            else
            {
                atlas = "Player/" + GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == (int)type && c.role_sex == id).role_animation;
            }
            animation.GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Animation/" + atlas);
            animation.namePrefix = action;
            animation.RebuildSpriteList();
            if (reset)
            {
                animation.Reset();
            }
        }

        /// <summary>
        /// 资源包文件的扩展名
        /// </summary>
        public static string AssetEXTHandle()
        {
#if UNITY_ANDROID
            return ".android.unity3d";
#elif UNITY_IPHONE
            return ".ios.unity3d";
#else
            return ".unity3d";
#endif
        }

        #endregion

        #region 背包格子

        /// <summary>
        /// 整理全部格子: 背包道具页、精魄页和仓库
        /// </summary>
        public static void SortData(Dictionary<Role_Pack, int> seats)
        {
            SortData(seats, PackType.PACK_ITEM);
            SortData(seats, PackType.PACK_SOUL);
            SortData(seats, PackType.PACK_WAREHOUSE);
        }

        /// <summary>
        /// 整理一页的格子: 按物品类型、物品ID排好, 从0号格子放起
        /// </summary>
        public static void SortData(Dictionary<Role_Pack, int> seats, PackType packType)
        {
            foreach (Role_Pack pack in seats.Keys.Where(c => InPack(c, packType)).ToList())
            {
                seats.Remove(pack);
            }
            List<Role_Pack> packs = GameRoleData.RoleData.rolePacks.Where(c => InPack(c, packType))
                .OrderBy(c => c.item_type_id).ThenBy(c => c.item_id).ToList();
            for (int i = 0; i < packs.Count; i++)
            {
                seats.Add(packs[i], i);
            }
        }

        /// <summary>
        /// 物品放在哪个格子: 已有的同种物品(装备除外)所在的格子, 否则第一个空格子; 没有空格子返回-1
        /// </summary>
        public static int GetItemPosition(ItemState state, ItemType type, int itemId)
        {
            PackType packType = state == ItemState.ITEM_STORE ? PackType.PACK_WAREHOUSE :
                type == ItemType.ITEM_SOUL ? PackType.PACK_SOUL : PackType.PACK_ITEM;
            Dictionary<Role_Pack, int> seats = BackpackControl.ItemSeats;
            if (type != ItemType.ITEM_EQUIP)
            {
                foreach (KeyValuePair<Role_Pack, int> seat in seats)
                {
                    if (seat.Key.item_state == (int)state && seat.Key.item_type_id == (int)type && seat.Key.item_id == itemId)
                    {
                        return seat.Value;
                    }
                }
            }
            int count = packType == PackType.PACK_WAREHOUSE ? GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all :
                packType == PackType.PACK_SOUL ? GameRoleData.RoleData.roleInfoOther.role_pack_soul_count_all :
                GameRoleData.RoleData.roleInfoOther.role_pack_item_count_all;
            for (int i = 0; i < count; i++)
            {
                if (!seats.Any(c => c.Value == i && InPack(c.Key, packType)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 背包(仓库)能否放入物品, 放不下时 showMessage 决定是否提示
        /// </summary>
        public static bool BackpackAddItemJudge(ItemState state, ItemType type, int itemId, bool showMessage)
        {
            if (GetItemPosition(state, type, itemId) >= 0)
            {
                return true;
            }
            if (showMessage)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(state == ItemState.ITEM_STORE ? "仓库已满" : "背包已满");
            }
            return false;
        }

        private static bool InPack(Role_Pack pack, PackType packType)
        {
            if (packType == PackType.PACK_WAREHOUSE)
            {
                return pack.item_state == (int)ItemState.ITEM_STORE;
            }
            return pack.item_state == (int)ItemState.ITEM_PACK && pack.item_pos == (int)packType;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 把一条属性(AttributeType 的 ATTRIBUTE_* 编号)加到12格属性数组上, 没有对应格子的属性不计
        /// </summary>
        public static void AttributeJudge(int[] attributes, AttributeType type, int value)
        {
            switch (type)
            {
                case AttributeType.ATTRIBUTE_ATC: attributes[(int)AttributeType.ATC] += value; break;
                case AttributeType.ATTRIBUTE_DEF: attributes[(int)AttributeType.DEF] += value; break;
                case AttributeType.ATTRIBUTE_HP: attributes[(int)AttributeType.HP] += value; break;
                case AttributeType.ATTRIBUTE_SPD: attributes[(int)AttributeType.SPD] += value; break;
                case AttributeType.ATTRIBUTE_PERCENT_ATC: attributes[(int)AttributeType.ATCP] += value; break;
                case AttributeType.ATTRIBUTE_PERCENT_DEF: attributes[(int)AttributeType.DEFP] += value; break;
                case AttributeType.ATTRIBUTE_PERCENT_HP: attributes[(int)AttributeType.HPP] += value; break;
                case AttributeType.ATTRIBUTE_PERCENT_SPD: attributes[(int)AttributeType.SPDP] += value; break;
                case AttributeType.ATTRIBUTE_AGL: attributes[(int)AttributeType.AGL] += value; break;
                case AttributeType.ATTRIBUTE_CRI: attributes[(int)AttributeType.CRI] += value; break;
                case AttributeType.ATTRIBUTE_TGN: attributes[(int)AttributeType.TGN] += value; break;
                case AttributeType.ATTRIBUTE_HIT: attributes[(int)AttributeType.HIT] += value; break;
            }
        }

        /// <summary>
        /// 装备的属性, 加上镶嵌的宝石
        /// </summary>
        public static void GetAttribute(int[] attributes, Role_Equipment equip)
        {
            if (equip == null)
            {
                return;
            }
            AddAttributes(attributes, equip.equip_ATC, equip.equip_DEF, equip.equip_HP, equip.equip_SPD,
                equip.equip_CRI, equip.equip_TGN, equip.equip_AGL, equip.equip_HIT);
            if (equip.equip_metagems != null)
            {
                int length;
                foreach (int gemId in Serialization.DeserializeFrom<Metagems>(equip.equip_metagems, 0, out length).Metagem)
                {
                    Base_Item gem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == gemId);
                    if (gem != null)
                    {
                        AttributeJudge(attributes, (AttributeType)gem.item_effect_type, gem.item_effect);
                    }
                }
            }
        }

        public static void GetAttribute(int[] attributes, Base_Mingge mingge)
        {
            if (mingge == null)
            {
                return;
            }
            AddAttributes(attributes, mingge.mingge_ATC, mingge.mingge_DEF, mingge.mingge_HP, mingge.mingge_SPD,
                mingge.mingge_CRI, mingge.mingge_TGN, mingge.mingge_AGL, mingge.mingge_HIT);
        }

        /// <summary>
        /// 技能(被动)带的属性
        /// </summary>
        public static void GetAttribute(int[] attributes, Base_Skill skill)
        {
            if (skill == null)
            {
                return;
            }
            AttributeJudge(attributes, (AttributeType)skill.skill_attribute_type, skill.skill_attribute_value);
            AttributeJudge(attributes, (AttributeType)skill.skill_attribute_type2, skill.skill_attribute_value2);
            AttributeJudge(attributes, (AttributeType)skill.skill_attribute_type3, skill.skill_attribute_value3);
        }

        public static void GetAttribute(int[] attributes, Base_Mingjiang mingjiang)
        {
            if (mingjiang == null)
            {
                return;
            }
            AddAttributes(attributes, mingjiang.reward_ATC, mingjiang.reward_DEF, mingjiang.reward_HP, mingjiang.reward_SPD,
                mingjiang.reward_CRI, mingjiang.reward_TGN, mingjiang.reward_AGL, mingjiang.reward_HIT);
        }

        public static void GetAttribute(int[] attributes, Base_Mingjiang_Combine combine)
        {
            if (combine == null)
            {
                return;
            }
            AddAttributes(attributes, combine.reward_ATC, combine.reward_DEF, combine.reward_HP, combine.reward_SPD,
                combine.reward_CRI, combine.reward_TGN, combine.reward_AGL, combine.reward_HIT);
        }

        private static void AddAttributes(int[] attributes, int atc, int def, int hp, int spd, int cri, int tgn, int agl, int hit)
        {
            attributes[(int)AttributeType.ATC] += atc;
            attributes[(int)AttributeType.DEF] += def;
            attributes[(int)AttributeType.HP] += hp;
            attributes[(int)AttributeType.SPD] += spd;
            attributes[(int)AttributeType.CRI] += cri;
            attributes[(int)AttributeType.TGN] += tgn;
            attributes[(int)AttributeType.AGL] += agl;
            attributes[(int)AttributeType.HIT] += hit;
        }

        #endregion

        public static bool Contains<T>(IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Any(predicate);
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public static void GameQuit()
        {
            Env.TheU3DClient.Close();
            Application.Quit();
        }
    }
}
