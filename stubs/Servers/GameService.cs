// Stand-in for the game's login/game server: the game server's store (one account, the config rows) and its pushes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using GameLib.BetterSerialize;
using GameLib.GameService;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

namespace Servers
{
    /// <summary>
    /// What Data/account.json holds: the role, the template of a new role, the other players, and what RoleData does not carry.
    /// </summary>
    public class AccountFile
    {
        public RoleData RoleData;
        public RoleData NewRole;
        public List<RoleData> Players;
        public List<FriendInformation> Friends;
        public List<FriendInformation> Applies;
        public List<EMail> EMails;
        public Role_Soul RoleSoul;
        public Role_MoneyTree MoneyTree;
        public List<PK_Result> PkResults;
    }

    /// <summary>
    /// A seat of a fight that the stand-in plays out (GameService.PlayFight), with the attributes it fights with.
    /// </summary>
    public class Fighter
    {
        public SeatData Seat = new SeatData();
        public int Hp;
        public int Attack;
        public int Defence;
        public int Speed;

        public Fighter(int team, int seat, AnimationType modelType, long modelId, string name, int level, int hp, int attack, int defence, int speed)
        {
            Seat.fightTeam = team;
            Seat.fightSeat = seat;
            Seat.modelType = (int)modelType;
            Seat.modelId = modelId;
            Seat.fashion = -1;
            Seat.name = name;
            Seat.nLevel = level;
            Seat.startHp = hp;
            Seat.nTotalHp = hp;
            Hp = hp;
            Attack = attack;
            Defence = defence;
            Speed = speed;
        }
    }

    public partial class GameService : GameServer.IService.IServerService
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>
        /// The role of the connected login (the role account from Data/account.json until a login picks another).
        /// </summary>
        public RoleData Account;
        public Client.GBase_Datas BaseData;

        /// <summary>
        /// Accounts by login id; a login id without one gets an empty account (no role yet).
        /// </summary>
        public Dictionary<long, RoleData> Accounts = new Dictionary<long, RoleData>();
        public long LoginID;

        public RoleData NewRole;
        public List<RoleData> Players;
        public List<FriendInformation> Friends;
        public List<FriendInformation> Applies;
        public List<EMail> EMails;
        public Role_Soul RoleSoul;
        public Role_MoneyTree MoneyTree;
        public List<PK_Result> PkResults;
        public List<Fight_Msg> FightMsgs = new List<Fight_Msg>();
        // the rounds a fight plays at most (PlayFight)
        public const int MaxRounds = 30;

        internal GameHost Host;

        // the reply values of a void command whose [CommandID] lists reply types (UnLockGrid)
        internal object[] TypedReply;
        // pushes that follow the reply (they update what the reply fills)
        internal List<Action> AfterReply = new List<Action>();

        public GameService(string dataFolder)
        {
            AccountFile file = JsonSerializer.Deserialize<AccountFile>(File.ReadAllText(Path.Combine(dataFolder, "account.json")), Json);
            Account = file.RoleData;
            FillEmptyArrays(Account);
            NewRole = file.NewRole;
            Players = file.Players ?? new List<RoleData>();
            Friends = file.Friends ?? new List<FriendInformation>();
            Applies = file.Applies ?? new List<FriendInformation>();
            EMails = file.EMails ?? new List<EMail>();
            RoleSoul = file.RoleSoul;
            MoneyTree = file.MoneyTree;
            PkResults = file.PkResults ?? new List<PK_Result>();
            Accounts[Account.role_info.login_id] = Account;
            LoginID = Account.role_info.login_id;
            BaseData = LoadBaseData(dataFolder);
        }

        public static Client.GBase_Datas LoadBaseData(string dataFolder)
        {
            Client.GBase_Datas baseData = JsonSerializer.Deserialize<Client.GBase_Datas>(File.ReadAllText(Path.Combine(dataFolder, "basedata.json")), Json);
            FillEmptyArrays(baseData);
            return baseData;
        }

        /// <summary>
        /// A table or list the data file leaves out is empty, as the real server sends it.
        /// </summary>
        public static void FillEmptyArrays(object data)
        {
            foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsArray && field.GetValue(data) == null)
                {
                    field.SetValue(data, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            }
        }

        /// <summary>
        /// Picks the account of a login id (called by GameHost on a good ticket).
        /// </summary>
        public void SelectAccount(long loginId)
        {
            RoleData account;
            if (!Accounts.TryGetValue(loginId, out account))
            {
                account = new RoleData();
                FillEmptyArrays(account);
                Accounts[loginId] = account;
            }
            Account = account;
            LoginID = loginId;
        }

        /// <summary>
        /// Called by GameHost after LoginResult: an account without a finished role is sent to role creation
        /// (CreateRole 1: no role yet; 2: the modern role of RegisterModernRole exists, with its data).
        /// </summary>
        public void OnLogin()
        {
            if (Account.role_info == null)
            {
                Push("CreateRole", 1, null, null);
            }
            else if (Account.role_info.role_profession == 0)
            {
                Push("CreateRole", 2, Account.role_info, Account.role_info_other);
            }
        }

        /// <summary>
        /// Gives the account its role from the NewRole template of account.json (RegisterModernRole, Register):
        /// profession 0 is the modern role that waits for Register to choose a profession.
        /// </summary>
        public void CreateRoleInfo(string name, short sex, short profession)
        {
            if (Account.role_info == null)
            {
                RoleData role = JsonSerializer.Deserialize<RoleData>(JsonSerializer.Serialize(NewRole, Json), Json);
                FillEmptyArrays(role);
                role.role_info.role_create_time = DateTime.Now;
                foreach (FieldInfo field in typeof(RoleData).GetFields())
                {
                    field.SetValue(Account, field.GetValue(role));
                }
            }
            Account.role_info.login_id = LoginID;
            Account.role_info_other.login_id = LoginID;
            Account.role_info.role_name = name;
            Account.role_info.role_sex = sex;
            Account.role_info.role_modern_sex = sex;
            Account.role_info.role_profession = profession;
        }

        /// <summary>
        /// Sends the IClientService method of this name with args to the connected client; nothing when none is connected.
        /// </summary>
        public void Push(string clientMethodName, params object[] args)
        {
            MethodInfo method = null;
            foreach (MethodInfo candidate in typeof(Client.IClientService).GetMethods())
            {
                if (candidate.Name == clientMethodName && candidate.GetParameters().Length == args.Length && (method == null || Matches(candidate, args)))
                {
                    method = candidate;
                }
            }
            if (method == null)
            {
                // a single array argument must be passed as (object)array, or params spreads it
                throw new ArgumentException("IClientService has no " + clientMethodName + " for " + args.Length + " values");
            }
            CommandIDAttribute id = (CommandIDAttribute)Attribute.GetCustomAttribute(method, typeof(CommandIDAttribute));
            if (Host != null)
            {
                Host.Write(FrameKind.Push, id.CommandID, FrameStream.ArgumentTypes(method), args);
            }
        }

        private static bool Matches(MethodInfo method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #region Store helpers

        public static T[] Append<T>(T[] array, T item)
        {
            List<T> list = new List<T>(array);
            list.Add(item);
            return list.ToArray();
        }

        /// <summary>
        /// Seconds from now to time, 0 when it has passed.
        /// </summary>
        public static int SecondsTo(DateTime time)
        {
            return Math.Max(0, (int)(time - DateTime.Now).TotalSeconds);
        }

        public Base_Data BaseDataRow(int baseId)
        {
            return BaseData.baseDatas.FirstOrDefault(c => c.base_id == baseId);
        }

        public void PushMoney()
        {
            Role_Info info = Account.role_info;
            Push("ServerSendUpdateMoney", info.role_gold, info.role_gold_ingot, info.role_reputation, info.role_cash);
        }

        /// <summary>
        /// Takes amount of a money (14001 gold, 14002 ingot, 14005 reputation) and pushes the money; false, and nothing taken, when short.
        /// </summary>
        public bool Pay(int moneyType, long amount)
        {
            Role_Info info = Account.role_info;
            if (moneyType == (int)GameValueType.VALUE_MONEY_GOLD && info.role_gold >= amount)
            {
                info.role_gold -= amount;
            }
            else if (moneyType == (int)GameValueType.VALUE_MONEY_INGOT && info.role_gold_ingot >= amount)
            {
                info.role_gold_ingot -= (int)amount;
            }
            else if (moneyType == (int)GameValueType.VALUE_REPUTATION && info.role_reputation >= amount)
            {
                info.role_reputation -= (int)amount;
            }
            else
            {
                return false;
            }
            PushMoney();
            return true;
        }

        /// <summary>
        /// Pays the price a Base_Data row holds (base_type, base_value), times over; no row is no price.
        /// </summary>
        public bool Pay(Base_Data cost, int times = 1)
        {
            return cost == null || Pay(cost.base_type, long.Parse(cost.base_value) * times);
        }

        /// <summary>
        /// The pack stack of an item in a state (16001 pack, 16003 warehouse), or null.
        /// </summary>
        public Role_Pack FindPack(int itemId, int itemTypeId, int itemState)
        {
            return Account.role_packs.FirstOrDefault(c => c.item_id == itemId && c.item_type_id == itemTypeId && c.item_state == itemState);
        }

        /// <summary>
        /// Adds num (negative: takes) of an item to its stack, drops an empty stack, and pushes the stack.
        /// </summary>
        public Role_Pack AddPackItem(int itemId, int itemTypeId, int num, int itemState = (int)ItemState.ITEM_PACK)
        {
            Role_Pack pack = FindPack(itemId, itemTypeId, itemState);
            if (pack == null)
            {
                pack = new Role_Pack();
                pack.role_pack_id = Account.role_packs.Length == 0 ? 1 : Account.role_packs.Max(c => c.role_pack_id) + 1;
                pack.login_id = LoginID;
                pack.item_id = itemId;
                pack.item_type_id = (short)itemTypeId;
                pack.item_state = (short)itemState;
                pack.item_pos = (short)(itemTypeId == (int)ItemType.ITEM_SOUL ? PackType.PACK_SOUL : PackType.PACK_ITEM);
                Account.role_packs = Append(Account.role_packs, pack);
            }
            pack.item_num += num;
            if (pack.item_num <= 0)
            {
                pack.item_num = 0;
                Account.role_packs = Account.role_packs.Where(c => c != pack).ToArray();
            }
            Push("ServerSendRolePack", pack);
            return pack;
        }

        /// <summary>
        /// A new piece of equipment from its config row (holes locked), in the pack.
        /// </summary>
        public Role_Equipment AddEquipment(int equipTypeId)
        {
            Base_Equipment baseEquip = BaseData.baseEquipments.First(c => c.equip_type_id == equipTypeId);
            Role_Equipment equip = new Role_Equipment();
            equip.role_equip_id = Account.role_equipments.Length == 0 ? 1 : Account.role_equipments.Max(c => c.role_equip_id) + 1;
            equip.login_id = LoginID;
            equip.equip_type_id = baseEquip.equip_type_id;
            equip.equip_name = baseEquip.equip_name;
            equip.equip_HP = baseEquip.equip_HP;
            equip.equip_MP = baseEquip.equip_MP;
            equip.equip_ATC = baseEquip.equip_ATC;
            equip.equip_DEF = baseEquip.equip_DEF;
            equip.equip_ATS = baseEquip.equip_ATS;
            equip.equip_ADF = baseEquip.equip_ADF;
            equip.equip_SPD = baseEquip.equip_SPD;
            equip.equip_AGL = baseEquip.equip_AGL;
            equip.equip_CRI = baseEquip.equip_CRI;
            equip.equip_BLK = baseEquip.equip_BLK;
            equip.equip_CTR = baseEquip.equip_CTR;
            equip.equip_TGN = baseEquip.equip_TGN;
            equip.equip_HIT = baseEquip.equip_HIT;
            equip.equip_profession = baseEquip.equip_profession;
            equip.equip_position = baseEquip.equip_position;
            equip.equip_efficacy = baseEquip.equip_efficacy;
            equip.equip_skill_tapping = baseEquip.equip_skill_tapping;
            Client.Metagems holes = new Client.Metagems();
            holes.Metagem = new int[] { -1, -1, -1 };
            equip.equip_metagems = Serialize(holes);
            Account.role_equipments = Append(Account.role_equipments, equip);
            Push("ServerSendRoleEquipment", equip);
            AddPackItem(equip.role_equip_id, (int)ItemType.ITEM_EQUIP, 1);
            return equip;
        }

        /// <summary>
        /// Gives a reward (money, exp, stamina, inner, soul stones, equipment or a pack item) and pushes what changed.
        /// </summary>
        public void Give(ItemValue value)
        {
            Role_Info info = Account.role_info;
            switch ((GameValueType)value.nType)
            {
                case GameValueType.VALUE_MONEY_GOLD:
                    info.role_gold += value.nValue;
                    PushMoney();
                    return;
                case GameValueType.VALUE_MONEY_INGOT:
                    info.role_gold_ingot += value.nValue;
                    PushMoney();
                    return;
                case GameValueType.VALUE_REPUTATION:
                    info.role_reputation += value.nValue;
                    PushMoney();
                    return;
                case GameValueType.VALUE_FORCE:
                    info.role_boby_force += value.nValue;
                    Push("ServerSendForce", info.role_boby_force);
                    return;
                case GameValueType.VALUE_EXP:
                    info.role_exp += value.nValue;
                    RaiseLevel();
                    return;
                case GameValueType.VALUE_INNER:
                    info.role_inner += value.nValue;
                    Push("UpdateInner", info.role_inner);
                    return;
                case GameValueType.VALUE_SOUL_STONE:
                    info.role_soul_stone += value.nValue;
                    Push("UpdateRoleSoulStone", info.role_soul_stone);
                    return;
            }
            if (value.nType == (int)ItemType.ITEM_EQUIP)
            {
                for (int i = 0; i < value.nValue; i++)
                {
                    AddEquipment(value.nItemID);
                }
            }
            else
            {
                AddPackItem(value.nItemID, value.nType, value.nValue);
            }
        }

        /// <summary>
        /// Raises the level while the exp reaches the need of the level's Base_Role_Exp row (up to the last row), the rest
        /// carried over; pushes it, and the systems the level opens (Base_System_Open of type 1, its value the level).
        /// </summary>
        private void RaiseLevel()
        {
            Role_Info info = Account.role_info;
            Base_Role_Exp row = BaseData.baseRoleExps.FirstOrDefault(c => c.role_level == info.role_level);
            while (row != null && info.role_exp >= row.level_exp && BaseData.baseRoleExps.Any(c => c.role_level == info.role_level + 1))
            {
                info.role_exp -= row.level_exp;
                info.role_level++;
                row = BaseData.baseRoleExps.FirstOrDefault(c => c.role_level == info.role_level);
            }
            Push("RoleUpgrade", info.role_level, info.role_exp);
            List<Role_System_Open> opened = new List<Role_System_Open>();
            foreach (Base_System_Open system in BaseData.baseSystemOpen.Where(c => c.sys_open_type == 1 && c.sys_open_value <= info.role_level))
            {
                if (!Account.role_system_opens.Any(c => c.base_system_open_id == system.sys_id))
                {
                    Role_System_Open open = new Role_System_Open();
                    open.role_system_open_id = Account.role_system_opens.Length + opened.Count + 1;
                    open.login_id = LoginID;
                    open.base_system_open_id = system.sys_id;
                    opened.Add(open);
                }
            }
            if (opened.Count > 0)
            {
                Account.role_system_opens = Account.role_system_opens.Concat(opened).ToArray();
                Push("ServerSendRoleSystemOpen", (object)opened.ToArray());
            }
        }

        /// <summary>
        /// The rewards of a string "item_id,type,num;..." (Base_Task.task_reward_item).
        /// </summary>
        public static List<ItemValue> ParseItems(string items)
        {
            List<ItemValue> values = new List<ItemValue>();
            foreach (string entry in (items ?? string.Empty).Split(';'))
            {
                string[] parts = entry.Split(',');
                if (parts.Length == 3)
                {
                    ItemValue value = new ItemValue();
                    value.nItemID = int.Parse(parts[0]);
                    value.nType = int.Parse(parts[1]);
                    value.nValue = int.Parse(parts[2]);
                    values.Add(value);
                }
            }
            return values;
        }

        public RoleData FindPlayer(long loginId)
        {
            return Players.FirstOrDefault(c => c.role_info.login_id == loginId);
        }

        /// <summary>
        /// A fight between the role and another player, with their heroes in formation (PlayFight). It is kept for
        /// GetPkData under a new pk id.
        /// </summary>
        public PkData Fight(RoleData enemy)
        {
            List<Fighter> fighters = Seats(0, Account);
            fighters.AddRange(Seats(1, enemy));
            PkData pk = PlayFight(fighters);
            Fight_Msg msg = new Fight_Msg();
            msg.fight_id = FightMsgs.Count == 0 ? 1 : FightMsgs.Max(c => c.fight_id) + 1;
            msg.msg = Serialize(pk);
            FightMsgs.Add(msg);
            PK_Result result = new PK_Result();
            result.pk_result_id = PkResults.Count == 0 ? 1 : PkResults.Max(c => c.pk_result_id) + 1;
            result.login_id = Account.role_info.login_id;
            result.role_name = Account.role_info.role_name;
            result.rob_login_id = enemy.role_info.login_id;
            result.rob_role_name = enemy.role_info.role_name;
            result.pk_is_win = (short)(pk.nWinID == Account.role_info.login_id ? 1 : 0);
            result.pk_id = msg.fight_id;
            result.pK_time = DateTime.Now;
            PkResults.Add(result);
            return pk;
        }

        /// <summary>
        /// The seats of a side: the player (modelType its profession, modelId its sex) and its heroes in formation
        /// (modelType Baby, modelId the hero's type), with their HP, attack, defence and speed.
        /// </summary>
        public static List<Fighter> Seats(int team, RoleData side)
        {
            Role_Info info = side.role_info;
            List<Fighter> seats = new List<Fighter>();
            Fighter player = new Fighter(team, side.role_info_other.role_team_pos, (AnimationType)info.role_profession, info.role_sex, info.role_name, info.role_level,
                info.role_HP, info.role_ATC, info.role_DEF, info.role_SPD);
            player.Seat.playerId = info.login_id;
            seats.Add(player);
            foreach (BabyFormation formation in Formation(side))
            {
                Role_Baby baby = side.role_babys.FirstOrDefault(c => c.role_baby_id == formation.nBabyID);
                if (baby != null)
                {
                    seats.Add(new Fighter(team, formation.nBabyPos, AnimationType.Baby, baby.baby_type_id, baby.baby_name, baby.baby_level,
                        baby.baby_HP, baby.baby_ATC, baby.baby_DEF, baby.baby_SPD));
                }
            }
            return seats;
        }

        /// <summary>
        /// Plays a fight out in rounds. In a round each living seat, fastest first (then the left side, then the lower
        /// seat), hits the other side's living seat of the lowest number for its attack less that seat's defence (at
        /// least 1). The fight ends when a side has no seat standing, or after MaxRounds. The side with more HP left
        /// wins: the one still standing, or at the cap the one with more HP, the left side (the role's) on a tie.
        /// nWinID is the winning side's player (a monster side has none: -1).
        /// </summary>
        public static PkData PlayFight(List<Fighter> fighters)
        {
            PkData pk = new PkData();
            pk.listSeatData.AddRange(fighters.Select(c => c.Seat));
            List<Fighter> order = fighters.OrderByDescending(c => c.Speed).ThenBy(c => c.Seat.fightTeam).ThenBy(c => c.Seat.fightSeat).ToList();
            for (int round = 0; round < MaxRounds && HpLeft(fighters, 0) > 0 && HpLeft(fighters, 1) > 0; round++)
            {
                foreach (Fighter actor in order)
                {
                    Fighter target = fighters.Where(c => c.Seat.fightTeam != actor.Seat.fightTeam && c.Hp > 0).OrderBy(c => c.Seat.fightSeat).FirstOrDefault();
                    if (actor.Hp <= 0 || target == null)
                    {
                        continue;
                    }
                    target.Hp = Math.Max(0, target.Hp - Math.Max(1, actor.Attack - target.Defence));
                    ActionData action = new ActionData();
                    action.actTeam = actor.Seat.fightTeam;
                    action.actSeat = actor.Seat.fightSeat;
                    action.tarTeam = target.Seat.fightTeam;
                    action.tarPos = target.Seat.fightSeat;
                    ReactionData reaction = new ReactionData(target.Seat.fightTeam, target.Seat.fightSeat);
                    reaction.attReaction = (int)AttackReaction.normal_atk;
                    reaction.blood.Add(target.Hp);
                    reaction.hp = target.Hp;
                    action.listReaction.Add(reaction);
                    pk.listActionData.Add(action);
                }
                pk.SetActionNum();
            }
            int winner = HpLeft(fighters, 0) >= HpLeft(fighters, 1) ? 0 : 1;
            pk.nWinID = fighters.First(c => c.Seat.fightTeam == winner).Seat.playerId;
            return pk;
        }

        private static int HpLeft(List<Fighter> fighters, int team)
        {
            return fighters.Where(c => c.Seat.fightTeam == team).Sum(c => c.Hp);
        }

        public static List<BabyFormation> Formation(RoleData role)
        {
            if (role.role_info_other == null || role.role_info_other.role_baby == null || role.role_info_other.role_baby.Length == 0)
            {
                return new List<BabyFormation>();
            }
            return Deserialize<List<BabyFormation>>(role.role_info_other.role_baby);
        }

        public static byte[] Serialize<T>(T value)
        {
            byte[] buffer = null;
            int length = Serialization.SerializeTo<T>(value, ref buffer, 0);
            byte[] result = new byte[length];
            Buffer.BlockCopy(buffer, 0, result, 0, length);
            return result;
        }

        public static T Deserialize<T>(byte[] data)
        {
            int length;
            return Serialization.DeserializeFrom<T>(data, 0, out length);
        }

        #endregion
    }
}
