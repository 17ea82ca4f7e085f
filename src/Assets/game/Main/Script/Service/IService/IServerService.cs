/*
 * Declares one interface of role-level operations. Every method carries a CommandID attribute
 * whose integer is different from all the others, so each number is paired with exactly one
 * method. The numbers go up from 0 to 231 in declaration order, but they skip 54 to 58, 74 and
 * 123, so a method's id is not its position in the list. Methods that produce more than one value
 * hand back the extra values through out parameters, alongside the return value or instead of it.
 * Parameters and results use arrays, lists and model types from GameServer.Model and
 * GameServer.ShareModel. The interface itself sets no order in which the calls must be made.
 */
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using System;
using System.Collections.Generic;
namespace GameServer.IService
{
	/// <summary>
	/// Every current method has its own number, and that one-to-one pairing holds only while no two
	/// methods share a CommandID. A new method needs a number that is not already listed, either
	/// one of the gaps or a value above 231.
	/// </summary>
	public interface IServerService
	{
		/// <summary>
		/// Command 0 takes no arguments and returns a single RoleData.
		/// </summary>
		[CommandID(0)]
		RoleData GetRoleData();
		/// <summary>
		/// This is the only attribute here that passes a Type array as well as the number. Its two
		/// entries, int and int, match the types of UnLockGrid's parameters nPackType and
		/// nLockCount, in order. If that signature changes, the array has to change with it to stay
		/// in step.
		/// </summary>
		[CommandID(1, new Type[]
		{
			typeof(int),
			typeof(int)
		})]
		void UnLockGrid(int nPackType, int nLockCount);
		/// <summary>
		/// Ids and counts are int, but the item type is a short. The only outcome returned to the
		/// caller is the bool.
		/// </summary>
		[CommandID(2)]
		bool UseItem(int nItemID, short nItemType, int nItemNum, int nRoleBabyID);
		[CommandID(3)]
		bool UseWarehouse(int nItemID, short nItemType, int nItemNum, int nUseType);
		/// <summary>
		/// Unlike the bool results around it, this returns an int array. The shown code does not
		/// fix its length or the meaning of its entries.
		/// </summary>
		[CommandID(4)]
		int[] UseEquipmentint(int nEquipID, bool bRemove, int nBabyID);
		[CommandID(5)]
		bool SellItem(int nItemID, short nItemType, short nItemState);
		[CommandID(6)]
		bool EquipForge(int baby_id, int equip_id, int next_equip_type, bool isByCostForge);
		[CommandID(7)]
		bool EquipEnchants(int equip_id, int enchants_type);
		[CommandID(8)]
		bool ComposeJewel(int jewel_id);
		[CommandID(9)]
		bool StrengtheEquip(int equip_id, int baby_id, bool LevelUpToTop);
		/// <summary>
		/// The jewels arrive as an int array, all in one call, rather than one call per jewel.
		/// </summary>
		[CommandID(10)]
		bool EquipSetJewel(int equip_id, int[] jewel);
		[CommandID(11)]
		bool OpenEquipHole(int equip_id, int hole_num);
		/// <summary>
		/// The new formation is passed as a raw byte array, not as a typed model.
		/// </summary>
		[CommandID(12)]
		bool ChangeFormation(int nFormtionID, byte[] newFormation);
		/// <summary>
		/// The method returns void, so the updated formation list and team position reach the
		/// caller only through the two out parameters.
		/// </summary>
		[CommandID(13)]
		void DragFormation(int nPos, int nBabyID, out List<BabyFormation> mBabyFormation, out int mTeamPos);
		[CommandID(14)]
		void LevelUpFormation(int nFormtionPos, out int nFormationID, out int nFormationLevel);
		/// <summary>
		/// The old and new values come back through separate out ints, so the caller can compare
		/// the state before and after without another request.
		/// </summary>
		[CommandID(15)]
		void LevelUpEsoteric(int nEsotericID, bool bUpTop, out int oldEsoteric, out int newEsoteric, out int newInner);
		[CommandID(16)]
		Role_Skill SkillLevelUp(int roleBabyID, int skillID);
		[CommandID(17)]
		void DragSkill(int roleBabyID, short skillID, int pos);
		[CommandID(18)]
		void OpenSkillPos(int roleBabyID, int pos);
		[CommandID(19)]
		void ReadyRecruitBaby();
		/// <summary>
		/// This returns one BabyOrSoulInformation. MultiRecruits below takes the same nRecruitType
		/// parameter but returns a List of them.
		/// </summary>
		[CommandID(20)]
		BabyOrSoulInformation RecruitBaby(int nRecruitType);
		[CommandID(21)]
		List<BabyOrSoulInformation> MultiRecruits(int nRecruitType);
		[CommandID(22)]
		bool ExchangeBaby(int nBabyTpyeID);
		[CommandID(23)]
		bool BabyGradationUp(int nBabyID);
		[CommandID(24)]
		bool BabyInherit(int nBabyID);
		[CommandID(25)]
		void LieMing(int LieMingIndex);
		[CommandID(26)]
		bool PickUpMingge();
		[CommandID(27)]
		int MinggeCompose(MinggeState minggeState);
		[CommandID(28)]
		bool MinggeConvert(int mingge_id);
		[CommandID(29)]
		int OpenMinggePack(int packIndex);
		/// <summary>
		/// Mingge ids are long here and in EquipMingge, while role_baby_id and the pack index stay
		/// int.
		/// </summary>
		[CommandID(30)]
		bool MinggeMove(int role_baby_id, long mingge_id_first, int pack_index_moveto);
		[CommandID(31)]
		bool EquipMingge(int role_baby_id, int nIndex, long mingge_id);
		[CommandID(32)]
		void CallLieMinge(int index);
		[CommandID(33)]
		void EnterArena();
		[CommandID(34)]
		Fight_Msg GetPkData(long pk_id);
		[CommandID(35)]
		void GetPkResult();
		[CommandID(36)]
		void RefreshArenaFighter();
		[CommandID(37)]
		ArenaRank[] RefreshArenaRank();
		[CommandID(38)]
		void ArenaChallenge(long login_id);
		[CommandID(39)]
		bool Revenge(long pk_result_id);
		[CommandID(40)]
		bool ClearArenaCoolingTime();
		/// <summary>
		/// Besides the bool, two role objects come back through out parameters. RegisterAncientRole
		/// and Register return only a bool.
		/// </summary>
		[CommandID(41)]
		bool RegisterModernRole(string name, short sex, out Role_Info roleInfo, out Role_Info_Other roleInfoOther);
		[CommandID(42)]
		bool RegisterAncientRole(short role_profession, short sex);
		[CommandID(43)]
		void RoleLevelTest();
		[CommandID(44)]
		Role_Copy_Sort_Log[] EnterCopy(int group_id, int copy_id);
		[CommandID(45)]
		bool EnterSort(int group_id, int copy_id, int sort_id);
		[CommandID(46)]
		int ModernBuy(int store_item_id);
		[CommandID(47)]
		int BuyDogz(int store_item_id);
		[CommandID(48)]
		int AncientStoreBuy(int store_item_id);
		/// <summary>
		/// The numbers jump from 53 to 59 here, leaving 54 to 58 unassigned in this interface.
		/// </summary>
		[CommandID(49)]
		void DoWork(int task_id);
		[CommandID(50)]
		void CalibrationWork();
		[CommandID(51)]
		short OpenWork(int nIndex);
		[CommandID(52)]
		void ClearWorkTime(int task_id);
		[CommandID(53)]
		void GetWorkReward(int task_id);
		[CommandID(59)]
		DateTime HouseGetBodyForce();
		[CommandID(60)]
		DateTime CarSpeedUp();
		[CommandID(61)]
		bool EnterHall();
		[CommandID(62)]
		void InitiativePK(long nLoginID);
		[CommandID(63)]
		FindPlayerInfo RandomMatch(long nFindLoginID, bool bFirstFind);
		[CommandID(64)]
		void BeginPK(long nPkLoginID);
		[CommandID(65)]
		PK_Result[] GetRevengeList();
		[CommandID(66)]
		bool HallRevenge(long pk_result_id);
		[CommandID(67)]
		int ChangeHallType(int nNewHall);
		[CommandID(68)]
		bool ChangeBranch(int nNewBranch);
		[CommandID(69)]
		int BuyPkCount(int nBuyCounts);
		[CommandID(70)]
		void HallPlayerMove(int nXPos, int nYPos, bool bFristEnter);
		[CommandID(71)]
		void LeaveHall();
		[CommandID(72)]
		void TalkToPlayer(long login_id, string message);
		[CommandID(73)]
		void TalkToWorld(string message);
		/// <summary>
		/// The numbers jump from 73 to 75 here, so 74 is unassigned in this interface.
		/// </summary>
		[CommandID(75)]
		int SendApply(string strName);
		[CommandID(76)]
		long AgreeOrRefuse(long nLoginID, bool bAgreeAdd);
		[CommandID(77)]
		void GetFriendList(int nPage);
		[CommandID(78)]
		void GetApplyList(int nPage);
		[CommandID(79)]
		bool DeleteFriend(long nFriendID);
		[CommandID(80)]
		bool EnterMultipleCopy(int group_id, int copy_id, int sort_id);
		[CommandID(81)]
		bool LeaveMultipleCopy();
		[CommandID(82)]
		bool EnterCopyRanks(long key);
		[CommandID(83)]
		bool NewCopyRanks();
		[CommandID(84)]
		bool LeaveCopyRanks();
		[CommandID(85)]
		bool KickedOutRanks(int nIndex);
		[CommandID(86)]
		bool AskFriendToRanks(long Login_id);
		[CommandID(87)]
		bool StartMultipleCopyFight();
		[CommandID(88)]
		void OtherRoleView(long login_id);
		[CommandID(89)]
		List<EMail> GetEMail();
		[CommandID(90)]
		void ReadEmail(long emailId);
		[CommandID(91)]
		bool GetEMaillReward(long emailId);
		/// <summary>
		/// Several ids go in as a long array, and a List of long comes back. The shown code does
		/// not say whether the result holds only some of the ids passed in.
		/// </summary>
		[CommandID(92)]
		List<long> DeleteEMaill(long[] emailId);
		[CommandID(93)]
		bool SendEmail(string receiverName, string email_theme, string email_content);
		[CommandID(94)]
		List<FriendInformation> GetFriendInformation();
		[CommandID(95)]
		List<ItemValue> GetTaskReward(int base_task_id);
		[CommandID(96)]
		bool AddNextTask(int base_task_id);
		[CommandID(97)]
		Role_Guide SaveGuide(int guide_id, GuideType guide_type);
		[CommandID(98)]
		int RollAMoneyTree();
		[CommandID(99)]
		void UserDisConnect();
		[CommandID(100)]
		bool RequstRoleSignIn();
		[CommandID(101)]
		bool RoleDaySignIn();
		/// <summary>
		/// The day to sign in for is given as a DateTime, not as a day index.
		/// </summary>
		[CommandID(102)]
		bool RetroactiveSignIn(DateTime targetDay);
		[CommandID(103)]
		bool MultiDaysReward(int nDays);
		[CommandID(104)]
		Role_Bujinkan_Log BujinkanFight(int group_id, int copy_id, int sort_id);
		[CommandID(105)]
		bool RefreshBujinkan(int group_id);
		[CommandID(106)]
		List<Role_Bujinkan_Log> GetBujinkanLog();
		[CommandID(107)]
		bool AnswerQuestion(string result);
		[CommandID(108)]
		void CopyPK();
		[CommandID(109)]
		List<Role_Book> RequestRoleBook();
		[CommandID(110)]
		int GetBookReward(int nBookId, bool bExtraReward);
		[CommandID(111)]
		void RefreshDailyTask();
		[CommandID(112)]
		int GetLivenessReward();
		[CommandID(113)]
		int AppraisalAntique(int nItemId);
		[CommandID(114)]
		void TakeAMine();
		[CommandID(115)]
		void TakeBatchMines();
		[CommandID(116)]
		List<Role_Sleep_Record> RequestRoleSleep();
		[CommandID(117)]
		Role_Sleep_Record DaySleep(int nBabyTypeId);
		/// <summary>
		/// monsterDropList is a list of lists, one level deeper than monsterDrop in
		/// CopySweepOneTimes. extraDropList stays a flat List of ItemValue in both methods.
		/// </summary>
		[CommandID(118)]
		int CopySweepTenTimes(int group_id, int copy_id, out List<List<ItemValue>> monsterDropList, out List<ItemValue> extraDropList);
		[CommandID(119)]
		int CopySweepOneTimes(int group_id, int copy_id, out List<ItemValue> monsterDrop, out List<ItemValue> extraDrop);
		[CommandID(120)]
		List<StoreData> RefreshRoleStore(int store_id);
		[CommandID(121)]
		bool GetAllCopyPassReward();
		[CommandID(122)]
		List<PKRankInfo> WatchPkRank();
		/// <summary>
		/// The numbers jump from 122 to 124 here, so 123 is unassigned.
		/// </summary>
		[CommandID(124)]
		int WatchPkHallMsg(int nPkID);
		[CommandID(125)]
		int GetMonthCardLastTime();
		[CommandID(126)]
		List<Role_Store_Record> GetRoleVipStoreRecord();
		[CommandID(127)]
		Role_Gifts GiftReward(int nGiftType, int nGiftGroupID);
		[CommandID(128)]
		Role_Gifts[] GetRoleGift();
		[CommandID(129)]
		bool Register(string name, short sex, short role_profession);
		[CommandID(130)]
		int BuyForce();
		[CommandID(131)]
		Role_Online_Log GetOnlineReward();
		[CommandID(132)]
		void GetOneCopyPassReward(ItemValue itemValue);
		[CommandID(133)]
		List<Role_trial> GetUserTrial();
		[CommandID(134)]
		bool TrialFight(int trialNodeID);
		[CommandID(135)]
		int TrainBeast(int nTrainType);
		[CommandID(136)]
		bool DragBeastSkill(int[] newSkills);
		/// <summary>
		/// This returns an int plus three more ints through out parameters, so one call yields four
		/// numbers.
		/// </summary>
		[CommandID(137)]
		int Meditate(int nType, out int nInner, out int nCount, out int baoji);
		[CommandID(138)]
		Role_Beast PlayerBeast();
		[CommandID(139)]
		int GetExtraBookReward(int nPageID);
		[CommandID(140)]
		void SaveLogLogout();
		[CommandID(141)]
		void GetActivityReward(int role_activity_id);
		[CommandID(142)]
		void GetRoleMingjiang(out List<Role_Mingjiang> roleMjs, out List<Role_Mingjiang_Combine> roleMjCombine);
		[CommandID(143)]
		int ChallengeMingjiang(int mingjiangID);
		[CommandID(144)]
		List<int> RecruitSoul(int nRecruitType);
		[CommandID(145)]
		bool BlueToPurpleSoul();
		[CommandID(146)]
		List<int> PlaySlot(int num);
		/// <summary>
		/// Both reward lists come back only through out parameters; pageCount is the only input.
		/// </summary>
		[CommandID(147)]
		void GetSlotRewardLog(int pageCount, out List<Role_Slot_Reward> new_slot_reward, out List<Role_Slot_Reward> mine_slot_reward);
		[CommandID(148)]
		int UseFashion(int nEquipID);
		[CommandID(149)]
		Role_CampFight EnterCampFight();
		[CommandID(150)]
		bool ReadyCamp();
		[CommandID(151)]
		void CancelReadyCamp();
		[CommandID(152)]
		bool CampInspire();
		[CommandID(153)]
		void ExitCampFight();
		[CommandID(154)]
		bool IsEnterCamp(out int nLastTime);
		[CommandID(155)]
		bool CampIsEnd();
		[CommandID(156)]
		List<Role_Trail_Copy> GetRoleTrailCopy();
		[CommandID(157)]
		bool StartTrailCopy(int nGroupID, int nCopyID);
		[CommandID(158)]
		Role_Trail_Copy SweepTrailCopy(int nGroupID);
		[CommandID(159)]
		Role_Trail_Copy ResetTrailCopy(int nGroupID, out int nFreeCount, out int nMoneyCount);
		[CommandID(160)]
		int SendFlowers(long recvID, int nFlowerNum);
		[CommandID(161)]
		FlowersData PlayerFlower(long nLoginID);
		[CommandID(162)]
		bool CreateUnion(string unionName);
		[CommandID(163)]
		bool EnterUnion(out Role_Union role_union, out List<UnionMember> unionMembers, out bool showApplyManager);
		[CommandID(164)]
		List<Role_Union> GetUnionList();
		[CommandID(165)]
		List<Role_Union_Apply> GetRoleUnionApply(out List<Role_Union> role_unions);
		/// <summary>
		/// Unions are identified by a Guid in this call, while members are identified by long login
		/// ids elsewhere in the union commands.
		/// </summary>
		[CommandID(166)]
		Role_Union_Apply ApplyAddUnion(Guid unionID);
		[CommandID(167)]
		List<ApplyUnionMember> GetAddUnionApply();
		[CommandID(168)]
		int AgreeApply(int apply_id);
		[CommandID(169)]
		int RefuseApply(int apply_id);
		[CommandID(170)]
		long TickOutMember(long login_id);
		[CommandID(171)]
		void LeaveUnion();
		[CommandID(172)]
		bool TransferUnion(long login_id);
		[CommandID(173)]
		bool EditUnionDesc(string desc);
		/// <summary>
		/// The currency is chosen with GameValueType, and the amount is a plain int.
		/// </summary>
		[CommandID(174)]
		Role_Union_Member UnionDonate(GameValueType moneyType, int moneyValue);
		[CommandID(175)]
		bool UnionIncense(int incense_id);
		[CommandID(176)]
		List<Role_Union_Incense_Log> GetUnionIncenseLog(int count, out bool canIncense);
		[CommandID(177)]
		Role_Union_Skill StudyUnionSkill(int unionSkillId, out int union_member_weath);
		[CommandID(178)]
		int UnionStoreBuy(int store_item_id);
		[CommandID(179)]
		Role_Union_Escort RandUnionEscort();
		[CommandID(180)]
		Role_Union_Escort GetMineRoleUnionEscort();
		[CommandID(181)]
		List<Role_Union_Escort> StartUnionEscort(int escort_id);
		[CommandID(182)]
		List<Role_Union_Escort> GetBanditEscort();
		[CommandID(183)]
		List<Role_Union_Escort> RefreshBanditEscort();
		[CommandID(184)]
		void BanditEscort(long login_id);
		[CommandID(185)]
		Role_Union_Escort GetEscortReward();
		[CommandID(186)]
		Role_Equipment SetHorcrux(int role_equip_id, int role_horcrux_id, out List<Role_Horcrux> role_horcruxes);
		[CommandID(187)]
		bool SellHorcrux(int role_horcrux_id);
		[CommandID(188)]
		Role_Horcrux Baptize(int role_horcrux_id, int lockdata);
		[CommandID(189)]
		void TalkToUnion(string message);
		[CommandID(190)]
		bool ActivityIsOpen(int nActivityID);
		[CommandID(191)]
		List<Role_Holiday_Record> GetHolidayRewardData();
		[CommandID(192)]
		Role_Holiday_Record GetHolidayReward(int nHolidayID);
		[CommandID(193)]
		bool IsSendFlower();
		[CommandID(194)]
		bool PetInherit(int nOldPet, int nNewPet);
		[CommandID(195)]
		int PetTrain(int nPetID, int nTrainType);
		[CommandID(196)]
		bool SetPetStatus(int nPetID, int nStatus);
		[CommandID(197)]
		Role_Baby TrainBaby(int nRoleBabyID, int nGrowthType, out Role_Baby_Growth roleBabyGrowth);
		/// <summary>
		/// The bool result and the out BossSceneData are returned together. The shown code does not
		/// say whether the out value is meaningful when the result is false.
		/// </summary>
		[CommandID(198)]
		bool EnterUnionBossScene(out BossSceneData bossSceneData);
		[CommandID(199)]
		void LeaveUnionBossScene();
		[CommandID(200)]
		int UnionBossInspire();
		[CommandID(201)]
		bool UnionBossFight();
		[CommandID(202)]
		List<BabyWorkModel> GetWorkBabys();
		[CommandID(203)]
		int UnlockWorkPos(int nLockCount);
		[CommandID(204)]
		BabyWorkModel StartBabyWork(int nPos, int nRoleBabyID);
		[CommandID(205)]
		BabyWorkModel GetBabyWorkReward(int nPos);
		/// <summary>
		/// The card kind is selected with VipStoreType.
		/// </summary>
		[CommandID(206)]
		Role_Month_Card GetMonthCard(VipStoreType rechargeType);
		[CommandID(207)]
		Role_Union_Escort GetBanditCount(long login_id);
		[CommandID(208)]
		int ForceInTime();
		[CommandID(209)]
		bool GetDailyForce();
		[CommandID(210)]
		bool GetUnionWarfarePlan();
		[CommandID(211)]
		List<Union_Warfaare_Member_Plan> GetUnionWarfareMemberPlan(int union_warfare_plan_id);
		[CommandID(212)]
		List<Union_Warfare_Result> GetUnionWarfareWinerList();
		/// <summary>
		/// This takes and returns a long, the same type used for login ids throughout.
		/// RemoveUnionWarfareMember has the same shape.
		/// </summary>
		[CommandID(213)]
		long AddUnionWarfareMember(long login_id);
		[CommandID(214)]
		long RemoveUnionWarfareMember(long login_id);
		[CommandID(215)]
		List<long> GetUnionWarfareMember();
		[CommandID(216)]
		Fight_Msg GetUnionWarfareFightData(long pk_id);
		[CommandID(217)]
		Role_War_Copy StartWarCopy(int nGroupID, int nCopyID);
		[CommandID(218)]
		Role_Element StartElementCopy(int nElementType);
		[CommandID(219)]
		void GetAchievementReward(int role_achievement_id);
		[CommandID(220)]
		int SetTitle(int titleId);
		[CommandID(221)]
		void ClientCheckAchievement();
		[CommandID(222)]
		Role_Warrant_Copy ChallengeWarrant(int nGroupID, int nCopyID);
		[CommandID(223)]
		List<TheFirstKill> GetWarrantFirstKills();
		[CommandID(224)]
		Role_Fashion StrengtheFashion(int nRoleEquipID, out Role_Equipment roleEquip);
		[CommandID(225)]
		int DecompositionFashion(int nRoleEquipID);
		[CommandID(226)]
		Role_Treasure GetTreasureInfo();
		[CommandID(227)]
		Role_Treasure HighTreasure(int nTreasureType);
		[CommandID(228)]
		Role_Gossip Indiana(out Role_Treasure newTreasure);
		/// <summary>
		/// The Role_Gossip being replaced comes back through oldGossip, and the new one is the
		/// return value.
		/// </summary>
		[CommandID(229)]
		Role_Gossip UseGossip(int nUseType, int nRoleGossipID, int nRoleBabyID, out Role_Gossip oldGossip);
		[CommandID(230)]
		Role_Gossip SellGossip(int nRoleGossipID);
		/// <summary>
		/// With five out parameters, this has the most of any method in the interface. Its
		/// CommandID, 231, is also the highest number in use.
		/// </summary>
		[CommandID(231)]
		bool MeltingSoul(int role_baby_id, out Role_Soul role_soul, out int out_role_baby_id, out int critMultiplier, out int melting_soul_id, out int melting_soul_exp);
	}
}
