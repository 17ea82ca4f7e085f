/*
 * Declares client-side handlers. Each handler is tied by a CommandID attribute to one
 * GameServer.IService.ClientCommand value cast to int, and its parameters form the payload of that
 * command. Many record kinds come in pairs: a plural command that takes an array or list, and a
 * singular command that takes one record, so an implementation has to handle both shapes. The
 * payload types come from GameServer.Model and GameServer.ShareModel, and the attribute comes from
 * GameLib.GameService. Method names do not always match command names, so the command a member
 * answers is the one named in its attribute, not the one its name suggests.
 */
using System;
using System.Collections.Generic;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.Service;

namespace Client
{
    // 客户端逻辑接口
    public interface IClientService
    {
        /// <summary>
        /// 战斗信息
        /// </summary>
        /// <param name="data">战斗信息数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.FightMsgs)]
        void ServerSendFightMsgs(Fight_Msg[] data);

        /// <summary>
        /// NPC资料
        /// </summary>
        /// <param name="data">NPC对象的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.FunctionNPCs)]
        void ServerSendFunctionNPCs(Function_NPC[] data);

        /// <summary>
        /// Bound to ClientCommand.Groups and takes the Group records as one array. No single-Group
        /// member appears in this interface, so this array form is the only way it receives Group
        /// data.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.Groups)]
        void ServerSendGroups(Group[] data);

        /// <summary>
        /// 天梯信息
        /// </summary>
        /// <param name="data">天梯信息的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.Ladders)]
        void ServerSendLadders(Ladder[] data);

        /// <summary>
        /// 赛季装备
        /// </summary>
        /// <param name="data">赛季装备的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.MatchEquipments)]
        void ServerSendMatchEquipments(Match_Equipment[] data);

        /// <summary>
        /// 赛季角色信息
        /// </summary>
        /// <param name="data">赛季角色信息数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.MatchRoleInfos)]
        void ServerSendsMatchRoleInfos(Match_Role_Info[] data);

        /// <summary>
        /// 赛季赛程
        /// </summary>
        /// <param name="data">赛季赛程数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.MatchSchedules)]
        void ServerSendMatchSchedules(Match_Schedule[] data);

        /// <summary>
        /// PK返回结果
        /// </summary>
        /// <param name="data">PK返回结果的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.PKResults)]
        void ServerSendPKResults(PK_Result[] data);

        /// <summary>
        /// 角色战斗成就
        /// </summary>
        /// <param name="data">角色战斗成就对象数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleAchievements)]
        void ServerSendRoleAchievements(Role_Achievement[] data);

        /// <summary>
        /// Array form of the baby data, under the RoleBabys command. The member right after it
        /// takes a single Role_Baby under the separate RoleBaby command. Keep the plural command on
        /// the array method and the singular command on the single-record method, because their
        /// parameter types differ.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleBabys)]
        void ServerSendRoleBabys(Role_Baby[] data);

        /// <summary>
        /// 新的宝宝数据
        /// </summary>
        /// <param name="data">宝宝数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleBaby)]
        void ServerSendRoleBaby(Role_Baby data);

        /// <summary>
        /// 角色的装备
        /// </summary>
        /// <param name="data">装备</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleEquipments)]
        void ServerSendRoleEquipments(Role_Equipment[] data);

        /// <summary>
        /// 角色装备
        /// </summary>
        /// <param name="data">角色装备数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleEquipment)]
        void ServerSendRoleEquipment(Role_Equipment data);

        /// <summary>
        /// 名角色阵法秘法
        /// </summary>
        /// <param name="data">阵法秘法对象的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleEsoterics)]
        void ServerSendRoleEsoterics(Role_Esoteric[] data);

        /// <summary>
        /// 角色阵法秘法
        /// </summary>
        /// <param name="data">阵法秘法数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleEsoteric)]
        void ServerSendRoleEsoteric(Role_Esoteric data);

        /// <summary>
        /// 角色好友资料
        /// </summary>
        /// <param name="data">资料对象的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleFriends)]
        void ServerSendRoleFriends(Role_Friend[] data);

        /// <summary>
        /// 角色的信息
        /// </summary>
        /// <param name="data">角色的信息</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleInfo)]
        void ServerSendRoleInfo(Role_Info data);

        /// <summary>
        /// 角色的其它信息
        /// </summary>
        /// <param name="data">角色的其它信息对象</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleInfoOther)]
        void ServerSendRoleInfoOther(Role_Info_Other data);

        /// <summary>
        /// 角色物品
        /// </summary>
        /// <param name="data">角色物品信息</param>
        [CommandID((int)GameServer.IService.ClientCommand.RolePacks)]
        void ServerSendRolePacks(Role_Pack[] data);

        /// <summary>
        /// Single-record counterpart of ServerSendRolePacks above. It is bound to RolePack rather
        /// than RolePacks and takes one Role_Pack where that member takes an array.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RolePack)]
        void ServerSendRolePack(Role_Pack data);

        /// <summary>
        /// 角色奖章
        /// </summary>
        /// <param name="data">角色奖章数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleRewards)]
        void ServerSendRoleRewards(Role_Reward[] data);

        /// <summary>
        /// 玩家签到
        /// </summary>
        /// <param name="data">玩家签到数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleSignIns)]
        void ServerSendRoleSignIns(Role_SignIn data);

        /// <summary>
        /// 角色的任务
        /// </summary>
        /// <param name="data">角色的任务数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleTasks)]
        void ServerSendRoleTasks(Role_Task[] data);

        /// <summary>
        /// Takes all Role_VIP records as an array under RoleVIPs. No single-record VIP member
        /// exists here; VIPUpdate further down carries only a level and an experience value as two
        /// ints.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleVIPs)]
        void ServerSendRoleVIPs(Role_VIP[] data);

        /// <summary>
        /// 角色神宠
        /// </summary>
        /// <param name="data">角色神宠对象</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleDogz)]
        void ServerSendRoleDogz(Role_Dogz data);

        /// <summary>
        /// 角色坐骑
        /// </summary>
        /// <param name="data">角色坐骑对象的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleRides)]
        void ServerSendRoleRides(Role_Ride[] data);

        /// <summary>
        /// 角色朴术
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleSkills)]
        void ServerSendRoleSkills(Role_Skill[] data);

        /// <summary>
        /// 角色朴术
        /// </summary>
        /// <param name="data">角色朴术</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleSkill)]
        void ServerSendRoleSkill(Role_Skill data);

        /// <summary>
        /// 角色阵法
        /// </summary>
        /// <param name="data">角色阵法对象</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleFormations)]
        void ServerSendRoleFormations(Role_Formation[] data);

        /// <summary>
        /// 角色阵法
        /// </summary>
        /// <param name="data">阵法，可能只修改部分数据</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleFormation)]
        void ServerSendRoleFormation(Role_Formation data);

        /// <summary>
        /// 角色铭哥
        /// </summary>
        /// <param name="Mingge">角色铭哥对象的数组</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleMingges)]
        void ServerSendRoleMingges(Role_Mingge[] Mingge);

        /// <summary>
        /// 添加铭哥
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleMingge)]
        void SevrverSendAddRoleMingge(Role_Mingge Mingge);

        /// <summary>
        /// 删除铭哥
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.DeleteMingge)]
        void ServerSendDeleteMingge(long mingge_id);

        /// <summary>
        /// 角色副本
        /// </summary>
        /// <param name="data">角色副本</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleCopyLogs)]
        void ServerSendRoleCopyLogs(Role_Copy_Log[] data);

        /// <summary>
        /// 角色副本
        /// </summary>
        /// <param name="data">角色副本</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleCopyLog)]
        void ServerSendRoleCopyLog(Role_Copy_Log data);

        /// <summary>
        /// 角色副本
        /// </summary>
        /// <param name="data">角色副本</param>
        [CommandID((int)GameServer.IService.ClientCommand.RoleMultipleCopyLog)]
        void ServerSendRoleMultipleCopyLog(Role_Multiple_Copy_Log data);

        /// <summary>
        /// Takes a single Role_Task under the RoleTask command. It pairs with ServerSendRoleTasks,
        /// which takes the array under RoleTasks. UpdateRoleTask further down is a third task
        /// command and takes no parameters.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleTask)]
        void ServerSendRoleTask(Role_Task data);

        /// <summary>
        /// 更新角色资源
        /// </summary>
        /// <param name="roleGold">角色钱</param>
        /// <param name="roleGoldIngot">角色钻石</param>
        /// <param name="roleReputation">角色声望点</param>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateMoney)]
        void ServerSendUpdateMoney(long roleGold, int roleGoldIngot, int roleReputation, int roleCash);

        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="str">消息</param>
        [CommandID((int)GameServer.IService.ClientCommand.ShowMessage)]
        void ServerSendShowMessage(string str);

        /// <summary>
        /// 角色武力
        /// </summary>
        /// <param name="roleBobyForce">角色武力</param>
        [CommandID((int)GameServer.IService.ClientCommand.Force)]
        void ServerSendForce(int roleBobyForce);

        /// <summary>
        /// 更新角色猎命师
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateLiemingShi)]
        void UpdateLiemingShi(int value);

        /// <summary>
        /// 角色铭哥之心
        /// </summary>
        /// <param name="value">角色铭哥之心</param>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateMinggePiece)]
        void ServerSendUpdateMinggePiece(int value);

        /// <summary>
        /// 给宝宝装备铭哥
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.EquipMingge)]
        void ServerSendEquipMingge(int baby_id, byte[] value);

        /// <summary>
        /// 角色冻结时间
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleFreezeRecruitTime)]
        void RoleFreezeRecruitTime(int roleFreezeRecruitTime1, int roleFreezeRecruitTime2, int roleFreezeRecruitTime3);

        /// <summary>
        /// 宝宝技能
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ChangeSkill)]
        void ServerSendChangeSkill(int babyId, byte[] mRoleSkillsMsg);

        /// <summary>
        /// The command is RefreshArenaFighter and the payload is an ArenaFighter array. The next
        /// member, ServerSendUpdateFightList, differs from this one by a single word but takes
        /// PK_Result records under GetPkResult, so check the attribute, not the name, when wiring
        /// either handler.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RefreshArenaFighter)]
        void ServerSendUpdateFighterList(ArenaFighter[] data);

        /// <summary>
        /// 更新角色模糊PK结果
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetPkResult)]
        void ServerSendUpdateFightList(PK_Result[] data);

        /// <summary>
        /// 更新角色排名
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetArenaInfo)]
        void UpdatePlayerInfo(int nRank, short nFreeFightCount, short nFightCount, int nCoolingTime);

        /// <summary>
        /// 资质继承
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.BabyInherit)]
        void ServerSendUpdateBabyInherit(short babyInherit, int babyTypeId);
        /// <summary>
        /// 防止宝宝阵容
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateFormationBaby)]
        void ServerSendUpdateFormationBaby(byte[] roleBabyMsg);

        /// <summary>
        /// 更新mRole数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CreateRole)]
        void CreateRole(int nCreateType, Role_Info data, Role_Info_Other ohterData);

        /// <summary>
        /// 更新角色等级和经验值
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleUpgrade)]
        void RoleUpgrade(int roleLevel, int roleExp);

        /// <summary>
        /// 更新大厅排行榜
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.SetGroupPageMsg)]
        void SetGroupPageMsg(GroupRank[] data, int endPage);

        /// <summary>
        /// 更新单个大厅里玩家信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.SingleOtherPlayerInfo)]
        void SingleOtherPlayerInfo(HallPlayer data);

        /// <summary>
        /// 更新单个大厅里玩家信息列表
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OtherPlayerInfo)]
        void OtherPlayerInfo(List<HallPlayer> data);

        /// <summary>
        /// 更新单个大厅里玩家坐标
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OtherPlayerPos)]
        void OtherPlayerPos(PlayerMove data);

        /// <summary>
        /// 更新大厅里玩家坐标
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OtherPlayersPos)]
        void OtherPlayersPos(List<PlayerMove> data);

        /// <summary>
        /// 更新角色大厅使用次数
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpDateRolePkLastCount)]
        void UpDateRolePkLastCount(int data);

        /// <summary>
        /// 接收私聊消息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToPlayer)]
        void ReceiveTalkToPlayer(long login_id, string name, string message);

        /// <summary>
        /// 接收世界消息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToWorld)]
        void ReceiveTalkToWorld(long login_id, string name, string message);

        /// <summary>
        /// 接收系统消息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveSysToWorld)]
        void ReceiveSysToWorld(string message);

        /// <summary>
        /// 接收好友列表数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveFriendList)]
        void ReceiveFriendList(List<FriendInformation> data, int nPage, int endPage);

        /// <summary>
        /// 接收申请列表数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveApplyList)]
        void ReceiveApplyList(List<FriendInformation> data, int nPage, int endPage);

        /// <summary>
        /// 接收他人信息数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OtherRoleData)]
        void GetOtherRoleData(Role_Info mRoleInfo, Role_Baby[] mRoleBaby, Role_Equipment[] mRoleEquipment, Dictionary<int, BaseAttribute> mAttributes);

        /// <summary>
        /// 接收pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInCopy)]
        void ReceivePkDataInCopy(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 接收多人副本pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInMultipleCopy)]
        void ReceivePkDataInMultipleCopy(List<PkData> data, List<ItemValue> battleBonus);

        /// <summary>
        /// 接收pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInPKHall)]
        void ReceivePkDataInPKHall(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 接收pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInArena)]
        void ReceivePkDataInArena(PkData data, List<ItemValue> battleBonus);
        /// <summary>
        /// 接收奖励信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveReward)]
        void ReceiveReward(List<ItemValue> data);

        /// <summary>
        /// 接收副本队伍信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveMultipleCopyRanks)]
        void ReceiveMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data);

        /// <summary>
        /// 删除副本队伍信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.DeleteMultipleCopyRanks)]
        void DeleteMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data);

        /// <summary>
        /// 更新副本队伍信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdataMultipleCopyRanks)]
        void UpdataMultipleCopyRanks(Dictionary<long, MultipleCopyRanks> data);

        /// <summary>
        /// Takes one MultipleCopyRanks, while the three commands just above each take a
        /// Dictionary&lt;long, MultipleCopyRanks&gt;. Keep this single-value signature distinct
        /// from theirs when editing, since each attribute ties one shape to its own command.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdataCopyTeam)]
        void UpdataCopyTeam(MultipleCopyRanks data);

        /// <summary>
        /// 模块系统开启
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.RoleSystemOpens)]
        void ServerSendRoleSystemOpen(Role_System_Open[] data);

        /// <summary>
        /// 接受工作界面信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OpenModernWork)]
        void OpenModernWork(short retValue);

        /// <summary>
        /// 副本奖励给玩家
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveRewardAtCopy)]
        void ReceiveRewardAtCopy(List<ItemValue> data);

        /// <summary>
        /// 签到数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetSignInData)]
        void GetSignInData(DateTime serverTime, List<Base_SignIn> baseSignIns, List<Role_SignIn_Record> roleRecords, List<Role_SignIn_Reward> rolsRewards);

        /// <summary>
        /// 角色营地
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetRoleBuilding)]
        void GetRoleBuilding(Role_Building[] data);

        /// <summary>
        /// 更新邮件列表
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateEmailList)]
        void UpdateEmailList(List<EMail> data);

        /// <summary>
        /// 道场pk结果
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataWuDojo)]
        void ReceivePkDataWuDojo(PkData mPkData, List<ItemValue> battleBonus);

        /// <summary>
        /// 副本关卡通关奖励
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveCopyPassReward)]
        void ReceiveCopyPassReward(List<ItemValue> data);

        /// <summary>
        /// Overload of ReceiveCopyPassReward that takes an int and is bound to ReceiveCopyQusetion,
        /// not to ReceiveCopyPassReward. The two members share a name but differ in parameter type
        /// and command. Anything that picks a member by name alone cannot tell them apart, and an
        /// implementer must write both.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveCopyQusetion)]
        void ReceiveCopyPassReward(int data);

        /// <summary>
        /// 副本挑战后角色信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveChallengeMsgInCopy)]
        void ReceiveChallengeMsgInCopy(string playerName, int[] otherMsg);

        /// <summary>
        /// Has no parameters, so the UpdateRoleTask command carries no data of its own; an
        /// implementation can act only on the fact that it was called.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleTask)]
        void UpdateRoleTask();

        /// <summary>
        /// 道具图书
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateBook)]
        void UpdateBook(Role_Book mRoleBook);

        /// <summary>
        /// 拿到可领取奖励的列表
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.MiningReward)]
        void MiningReward(List<Base_Holiday_Reward> mBaseActPrize);

        /// <summary>
        /// 签到记录
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CheckRecord)]
        void CheckRecord(Role_SignIn_Record mRoleSignInRecord);

        /// <summary>
        /// VIP升级
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.VIPUpdate)]
        void VIPUpdate(int nVipLevel, int nVipExp);

        /// <summary>
        /// 神秘商店
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleStore)]
        void UpdateRoleStore(List<GameServer.ShareModel.StoreData> data, bool Refresh);

        /// <summary>
        /// 奖励通过仇敌列表领取的任务
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveTaskReward)]
        void ReceiveTaskReward(List<ItemValue> data);

        /// <summary>
        /// 好友申请
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.FriendApply)]
        void FriendApply();

        /// <summary>
        /// 账号封号
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.BanAccount)]
        void BanAccount();

        /// <summary>
        /// 副本试道场结果
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataTrial)]
        void ReceivePkDataTrial(PkData mPkData, List<ItemValue> battleBonus);

        /// <summary>
        /// Takes one Role_Beast plus two separate int counts, role_beat_money_count and
        /// role_beat_goldingot_count. The counts are passed beside the record rather than inside
        /// it.
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.PlayerBeast)]
        void PlayerBeast(Role_Beast data, int role_beat_money_count, int role_beat_goldingot_count);

        /// <summary>
        /// 角色活动
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleActivity)]
        void UpdateRoleActivity(GameServer.Model.Role_Activity data);

        /// <summary>
        /// 更新角色造化天书
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateInner)]
        void UpdateInner(int mInner);

        /// <summary>
        /// 角色精魄数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetRoleSoul)]
        void GetRoleSoul(Role_Soul data, int money_soul_time, int ingot_soul_time);

        /// <summary>
        /// 更新角色圣物与神装
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateSuitAndSlot)]
        void UpdateSuitAndSlot(int Suit, int SlotNum);

        /// <summary>
        /// 角色战盟奖励
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetCampReward)]
        void GetCampReward(List<CampReward> campReward);

        /// <summary>
        /// 战报
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampReport)]
        void CampReport(string name1, string name2, int type, int nReputation, int nGold, int num);

        /// <summary>
        /// 战盟PK返回结果
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampPK)]
        void CampPK(PkData mPkData, List<ItemValue> battleBonus);

        /// <summary>
        /// 战盟Boss的军队血量
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampBossHP)]
        void CampBossHP(int HTroops, int CTroops, int HHP, int CHP);

        /// <summary>
        /// 战盟的成员
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampMembers)]
        void CampMembers(List<CampMember> campMembers);

        /// <summary>
        /// 战盟的成员
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampMember)]
        void CampMember(CampMember campMembers);

        /// <summary>
        /// 玩家活动
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampFightGet)]
        void CampFightGet(Role_CampFight roleCampFight);

        /// <summary>
        /// 活动活动
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CampEnd)]
        void CampEnd(bool campEnd);

        /// <summary>
        /// 试道副本一次战斗返回的信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.TrailTowerLog)]
        void TrailTowerLog(List<TrailCopyLog> Data);

        /// <summary>
        /// 角试道副本的boss战斗
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInTrailCopy)]
        void ReceivePkDataInTrailCopy(PkData data, List<ItemValue> battleBonus);
        /// <summary>
        /// 当前获得花总数
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetMyFlowers)]
        void GetMyFlowers(int totalNum, List<Role_Flower_Record> flowersData);
        /// <summary>
        /// 当前获得花
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetMyFlower)]
        void GetMyFlower(int totalNum, Role_Flower_Record flowersData);

        /// <summary>
        /// 角色魂宝
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleHorcrux)]
        void UpdateRoleHorcrux(List<Role_Horcrux> horcruxDatas);

        /// <summary>
        /// 角色魂宝
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.DeleteRoleHorcrux)]
        void DeleteRoleHorcrux(List<Role_Horcrux> horcruxDatas);

        /// <summary>
        /// 角色炼魂石数量
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleSoulStone)]
        void UpdateRoleSoulStone(int nRoleSoulStone);

        /// <summary>
        /// 角色公会副本的pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInUnion)]
        void ReceivePkDataInUnion(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 接收世盟消息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToUnion)]
        void TalkToUnion(long login_id, string name, string message);

        /// <summary>
        /// popup信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.OpenPopUp)]
        void ServerSendOpenPopUp(string str);

        /// <summary>
        /// 出战神宠背包信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRolePets)]
        void UpdateRolePets(List<Role_Pet> nRolePets);

        /// <summary>
        /// 神宠
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRolePet)]
        void UpdateRolePet(Role_Pet nRolePet);

        /// <summary>
        /// 神宠培养
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRolePetTrain)]
        void UpdateRolePet(Role_Pet_Train nRolePetTrain);

        /// <summary>
        /// 公会boss血量
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateUnionBossHP)]
        void UpdateUnionBossHP(UnionBossData unionBossData);

        /// <summary>
        /// 角色公会副本的pk数据
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInUnionCopy)]
        void ReceivePkDataInUnionCopy(PkData data, List<ItemValue> battleBonus, UnionBossAccount mUnionBossAccount);

        /// <summary>
        /// 摇钱树
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetRoleMoneyTree)]
        void GetRoleMoneyTree(Role_MoneyTree nRoleMoneyTree);

        /// <summary>
        /// 星级
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleBabyGrowth)]
        void UpdateRoleBabyGrowth(List<Role_Baby_Growth> mRoleBabyGrowth);

        /// <summary>
        /// 公会最后一击
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetUnionBossAccount)]
        void GetUnionBossAccount(UnionBossAccount mUnionBossAccount);

        /// <summary>
        /// 玩家月卡信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateMonthCard)]
        void UpdateMonthCard(List<Role_Month_Card> mRoleMonthCard);

        /// <summary>
        /// 公会联赛信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateUnionIntegralMatch)]
        void UpdateUnionIntegralMatch(Union_Warfare_Msg mUnWarMsg);

        /// <summary>
        /// 公会淘汰赛信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateUnionEliminationMatch)]
        void UpdateUnionEliminationMatch(Union_Warfare_Msg mUnWarMsg);

        /// <summary>
        /// 公会联赛发送的信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInBigBattle)]
        void ReceivePkDataInBigBattle(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 异界副本发为的信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataElementCopy)]
        void ReceivePkDataElementCopy(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 时间 
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.TimeDifference)]
        void TimeDifference(DateTime data);

        /// <summary>
        /// 排行信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetRanking)]
        void GetRanking(List<Server_Rank> data);

        /// <summary>
        /// 成就
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleAchievement)]
        void UpdateRoleAchievement(Role_Achievement data);

        /// <summary>
        /// 称号
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleTitle)]
        void UpdateRoleTitle(Role_Title data);

        /// <summary>
        /// 悬赏压制区BOSS/悬赏击杀区boss
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInWanted)]
        void ReceivePkDataInWanted(PkData data, List<ItemValue> battleBonus);

        /// <summary>
        /// 获得第一次击杀BOSS信息
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.GetTheFirstKill)]
        void GetTheFirstKill(List<TheFirstKill> data);

        /// <summary>
        /// 上线检查成就
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.CheckAchievement)]
        void CheckAchievement();
        /// <summary>
        /// 谣言
        /// </summary>
        [CommandID((int)GameServer.IService.ClientCommand.UpdateRoleGossip)]
        void UpdateRoleGossip(List<Role_Gossip> data);
    }
}
