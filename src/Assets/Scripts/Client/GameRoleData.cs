/*
 * Keeps the client's copy of the player's role data in one static GRole_Datas, which CleanRoleData
 * swaps for an empty one. Register binds GetRoleData as the reply to command 0 and binds each
 * named push method on the same instance. GetRoleData then rebuilds every collection from the
 * reply. Later pushes either replace a whole list or, through Replace, swap one record matched by
 * its key. Several handlers also refresh backpack, mingge or horcrux views. The empty methods in
 * the last region do nothing in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.BetterSerialize;
using GameLib.GameService;
using GameServer.IService;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.Service;

namespace Client
{
    /// <summary>
    /// 客户端的角色数据
    /// </summary>
    public static class GameRoleData
    {
        /// <summary>
        /// CleanRoleData assigns a new object here, so any code still holding the old instance
        /// keeps reading its stale data.
        /// </summary>
        public static GRole_Datas RoleData = new GRole_Datas();

        /// <summary>
        /// 清空角色数据(回到登录时)
        /// </summary>
        public static void CleanRoleData()
        {
            RoleData = new GRole_Datas();
        }
    }

    /// <summary>
    /// 角色数据: GetRoleData的返回填充它, 服务器推送(IClientService)更新它
    /// </summary>
    public class GRole_Datas : IClientService
    {
        /// <summary>
        /// roleInfo and roleInfoOther start null and are set by GetRoleData or their own pushes.
        /// Many handlers below write through them without a null check, so those pushes need one of
        /// these to have run first.
        /// </summary>
        public Role_Info roleInfo;
        public Role_Info_Other roleInfoOther;
        /// <summary>
        /// The lists start empty, and GetRoleData and the array pushes rebuild them through
        /// NewList, which never yields null. GetRanking and GetTheFirstKill assign the pushed list
        /// as received.
        /// </summary>
        public List<Role_Pack> rolePacks = new List<Role_Pack>();
        public List<Role_Equipment> roleEquipments = new List<Role_Equipment>();
        public List<Role_Esoteric> roleEsoterics = new List<Role_Esoteric>();
        public List<Role_Formation> roleFormations = new List<Role_Formation>();
        public List<Role_Baby> roleBabys = new List<Role_Baby>();
        public List<Role_Mingge> roleMingges = new List<Role_Mingge>();
        public List<Role_Skill> roleSkills = new List<Role_Skill>();
        public List<Role_Copy_Log> roleCopyLogs = new List<Role_Copy_Log>();
        public List<Role_Task> roleTasks = new List<Role_Task>();
        public List<Role_System_Open> roleSystemOpen = new List<Role_System_Open>();
        public List<Role_Guide> roleGuide = new List<Role_Guide>();
        public Role_Dogz roleDogz;
        public List<Role_Book> roleBook = new List<Role_Book>();
        public List<StoreData> roleStore = new List<StoreData>();
        public List<Role_Activity> roleActivity = new List<Role_Activity>();
        public List<Activity> baseActivity = new List<Activity>();
        public List<Activity_Reward> baseActivityReward = new List<Activity_Reward>();
        public Slot_Activity SlotActivity;
        public List<Role_Horcrux> roleHorcrux = new List<Role_Horcrux>();
        public List<Role_Union_Skill> roleUnionSkill = new List<Role_Union_Skill>();
        public List<Role_Mingjiang> roleMingjiang = new List<Role_Mingjiang>();
        public List<Role_Mingjiang_Combine> roleMingjiangCombine = new List<Role_Mingjiang_Combine>();
        public List<Role_War_Copy> roleWarCopy = new List<Role_War_Copy>();
        public List<Role_Achievement> roleAchievements = new List<Role_Achievement>();
        public List<Server_Rank> serverRank = new List<Server_Rank>();
        public List<Role_Title> roleTitle = new List<Role_Title>();
        public List<Role_Warrant_Copy> roleWarrantCopy = new List<Role_Warrant_Copy>();
        public List<Role_Gossip> roleGossips = new List<Role_Gossip>();

        // 宝宝阵容(roleInfoOther.role_baby 与 UpdateFormationBaby 推送的序列化数据)
        public List<BabyFormation> babyFormation = new List<BabyFormation>();
        // 商店物品: 配置表的物品加上角色商店(roleStore)带来的物品
        public List<Item_Store> BaseItemStore = new List<Item_Store>();
        /// <summary>
        /// GetRoleData does not fill this list, so entries arrive only through
        /// UpdateRoleBabyGrowth, which adds or replaces them by id.
        /// </summary>
        public List<Role_Baby_Growth> roleBabyGrowth = new List<Role_Baby_Growth>();
        public List<BabyWorkModel> roleBabyWork = new List<BabyWorkModel>();
        /// <summary>
        /// roleSoul, roleMoneyTree and roleBeast are not set by GetRoleData and stay null until
        /// GetRoleSoul, GetRoleMoneyTree or PlayerBeast runs.
        /// </summary>
        public Role_Soul roleSoul;
        public Role_MoneyTree roleMoneyTree;
        public Role_Beast roleBeast;
        public List<Role_Trail_Copy> roleTrailCopy = new List<Role_Trail_Copy>();
        public List<Role_Gifts> roleGifts = new List<Role_Gifts>();
        public List<Role_Holiday_Record> roleHolidayRecord = new List<Role_Holiday_Record>();
        public List<Role_Sleep_Record> roleSleepRecord = new List<Role_Sleep_Record>();
        public List<Role_Copy_Sort_Log> roleSortLogs = new List<Role_Copy_Sort_Log>();
        /// <summary>
        /// theFirstKills and fightMsgs come only from their pushes, and each push replaces the
        /// whole list.
        /// </summary>
        public List<TheFirstKill> theFirstKills = new List<TheFirstKill>();
        public List<Fight_Msg> fightMsgs = new List<Fight_Msg>();
        // 打开界面时才向服务器请求, null 表示还没取过
        public List<EMail> roleMails;
        public List<Role_Bujinkan_Log> roleBujinkan;

        // 待显示的奖励
        public List<ItemValue> receiveReward = new List<ItemValue>();
        /// <summary>
        /// Nothing in this class clears either reward list. ReceiveReward and ReceiveRewardAtCopy
        /// only append to them.
        /// </summary>
        public List<ItemValue> receiveRewardAtCopy = new List<ItemValue>();

        // 服务器时间 - 本地时间(秒)
        public double timeDifferenceSeconds;

        // 查看的其他玩家
        public Role_Info otherRoleInfo;
        public List<Role_Baby> otherRoleBabys = new List<Role_Baby>();
        public List<Role_Equipment> otherRoleEquipments = new List<Role_Equipment>();

        /// <summary>
        /// 注册服务器推送的处理方法和 GetRoleData 的返回
        /// </summary>
        public void Register()
        {
            // GetRoleData is registered with its reply type RoleData given explicitly; the pushes
            // below are registered by method name alone.
            Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetRoleData", typeof(GameServer.ShareModel.RoleData));
            // Each string must spell a public method of this class exactly, including
            // SevrverSendAddRoleMingge and UpDateRolePkLastCount. None of the empty methods in the
            // last region is listed, so this instance is not bound for them.
            string[] pushes = new string[]
            {
                "ServerSendFightMsgs", "ServerSendRoleAchievements", "ServerSendRoleBabys", "ServerSendRoleBaby",
                "ServerSendRoleEquipments", "ServerSendRoleEquipment", "ServerSendRoleEsoterics", "ServerSendRoleEsoteric",
                "ServerSendRoleInfo", "ServerSendRoleInfoOther", "ServerSendRolePacks", "ServerSendRolePack",
                "ServerSendRoleTasks", "ServerSendRoleTask", "ServerSendRoleDogz", "ServerSendRoleSkills", "ServerSendRoleSkill",
                "ServerSendRoleFormations", "ServerSendRoleFormation", "ServerSendRoleMingges", "SevrverSendAddRoleMingge",
                "ServerSendDeleteMingge", "ServerSendRoleCopyLogs", "ServerSendRoleCopyLog", "UpdateLiemingShi",
                "ServerSendUpdateMinggePiece", "ServerSendEquipMingge", "ServerSendChangeSkill", "UpdatePlayerInfo",
                "ServerSendUpdateFormationBaby", "UpDateRolePkLastCount", "GetOtherRoleData", "ReceiveReward",
                "ReceiveRewardAtCopy", "UpdateEmailList", "UpdateBook", "VIPUpdate", "UpdateRoleStore", "PlayerBeast",
                "UpdateRoleActivity", "UpdateInner", "GetRoleSoul", "UpdateSuitAndSlot", "UpdateRoleHorcrux",
                "DeleteRoleHorcrux", "UpdateRoleSoulStone", "GetRoleMoneyTree", "UpdateRoleBabyGrowth", "TimeDifference",
                "GetRanking", "UpdateRoleAchievement", "UpdateRoleTitle", "GetTheFirstKill", "UpdateRoleGossip"
            };
            foreach (string name in pushes)
            {
                Env.TheU3DClient.RegisterInvokeInstance(null, this, name);
            }
        }

        /// <summary>
        /// 取得角色数据(服务器方法0的返回)
        /// </summary>
        [CommandID(0)]
        public void GetRoleData(GameServer.ShareModel.RoleData data)
        {
            // roleInfo and roleInfoOther are taken as sent and may be null. Every other collection
            // becomes a new list, so an array missing from the reply empties that list instead of
            // keeping old entries.
            roleInfo = data.role_info;
            roleInfoOther = data.role_info_other;
            rolePacks = NewList(data.role_packs);
            roleEquipments = NewList(data.role_equipments);
            roleEsoterics = NewList(data.role_esoterics);
            roleFormations = NewList(data.role_formations);
            roleBabys = NewList(data.role_babys);
            roleMingges = NewList(data.role_mingges);
            roleSkills = NewList(data.role_skills);
            roleCopyLogs = NewList(data.role_copy_logs);
            roleTasks = NewList(data.role_tasks);
            roleSystemOpen = NewList(data.role_system_opens);
            roleGuide = NewList(data.role_guides);
            roleDogz = data.role_dogzs;
            roleBook = NewList(data.role_books);
            roleStore = NewList(data.storedatas);
            roleActivity = NewList(data.role_activitys);
            baseActivity = NewList(data.activitys);
            baseActivityReward = NewList(data.activity_rewards);
            SlotActivity = data.slot_activitys;
            roleHorcrux = NewList(data.role_horcruxs);
            roleUnionSkill = NewList(data.role_union_skills);
            roleMingjiang = NewList(data.role_Mingjiangs);
            roleMingjiangCombine = NewList(data.role_Mj_Combines);
            roleWarCopy = NewList(data.role_War_Copy);
            roleAchievements = NewList(data.role_achievement);
            serverRank = NewList(data.server_rank);
            roleTitle = NewList(data.role_title);
            roleWarrantCopy = NewList(data.role_Warrant_Copy);
            roleGossips = NewList(data.role_Gossips);
            // Decodes the formation from roleInfoOther.role_baby, guarding against a null
            // roleInfoOther. Null or empty bytes give an empty formation.
            babyFormation = FormationOf(roleInfoOther == null ? null : roleInfoOther.role_baby);
            // Must come after roleStore is assigned above, because UpdateItemStore merges
            // roleStore into BaseItemStore.
            UpdateItemStore();
            // Reset whenever rolePacks is replaced as a whole, the same step ServerSendRolePacks
            // takes.
            BackpackControl.ItemSeats = null;
        }

        /// <summary>
        /// 商店物品: 配置表的物品, 加上角色商店数据里配置表没有的物品
        /// </summary>
        public void UpdateItemStore()
        {
            // Starts from a copy of the config items, or from an empty list if the config is not
            // loaded yet, so the config array is never changed by the additions below.
            BaseItemStore = NewList(GameFileData.BaseData == null ? null : GameFileData.BaseData.itemStore);
            foreach (StoreData store in roleStore)
            {
                // An item is added only if no entry with its store_item_id is present yet. Config
                // items therefore win over role entries, and of two role entries with the same id
                // only the first in roleStore is kept. Example: config ids {1,2} with role items 2
                // and 5 give {1,2,5}.
                if (store.item_store != null && !BaseItemStore.Exists(c => c.store_item_id == store.item_store.store_item_id))
                {
                    BaseItemStore.Add(store.item_store);
                }
            }
        }

        private static List<T> NewList<T>(T[] data)
        {
            // Copies the array into a new list, so later edits to the list leave the received
            // array untouched; null gives an empty list.
            return data == null ? new List<T>() : new List<T>(data);
        }

        private static List<BabyFormation> FormationOf(byte[] roleBabyMsg)
        {
            if (roleBabyMsg == null || roleBabyMsg.Length == 0)
            {
                return new List<BabyFormation>();
            }
            int length;
            // Deserializes from offset 0. The count of consumed bytes comes back through length
            // and is not used.
            return Serialization.DeserializeFrom<List<BabyFormation>>(roleBabyMsg, 0, out length);
        }

        /// <summary>
        /// Removes every entry that matches same, then appends data at the end. A push therefore
        /// both drops duplicates and inserts keys not seen before, and list order is not kept.
        /// Example: [A1, B2] updated with A1' gives [B2, A1'].
        /// </summary>
        private static void Replace<T>(List<T> list, T data, Predicate<T> same)
        {
            list.RemoveAll(same);
            list.Add(data);
        }

        #region 更新角色数据的推送

        [CommandID((int)ClientCommand.FightMsgs)]
        public void ServerSendFightMsgs(Fight_Msg[] data)
        {
            // Pushes that carry an array replace the list outright. Pushes that carry a single
            // record below go through Replace, keyed on that record's id.
            fightMsgs = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleAchievements)]
        public void ServerSendRoleAchievements(Role_Achievement[] data)
        {
            roleAchievements = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleBabys)]
        public void ServerSendRoleBabys(Role_Baby[] data)
        {
            roleBabys = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleBaby)]
        public void ServerSendRoleBaby(Role_Baby data)
        {
            Replace(roleBabys, data, c => c.role_baby_id == data.role_baby_id);
        }

        [CommandID((int)ClientCommand.RoleEquipments)]
        public void ServerSendRoleEquipments(Role_Equipment[] data)
        {
            roleEquipments = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleEquipment)]
        public void ServerSendRoleEquipment(Role_Equipment data)
        {
            Replace(roleEquipments, data, c => c.role_equip_id == data.role_equip_id);
        }

        [CommandID((int)ClientCommand.RoleEsoterics)]
        public void ServerSendRoleEsoterics(Role_Esoteric[] data)
        {
            roleEsoterics = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleEsoteric)]
        public void ServerSendRoleEsoteric(Role_Esoteric data)
        {
            Replace(roleEsoterics, data, c => c.role_esoteric_id == data.role_esoteric_id);
        }

        [CommandID((int)ClientCommand.RoleInfo)]
        public void ServerSendRoleInfo(Role_Info data)
        {
            roleInfo = data;
        }

        [CommandID((int)ClientCommand.RoleInfoOther)]
        public void ServerSendRoleInfoOther(Role_Info_Other data)
        {
            roleInfoOther = data;
            // Keeps babyFormation in step with the new role_baby bytes. Unlike GetRoleData, this
            // handler dereferences data, so a null push throws.
            babyFormation = FormationOf(data.role_baby);
        }

        [CommandID((int)ClientCommand.RolePacks)]
        public void ServerSendRolePacks(Role_Pack[] data)
        {
            rolePacks = NewList(data);
            // As in GetRoleData, the cached seats are dropped whenever the whole pack list
            // changes.
            BackpackControl.ItemSeats = null;
        }

        /// <summary>
        /// 一个包裹物品变了: 数量为0的物品删除, 穿上的装备离开背包, 然后刷新背包格子
        /// </summary>
        [CommandID((int)ClientCommand.RolePack)]
        public void ServerSendRolePack(Role_Pack data)
        {
            // Removes entries with the same item_id and item_type_id that are in the same state.
            // When the pushed record is worn (ITEM_WEAR), it also removes the matching entry in
            // ITEM_PACK state. Because && binds tighter than ||, the second case is just the pair
            // of state tests.
            rolePacks.RemoveAll(c => c.item_id == data.item_id && c.item_type_id == data.item_type_id &&
                (c.item_state == data.item_state || data.item_state == (short)ItemState.ITEM_WEAR && c.item_state == (short)ItemState.ITEM_PACK));
            // A count of 0 or less leaves the item removed and adds nothing back, so a zero-count
            // push is how an item disappears.
            if (data.item_num > 0)
            {
                rolePacks.Add(data);
            }
            // RefreshSeat receives the pushed record even when the count was zero and it was not
            // re-added.
            BackpackControl.RefreshSeat(data);
        }

        [CommandID((int)ClientCommand.RoleTasks)]
        public void ServerSendRoleTasks(Role_Task[] data)
        {
            roleTasks = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleTask)]
        public void ServerSendRoleTask(Role_Task data)
        {
            Replace(roleTasks, data, c => c.role_task_id == data.role_task_id);
        }

        [CommandID((int)ClientCommand.RoleDogz)]
        public void ServerSendRoleDogz(Role_Dogz data)
        {
            roleDogz = data;
        }

        [CommandID((int)ClientCommand.RoleSkills)]
        public void ServerSendRoleSkills(Role_Skill[] data)
        {
            roleSkills = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleSkill)]
        public void ServerSendRoleSkill(Role_Skill data)
        {
            Replace(roleSkills, data, c => c.role_skill_id == data.role_skill_id);
        }

        [CommandID((int)ClientCommand.RoleFormations)]
        public void ServerSendRoleFormations(Role_Formation[] data)
        {
            roleFormations = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleFormation)]
        public void ServerSendRoleFormation(Role_Formation data)
        {
            // Formations are keyed by slot position, so a push for a slot overwrites whatever
            // record was stored there.
            Replace(roleFormations, data, c => c.formation_pos == data.formation_pos);
        }

        [CommandID((int)ClientCommand.RoleMingges)]
        public void ServerSendRoleMingges(Role_Mingge[] Mingge)
        {
            roleMingges = NewList(Mingge);
        }

        [CommandID((int)ClientCommand.RoleMingge)]
        public void SevrverSendAddRoleMingge(Role_Mingge Mingge)
        {
            // Adds the pushed mingge or replaces the one with the same mingge_id.
            Replace(roleMingges, Mingge, c => c.mingge_id == Mingge.mingge_id);
            // 命格界面打开时刷新; 猎到的命格从猎命师处飞入
            if (MinggeController.minggeController != null)
            {
                MinggeController.minggeController.UpdateMingge();
                // The animation plays only for an entry in NewGet state while AnimationIndex is
                // not -1. The view gets pack_pos + 1, so pack position 0 is passed as 1.
                if (MinggeController.AnimationIndex != -1 && Mingge.mingge_state == (int)MinggeState.NewGet)
                {
                    MinggeController.minggeController.LiemingAnimation(Mingge.pack_pos + 1);
                }
            }
        }

        [CommandID((int)ClientCommand.DeleteMingge)]
        public void ServerSendDeleteMingge(long mingge_id)
        {
            // Removes by id alone. Unlike the add handler above, it does not refresh the mingge
            // view.
            roleMingges.RemoveAll(c => c.mingge_id == mingge_id);
        }

        [CommandID((int)ClientCommand.RoleCopyLogs)]
        public void ServerSendRoleCopyLogs(Role_Copy_Log[] data)
        {
            roleCopyLogs = NewList(data);
        }

        [CommandID((int)ClientCommand.RoleCopyLog)]
        public void ServerSendRoleCopyLog(Role_Copy_Log data)
        {
            // Copy logs are keyed by the pair of group_id and copy_id, so the same copy_id in two
            // groups gives two entries.
            Replace(roleCopyLogs, data, c => c.group_id == data.group_id && c.copy_id == data.copy_id);
        }

        [CommandID((int)ClientCommand.UpdateLiemingShi)]
        public void UpdateLiemingShi(int value)
        {
            // Writes into roleInfoOther without a check, so it needs GetRoleData or
            // ServerSendRoleInfoOther to have set it.
            roleInfoOther.role_lieming_state = value;
        }

        [CommandID((int)ClientCommand.UpdateMinggePiece)]
        public void ServerSendUpdateMinggePiece(int value)
        {
            roleInfoOther.role_mingge_piece = value;
        }

        /// <summary>
        /// 装备命格: baby_id 为 -1 时是主角
        /// </summary>
        [CommandID((int)ClientCommand.EquipMingge)]
        public void ServerSendEquipMingge(int baby_id, byte[] value)
        {
            if (baby_id == -1)
            {
                roleInfoOther.role_mingge = value;
            }
            else
            {
                // First throws if no held baby has that id, so a push for an unknown baby stops
                // before the view refresh below.
                roleBabys.First(c => c.role_baby_id == baby_id).baby_mingge = value;
            }
            if (MinggeController.minggeController != null)
            {
                MinggeController.minggeController.UpdateMingge();
            }
        }

        /// <summary>
        /// 技能栏: babyId 为 -1 时是主角
        /// </summary>
        [CommandID((int)ClientCommand.ChangeSkill)]
        public void ServerSendChangeSkill(int babyId, byte[] mRoleSkillsMsg)
        {
            if (babyId == -1)
            {
                roleInfoOther.role_skill = mRoleSkillsMsg;
            }
            else
            {
                // As with mingge, First throws when no held baby matches babyId.
                roleBabys.First(c => c.role_baby_id == babyId).baby_skill = mRoleSkillsMsg;
            }
        }

        /// <summary>
        /// 天梯信息, nCoolingTime 为剩余冷却秒数
        /// </summary>
        [CommandID((int)ClientCommand.GetArenaInfo)]
        public void UpdatePlayerInfo(int nRank, short nFreeFightCount, short nFightCount, int nCoolingTime)
        {
            // A rank of 0 or less leaves the stored rank unchanged; the counts and cooling time
            // are always written.
            if (nRank > 0)
            {
                roleInfoOther.role_arena_rank = nRank;
            }
            roleInfoOther.role_arena_free_count = nFreeFightCount;
            roleInfoOther.role_arena_last_count = nFightCount;
            // Turns the remaining seconds into an absolute local time. For example, 90 gives now
            // plus 90 seconds, and a negative value gives a time already past.
            roleInfoOther.role_arena_cooling_time = DateTime.Now.AddSeconds(nCoolingTime);
        }

        [CommandID((int)ClientCommand.UpdateFormationBaby)]
        public void ServerSendUpdateFormationBaby(byte[] roleBabyMsg)
        {
            roleInfoOther.role_baby = roleBabyMsg;
            // Stores the raw bytes and decodes them again, so roleInfoOther.role_baby and
            // babyFormation stay in step.
            babyFormation = FormationOf(roleBabyMsg);
        }

        [CommandID((int)ClientCommand.UpDateRolePkLastCount)]
        public void UpDateRolePkLastCount(int data)
        {
            roleInfoOther.role_pk_last_count = data;
        }

        /// <summary>
        /// 查看的其他玩家的数据(WaitDataControl.WaitOtherRoleData 等待 otherRoleInfo)
        /// </summary>
        [CommandID((int)ClientCommand.OtherRoleData)]
        public void GetOtherRoleData(Role_Info mRoleInfo, Role_Baby[] mRoleBaby, Role_Equipment[] mRoleEquipment, Dictionary<int, BaseAttribute> mAttributes)
        {
            // otherRoleInfo is assigned after the two lists, so code waiting on it finds them
            // already filled. mAttributes is not stored.
            otherRoleBabys = NewList(mRoleBaby);
            otherRoleEquipments = NewList(mRoleEquipment);
            otherRoleInfo = mRoleInfo;
        }

        [CommandID((int)ClientCommand.ReceiveReward)]
        public void ReceiveReward(List<ItemValue> data)
        {
            receiveReward.AddRange(data);
        }

        [CommandID((int)ClientCommand.ReceiveRewardAtCopy)]
        public void ReceiveRewardAtCopy(List<ItemValue> data)
        {
            receiveRewardAtCopy.AddRange(data);
        }

        [CommandID((int)ClientCommand.UpdateEmailList)]
        public void UpdateEmailList(List<EMail> data)
        {
            // Keeps the pushed list itself, not a copy. A null push makes roleMails null again,
            // which the field treats as not yet fetched.
            roleMails = data;
        }

        [CommandID((int)ClientCommand.UpdateBook)]
        public void UpdateBook(Role_Book mRoleBook)
        {
            Replace(roleBook, mRoleBook, c => c.book_id == mRoleBook.book_id);
        }

        [CommandID((int)ClientCommand.VIPUpdate)]
        public void VIPUpdate(int nVipLevel, int nVipExp)
        {
            // Only the level is stored, narrowed to short; nVipExp is dropped.
            roleInfo.role_vip = (short)nVipLevel;
        }

        /// <summary>
        /// 角色商店: 按商店替换, 再重算商店物品
        /// </summary>
        [CommandID((int)ClientCommand.UpdateRoleStore)]
        public void UpdateRoleStore(List<StoreData> data, bool Refresh)
        {
            // Groups the push by store_id and, for each store in it, removes all of that store's
            // old entries before adding the new ones. Stores absent from the push keep their
            // entries. Example: with old stores {1,2}, a push for store 2 leaves store 1
            // unchanged.
            foreach (IGrouping<int, StoreData> store in data.GroupBy(c => c.role_store.store_id))
            {
                roleStore.RemoveAll(c => c.role_store.store_id == store.Key);
                roleStore.AddRange(store);
            }
            // Rebuilds BaseItemStore so items of newly pushed stores appear. Refresh is not used.
            UpdateItemStore();
        }

        [CommandID((int)ClientCommand.PlayerBeast)]
        public void PlayerBeast(Role_Beast data, int role_beat_money_count, int role_beat_goldingot_count)
        {
            roleBeast = data;
            roleInfoOther.role_beat_money_count = role_beat_money_count;
            roleInfoOther.role_beat_goldingot_count = role_beat_goldingot_count;
        }

        [CommandID((int)ClientCommand.UpdateRoleActivity)]
        public void UpdateRoleActivity(Role_Activity data)
        {
            Replace(roleActivity, data, c => c.id == data.id);
        }

        [CommandID((int)ClientCommand.UpdateInner)]
        public void UpdateInner(int mInner)
        {
            roleInfo.role_inner = mInner;
        }

        /// <summary>
        /// 精魄数据, 两个时间为下次免费抽取的剩余秒数
        /// </summary>
        [CommandID((int)ClientCommand.GetRoleSoul)]
        public void GetRoleSoul(Role_Soul data, int money_soul_time, int ingot_soul_time)
        {
            roleSoul = data;
            // Changes the pushed Role_Soul object itself, replacing the remaining seconds with
            // absolute local times.
            roleSoul.money_soul_time = DateTime.Now.AddSeconds(money_soul_time);
            roleSoul.ingot_soul_time = DateTime.Now.AddSeconds(ingot_soul_time);
        }

        [CommandID((int)ClientCommand.UpdateSuitAndSlot)]
        public void UpdateSuitAndSlot(int Suit, int SlotNum)
        {
            roleInfo.role_suit = Suit;
            roleInfo.role_slot_free_count = SlotNum;
        }

        [CommandID((int)ClientCommand.UpdateRoleHorcrux)]
        public void UpdateRoleHorcrux(List<Role_Horcrux> horcruxDatas)
        {
            // Each pushed horcrux replaces a held one with the same id or is appended, so the push
            // is a partial update, not the full set.
            foreach (Role_Horcrux horcrux in horcruxDatas)
            {
                Replace(roleHorcrux, horcrux, c => c.role_horcrux_id == horcrux.role_horcrux_id);
            }
        }

        [CommandID((int)ClientCommand.DeleteRoleHorcrux)]
        public void DeleteRoleHorcrux(List<Role_Horcrux> horcruxDatas)
        {
            // Drops every held horcrux whose id appears in the push; the other fields of the
            // pushed records are ignored.
            roleHorcrux.RemoveAll(c => horcruxDatas.Exists(d => d.role_horcrux_id == c.role_horcrux_id));
            // 魂器背包随之刷新
            HorcruxBackpack.GetDatas(HorcruxBackpack.HorcruxList);
            // GetDatas above runs even without a view instance; UpdateHorcrux is called only when
            // mInstance exists.
            if (HorcruxBackpack.mInstance != null)
            {
                HorcruxBackpack.mInstance.UpdateHorcrux();
            }
        }

        [CommandID((int)ClientCommand.UpdateRoleSoulStone)]
        public void UpdateRoleSoulStone(int nRoleSoulStone)
        {
            roleInfo.role_soul_stone = nRoleSoulStone;
        }

        [CommandID((int)ClientCommand.GetRoleMoneyTree)]
        public void GetRoleMoneyTree(Role_MoneyTree nRoleMoneyTree)
        {
            roleMoneyTree = nRoleMoneyTree;
        }

        [CommandID((int)ClientCommand.UpdateRoleBabyGrowth)]
        public void UpdateRoleBabyGrowth(List<Role_Baby_Growth> mRoleBabyGrowth)
        {
            // A partial update keyed on id, like the horcrux push: ids not in the push keep their
            // records.
            foreach (Role_Baby_Growth growth in mRoleBabyGrowth)
            {
                Replace(roleBabyGrowth, growth, c => c.id == growth.id);
            }
        }

        [CommandID((int)ClientCommand.TimeDifference)]
        public void TimeDifference(DateTime data)
        {
            // Stores server time minus local time in seconds, so a server 30 seconds ahead gives
            // 30 and one behind gives a negative value. Adding it to the local time approximates
            // server time.
            timeDifferenceSeconds = (data - DateTime.Now).TotalSeconds;
        }

        [CommandID((int)ClientCommand.GetRanking)]
        public void GetRanking(List<Server_Rank> data)
        {
            // Assigned as received, not copied, unlike the list GetRoleData builds.
            serverRank = data;
        }

        [CommandID((int)ClientCommand.UpdateRoleAchievement)]
        public void UpdateRoleAchievement(Role_Achievement data)
        {
            // Achievements replace by role_achievement_id, while ServerSendRoleAchievements above
            // replaces the whole list.
            Replace(roleAchievements, data, c => c.role_achievement_id == data.role_achievement_id);
        }

        [CommandID((int)ClientCommand.UpdateRoleTitle)]
        public void UpdateRoleTitle(Role_Title data)
        {
            Replace(roleTitle, data, c => c.id == data.id);
        }

        [CommandID((int)ClientCommand.GetTheFirstKill)]
        public void GetTheFirstKill(List<TheFirstKill> data)
        {
            // Stores the pushed list itself; a null push leaves theFirstKills null.
            theFirstKills = data;
        }

        [CommandID((int)ClientCommand.UpdateRoleGossip)]
        public void UpdateRoleGossip(List<Role_Gossip> data)
        {
            // Partial update keyed on role_gossip_id; gossips not in the push are kept.
            foreach (Role_Gossip gossip in data)
            {
                Replace(roleGossips, gossip, c => c.role_gossip_id == gossip.role_gossip_id);
            }
        }

        #endregion

        #region 由界面处理的推送(界面注册自己的方法)

        // SceneControl: 钱、体力、升级、继承、消息、弹窗、任务刷新
        public void ServerSendUpdateMoney(long roleGold, int roleGoldIngot, int roleReputation, int roleCash) { }
        /// <summary>
        /// These bodies are empty and their names are not in Register's list, so these pushes never
        /// reach this instance.
        /// </summary>
        public void ServerSendShowMessage(string str) { }
        public void ServerSendForce(int roleBobyForce) { }
        public void ServerSendUpdateBabyInherit(short babyInherit, int babyTypeId) { }
        public void RoleUpgrade(int roleLevel, int roleExp) { }
        public void ServerSendOpenPopUp(string str) { }
        public void UpdateRoleTask() { }
        // LoginScript, SystemOpen, 好友、聊天、大厅、竞技场、战斗、阵营、公会等界面
        public void CreateRole(int nCreateType, Role_Info data, Role_Info_Other ohterData) { }
        public void ServerSendRoleSystemOpen(Role_System_Open[] data) { }
        public void ServerSendFunctionNPCs(Function_NPC[] data) { }
        public void ServerSendGroups(Group[] data) { }
        public void ServerSendLadders(Ladder[] data) { }
        public void ServerSendMatchEquipments(Match_Equipment[] data) { }
        public void ServerSendsMatchRoleInfos(Match_Role_Info[] data) { }
        public void ServerSendMatchSchedules(Match_Schedule[] data) { }
        public void ServerSendPKResults(PK_Result[] data) { }
        public void ServerSendRoleFriends(Role_Friend[] data) { }
        public void ServerSendRoleRewards(Role_Reward[] data) { }
        public void ServerSendRoleSignIns(Role_SignIn data) { }
        public void ServerSendRoleVIPs(Role_VIP[] data) { }
        public void ServerSendRoleRides(Role_Ride[] data) { }
        public void ServerSendRoleMultipleCopyLog(Role_Multiple_Copy_Log data) { }
        public void RoleFreezeRecruitTime(int roleFreezeRecruitTime1, int roleFreezeRecruitTime2, int roleFreezeRecruitTime3) { }
        public void ServerSendUpdateFighterList(ArenaFighter[] data) { }
        public void ServerSendUpdateFightList(PK_Result[] data) { }
        public void SetGroupPageMsg(GroupRank[] data, int endPage) { }
        public void SingleOtherPlayerInfo(HallPlayer data) { }
        public void OtherPlayerInfo(List<HallPlayer> data) { }
        public void OtherPlayerPos(PlayerMove data) { }
        public void OtherPlayersPos(List<PlayerMove> data) { }
        public void ReceiveTalkToPlayer(long login_id, string name, string message) { }
        public void ReceiveTalkToWorld(long login_id, string name, string message) { }
        public void ReceiveSysToWorld(string message) { }
        public void ReceiveFriendList(List<FriendInformation> data, int nPage, int endPage) { }
        public void ReceiveApplyList(List<FriendInformation> data, int nPage, int endPage) { }
        public void ReceivePkDataInCopy(PkData data, List<ItemValue> battleBonus) { }
        public void ReceivePkDataInMultipleCopy(List<PkData> data, List<ItemValue> battleBonus) { }
        /// <summary>
        /// Per Command.ChangeHallBranch, this PK-hall push shares id 68 with the request to change
        /// hall branch.
        /// </summary>
        public void ReceivePkDataInPKHall(PkData data, List<ItemValue> battleBonus) { }
        public void ReceivePkDataInArena(PkData data, List<ItemValue> battleBonus) { }
        public void ReceiveMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data) { }
        public void DeleteMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data) { }
        public void UpdataMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data) { }
        public void UpdataCopyTeam(MultipleCopyRanks data) { }
        public void OpenModernWork(short retValue) { }
        public void GetSignInData(DateTime serverTime, List<Base_SignIn> baseSignIns, List<Role_SignIn_Record> roleRecords, List<Role_SignIn_Reward> rolsRewards) { }
        public void GetRoleBuilding(Role_Building[] data) { }
        public void ReceivePkDataWuDojo(PkData mPkData, List<ItemValue> battleBonus) { }
        public void ReceiveCopyPassReward(List<ItemValue> data) { }
        /// <summary>
        /// Two overloads share this name: one takes a reward list, the other an int.
        /// </summary>
        public void ReceiveCopyPassReward(int data) { }
        public void ReceiveChallengeMsgInCopy(string playerName, int[] otherMsg) { }
        public void MiningReward(List<Base_Holiday_Reward> mBaseActPrize) { }
        public void CheckRecord(Role_SignIn_Record mRoleSignInRecord) { }
        public void ReceiveTaskReward(List<ItemValue> data) { }
        public void FriendApply() { }
        public void BanAccount() { }
        public void ReceivePkDataTrial(PkData mPkData, List<ItemValue> battleBonus) { }
        public void GetCampReward(List<CampReward> campReward) { }
        public void CampReport(string name1, string name2, int type, int nReputation, int nGold, int num) { }
        public void CampPK(PkData mPkData, List<ItemValue> battleBonus) { }
        public void CampBossHP(int HTroops, int CTroops, int HHP, int CHP) { }
        public void CampMembers(List<CampMember> campMembers) { }
        public void CampMember(CampMember campMembers) { }
        public void CampFightGet(Role_CampFight roleCampFight) { }
        public void CampEnd(bool campEnd) { }
        public void TrailTowerLog(List<TrailCopyLog> Data) { }
        public void ReceivePkDataInTrailCopy(PkData data, List<ItemValue> battleBonus) { }
        public void GetMyFlowers(int totalNum, List<Role_Flower_Record> flowersData) { }
        public void GetMyFlower(int totalNum, Role_Flower_Record flowersData) { }
        /// <summary>
        /// MsgId.PKInfo names this union PK push.
        /// </summary>
        public void ReceivePkDataInUnion(PkData data, List<ItemValue> battleBonus) { }
        public void TalkToUnion(long login_id, string name, string message) { }
        public void UpdateRolePets(List<Role_Pet> nRolePets) { }
        public void UpdateRolePet(Role_Pet nRolePet) { }
        /// <summary>
        /// UpdateRolePet is overloaded for Role_Pet and Role_Pet_Train, so the argument type alone
        /// selects the overload.
        /// </summary>
        public void UpdateRolePet(Role_Pet_Train nRolePetTrain) { }
        public void UpdateUnionBossHP(UnionBossData unionBossData) { }
        public void ReceivePkDataInUnionCopy(PkData data, List<ItemValue> battleBonus, UnionBossAccount mUnionBossAccount) { }
        public void GetUnionBossAccount(UnionBossAccount mUnionBossAccount) { }
        public void UpdateMonthCard(List<Role_Month_Card> mRoleMonthCard) { }
        public void UpdateUnionIntegralMatch(Union_Warfare_Msg mUnWarMsg) { }
        public void UpdateUnionEliminationMatch(Union_Warfare_Msg mUnWarMsg) { }
        public void ReceivePkDataInBigBattle(PkData data, List<ItemValue> battleBonus) { }
        public void ReceivePkDataElementCopy(PkData data, List<ItemValue> battleBonus) { }
        public void ReceivePkDataInWanted(PkData data, List<ItemValue> battleBonus) { }
        public void CheckAchievement() { }

        #endregion
    }
}
