// Stand-in for the game's login/game server: the game server's commands 0..99 over the one account.
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.GameService;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

namespace Servers
{
    public partial class GameService
    {
        private int nextMatch;
        private int nextMingge;
        // the player that the copy's challenge (84) named, whom CopyPK (108) fights
        private RoleData copyChallenger;

        // 0: the role; the data RoleData does not carry follows as pushes
        public RoleData GetRoleData()
        {
            if (Account.role_info != null)
            {
                AfterReply.Add(PushRoleState);
            }
            return Account;
        }

        private void PushRoleState()
        {
            Push("TimeDifference", DateTime.Now);
            if (RoleSoul != null)
            {
                Push("GetRoleSoul", RoleSoul, SecondsTo(RoleSoul.money_soul_time), SecondsTo(RoleSoul.ingot_soul_time));
            }
            PushRoleExtras();
            if (MoneyTree != null)
            {
                Push("GetRoleMoneyTree", MoneyTree);
            }
        }

        // 1: bag, soul pack and warehouse cells, paid per cell with Base_Data 18002, 18003 and 18004
        public void UnLockGrid(int nPackType, int nLockCount)
        {
            Role_Info_Other other = Account.role_info_other;
            if (!Pay(BaseDataRow(nPackType - (int)PackType.PACK_ITEM + (int)Price.PRICE_UNLOCK_ITEM), nLockCount))
            {
                nPackType = (int)PackType.PACK_ERROR;
            }
            switch ((PackType)nPackType)
            {
                case PackType.PACK_ITEM:
                    other.role_pack_item_count_all += nLockCount;
                    break;
                case PackType.PACK_SOUL:
                    other.role_pack_soul_count_all += nLockCount;
                    break;
                case PackType.PACK_WAREHOUSE:
                    other.role_warehouse_count_all += nLockCount;
                    break;
            }
            TypedReply = new object[] { nPackType, nLockCount };
        }

        // 2: uses items from the pack; exp pills, stamina, reputation and inner items give item_effect
        public bool UseItem(int nItemID, short nItemType, int nItemNum, int nRoleBabyID)
        {
            Role_Pack pack = FindPack(nItemID, nItemType, (int)ItemState.ITEM_PACK);
            Base_Item item = BaseData.baseItems.FirstOrDefault(c => c.item_id == nItemID);
            if (pack == null || item == null || pack.item_num < nItemNum)
            {
                return false;
            }
            AddPackItem(nItemID, nItemType, -nItemNum);
            int effect = item.item_effect * nItemNum;
            switch ((ItemType)nItemType)
            {
                case ItemType.ITEM_EXPDAN:
                    Role_Baby baby = Account.role_babys.FirstOrDefault(c => c.role_baby_id == nRoleBabyID);
                    if (baby != null)
                    {
                        baby.baby_exp += effect;
                        Push("ServerSendRoleBaby", baby);
                    }
                    else
                    {
                        Give(Value((int)GameValueType.VALUE_EXP, effect));
                    }
                    break;
                case ItemType.ITEM_FORCEMEDICINE:
                    Give(Value((int)GameValueType.VALUE_FORCE, effect));
                    break;
                case ItemType.ITEM_REPUTATION:
                    Give(Value((int)GameValueType.VALUE_REPUTATION, effect));
                    break;
                case ItemType.ITEM_INNER:
                    Give(Value((int)GameValueType.VALUE_INNER, effect));
                    break;
            }
            return true;
        }

        private static ItemValue Value(int type, int value, int itemId = 0)
        {
            ItemValue itemValue = new ItemValue();
            itemValue.nType = type;
            itemValue.nValue = value;
            itemValue.nItemID = itemId;
            return itemValue;
        }

        // 3: moves a stack between pack (type 2: out of the warehouse) and warehouse (type 1); -1 is the whole stack
        public bool UseWarehouse(int nItemID, short nItemType, int nItemNum, int nUseType)
        {
            int from = nUseType == 1 ? (int)ItemState.ITEM_PACK : (int)ItemState.ITEM_STORE;
            int to = nUseType == 1 ? (int)ItemState.ITEM_STORE : (int)ItemState.ITEM_PACK;
            Role_Pack pack = FindPack(nItemID, nItemType, from);
            if (pack == null)
            {
                return false;
            }
            int num = nItemNum == -1 ? pack.item_num : nItemNum;
            if (num > pack.item_num)
            {
                return false;
            }
            AddPackItem(nItemID, nItemType, -num, from);
            AddPackItem(nItemID, nItemType, num, to);
            return true;
        }

        // the equipment slots in the order UseEquipmentint answers them: helmet, weapon, clothes, bracelet, shoes, ring
        private static readonly int[] SlotPositions = { 17004, 17001, 17002, 17006, 17003, 17005 };

        // 4: puts equipment on the role (-1) or a hero in the slot of its position (the one there goes back to the pack),
        // or takes it off; answers the six slots, empty when it cannot
        public int[] UseEquipmentint(int nEquipID, bool bRemove, int nBabyID)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == nEquipID);
            Role_Info info = Account.role_info;
            Role_Baby baby = Account.role_babys.FirstOrDefault(c => c.role_baby_id == nBabyID);
            int slot = equip == null ? -1 : Array.IndexOf(SlotPositions, equip.equip_position);
            if (slot < 0 || nBabyID != -1 && baby == null)
            {
                return new int[0];
            }
            int[] slots = baby == null
                ? new int[] { info.role_equip_helmet, info.role_equip_weapon, info.role_equip_clothes, info.role_equip_bracelet1, info.role_equip_shoes, info.role_equip_ring1 }
                : new int[] { baby.baby_equip_helmet, baby.baby_equip_weapon, baby.baby_equip_clothes, baby.baby_equip_bracelet1, baby.baby_equip_shoes, baby.baby_equip_ring1 };
            if (bRemove ? slots[slot] != nEquipID : FindPack(nEquipID, (int)ItemType.ITEM_EQUIP, (int)ItemState.ITEM_PACK) == null)
            {
                return new int[0];
            }
            if (slots[slot] > 0)
            {
                AddPackItem(slots[slot], (int)ItemType.ITEM_EQUIP, -1, (int)ItemState.ITEM_WEAR);
                AddPackItem(slots[slot], (int)ItemType.ITEM_EQUIP, 1);
            }
            slots[slot] = bRemove ? 0 : nEquipID;
            if (!bRemove)
            {
                AddPackItem(nEquipID, (int)ItemType.ITEM_EQUIP, -1);
                AddPackItem(nEquipID, (int)ItemType.ITEM_EQUIP, 1, (int)ItemState.ITEM_WEAR);
            }
            if (baby == null)
            {
                info.role_equip_helmet = slots[0];
                info.role_equip_weapon = slots[1];
                info.role_equip_clothes = slots[2];
                info.role_equip_bracelet1 = slots[3];
                info.role_equip_shoes = slots[4];
                info.role_equip_ring1 = slots[5];
            }
            else
            {
                baby.baby_equip_helmet = slots[0];
                baby.baby_equip_weapon = slots[1];
                baby.baby_equip_clothes = slots[2];
                baby.baby_equip_bracelet1 = slots[3];
                baby.baby_equip_shoes = slots[4];
                baby.baby_equip_ring1 = slots[5];
            }
            return slots;
        }

        // 5: sells the whole stack for its price (items: gold item_price; antiques: their price and money type)
        public bool SellItem(int nItemID, short nItemType, short nItemState)
        {
            Role_Pack pack = FindPack(nItemID, nItemType, nItemState);
            if (pack == null)
            {
                return false;
            }
            int num = pack.item_num;
            AddPackItem(nItemID, nItemType, -num, nItemState);
            if (nItemType == (int)ItemType.ITEM_EQUIP)
            {
                Account.role_equipments = Account.role_equipments.Where(c => c.role_equip_id != nItemID).ToArray();
                return true;
            }
            if (nItemType == (int)ItemType.ITEM_ANTIQUE)
            {
                Base_Antique antique = BaseData.baseAntique.FirstOrDefault(c => c.antique_id == nItemID);
                if (antique != null)
                {
                    Give(Value(antique.antique_price_type, antique.antique_price * num));
                }
                return true;
            }
            Base_Item item = BaseData.baseItems.FirstOrDefault(c => c.item_id == nItemID);
            if (item != null && item.item_price > 0)
            {
                Give(Value((int)GameValueType.VALUE_MONEY_GOLD, item.item_price * num));
            }
            return true;
        }

        // 6: forges equipment into next_equip_type with the materials of Base_Forge_Material (missing ones bought with ingots)
        public bool EquipForge(int baby_id, int equip_id, int next_equip_type, bool isByCostForge)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == equip_id);
            Base_Equipment next = BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == next_equip_type);
            if (equip == null || next == null || !UseMaterials(next_equip_type, isByCostForge))
            {
                return false;
            }
            equip.equip_type_id = next.equip_type_id;
            equip.equip_name = next.equip_name;
            equip.equip_HP = next.equip_HP;
            equip.equip_MP = next.equip_MP;
            equip.equip_ATC = next.equip_ATC;
            equip.equip_DEF = next.equip_DEF;
            equip.equip_ATS = next.equip_ATS;
            equip.equip_ADF = next.equip_ADF;
            equip.equip_SPD = next.equip_SPD;
            equip.equip_AGL = next.equip_AGL;
            equip.equip_CRI = next.equip_CRI;
            equip.equip_BLK = next.equip_BLK;
            equip.equip_CTR = next.equip_CTR;
            equip.equip_TGN = next.equip_TGN;
            equip.equip_HIT = next.equip_HIT;
            equip.equip_position = next.equip_position;
            equip.equip_profession = next.equip_profession;
            Push("ServerSendRoleEquipment", equip);
            return true;
        }

        /// <summary>
        /// Takes the materials (positions 1-3) and the cost of a forge or enchant id; with byCost, missing materials are paid in ingots.
        /// </summary>
        private bool UseMaterials(int forgeId, bool byCost)
        {
            List<Base_Forge_Material> materials = BaseData.baseForgeMaterial.Where(c => c.forge_id == forgeId && c.forge_material_pos > 0).ToList();
            if (materials.Count == 0)
            {
                return false;
            }
            long ingots = 0;
            foreach (Base_Forge_Material material in materials)
            {
                Role_Pack pack = Account.role_packs.FirstOrDefault(c => c.item_id == material.forge_material && c.item_state == (int)ItemState.ITEM_PACK);
                int missing = material.forge_material_num - (pack == null ? 0 : pack.item_num);
                if (missing > 0)
                {
                    if (!byCost)
                    {
                        return false;
                    }
                    Base_Item item = BaseData.baseItems.FirstOrDefault(c => c.item_id == material.forge_material);
                    ingots += (item == null ? 0 : item.item_forge_price) * missing;
                }
            }
            Base_Forge_Material last = materials.Last();
            Role_Info info = Account.role_info;
            long gold = last.forge_cost_type == (int)GameValueType.VALUE_MONEY_GOLD ? last.forge_cost : 0;
            ingots += last.forge_cost_type == (int)GameValueType.VALUE_MONEY_INGOT ? last.forge_cost : 0;
            if (info.role_gold < gold || info.role_gold_ingot < ingots)
            {
                return false;
            }
            foreach (Base_Forge_Material material in materials)
            {
                Role_Pack pack = Account.role_packs.FirstOrDefault(c => c.item_id == material.forge_material && c.item_state == (int)ItemState.ITEM_PACK);
                if (pack != null)
                {
                    AddPackItem(pack.item_id, pack.item_type_id, -Math.Min(pack.item_num, material.forge_material_num));
                }
            }
            info.role_gold -= gold;
            info.role_gold_ingot -= (int)ingots;
            PushMoney();
            return true;
        }

        // 7: enchants equipment (type 0-2): the next level of the same type, or level 1 of another type
        public bool EquipEnchants(int equip_id, int enchants_type)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == equip_id);
            if (equip == null)
            {
                return false;
            }
            int level = equip.equip_enchants_type == enchants_type ? equip.equip_enchants_level + 1 : 1;
            Base_Enchants enchant = BaseData.baseEnchants.FirstOrDefault(c => c.enchants_level == level && c.enchants_pos == equip.equip_position && c.enchants_type == enchants_type);
            if (enchant == null || !UseMaterials(enchant.enchants_id, false))
            {
                return false;
            }
            equip.equip_enchants_type = enchants_type;
            equip.equip_enchants_level = level;
            Push("ServerSendRoleEquipment", equip);
            return true;
        }

        // 8: three gems make one of the next level, at the price of Base_Data 21001 + level - 1
        public bool ComposeJewel(int jewel_id)
        {
            Role_Pack pack = FindPack(jewel_id, (int)ItemType.ITEM_JEWEL, (int)ItemState.ITEM_PACK);
            Base_Item gem = BaseData.baseItems.FirstOrDefault(c => c.item_id == jewel_id);
            if (pack == null || gem == null || pack.item_num < 3)
            {
                return false;
            }
            Base_Item next = BaseData.baseItems.FirstOrDefault(c => c.item_level == gem.item_level + 1 && c.item_type == gem.item_type && c.item_effect_type == gem.item_effect_type);
            if (next == null || !Pay(BaseDataRow((int)Price.COMPOSE_JEWEL_COST + gem.item_level - 1)))
            {
                return false;
            }
            AddPackItem(jewel_id, (int)ItemType.ITEM_JEWEL, -3);
            AddPackItem(next.item_id, (int)ItemType.ITEM_JEWEL, 1);
            return true;
        }

        // 9: the equipment one strengthen level up (LevelUpToTop: as far as Base_Equipment_Up has levels for its type)
        public bool StrengtheEquip(int equip_id, int baby_id, bool LevelUpToTop)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == equip_id);
            if (equip == null || !BaseData.baseEquipmentUps.Any(c => c.equip_type_id == equip.equip_type_id && c.strengthen_level == equip.equip_up_number + 1))
            {
                return false;
            }
            do
            {
                equip.equip_up_number++;
            }
            while (LevelUpToTop && BaseData.baseEquipmentUps.Any(c => c.equip_type_id == equip.equip_type_id && c.strengthen_level == equip.equip_up_number + 1));
            Push("ServerSendRoleEquipment", equip);
            return true;
        }

        // 10: the equipment's holes become jewel (-1 locked, 0 open, else a gem id): gems taken out go back to the pack
        public bool EquipSetJewel(int equip_id, int[] jewel)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == equip_id);
            if (equip == null)
            {
                return false;
            }
            Client.Metagems metagems = Deserialize<Client.Metagems>(equip.equip_metagems);
            for (int i = 0; i < metagems.Metagem.Length && i < jewel.Length; i++)
            {
                if (metagems.Metagem[i] == jewel[i] || metagems.Metagem[i] < 0)
                {
                    continue;
                }
                if (jewel[i] > 0 && FindPack(jewel[i], (int)ItemType.ITEM_JEWEL, (int)ItemState.ITEM_PACK) == null)
                {
                    return false;
                }
            }
            for (int i = 0; i < metagems.Metagem.Length && i < jewel.Length; i++)
            {
                if (metagems.Metagem[i] == jewel[i] || metagems.Metagem[i] < 0)
                {
                    continue;
                }
                if (metagems.Metagem[i] > 0)
                {
                    AddPackItem(metagems.Metagem[i], (int)ItemType.ITEM_JEWEL, 1);
                }
                if (jewel[i] > 0)
                {
                    AddPackItem(jewel[i], (int)ItemType.ITEM_JEWEL, -1);
                }
                metagems.Metagem[i] = jewel[i];
            }
            equip.equip_metagems = Serialize(metagems);
            Push("ServerSendRoleEquipment", equip);
            return true;
        }

        // 11: opens a locked hole at the price of Base_Data 20002 + the holes already open
        public bool OpenEquipHole(int equip_id, int hole_num)
        {
            Role_Equipment equip = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == equip_id);
            if (equip == null)
            {
                return false;
            }
            Client.Metagems metagems = Deserialize<Client.Metagems>(equip.equip_metagems);
            if (hole_num < 0 || hole_num >= metagems.Metagem.Length || metagems.Metagem[hole_num] != -1)
            {
                return false;
            }
            int open = metagems.Metagem.Count(c => c != -1);
            if (!Pay(BaseDataRow((int)Price.EQUIP_SET_HOLE_COST + open)))
            {
                return false;
            }
            metagems.Metagem[hole_num] = 0;
            equip.equip_metagems = Serialize(metagems);
            Push("ServerSendRoleEquipment", equip);
            return true;
        }

        // 12
        public bool ChangeFormation(int nFormtionID, byte[] newFormation)
        {
            throw new NotSupportedException();
        }

        // 13: (pos, -1) puts the role on pos, (pos, baby) a hero, (-1, baby) takes the hero off; occupants swap places
        public void DragFormation(int nPos, int nBabyID, out List<BabyFormation> mBabyFormation, out int mTeamPos)
        {
            List<BabyFormation> formation = Formation(Account);
            Role_Info_Other other = Account.role_info_other;
            mBabyFormation = null;
            mTeamPos = 0;
            BabyFormation onPos = formation.FirstOrDefault(c => c.nBabyPos == nPos);
            if (nBabyID == -1)
            {
                if (onPos != null)
                {
                    onPos.nBabyPos = other.role_team_pos;
                }
                other.role_team_pos = nPos;
                mTeamPos = nPos;
            }
            else if (nPos == -1)
            {
                formation.RemoveAll(c => c.nBabyID == nBabyID);
            }
            else
            {
                BabyFormation dragged = formation.FirstOrDefault(c => c.nBabyID == nBabyID);
                if (other.role_team_pos == nPos)
                {
                    if (dragged == null)
                    {
                        return;
                    }
                    other.role_team_pos = dragged.nBabyPos;
                    mTeamPos = other.role_team_pos;
                }
                else if (onPos != null)
                {
                    if (dragged == null)
                    {
                        formation.Remove(onPos);
                    }
                    else
                    {
                        onPos.nBabyPos = dragged.nBabyPos;
                    }
                }
                if (dragged == null)
                {
                    dragged = new BabyFormation();
                    dragged.nBabyID = nBabyID;
                    formation.Add(dragged);
                }
                dragged.nBabyPos = nPos;
            }
            other.role_baby = Serialize(formation);
            mBabyFormation = formation;
            Push("ServerSendUpdateFormationBaby", other.role_baby);
        }

        // 14: the formation cell one level up, at the price its Base_Formation row names
        public void LevelUpFormation(int nFormtionPos, out int nFormationID, out int nFormationLevel)
        {
            nFormationID = 0;
            nFormationLevel = 0;
            Role_Formation formation = Account.role_formations.FirstOrDefault(c => c.formation_pos == nFormtionPos);
            Base_Formation_Pos pos = BaseData.baseFormationPos.FirstOrDefault(c => c.formation_pos == nFormtionPos);
            if (formation == null || pos == null)
            {
                return;
            }
            Base_Formation now = BaseData.baseFormations.FirstOrDefault(c => c.formation_type == pos.formation_type_id && c.formation_level == formation.formation_level);
            Base_Formation next = BaseData.baseFormations.FirstOrDefault(c => c.formation_type == pos.formation_type_id && c.formation_level == formation.formation_level + 1);
            if (now == null || next == null || !Pay(now.formation_up_money_type, now.formation_up_money))
            {
                return;
            }
            formation.formation_level++;
            nFormationID = formation.role_formation_id;
            nFormationLevel = formation.formation_level;
            Push("ServerSendRoleFormation", formation);
        }

        // 15: the inner-power skill to its next id, each step at the price of the row it goes on from (bUpTop: as far as money, inner and level allow)
        public void LevelUpEsoteric(int nEsotericID, bool bUpTop, out int oldEsoteric, out int newEsoteric, out int newInner)
        {
            oldEsoteric = nEsotericID;
            newEsoteric = 0;
            Role_Esoteric esoteric = Account.role_esoterics.FirstOrDefault(c => c.esoteric_id == nEsotericID);
            Role_Info info = Account.role_info;
            while (esoteric != null)
            {
                Base_Esoteric now = BaseData.baseEsoterics.FirstOrDefault(c => c.esoteric_id == esoteric.esoteric_id);
                Base_Esoteric next = now == null ? null : BaseData.baseEsoterics.FirstOrDefault(c => c.esoteric_id == now.esoteric_next_id);
                if (next == null || next.esoteric_open_level > info.role_level || info.role_inner < now.esoteric_up_inner
                    || !Pay(now.esoteric_up_money_type, now.esoteric_up_money))
                {
                    break;
                }
                info.role_inner -= now.esoteric_up_inner;
                esoteric.esoteric_id = next.esoteric_id;
                esoteric.esoteric_up_time = DateTime.Now;
                newEsoteric = next.esoteric_id;
                if (!bUpTop)
                {
                    break;
                }
            }
            newInner = info.role_inner;
        }

        // 16: a skill of the role (-1) or a hero to the next level, at that level's price
        public Role_Skill SkillLevelUp(int roleBabyID, int skillID)
        {
            Role_Skill skill = Account.role_skills.FirstOrDefault(c => c.baby_id == roleBabyID && c.skill_id == skillID);
            if (skill == null)
            {
                return null;
            }
            Base_Skill next = BaseData.baseSkills.FirstOrDefault(c => c.skill_id == skillID && c.skill_level == skill.skill_level + 1);
            if (next == null || !Pay(next.skill_level_up_cost_type, next.skill_level_up_cost))
            {
                return null;
            }
            skill.skill_level = next.skill_level;
            Push("ServerSendRoleSkill", skill);
            return skill;
        }

        // 17: puts a skill in a skill slot (pos < 0: takes it out); a skill already in a slot swaps with pos
        public void DragSkill(int roleBabyID, short skillID, int pos)
        {
            Role_Skill skill = Account.role_skills.FirstOrDefault(c => c.baby_id == roleBabyID && c.skill_id == skillID);
            SkillArray slots = SkillSlots(roleBabyID);
            if (skill == null || slots == null || pos >= slots.SkillID.Length || pos >= 0 && slots.SkillID[pos] < 0)
            {
                return;
            }
            int from = Array.IndexOf(slots.SkillID, skill.role_skill_id);
            if (pos < 0)
            {
                if (from >= 0)
                {
                    slots.SkillID[from] = 0;
                }
            }
            else
            {
                if (from >= 0)
                {
                    slots.SkillID[from] = slots.SkillID[pos];
                }
                slots.SkillID[pos] = skill.role_skill_id;
            }
            SetSkillSlots(roleBabyID, slots);
        }

        private SkillArray SkillSlots(int roleBabyID)
        {
            byte[] data = null;
            if (roleBabyID == -1)
            {
                data = Account.role_info_other.role_skill;
            }
            else
            {
                Role_Baby baby = Account.role_babys.FirstOrDefault(c => c.role_baby_id == roleBabyID);
                data = baby == null ? null : baby.baby_skill;
            }
            return data == null ? null : Deserialize<SkillArray>(data);
        }

        private void SetSkillSlots(int roleBabyID, SkillArray slots)
        {
            byte[] data = Serialize(slots);
            if (roleBabyID == -1)
            {
                Account.role_info_other.role_skill = data;
            }
            else
            {
                Account.role_babys.First(c => c.role_baby_id == roleBabyID).baby_skill = data;
            }
            Push("ServerSendChangeSkill", roleBabyID, data);
        }

        // 18: unlocks a skill slot at the prices of Base_Open_Skill_Pos (14006 rows are a VIP level the role must have)
        public void OpenSkillPos(int roleBabyID, int pos)
        {
            SkillArray slots = SkillSlots(roleBabyID);
            if (slots == null || pos < 0 || pos >= slots.SkillID.Length || slots.SkillID[pos] != -1)
            {
                return;
            }
            List<Base_Open_Skill_Pos> costs = BaseData.baseOpenSkillPos.Where(c => c.skill_pos == pos).ToList();
            foreach (Base_Open_Skill_Pos cost in costs)
            {
                if (cost.cost_type == (int)GameValueType.VALUE_VIP && Account.role_info.role_vip < cost.cost_num)
                {
                    return;
                }
            }
            foreach (Base_Open_Skill_Pos cost in costs)
            {
                if (cost.cost_type != (int)GameValueType.VALUE_VIP && !Pay(cost.cost_type, cost.cost_num))
                {
                    return;
                }
            }
            slots.SkillID[pos] = 0;
            SetSkillSlots(roleBabyID, slots);
        }

        // 19
        public void ReadyRecruitBaby()
        {
            throw new NotSupportedException();
        }

        // 20
        public BabyOrSoulInformation RecruitBaby(int nRecruitType)
        {
            throw new NotSupportedException();
        }

        // 21
        public List<BabyOrSoulInformation> MultiRecruits(int nRecruitType)
        {
            throw new NotSupportedException();
        }

        // 22: a hero for the souls its Base_Baby row asks (blue, else golden, else purple)
        public bool ExchangeBaby(int nBabyTpyeID)
        {
            Base_Baby baseBaby = BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == nBabyTpyeID);
            Role_Soul soul = RoleSoul;
            if (baseBaby == null || soul == null || Account.role_babys.Any(c => c.baby_type_id == nBabyTpyeID))
            {
                return false;
            }
            if (baseBaby.blue_soul > 0)
            {
                if (soul.blue_soul < baseBaby.blue_soul)
                {
                    return false;
                }
                soul.blue_soul -= baseBaby.blue_soul;
            }
            else if (baseBaby.golden_soul > 0)
            {
                if (soul.golden_soul < baseBaby.golden_soul)
                {
                    return false;
                }
                soul.golden_soul -= baseBaby.golden_soul;
            }
            else if (baseBaby.purple_soul > 0)
            {
                if (soul.purple_soul < baseBaby.purple_soul)
                {
                    return false;
                }
                soul.purple_soul -= baseBaby.purple_soul;
            }
            Role_Baby baby = new Role_Baby();
            baby.role_baby_id = Account.role_babys.Length == 0 ? 1 : Account.role_babys.Max(c => c.role_baby_id) + 1;
            baby.login_id = LoginID;
            baby.baby_name = baseBaby.baby_name;
            baby.baby_type_id = baseBaby.baby_type_id;
            baby.baby_gradation = baseBaby.baby_gradation;
            baby.baby_profession = baseBaby.baby_profession;
            baby.baby_level = baseBaby.baby_level;
            baby.baby_HP = baseBaby.baby_HP;
            baby.baby_ATC = baseBaby.baby_ATC_min;
            baby.baby_DEF = baseBaby.baby_DEF_min;
            baby.baby_SPD = baseBaby.baby_SPD_min;
            baby.baby_AGL = baseBaby.baby_AGL;
            baby.baby_CRI = baseBaby.baby_CRI;
            baby.baby_TGN = baseBaby.baby_TGN;
            baby.baby_HIT = baseBaby.baby_HIT;
            SkillArray skills = new SkillArray();
            skills.SkillID = new int[] { 0, -1, -1, -1 };
            baby.baby_skill = Serialize(skills);
            MinggeArray mingges = new MinggeArray();
            mingges.MinggeID = new long[] { 0, 0, -1, -1, -1, -1, -1, -1 };
            baby.baby_mingge = Serialize(mingges);
            Account.role_babys = Append(Account.role_babys, baby);
            Push("ServerSendRoleBaby", baby);
            Push("GetRoleSoul", soul, SecondsTo(soul.money_soul_time), SecondsTo(soul.ingot_soul_time));
            return true;
        }

        // 23
        public bool BabyGradationUp(int nBabyID)
        {
            throw new NotSupportedException();
        }

        // 24
        public bool BabyInherit(int nBabyID)
        {
            throw new NotSupportedException();
        }

        #region Fate stars (mingge)

        // 25: hunter LieMingIndex (price Base_Data 26001 + index) finds a level-1 fate star, in turn from the config rows;
        // the next hunter becomes active, and the one used rests (the first never rests)
        public void LieMing(int LieMingIndex)
        {
            Role_Info_Other other = Account.role_info_other;
            if (LieMingIndex < 0 || LieMingIndex > 4 || ((other.role_lieming_state >> LieMingIndex) & 1) == 0)
            {
                return;
            }
            int pos = FreePos(MinggeState.NewGet, int.MaxValue);
            if (pos < 0 || !Pay(BaseDataRow(26001 + LieMingIndex)))
            {
                return;
            }
            NewMingge(MinggeState.NewGet, pos);
            if (LieMingIndex < 4)
            {
                other.role_lieming_state |= 1 << (LieMingIndex + 1);
            }
            if (LieMingIndex > 0)
            {
                other.role_lieming_state &= ~(1 << LieMingIndex);
            }
            Push("UpdateLiemingShi", other.role_lieming_state);
        }

        private Role_Mingge NewMingge(MinggeState state, int pos, int baseMinggeId = 0)
        {
            if (baseMinggeId == 0)
            {
                List<Base_Mingge> level1 = BaseData.baseMingge.Where(c => c.mingge_level == 1).OrderBy(c => c.mingge_id).ToList();
                baseMinggeId = level1[nextMingge++ % level1.Count].mingge_id;
            }
            Role_Mingge mingge = new Role_Mingge();
            mingge.mingge_id = Account.role_mingges.Length == 0 ? 1 : Account.role_mingges.Max(c => c.mingge_id) + 1;
            mingge.base_mingge_id = baseMinggeId;
            mingge.login_id = LoginID;
            mingge.mingge_state = (short)state;
            mingge.pack_pos = pos;
            mingge.role_baby_id = -1;
            Account.role_mingges = Append(Account.role_mingges, mingge);
            Push("SevrverSendAddRoleMingge", mingge);
            return mingge;
        }

        /// <summary>
        /// The first free position of a fate-star list (new finds: 0..; the bag: below its opened size), or -1.
        /// </summary>
        private int FreePos(MinggeState state, int size)
        {
            for (int pos = 0; pos < size; pos++)
            {
                if (!Account.role_mingges.Any(c => c.mingge_state == (short)state && c.pack_pos == pos))
                {
                    return pos;
                }
            }
            return -1;
        }

        // 26: the new finds go into the bag, as far as it has room
        public bool PickUpMingge()
        {
            foreach (Role_Mingge mingge in Account.role_mingges.Where(c => c.mingge_state == (short)MinggeState.NewGet).OrderBy(c => c.pack_pos).ToList())
            {
                int pos = FreePos(MinggeState.InPack, Account.role_info_other.role_pack_mingge_count);
                if (pos < 0)
                {
                    return false;
                }
                mingge.mingge_state = (short)MinggeState.InPack;
                mingge.pack_pos = pos;
                Push("SevrverSendAddRoleMingge", mingge);
            }
            return true;
        }

        // 27: the fate stars of a list merge into the one with the most exp (ties: the lowest position); its position is returned
        public int MinggeCompose(MinggeState minggeState)
        {
            List<Role_Mingge> list = Account.role_mingges.Where(c => c.mingge_state == (short)minggeState).OrderByDescending(c => c.mingge_exp).ThenBy(c => c.pack_pos).ToList();
            if (list.Count < 2)
            {
                return -1;
            }
            Role_Mingge target = list[0];
            foreach (Role_Mingge mingge in list.Skip(1))
            {
                Base_Mingge baseMingge = BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == mingge.base_mingge_id);
                target.mingge_exp += mingge.mingge_exp + (baseMingge == null ? 0 : baseMingge.mingge_exp);
                Account.role_mingges = Account.role_mingges.Where(c => c != mingge).ToArray();
                Push("ServerSendDeleteMingge", mingge.mingge_id);
            }
            Push("SevrverSendAddRoleMingge", target);
            return target.pack_pos;
        }

        // 28: a fate star for its price in pieces
        public bool MinggeConvert(int mingge_id)
        {
            Base_Mingge baseMingge = BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == mingge_id);
            Role_Info_Other other = Account.role_info_other;
            int pos = FreePos(MinggeState.InPack, other.role_pack_mingge_count);
            if (baseMingge == null || pos < 0 || other.role_mingge_piece < baseMingge.mingge_piece_num)
            {
                return false;
            }
            other.role_mingge_piece -= baseMingge.mingge_piece_num;
            Push("ServerSendUpdateMinggePiece", other.role_mingge_piece);
            NewMingge(MinggeState.InPack, pos, mingge_id);
            return true;
        }

        // 29: opens the bag up to packIndex, each new cell at Base_Data 26020
        public int OpenMinggePack(int packIndex)
        {
            Role_Info_Other other = Account.role_info_other;
            int cells = packIndex + 1 - other.role_pack_mingge_count;
            if (cells <= 0 || !Pay(BaseDataRow(26020), cells))
            {
                return -1;
            }
            other.role_pack_mingge_count = packIndex + 1;
            return other.role_pack_mingge_count;
        }

        // 30: moves a fate star to a bag position (taking it off the role/hero when worn); onto another star, that star absorbs it
        public bool MinggeMove(int role_baby_id, long mingge_id_first, int pack_index_moveto)
        {
            Role_Mingge mingge = Account.role_mingges.FirstOrDefault(c => c.mingge_id == mingge_id_first);
            if (mingge == null || pack_index_moveto < 0 || pack_index_moveto >= Account.role_info_other.role_pack_mingge_count)
            {
                return false;
            }
            Role_Mingge target = Account.role_mingges.FirstOrDefault(c => c.mingge_state == (short)MinggeState.InPack && c.pack_pos == pack_index_moveto && c != mingge);
            if (mingge.mingge_state == (short)MinggeState.ByEquip)
            {
                MinggeArray worn = WornMingges(role_baby_id);
                int index = Array.IndexOf(worn.MinggeID, mingge.mingge_id);
                if (index >= 0)
                {
                    worn.MinggeID[index] = 0;
                    SetWornMingges(role_baby_id, worn);
                }
            }
            if (target != null)
            {
                Base_Mingge baseMingge = BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == mingge.base_mingge_id);
                target.mingge_exp += mingge.mingge_exp + (baseMingge == null ? 0 : baseMingge.mingge_exp);
                Account.role_mingges = Account.role_mingges.Where(c => c != mingge).ToArray();
                Push("ServerSendDeleteMingge", mingge.mingge_id);
                Push("SevrverSendAddRoleMingge", target);
                return true;
            }
            mingge.mingge_state = (short)MinggeState.InPack;
            mingge.pack_pos = pack_index_moveto;
            mingge.role_baby_id = -1;
            Push("SevrverSendAddRoleMingge", mingge);
            return true;
        }

        private MinggeArray WornMingges(int roleBabyId)
        {
            byte[] data = roleBabyId == -1 ? Account.role_info_other.role_mingge : Account.role_babys.First(c => c.role_baby_id == roleBabyId).baby_mingge;
            return Deserialize<MinggeArray>(data);
        }

        private void SetWornMingges(int roleBabyId, MinggeArray worn)
        {
            byte[] data = Serialize(worn);
            if (roleBabyId == -1)
            {
                Account.role_info_other.role_mingge = data;
            }
            else
            {
                Account.role_babys.First(c => c.role_baby_id == roleBabyId).baby_mingge = data;
            }
            Push("ServerSendEquipMingge", roleBabyId, data);
        }

        // 31: the role (-1) or a hero wears a fate star in an open slot; a star already there goes back to the bag
        public bool EquipMingge(int role_baby_id, int nIndex, long mingge_id)
        {
            Role_Mingge mingge = Account.role_mingges.FirstOrDefault(c => c.mingge_id == mingge_id);
            if (mingge == null || role_baby_id != -1 && !Account.role_babys.Any(c => c.role_baby_id == role_baby_id))
            {
                return false;
            }
            MinggeArray worn = WornMingges(role_baby_id);
            if (nIndex < 0 || nIndex >= worn.MinggeID.Length || worn.MinggeID[nIndex] == -1)
            {
                return false;
            }
            Role_Mingge old = Account.role_mingges.FirstOrDefault(c => c.mingge_id == worn.MinggeID[nIndex]);
            if (old != null)
            {
                old.mingge_state = (short)MinggeState.InPack;
                old.pack_pos = mingge.pack_pos;
                old.role_baby_id = -1;
                Push("SevrverSendAddRoleMingge", old);
            }
            worn.MinggeID[nIndex] = mingge.mingge_id;
            mingge.mingge_state = (short)MinggeState.ByEquip;
            mingge.role_baby_id = role_baby_id;
            mingge.pack_pos = nIndex;
            Push("SevrverSendAddRoleMingge", mingge);
            SetWornMingges(role_baby_id, worn);
            return true;
        }

        // 32: calls the fourth hunter (price Base_Data 26021 + index); indexes 3 and 4 also hunt with it
        public void CallLieMinge(int index)
        {
            Role_Info_Other other = Account.role_info_other;
            if (index < 0 || index > 4 || !Pay(BaseDataRow(26021 + index)))
            {
                return;
            }
            other.role_lieming_state |= 1 << 3;
            Push("UpdateLiemingShi", other.role_lieming_state);
            if (index >= 3)
            {
                LieMing(3);
            }
        }

        #endregion

        #region Arena

        private List<RoleData> ArenaPlayers()
        {
            List<RoleData> all = new List<RoleData>(Players);
            all.Add(Account);
            return all.OrderBy(c => c.role_info_other.role_arena_rank).ToList();
        }

        private void PushArena()
        {
            Role_Info_Other other = Account.role_info_other;
            Push("UpdatePlayerInfo", other.role_arena_rank, other.role_arena_free_count, other.role_arena_last_count, SecondsTo(other.role_arena_cooling_time));
            List<ArenaFighter> fighters = new List<ArenaFighter>();
            foreach (RoleData player in ArenaPlayers().Where(c => c != Account && c.role_info_other.role_arena_rank < other.role_arena_rank).Reverse().Take(3))
            {
                ArenaFighter fighter = new ArenaFighter();
                fighter.login_id = player.role_info.login_id;
                fighter.role_name = player.role_info.role_name;
                fighter.role_profession = player.role_info.role_profession;
                fighter.role_sex = player.role_info.role_sex;
                fighter.role_level = player.role_info.role_level;
                fighter.role_arena_rank = player.role_info_other.role_arena_rank;
                fighter.equip_type_id = -1;
                fighters.Add(fighter);
            }
            Push("ServerSendUpdateFighterList", (object)fighters.ToArray());
            Push("ServerSendUpdateFightList", (object)PkResults.Where(c => c.pk_scene == 0 && (c.login_id == LoginID || c.rob_login_id == LoginID)).OrderByDescending(c => c.pK_time).ToArray());
        }

        // 33: the arena screen: the role's rank and counts, the players just above, the fight records
        public void EnterArena()
        {
            PushArena();
        }

        // 34: a kept fight, for playback
        public Fight_Msg GetPkData(long pk_id)
        {
            return FightMsgs.FirstOrDefault(c => c.fight_id == pk_id);
        }

        // 35
        public void GetPkResult()
        {
            throw new NotSupportedException();
        }

        // 36
        public void RefreshArenaFighter()
        {
            throw new NotSupportedException();
        }

        // 37: the ladder
        public ArenaRank[] RefreshArenaRank()
        {
            List<ArenaRank> ranks = new List<ArenaRank>();
            foreach (RoleData player in ArenaPlayers())
            {
                ArenaRank rank = new ArenaRank();
                rank.login_id = player.role_info.login_id;
                rank.role_arena_rank = player.role_info_other.role_arena_rank;
                rank.role_level = player.role_info.role_level;
                rank.role_name = player.role_info.role_name;
                rank.group_name = string.Empty;
                ranks.Add(rank);
            }
            return ranks.ToArray();
        }

        /// <summary>
        /// An arena fight: uses a free challenge, else a paid one; the winner above takes the loser's rank.
        /// </summary>
        private bool ArenaFight(RoleData enemy)
        {
            Role_Info_Other other = Account.role_info_other;
            if (enemy == null || other.role_arena_free_count + other.role_arena_last_count <= 0 || other.role_arena_cooling_time > DateTime.Now)
            {
                return false;
            }
            if (other.role_arena_free_count > 0)
            {
                other.role_arena_free_count--;
            }
            else
            {
                other.role_arena_last_count--;
            }
            PkData pk = Fight(enemy);
            if (pk.nWinID == LoginID)
            {
                other.role_arena_win++;
                int rank = enemy.role_info_other.role_arena_rank;
                if (rank < other.role_arena_rank)
                {
                    enemy.role_info_other.role_arena_rank = other.role_arena_rank;
                    other.role_arena_rank = rank;
                }
            }
            else
            {
                other.role_arena_lose++;
            }
            Push("ReceivePkDataInArena", pk, new List<ItemValue>());
            PushArena();
            return true;
        }

        // 38
        public void ArenaChallenge(long login_id)
        {
            ArenaFight(FindPlayer(login_id));
        }

        // 39: fights back the player of a fight record
        public bool Revenge(long pk_result_id)
        {
            PK_Result result = PkResults.FirstOrDefault(c => c.pk_result_id == pk_result_id);
            if (result == null || result.is_revenge == 1)
            {
                return false;
            }
            result.is_revenge = 1;
            return ArenaFight(FindPlayer(result.login_id == LoginID ? result.rob_login_id : result.login_id));
        }

        // 40: clears the cooling time at the price of Base_Data 26041
        public bool ClearArenaCoolingTime()
        {
            if (!Pay(BaseDataRow(26041)))
            {
                return false;
            }
            Account.role_info_other.role_arena_cooling_time = DateTime.Now;
            PushArena();
            return true;
        }

        #endregion

        // 41: the modern role (name, sex) of an account without one; Register (129) then gives it a profession
        public bool RegisterModernRole(string name, short sex, out Role_Info roleInfo, out Role_Info_Other roleInfoOther)
        {
            roleInfo = null;
            roleInfoOther = null;
            if (Account.role_info != null && Account.role_info.role_profession != 0 || NameTaken(name))
            {
                Push("ServerSendShowMessage", "角色名已存在");
                return false;
            }
            CreateRoleInfo(name, sex, 0);
            roleInfo = Account.role_info;
            roleInfoOther = Account.role_info_other;
            return true;
        }

        /// <summary>
        /// A name another role already has.
        /// </summary>
        public bool NameTaken(string name)
        {
            return Players.Any(c => c.role_info.role_name == name)
                || Accounts.Values.Any(c => c != Account && c.role_info != null && c.role_info.role_name == name);
        }

        // 42
        public bool RegisterAncientRole(short role_profession, short sex)
        {
            throw new NotSupportedException();
        }

        // 43
        public void RoleLevelTest()
        {
            throw new NotSupportedException();
        }

        // 44: enters a copy: the role's logs of it; a copy not begun logs its entrance (sort 0, before the first stage) as the role's place
        public Role_Copy_Sort_Log[] EnterCopy(int group_id, int copy_id)
        {
            if (!BaseData.baseCopySorts.Any(c => c.group_id == group_id && c.copy_id == copy_id))
            {
                return null;
            }
            if (CopySortLogs(group_id, copy_id).Count == 0)
            {
                AddCopySortLog(group_id, copy_id, 0);
            }
            return CopySortLogs(group_id, copy_id).ToArray();
        }

        // 45: steps onto a stage: it becomes the role's place, then its event follows the reply:
        // a monster (sort_type 0, 1) is fought (66) for its drops, a box (2) gives its drops (77), a challenge (3) names
        // the next player in turn, as the PK hall's match does (84), a talk (4) asks the question of its sort_value (83);
        // the last stage (sort_is_end), its fight won, passes the copy (PassCopy)
        public bool EnterSort(int group_id, int copy_id, int sort_id)
        {
            Base_Copy_Sort sort = BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id && c.sort_id == sort_id);
            if (sort == null)
            {
                return false;
            }
            foreach (Role_Copy_Sort_Log log in CopySortLogs(group_id, copy_id))
            {
                log.sort_is_cur_pos = 0;
            }
            AddCopySortLog(group_id, copy_id, sort_id);
            List<ItemValue> drops = BaseData.baseDrops.Where(c => c.drop_id == sort.sort_value && c.drop_type == 0 && c.player_profession == Account.role_info.role_profession)
                .Select(c => new ItemValue { nItemID = c.item_id, nType = c.item_type, nValue = c.item_value }).ToList();
            bool won = true;
            if (sort.sort_type == 0 || sort.sort_type == 1)
            {
                PkData pk = FightMonster(sort.sort_value);
                won = pk.nWinID == LoginID;
                drops = won ? drops : new List<ItemValue>();
                GiveAll(drops);
                AfterReply.Add(() => Push("ReceivePkDataInCopy", pk, drops));
            }
            else if (sort.sort_type == 2)
            {
                GiveAll(drops);
                AfterReply.Add(() => Push("ReceiveRewardAtCopy", drops));
            }
            else if (sort.sort_type == 3 && Players.Count > 0)
            {
                RoleData player = Players[nextMatch++ % Players.Count];
                copyChallenger = player;
                AfterReply.Add(() => Push("ReceiveChallengeMsgInCopy", player.role_info.role_name, ChallengeMsg(player)));
            }
            else if (sort.sort_type == 4)
            {
                AfterReply.Add(() => Push("ReceiveCopyPassReward", sort.sort_value));
            }
            if (won && sort.sort_is_end == 1)
            {
                PassCopy(group_id, copy_id);
            }
            return true;
        }

        /// <summary>
        /// A passed copy: its pass record (Role_Copy_Log, which opens its sweep) and the pass reward (82), the drops of
        /// its boss for the role's profession: the first for the card every player turns, the second for the VIP card.
        /// </summary>
        private void PassCopy(int group_id, int copy_id)
        {
            Role_Copy_Log log = Account.role_copy_logs.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id);
            if (log == null)
            {
                log = new Role_Copy_Log();
                log.id = Account.role_copy_logs.Length + 1;
                log.login_id = LoginID;
                log.group_id = group_id;
                log.copy_id = copy_id;
                Account.role_copy_logs = Append(Account.role_copy_logs, log);
            }
            List<ItemValue> reward = CopyDrops(group_id, copy_id);
            GiveAll(reward.Take(Account.role_info.role_vip > 0 ? 2 : 1).ToList());
            AfterReply.Add(() => Push("ServerSendRoleCopyLog", log));
            AfterReply.Add(() => Push("ReceiveCopyPassReward", reward));
        }

        /// <summary>
        /// What the copy's challenge panel shows of a player: its PK wins, losses and draws, its profession and sex, then
        /// the type and quality of each hero in its formation.
        /// </summary>
        private static int[] ChallengeMsg(RoleData player)
        {
            Role_Info_Other other = player.role_info_other;
            List<int> msg = new List<int> { other.role_pk_win, other.role_pk_lose, other.role_pk_equal, player.role_info.role_profession, player.role_info.role_sex };
            foreach (BabyFormation formation in Formation(player))
            {
                Role_Baby baby = player.role_babys.FirstOrDefault(c => c.role_baby_id == formation.nBabyID);
                if (baby != null)
                {
                    msg.Add(baby.baby_type_id);
                    msg.Add(baby.baby_gradation);
                }
            }
            return msg.ToArray();
        }

        private List<Role_Copy_Sort_Log> CopySortLogs(int group_id, int copy_id)
        {
            return Account2.CopySortLogs.Where(c => c.login_id == LoginID && c.group_id == group_id && c.copy_id == copy_id).ToList();
        }

        private void AddCopySortLog(int group_id, int copy_id, int sort_id)
        {
            Role_Copy_Sort_Log log = new Role_Copy_Sort_Log();
            log.id = Account2.CopySortLogs.Count + 1;
            log.login_id = LoginID;
            log.group_id = group_id;
            log.copy_id = copy_id;
            log.sort_id = sort_id;
            log.sort_is_cur_pos = 1;
            Account2.CopySortLogs.Add(log);
        }

        private Item_Store FindStoreItem(int store_item_id)
        {
            Item_Store item = BaseData.itemStore.FirstOrDefault(c => c.store_item_id == store_item_id);
            if (item == null)
            {
                StoreData data = Account.storedatas.FirstOrDefault(c => c.item_store != null && c.item_store.store_item_id == store_item_id);
                item = data == null ? null : data.item_store;
            }
            return item;
        }

        private bool PayStoreItem(Item_Store item)
        {
            return item != null && Account.role_info.role_vip >= item.vip_level && Pay(item.price_type, (long)(item.original_price * item.price_discount));
        }

        // 46: buys a house (store 2): the role's house becomes the item; its id is returned with bit 31 (1-based) set,
        // which the client toggles (GeneralFunction.SetBit) before keeping it as its house
        public int ModernBuy(int store_item_id)
        {
            Item_Store item = FindStoreItem(store_item_id);
            if (!PayStoreItem(item))
            {
                return -1;
            }
            Account.role_info_other.role_house = item.item_id;
            return item.item_id | (1 << 30);
        }

        // 47: buys or renews a black-market pet for item_num days
        public int BuyDogz(int store_item_id)
        {
            Item_Store item = FindStoreItem(store_item_id);
            if (!PayStoreItem(item))
            {
                return -1;
            }
            Role_Dogz dogz = Account.role_dogzs;
            if (dogz == null || dogz.dogz_id != item.item_id || dogz.dogz_Due_Time < DateTime.Now)
            {
                dogz = new Role_Dogz();
                dogz.role_dogz_id = 1;
                dogz.login_id = LoginID;
                dogz.dogz_id = item.item_id;
                dogz.dogz_Due_Time = DateTime.Now;
                Account.role_dogzs = dogz;
            }
            dogz.dogz_Due_Time = dogz.dogz_Due_Time.AddDays(Math.Max(1, item.item_num));
            Account.role_info_other.role_dogz = item.item_id;
            Push("ServerSendRoleDogz", dogz);
            return item.item_id;
        }

        // 48: buys item_num of an item (or a piece of equipment) from a store; the store item id is returned
        public int AncientStoreBuy(int store_item_id)
        {
            Item_Store item = FindStoreItem(store_item_id);
            if (!PayStoreItem(item))
            {
                return -1;
            }
            bool equipment = BaseData.baseItems.All(c => c.item_id != item.item_id) && BaseData.baseEquipments.Any(c => c.equip_type_id == item.item_id);
            Base_Item baseItem = BaseData.baseItems.FirstOrDefault(c => c.item_id == item.item_id);
            Give(Value(equipment ? (int)ItemType.ITEM_EQUIP : baseItem.item_type, Math.Max(1, item.item_num), item.item_id));
            return store_item_id;
        }

        // 49: starts a work (an education task) for its stamina
        public void DoWork(int task_id)
        {
            Base_Task task = BaseData.baseTasks.FirstOrDefault(c => c.task_id == task_id);
            Role_Info info = Account.role_info;
            if (task == null || info.role_boby_force < task.task_reward_boby_force || Account.role_tasks.Any(c => c.task_id == task_id))
            {
                return;
            }
            info.role_boby_force -= task.task_reward_boby_force;
            Push("ServerSendForce", info.role_boby_force);
            Role_Task roleTask = NewTask(task);
            int seconds;
            int.TryParse(task.task_complete1, out seconds);
            roleTask.task_countdown = seconds;
            Push("ServerSendRoleTask", roleTask);
        }

        private Role_Task NewTask(Base_Task task)
        {
            Role_Task roleTask = new Role_Task();
            roleTask.role_task_id = Account.role_tasks.Length == 0 ? 1 : Account.role_tasks.Max(c => c.role_task_id) + 1;
            roleTask.login_id = LoginID;
            roleTask.role_level = Account.role_info.role_level;
            roleTask.task_id = task.task_id;
            roleTask.task_type = task.task_type;
            roleTask.task_start_time = DateTime.Now;
            roleTask.task_complete_time = DateTime.Now;
            roleTask.task_pos = task.task_postion;
            Account.role_tasks = Append(Account.role_tasks, roleTask);
            return roleTask;
        }

        // 50
        public void CalibrationWork()
        {
            throw new NotSupportedException();
        }

        // 51
        public short OpenWork(int nIndex)
        {
            throw new NotSupportedException();
        }

        // 52
        public void ClearWorkTime(int task_id)
        {
            throw new NotSupportedException();
        }

        // 53
        public void GetWorkReward(int task_id)
        {
            throw new NotSupportedException();
        }

        // 59: the house gives its item_effect of stamina, up to the maximum
        public DateTime HouseGetBodyForce()
        {
            Role_Info info = Account.role_info;
            Role_Info_Other other = Account.role_info_other;
            Base_Item house = BaseData.baseItems.FirstOrDefault(c => c.item_id == other.role_house);
            if (house != null)
            {
                info.role_boby_force = Math.Min(info.role_boby_max_force, info.role_boby_force + house.item_effect);
                other.role_house_use_time = DateTime.Now;
                Push("ServerSendForce", info.role_boby_force);
            }
            return other.role_house_use_time;
        }

        // 60
        public DateTime CarSpeedUp()
        {
            throw new NotSupportedException();
        }

        #region Hall (players on the Home map, PK)

        private HallPlayer ToHallPlayer(RoleData player)
        {
            HallPlayer hall = new HallPlayer();
            hall.nLoginID = player.role_info.login_id;
            hall.strName = player.role_info.role_name;
            hall.nTitle = player.role_info.role_title;
            hall.nProfession = player.role_info.role_profession;
            hall.nSex = player.role_info.role_sex;
            hall.nLevel = player.role_info.role_level;
            hall.nFashion = -1;
            hall.nXPos = (int)player.role_info.role_gps_x;
            hall.nYPos = (int)player.role_info.role_gps_y;
            return hall;
        }

        // 61
        public bool EnterHall()
        {
            return true;
        }

        /// <summary>
        /// A PK-hall fight: uses a PK count; the result goes to the role's revenge list of the loser.
        /// </summary>
        private void HallFight(RoleData enemy)
        {
            Role_Info_Other other = Account.role_info_other;
            if (enemy == null || other.role_pk_last_count <= 0)
            {
                return;
            }
            other.role_pk_last_count--;
            PkData pk = Fight(enemy);
            PkResults.Last().pk_scene = 1;
            if (pk.nWinID == LoginID)
            {
                other.role_pk_win++;
            }
            else
            {
                other.role_pk_lose++;
            }
            Push("UpDateRolePkLastCount", other.role_pk_last_count);
            Push("ReceivePkDataInPKHall", pk, new List<ItemValue>());
        }

        // 62: challenges a player met on the map or in the friend list
        public void InitiativePK(long nLoginID)
        {
            HallFight(FindPlayer(nLoginID));
        }

        // 63: the next player to fight, in turn (nFindLoginID >= 0 with bFirstFind false asks for that one again;
        // -1 with bFirstFind false is the re-roll, at the price of Base_Data 29004)
        public FindPlayerInfo RandomMatch(long nFindLoginID, bool bFirstFind)
        {
            if (Players.Count == 0 || nFindLoginID < 0 && !bFirstFind && !Pay(BaseDataRow(29004)))
            {
                return null;
            }
            RoleData player = nFindLoginID >= 0 && !bFirstFind ? FindPlayer(nFindLoginID) : null;
            if (player == null)
            {
                player = Players[nextMatch++ % Players.Count];
            }
            FindPlayerInfo info = new FindPlayerInfo();
            info.nLoginID = player.role_info.login_id;
            info.strName = player.role_info.role_name;
            info.nSex = player.role_info.role_sex;
            info.nLevel = player.role_info.role_level;
            info.nProfession = player.role_info.role_profession;
            info.nWinCount = player.role_info_other.role_pk_win;
            info.nLoseCount = player.role_info_other.role_pk_lose;
            info.nEqualCount = player.role_info_other.role_pk_equal;
            return info;
        }

        // 64
        public void BeginPK(long nPkLoginID)
        {
            HallFight(FindPlayer(nPkLoginID));
        }

        // 65: the PK-hall fights others won against the role and it has not avenged
        public PK_Result[] GetRevengeList()
        {
            PK_Result[] list = PkResults.Where(c => c.pk_scene == 1 && c.rob_login_id == LoginID && c.pk_is_win == 1 && c.is_revenge == 0).ToArray();
            return list.Length == 0 ? null : list;
        }

        // 66
        public bool HallRevenge(long pk_result_id)
        {
            PK_Result result = PkResults.FirstOrDefault(c => c.pk_result_id == pk_result_id);
            RoleData enemy = result == null ? null : FindPlayer(result.login_id);
            if (enemy == null || result.is_revenge == 1 || Account.role_info_other.role_pk_last_count <= 0)
            {
                return false;
            }
            result.is_revenge = 1;
            HallFight(enemy);
            return true;
        }

        // 67
        public int ChangeHallType(int nNewHall)
        {
            throw new NotSupportedException();
        }

        // 68: one hall line serves every branch
        public bool ChangeBranch(int nNewBranch)
        {
            return true;
        }

        // 69: buys PK counts at the price of Base_Cost (cost_type 1) for the purchase number
        public int BuyPkCount(int nBuyCounts)
        {
            Role_Info_Other other = Account.role_info_other;
            for (int i = 0; i < nBuyCounts; i++)
            {
                Base_Cost cost = BaseData.baseCost.FirstOrDefault(c => c.buy_count == other.role_pk_buycount + 1 && c.cost_type == 1);
                if (cost == null || !Pay(cost.money_type, cost.money_cost))
                {
                    return -1;
                }
                other.role_pk_buycount++;
                other.role_pk_last_count++;
            }
            Push("UpDateRolePkLastCount", other.role_pk_last_count);
            return other.role_pk_buycount;
        }

        // 70: the role moves on the map; on entering it gets everyone there (itself included)
        public void HallPlayerMove(int nXPos, int nYPos, bool bFristEnter)
        {
            Account.role_info.role_gps_x = nXPos;
            Account.role_info.role_gps_y = nYPos;
            if (bFristEnter)
            {
                List<HallPlayer> hall = new List<HallPlayer>();
                hall.Add(ToHallPlayer(Account));
                foreach (RoleData player in Players)
                {
                    hall.Add(ToHallPlayer(player));
                }
                Push("OtherPlayerInfo", hall);
            }
        }

        // 71
        public void LeaveHall()
        {
        }

        // 72: a private message goes to the other player, who is not played here
        public void TalkToPlayer(long login_id, string message)
        {
        }

        // 73: the world channel reaches every player online, the sender too
        public void TalkToWorld(string message)
        {
            Push("ReceiveTalkToWorld", Account.role_info.login_id, Account.role_info.role_name, message);
        }

        #endregion

        #region Friends

        private const int FriendPageSize = 8;

        private void PushFriendPage(string pushName, List<FriendInformation> all, int nPage)
        {
            int endPage = Math.Max(1, (all.Count + FriendPageSize - 1) / FriendPageSize);
            nPage = Math.Min(Math.Max(1, nPage), endPage);
            Push(pushName, all.Skip((nPage - 1) * FriendPageSize).Take(FriendPageSize).ToList(), nPage, endPage);
        }

        // the friend requests each other player has received, by its login id
        public Dictionary<long, List<FriendInformation>> PlayerApplies = new Dictionary<long, List<FriendInformation>>();

        // 75: a friend request to a player by name, kept on that player (the other side is not played)
        public int SendApply(string strName)
        {
            RoleData player = Players.FirstOrDefault(c => c.role_info.role_name == strName);
            if (player == null || Friends.Any(c => c.nLoginID == player.role_info.login_id))
            {
                return -1;
            }
            List<FriendInformation> applies;
            if (!PlayerApplies.TryGetValue(player.role_info.login_id, out applies))
            {
                applies = new List<FriendInformation>();
                PlayerApplies[player.role_info.login_id] = applies;
            }
            Role_Info info = Account.role_info;
            if (!applies.Any(c => c.nLoginID == info.login_id))
            {
                FriendInformation apply = new FriendInformation();
                apply.OnLine = 1;
                apply.nLoginID = info.login_id;
                apply.strName = info.role_name;
                apply.nLevel = info.role_level;
                apply.sex = info.role_sex;
                apply.fashion = info.role_equip_fashion;
                apply.profession = info.role_profession;
                applies.Add(apply);
            }
            return 0;
        }

        // 76: accepts (a new friend) or refuses a request
        public long AgreeOrRefuse(long nLoginID, bool bAgreeAdd)
        {
            FriendInformation apply = Applies.FirstOrDefault(c => c.nLoginID == nLoginID);
            if (apply == null)
            {
                return -1;
            }
            Applies.Remove(apply);
            if (bAgreeAdd && !Friends.Any(c => c.nLoginID == nLoginID))
            {
                Friends.Add(apply);
            }
            return nLoginID;
        }

        // 77
        public void GetFriendList(int nPage)
        {
            PushFriendPage("ReceiveFriendList", Friends, nPage);
        }

        // 78
        public void GetApplyList(int nPage)
        {
            PushFriendPage("ReceiveApplyList", Applies, nPage);
        }

        // 79
        public bool DeleteFriend(long nFriendID)
        {
            return Friends.RemoveAll(c => c.nLoginID == nFriendID) > 0;
        }

        #endregion

        // 80
        public bool EnterMultipleCopy(int group_id, int copy_id, int sort_id)
        {
            throw new NotSupportedException();
        }

        // 81
        public bool LeaveMultipleCopy()
        {
            throw new NotSupportedException();
        }

        // 82
        public bool EnterCopyRanks(long key)
        {
            throw new NotSupportedException();
        }

        // 83
        public bool NewCopyRanks()
        {
            throw new NotSupportedException();
        }

        // 84
        public bool LeaveCopyRanks()
        {
            throw new NotSupportedException();
        }

        // 85
        public bool KickedOutRanks(int nIndex)
        {
            throw new NotSupportedException();
        }

        // 86: an invitation to a team copy goes to a friend (no team is kept: 80-85 are never sent)
        public bool AskFriendToRanks(long Login_id)
        {
            return Friends.Any(c => c.nLoginID == Login_id);
        }

        // 87
        public bool StartMultipleCopyFight()
        {
            throw new NotSupportedException();
        }

        // 88: another player's card
        public void OtherRoleView(long login_id)
        {
            RoleData player = FindPlayer(login_id) ?? (login_id == LoginID ? Account : null);
            if (player != null)
            {
                Push("GetOtherRoleData", player.role_info, player.role_babys, player.role_equipments, new Dictionary<int, BaseAttribute>());
            }
        }

        #region Mail

        private List<EMail> MyMails()
        {
            return EMails.Where(c => c.login_id == LoginID && c.email_is_delete == 0).OrderByDescending(c => c.send_time).ToList();
        }

        // 89
        public List<EMail> GetEMail()
        {
            return MyMails();
        }

        // 90
        public void ReadEmail(long emailId)
        {
            EMail mail = MyMails().FirstOrDefault(c => c.id == emailId);
            if (mail != null)
            {
                mail.email_is_read = 1;
            }
        }

        // 91: the attachments (a serialized List<ItemValue>) go to the role, once
        public bool GetEMaillReward(long emailId)
        {
            EMail mail = MyMails().FirstOrDefault(c => c.id == emailId);
            if (mail == null || mail.email_is_get_reward == 1 || mail.email_reward == null || mail.email_reward.Length == 0)
            {
                return false;
            }
            mail.email_is_get_reward = 1;
            foreach (ItemValue value in Deserialize<List<ItemValue>>(mail.email_reward))
            {
                Give(value);
            }
            Push("UpdateEmailList", MyMails());
            return true;
        }

        // 92
        public List<long> DeleteEMaill(long[] emailId)
        {
            List<long> deleted = new List<long>();
            foreach (EMail mail in MyMails().Where(c => emailId.Contains(c.id)))
            {
                mail.email_is_delete = 1;
                deleted.Add(mail.id);
            }
            return deleted;
        }

        // 93: a private mail to a player by name
        public bool SendEmail(string receiverName, string email_theme, string email_content)
        {
            RoleData receiver = Players.FirstOrDefault(c => c.role_info.role_name == receiverName);
            if (receiver == null)
            {
                return false;
            }
            EMail mail = new EMail();
            mail.id = EMails.Count == 0 ? 1 : EMails.Max(c => c.id) + 1;
            mail.login_id = receiver.role_info.login_id;
            mail.email_type = (int)EmailType.PersonalEmail;
            mail.email_sender = Account.role_info.role_name;
            mail.email_theme = email_theme;
            mail.email_content = email_content;
            mail.email_reward = Serialize(new List<ItemValue>());
            mail.send_time = DateTime.Now;
            EMails.Add(mail);
            return true;
        }

        #endregion

        // 94
        public List<FriendInformation> GetFriendInformation()
        {
            throw new NotSupportedException();
        }

        #region Tasks, guide, money tree

        // 95: the rewards of a finished task, once: money, exp, stamina and the items of task_reward_item
        public List<ItemValue> GetTaskReward(int base_task_id)
        {
            Role_Task roleTask = Account.role_tasks.FirstOrDefault(c => c.task_id == base_task_id);
            Base_Task task = BaseData.baseTasks.FirstOrDefault(c => c.task_id == base_task_id);
            if (roleTask == null || task == null || roleTask.task_is_over != 1 || roleTask.task_reward_receive == 1)
            {
                return new List<ItemValue>();
            }
            roleTask.task_reward_receive = 1;
            List<ItemValue> rewards = new List<ItemValue>();
            if (task.task_reward_gold > 0)
            {
                rewards.Add(Value((int)GameValueType.VALUE_MONEY_GOLD, task.task_reward_gold));
            }
            if (task.task_reward_gold_ingot > 0)
            {
                rewards.Add(Value((int)GameValueType.VALUE_MONEY_INGOT, task.task_reward_gold_ingot));
            }
            if (task.task_reward_exp > 0)
            {
                rewards.Add(Value((int)GameValueType.VALUE_EXP, task.task_reward_exp));
            }
            if (task.task_reward_repuation > 0)
            {
                rewards.Add(Value((int)GameValueType.VALUE_REPUTATION, task.task_reward_repuation));
            }
            if (task.task_reward_boby_force > 0)
            {
                rewards.Add(Value((int)GameValueType.VALUE_FORCE, task.task_reward_boby_force));
            }
            rewards.AddRange(ParseItems(task.task_reward_item));
            foreach (ItemValue reward in rewards)
            {
                Give(reward);
            }
            Push("ServerSendRoleTask", roleTask);
            Push("ReceiveTaskReward", rewards);
            Push("UpdateRoleTask");
            return rewards;
        }

        // 96: takes a task
        public bool AddNextTask(int base_task_id)
        {
            Base_Task task = BaseData.baseTasks.FirstOrDefault(c => c.task_id == base_task_id);
            if (task == null || Account.role_tasks.Any(c => c.task_id == base_task_id))
            {
                return false;
            }
            Push("ServerSendRoleTask", NewTask(task));
            Push("UpdateRoleTask");
            return true;
        }

        // 97: a guide step or dialog seen; a guide's row turns from unfinished to finished
        public Role_Guide SaveGuide(int guide_id, GuideType guide_type)
        {
            Role_Guide guide = Account.role_guides.FirstOrDefault(c => c.guide_id == guide_id && (c.guide_type == (int)guide_type
                || guide_type == GuideType.Guide && c.guide_type == (int)GuideType.GuideUnfinished));
            if (guide == null)
            {
                guide = new Role_Guide();
                guide.id = Account.role_guides.Length == 0 ? 1 : Account.role_guides.Max(c => c.id) + 1;
                guide.login_id = LoginID;
                guide.guide_type = (int)guide_type;
                guide.guide_id = guide_id;
                Account.role_guides = Append(Account.role_guides, guide);
            }
            guide.guide_type = (int)guide_type;
            return guide;
        }

        // 98: shakes the money tree: the day's n-th shake costs the n-th ingot price of Base_Data 30041 ("a/b/c"),
        // within the VIP level's count (Base_Vip_Extra_Reward 29013); gives the tree level's gold and exp
        public int RollAMoneyTree()
        {
            if (MoneyTree == null)
            {
                return -1;
            }
            string[] costs = BaseDataRow((int)Price.MONEYTREE_COST).base_value.Split('/');
            Base_Vip_Extra_Reward count = BaseData.baseVipExtraReward.FirstOrDefault(c => c.vip_level == Account.role_info.role_vip && c.base_type == 29013);
            Base_Money_Tree tree = BaseData.baseMoneyTree.FirstOrDefault(c => c.tree_level == MoneyTree.tree_level);
            if (tree == null || count == null || MoneyTree.daily_count >= count.total_count
                || !Pay((int)GameValueType.VALUE_MONEY_INGOT, long.Parse(costs[Math.Min(MoneyTree.daily_count, costs.Length - 1)])))
            {
                return -1;
            }
            MoneyTree.daily_count++;
            MoneyTree.tree_exp += tree.roll_add_exp;
            Base_Money_Tree next = BaseData.baseMoneyTree.FirstOrDefault(c => c.tree_level == MoneyTree.tree_level + 1);
            if (next != null && MoneyTree.tree_exp >= tree.tree_exp)
            {
                MoneyTree.tree_exp -= tree.tree_exp;
                MoneyTree.tree_level++;
            }
            Give(Value((int)GameValueType.VALUE_MONEY_GOLD, tree.tree_roll_money));
            Push("GetRoleMoneyTree", MoneyTree);
            return tree.tree_roll_money;
        }

        #endregion

        // 99
        public void UserDisConnect()
        {
            throw new NotSupportedException();
        }
    }
}
