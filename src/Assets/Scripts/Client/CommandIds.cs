// Command ids of the game server: each value is the [CommandID] of the IServerService method
// (Assets/game/Main/Script/Service/IService/IServerService.cs) that the caller sends or whose reply it handles;
// "push" marks a server push, valued as GameServer.IService.ClientCommand.

public enum GameCommand
{
    ActivityIsOpen = 190,
    GetHolidayData = 191,               // GetHolidayRewardData
    GetHolidayReward = 192,
    GetTreasure = 227,                  // HighTreasure
    SaveTreasure = 228,                 // Indiana
}

public enum GPCommand
{
    Role_Gift = 127,                    // GiftReward
    Role_GetTreasureInfo = 226,
    Role_Indiana = 228,
    Role_UseGossip = 229,
    Role_SellGossip = 230,
}

public enum ClientCmd
{
    GetWorkBabys = 202,
    UnlockWorkPos = 203,
    StartBabyWork = 204,
    GetBabyWorkReward = 205,
}

public enum CommandEnum
{
    GetBookReward = 110,
    GetPageReward = 139,                // GetExtraBookReward
    GetCampReward = 100,                // push
}

public enum ClinetCommandNum
{
    BlackShopBuyDogz = 47,              // BuyDogz
    WarGetGroupFightID = 58,            // no IServerService method matches GetGroupPlayerFight: ServerCommand.GetGroupPlayerFight
}

public enum CloudServiceMethodEnum
{
    TaskService = 49,                   // DoWork
    Relation = 86,                      // AskFriendToRanks
    Manor = 98,                         // RollAMoneyTree
}

public enum MsgId
{
    UnionReq = 163,                     // EnterUnion
    UnionRandEscortReq = 179,           // RandUnionEscort
    UnionMineEscortReq = 180,           // GetMineRoleUnionEscort
    UnionBeginEscortReq = 181,          // StartUnionEscort
    UnionEscortSendReq = 182,           // GetBanditEscort
    UnionEscortRefreshReq = 183,        // RefreshBanditEscort
    UnionEscortBanditReq = 184,         // BanditEscort
    UnionEscortRewardReq = 185,         // GetEscortReward
    UnionEscortInfoReq = 207,           // GetBanditCount
    PKInfo = 115,                       // push ReceivePkDataInUnion
}

public enum ProcessID
{
    CS_FIGHT_TRAIL_COPY = 157,          // StartTrailCopy
    CS_FAST_FIGHT_TRAIL_COPY = 158,     // SweepTrailCopy
    CS_RESET_TRAIL_COPY = 159,          // ResetTrailCopy
}

public enum UI2GSEventName
{
    UseItemReqEvent = 2,                // UseItem
    ItemStartSellReqEvent = 5,          // SellItem
    GetBujikanDataReqEvent = 106,       // GetBujinkanLog
    UseTreasearEquipEvent = 148,        // UseFashion (equips the item worn at EquipThings, -1 takes it off)
    DecomposeReqEvent = 225,            // DecompositionFashion
}

public static class ServiceCode
{
    public const int GetBujinkanInfo = 106;             // GetBujinkanLog
}

public static class ServiceOperationTypes
{
    public const int UPDATE_SKILL = 16;                 // SkillLevelUp
}

public static class CommandID
{
    public const int MINGGE_15007 = 25;                 // LieMing
    public const int MINGGE_15008 = 26;                 // PickUpMingge
    public const int MINGGE_15009 = 27;                 // MinggeCompose
    public const int MINGGE_15010 = 28;                 // MinggeConvert
    public const int MINGGE_15011 = 29;                 // OpenMinggePack
    public const int MINGGE_15012 = 30;                 // MinggeMove
    public const int MINGGE_15013 = 31;                 // EquipMingge
    public const int MINGGE_15016 = 40;                 // push UpdateLiemingShi
    public const int AUTO_ACCOUNT_21016 = 32;           // CallLieMinge
}

public static class GameServerType
{
    public const int GetOtherRoleData = 88;             // OtherRoleView
    public const int CreateUnion = 162;
    public const int GetUnionInfo = 163;                // EnterUnion
    public const int GetUnionList = 164;
    public const int GetRoleUnionApply = 165;
    public const int ApplyAddUnion = 166;
    public const int TickOut = 170;                     // TickOutMember
    public const int UnionDonate = 174;
    public const int UnionIncense = 175;
    public const int GetUnionIncenseLog = 176;
    public const int StudyUnionSkill = 177;
}

public static class Function_List
{
    public const int Func_fri_ask_apply_list = 78;      // GetApplyList
    public const int Func_ema_all = 89;                 // GetEMail
    public const int Func_get_role_bujinkan_log = 106;  // GetBujinkanLog
    public const int Func_coin_role_physi_for_inget = 130;  // BuyForce
    public const int Func_bigfamily_state = 163;        // guess: EnterUnion (no reply handler names it)
    public const int Func_ask_dinner_time = 208;        // ForceInTime
}

public static class Command
{
    public const int RandomMatch = 63;
    public const int OtherPlayerInfo = 64;              // guess: BeginPK(long), the challenge of the matched player
    public const int ChangeHallType = 67;
    public const int ChangeHallBranch = 68;             // ChangeBranch (also push 68 ReceivePkDataInPKHall)
    public const int BuyPkCount = 69;
    public const int ClientHallPlayerMove = 70;         // HallPlayerMove
    public const int ClientExitPKHall = 71;             // LeaveHall
    public const int ReceiveOtherHallPlayerInfo = 55;   // push SingleOtherPlayerInfo
    public const int ReceiveOtherHallPlayersInfo = 56;  // push OtherPlayerInfo
    public const int OtherPlayerMove = 57;              // push OtherPlayerPos
    public const int OtherPlayersMove = 58;             // push OtherPlayersPos
    public const int UpDateRolePkLastCount = 59;        // push
}
