/*
 * Bundles the per-role records the server passes about one player into a single object. Most
 * fields hold either one record or an array of records of a GameServer.Model type, plus store
 * pairs and an announcement string.
 */
using GameServer.Model;

/// <summary>
/// 该类用于传递玩家角色数据
/// </summary>
namespace GameServer.ShareModel
{
    /// <summary>
    /// 玩家角色数据信息
    /// </summary>
    public class RoleData
    {
        public Role_Info role_info;

        public Role_Info_Other role_info_other;

        /// <summary>
        /// Array fields have no initializer, so each is null until assigned rather than empty;
        /// readers must check before iterating.
        /// </summary>
        public Role_Pack[] role_packs;

        public Role_Equipment[] role_equipments;

        public Role_Esoteric[] role_esoterics;

        public Role_Formation[] role_formations;

        public Role_Baby[] role_babys;

        public  Role_Mingge[] role_mingges;

        public Role_Skill[] role_skills;

        public Role_Copy_Log[] role_copy_logs;

        public Role_Task[] role_tasks;

        public Role_Multiple_Copy_Log[] role_multiple_copy_logs;

        public Role_System_Open[] role_system_opens;

        public Role_Guide[] role_guides;

        /// <summary>
        /// A single Role_Dogz, not an array, despite the plural name; the same holds for
        /// role_online_logs and slot_activitys.
        /// </summary>
        public Role_Dogz role_dogzs;

        public Role_Building[] role_buildings;

        public Role_Book[] role_books;

        /// <summary>
        /// Each StoreData pairs a role's store record with its item store record, unlike the plain
        /// Model arrays around it.
        /// </summary>
        public StoreData[] storedatas;

        public Role_Online_Log role_online_logs;

        public Role_Activity[] role_activitys;

        public Activity[] activitys;

        public Activity_Reward[] activity_rewards;

        public Slot_Activity slot_activitys;

        public Role_Horcrux[] role_horcruxs;

        public Role_Union_Skill[] role_union_skills;

        public Role_Month_Card[] role_month_cards;

        public Role_Mingjiang[] role_Mingjiangs;

        public Role_Mingjiang_Combine[] role_Mj_Combines;

        public Role_War_Copy[] role_War_Copy;

        public Role_Element[] role_element;

        public GameServer.Model.Role_Achievement[] role_achievement;

        public GameServer.Model.Server_Rank[] server_rank;

        public GameServer.Model.Role_Title[] role_title;
        public GameServer.Model.Role_Warrant_Copy[] role_Warrant_Copy;

        public GameServer.Model.Role_Fashion[] role_Fashion;
        /// <summary>
        /// 紫晶宝典信息
        /// </summary>
        public GameServer.Model.Role_Gossip[] role_Gossips;

        /// <summary>
        /// 声明信息
        /// </summary>
        public string announcement;
    }
}
