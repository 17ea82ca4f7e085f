// Stand-in for the game server: IServerService commands 100-231.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

namespace Servers
{
    /// <summary>
    /// What Data/account2.json holds: the role's data that neither RoleData nor account.json carries
    /// (beast, unions, escorts, records of the daily screens...). A list the file leaves out is empty.
    /// </summary>
    public class Account2File
    {
        public Role_Beast Beast;
        public Role_Treasure Treasure;
        public Role_CampFight CampFight;
        public List<Role_Gifts> Gifts = new List<Role_Gifts>();
        public List<Role_Bujinkan_Log> Bujinkan = new List<Role_Bujinkan_Log>();
        public List<Role_Copy_Sort_Log> CopySortLogs = new List<Role_Copy_Sort_Log>();
        public List<Role_Sleep_Record> SleepRecords = new List<Role_Sleep_Record>();
        public List<Role_trial> Trials = new List<Role_trial>();
        public List<Role_Trail_Copy> TrailCopies = new List<Role_Trail_Copy>();
        public List<Role_Slot_Reward> SlotRewards = new List<Role_Slot_Reward>();
        public List<Role_Flower_Record> Flowers = new List<Role_Flower_Record>();
        public List<Role_Holiday_Record> HolidayRecords = new List<Role_Holiday_Record>();
        public List<Role_Baby_Growth> BabyGrowths = new List<Role_Baby_Growth>();
        public List<BabyWorkModel> BabyWorks = new List<BabyWorkModel>();
        public Dictionary<int, DateTime> BabyWorkEnds = new Dictionary<int, DateTime>();
        public List<TheFirstKill> FirstKills = new List<TheFirstKill>();
        public List<Role_Union> Unions = new List<Role_Union>();
        public List<UnionMember> UnionMembers = new List<UnionMember>();
        public List<ApplyUnionMember> UnionApplies = new List<ApplyUnionMember>();
        public List<Role_Union_Incense_Log> IncenseLogs = new List<Role_Union_Incense_Log>();
        public List<Role_Union_Escort> Escorts = new List<Role_Union_Escort>();
        public Role_Union_Escort ChosenEscort;
        /// <summary>
        /// Daily escort and banditry counts a new union member starts with.
        /// </summary>
        public int EscortTimes;
        public int BanditTimes;
        public Union_Warfare_Msg Warfare;
        public List<Union_Warfaare_Member_Plan> WarfareMemberPlans = new List<Union_Warfaare_Member_Plan>();
        public List<Union_Warfare_Result> WarfareResults = new List<Union_Warfare_Result>();
        public List<long> WarfareMembers = new List<long>();
        public List<Fight_Msg> WarfareFights = new List<Fight_Msg>();
        /// <summary>
        /// The union boss while its copy is open, and the members' inspires.
        /// </summary>
        public UnionBossData UnionBoss;
        public List<Role_Union_Boss> UnionBossInspires = new List<Role_Union_Boss>();
    }

    public partial class GameService
    {
        // The config rows hold no exp per beast training and no length of a hero's work.
        private const int BeastExpPerTrain = 10;
        private const int BabyWorkSeconds = 3600;

        private Account2File account2;
        // the draws by a row's odds or bounds
        private readonly Random random = new Random();

        /// <summary>
        /// Data/account2.json, read on first use.
        /// </summary>
        public Account2File Account2
        {
            get
            {
                if (account2 == null)
                {
                    string path = Path.Combine(Program.DataFolder, "account2.json");
                    account2 = File.Exists(path) ? JsonSerializer.Deserialize<Account2File>(File.ReadAllText(path), Json) : new Account2File();
                }
                return account2;
            }
        }

        /// <summary>
        /// The push that gives the client the role's beast, which RoleData does not carry (for GetRoleData).
        /// </summary>
        public void PushRoleExtras()
        {
            if (Account2.Beast != null)
            {
                Push("PlayerBeast", Account2.Beast, Account.role_info_other.role_beat_money_count, Account.role_info_other.role_beat_goldingot_count);
            }
        }

        // 100
        public bool RequstRoleSignIn()
        {
            return Account.role_info.role_reward_signin_time.Date == DateTime.Today;
        }

        // 101
        public bool RoleDaySignIn()
        {
            if (RequstRoleSignIn())
            {
                return false;
            }
            Role_Info info = Account.role_info;
            info.role_reward_signin_time = DateTime.Now;
            Account.role_info_other.role_signin_count++;
            foreach (Base_SignIn row in BaseData.baseSignIn.Where(c => c.reward_day == Account.role_info_other.role_signin_count))
            {
                if (row.role_vip <= info.role_vip && row.role_min_level <= info.role_level && (row.role_max_level <= 0 || info.role_level <= row.role_max_level))
                {
                    Give(row.item_type, row.item_id, row.item_value);
                }
            }
            return true;
        }

        // 102
        public bool RetroactiveSignIn(DateTime targetDay)
        {
            throw new NotSupportedException();
        }

        // 103
        public bool MultiDaysReward(int nDays)
        {
            throw new NotSupportedException();
        }

        // 104: takes the stamina the client announces (WuDojoController.Force)
        public Role_Bujinkan_Log BujinkanFight(int group_id, int copy_id, int sort_id)
        {
            Role_Info info = Account.role_info;
            if (info.role_boby_force < WuDojoController.Force)
            {
                return null;
            }
            info.role_boby_force -= WuDojoController.Force;
            Push("ServerSendForce", info.role_boby_force);
            Role_Bujinkan_Log log = Account2.Bujinkan.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id && c.sort_id == sort_id);
            if (log == null)
            {
                log = new Role_Bujinkan_Log { id = Account2.Bujinkan.Count + 1, login_id = Account.role_info.login_id, group_id = group_id, copy_id = copy_id, sort_id = sort_id };
                Account2.Bujinkan.Add(log);
            }
            log.isFight = 1;
            log.time = DateTime.Now;
            Base_Copy_Sort sort = BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id && c.sort_id == sort_id);
            Push("ReceivePkDataWuDojo", FightMonster(sort == null ? 0 : sort.sort_value), new List<ItemValue>());
            return log;
        }

        // 105
        public bool RefreshBujinkan(int group_id)
        {
            throw new NotSupportedException();
        }

        // 106
        public List<Role_Bujinkan_Log> GetBujinkanLog()
        {
            return Account2.Bujinkan;
        }

        // 107: the first answer of a question is the right one.
        public bool AnswerQuestion(string result)
        {
            Base_Question question = BaseData.baseQuestion.FirstOrDefault(c => c.answer1 == result);
            if (question == null)
            {
                return false;
            }
            Give(question.reward_item_type, question.reward_item_id, question.reward_item_value);
            return true;
        }

        // 108: takes up the copy's challenge (84): the role fights the player it named, pushed as the copy's fights are
        public void CopyPK()
        {
            if (copyChallenger == null)
            {
                return;
            }
            PkData pk = Fight(copyChallenger);
            copyChallenger = null;
            Push("ReceivePkDataInCopy", pk, new List<ItemValue>());
        }

        // 109
        public List<Role_Book> RequestRoleBook()
        {
            throw new NotSupportedException();
        }

        // 110: the answer is the multiple of the gold: the extra reward doubles it for the price of baseDatas 32001.
        public int GetBookReward(int nBookId, bool bExtraReward)
        {
            Role_Book book = Account.role_books.FirstOrDefault(c => c.book_id == nBookId);
            Base_Book baseBook = BaseData.baseBook.FirstOrDefault(c => c.book_id == nBookId);
            if (book == null || baseBook == null || book.is_reward == 1 || bExtraReward && !Pay(BaseDataRow((int)Price.BOOK_EXTRA_COST)))
            {
                return 0;
            }
            int multiple = bExtraReward ? 2 : 1;
            book.is_reward = 1;
            Give((int)GameValueType.VALUE_MONEY_GOLD, 0, baseBook.baby_reward * multiple);
            return multiple;
        }

        // 111
        public void RefreshDailyTask()
        {
            throw new NotSupportedException();
        }

        // 112
        public int GetLivenessReward()
        {
            throw new NotSupportedException();
        }

        // 113
        public int AppraisalAntique(int nItemId)
        {
            throw new NotSupportedException();
        }

        // 114
        public void TakeAMine()
        {
            throw new NotSupportedException();
        }

        // 115
        public void TakeBatchMines()
        {
            throw new NotSupportedException();
        }

        // 116
        public List<Role_Sleep_Record> RequestRoleSleep()
        {
            return Account2.SleepRecords;
        }

        // 117: the client sends the place of the row in baseSleep, from 1.
        public Role_Sleep_Record DaySleep(int nBabyTypeId)
        {
            if (nBabyTypeId < 1 || nBabyTypeId > BaseData.baseSleep.Length)
            {
                return null;
            }
            Base_Sleep row = BaseData.baseSleep[nBabyTypeId - 1];
            Role_Sleep_Record record = Account2.SleepRecords.FirstOrDefault(c => c.baby_type_id == row.sleep_baby_id);
            if (record != null && record.is_sleep == 1)
            {
                return null;
            }
            if (!Account.role_babys.Any(c => c.baby_type_id == row.sleep_baby_id))
            {
                if (row.sleep_cost_type == (int)GameValueType.VALUE_CASH && Account.role_info.role_cash >= row.sleep_cost_value)
                {
                    Give(row.sleep_cost_type, 0, -row.sleep_cost_value);
                }
                else if (!Pay(row.sleep_cost_type, row.sleep_cost_value))
                {
                    return null;
                }
            }
            if (record == null)
            {
                record = new Role_Sleep_Record { id = Account2.SleepRecords.Count + 1, login_id = Account.role_info.login_id, baby_type_id = row.sleep_baby_id };
                Account2.SleepRecords.Add(record);
            }
            record.is_sleep = 1;
            return record;
        }

        // 118
        public int CopySweepTenTimes(int group_id, int copy_id, out List<List<ItemValue>> monsterDropList, out List<ItemValue> extraDropList)
        {
            monsterDropList = new List<List<ItemValue>>();
            extraDropList = new List<ItemValue>();
            return Sweep(group_id, copy_id, 10, monsterDropList);
        }

        // 119
        public int CopySweepOneTimes(int group_id, int copy_id, out List<ItemValue> monsterDrop, out List<ItemValue> extraDrop)
        {
            List<List<ItemValue>> drops = new List<List<ItemValue>>();
            int left = Sweep(group_id, copy_id, 1, drops);
            monsterDrop = drops.Count > 0 ? drops[0] : new List<ItemValue>();
            extraDrop = new List<ItemValue>();
            return left;
        }

        /// <summary>
        /// Sweeps a passed copy: gold per sweep (31040), ingots (31062) for the sweeps past the VIP count (29017).
        /// Returns the free sweeps left, or -1.
        /// </summary>
        private int Sweep(int group_id, int copy_id, int times, List<List<ItemValue>> drops)
        {
            Role_Copy_Log log = Account.role_copy_logs.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id);
            if (log == null)
            {
                return -1;
            }
            int paidTimes = Math.Min(times, Math.Max(0, times - (VipCount(29017) - log.sweep_count)));
            long gold = (long)times * DataValue(31040);
            int ingot = paidTimes * DataValue(31062);
            if (!HasMoney((int)GameValueType.VALUE_MONEY_GOLD, gold) || !HasMoney((int)GameValueType.VALUE_MONEY_INGOT, ingot))
            {
                return -1;
            }
            Pay((int)GameValueType.VALUE_MONEY_GOLD, gold);
            Pay((int)GameValueType.VALUE_MONEY_INGOT, ingot);
            log.sweep_count += times;
            for (int i = 0; i < times; i++)
            {
                List<ItemValue> drop = CopyDrops(group_id, copy_id);
                GiveAll(drop);
                drops.Add(drop);
            }
            Push("ServerSendRoleCopyLog", log);
            return Math.Max(0, VipCount(29017) - log.sweep_count);
        }

        // 120: a refresh costs 33001 (store 0) or 33002 (store 5) and answers the rows the store holds.
        public List<StoreData> RefreshRoleStore(int store_id)
        {
            Base_Data cost = BaseDataRow(store_id == 5 ? 33002 : 33001);
            if (cost != null && !Pay(cost.base_type, int.Parse(cost.base_value)))
            {
                return null;
            }
            return Account.storedatas.Where(c => c.role_store.store_id == store_id).ToList();
        }

        // 121
        public bool GetAllCopyPassReward()
        {
            throw new NotSupportedException();
        }

        // 122: the role and the other players of the store, ranked by PK win rate (in percent, as the list shows it), then wins.
        public List<PKRankInfo> WatchPkRank()
        {
            List<RoleData> players = Players.Concat(new RoleData[] { Account })
                .OrderByDescending(c => PkWinRate(c.role_info_other)).ThenByDescending(c => c.role_info_other.role_pk_win).ToList();
            List<PKRankInfo> ranks = new List<PKRankInfo>();
            foreach (RoleData player in players)
            {
                Role_Info info = player.role_info;
                ranks.Add(new PKRankInfo
                {
                    nRank = ranks.Count + 1,
                    strName = info.role_name,
                    nProfession = info.role_profession,
                    nSex = info.role_sex,
                    nVipLevel = info.role_vip,
                    nRoleLevel = info.role_level,
                    fWinRate = PkWinRate(player.role_info_other)
                });
            }
            return ranks;
        }

        private static float PkWinRate(Role_Info_Other other)
        {
            int games = other.role_pk_win + other.role_pk_lose + other.role_pk_equal;
            return games == 0 ? 0f : 100f * other.role_pk_win / games;
        }

        // 124
        public int WatchPkHallMsg(int nPkID)
        {
            Fight_Msg fight = FightMsgs.FirstOrDefault(c => c.fight_id == nPkID);
            if (fight == null)
            {
                return -1;
            }
            Push("ReceivePkDataInPKHall", Deserialize<PkData>(fight.msg), new List<ItemValue>());
            return nPkID;
        }

        // 125
        public int GetMonthCardLastTime()
        {
            throw new NotSupportedException();
        }

        // 126
        public List<Role_Store_Record> GetRoleVipStoreRecord()
        {
            throw new NotSupportedException();
        }

        // 127: type 1 needs a recharge, 2 the level, 4 the VIP level; the rewards come by mail.
        public Role_Gifts GiftReward(int nGiftType, int nGiftGroupID)
        {
            List<Base_Gift> rows = BaseData.baseGift.Where(c => c.type_id == nGiftType && c.group_id == nGiftGroupID).ToList();
            if (rows.Count == 0 || Account2.Gifts.Any(c => c.gift_type_id == nGiftType && c.gift_group_id == nGiftGroupID))
            {
                return null;
            }
            int condition = rows[0].reward_condition;
            if (nGiftType == 1 && Account.role_info_other.role_goldingot_recharge <= 0
                || nGiftType == 2 && Account.role_info.role_level < condition
                || nGiftType == 4 && Account.role_info.role_vip < condition)
            {
                return null;
            }
            Role_Gifts gift = new Role_Gifts { id = Account2.Gifts.Count + 1, login_id = Account.role_info.login_id, gift_type_id = nGiftType, gift_group_id = nGiftGroupID };
            Account2.Gifts.Add(gift);
            List<ItemValue> rewards = rows.Select(c => new ItemValue { nItemID = c.reward_item_id, nType = c.reward_type, nValue = c.reward_value }).ToList();
            EMails.Add(new EMail
            {
                id = EMails.Count == 0 ? 1 : EMails.Max(c => c.id) + 1,
                login_id = Account.role_info.login_id,
                email_type = (int)EmailType.SysEmail,
                email_sender = "系统",
                email_theme = "礼包",
                email_content = rows[0].introduction,
                send_time = DateTime.Now,
                email_reward = Serialize(rewards)
            });
            Push("UpdateEmailList", MyMails());
            return gift;
        }

        // 128
        public Role_Gifts[] GetRoleGift()
        {
            return Account2.Gifts.ToArray();
        }

        // 129: chooses the profession of the modern role (or makes the role); a finished role or a taken name fails.
        public bool Register(string name, short sex, short role_profession)
        {
            if (string.IsNullOrEmpty(name) || Account.role_info != null && Account.role_info.role_profession != 0 || NameTaken(name))
            {
                return false;
            }
            CreateRoleInfo(name, sex, role_profession);
            return true;
        }

        // 130: the VIP level sets the daily count (29016); the price is the baseCost row of the next purchase.
        public int BuyForce()
        {
            int count = Account.role_info_other.role_buyforce_count + 1;
            Base_Cost cost = BaseData.baseCost.FirstOrDefault(c => c.buy_count == count && c.cost_type == 3);
            if (count > VipCount(29016) || cost == null || !Pay(cost.money_type, cost.money_cost))
            {
                return -1;
            }
            Account.role_info.role_boby_force += DataValue(35001);
            Account.role_info_other.role_buyforce_count = count;
            Push("ServerSendForce", Account.role_info.role_boby_force);
            return count;
        }

        // 131
        public Role_Online_Log GetOnlineReward()
        {
            throw new NotSupportedException();
        }

        // 132
        public void GetOneCopyPassReward(ItemValue itemValue)
        {
            throw new NotSupportedException();
        }

        // 133
        public List<Role_trial> GetUserTrial()
        {
            foreach (Base_trial trial in BaseData.baseTrials)
            {
                if (!Account2.Trials.Any(c => c.sut_trial_id == trial.ct_id))
                {
                    Account2.Trials.Add(new Role_trial { sut_id = Account2.Trials.Count + 1, sut_user_id = Account.role_info.login_id, sut_trial_id = trial.ct_id, sut_last_num = trial.ct_daily_num, sut_day = DateTime.Today, sut_is_open = 1 });
                }
            }
            return Account2.Trials;
        }

        // 134
        public bool TrialFight(int trialNodeID)
        {
            Base_trial_node node = BaseData.BaseTrialNodes.FirstOrDefault(c => c.ctn_id == trialNodeID);
            if (node == null || node.ctn_open_level > Account.role_info.role_level || node.ctn_body_force > Account.role_info.role_boby_force)
            {
                return false;
            }
            Role_trial trial = GetUserTrial().FirstOrDefault(c => c.sut_trial_id == node.ctn_trial_id);
            if (trial == null || trial.sut_last_num <= 0)
            {
                return false;
            }
            trial.sut_last_num--;
            Account.role_info.role_boby_force -= node.ctn_body_force;
            Push("ServerSendForce", Account.role_info.role_boby_force);
            string[] monsters = (node.ctn_monster_id ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            Push("ReceivePkDataTrial", FightMonster(monsters.Length == 0 ? 0 : int.Parse(monsters[0])), new List<ItemValue>());
            return true;
        }

        // 135: 1 with gold, 2 with ingots; the VIP level sets the daily counts (29018 / 29019).
        public int TrainBeast(int nTrainType)
        {
            Role_Beast beast = Account2.Beast;
            Base_Beast row = beast == null ? null : BaseData.baseBeasts.FirstOrDefault(c => c.beast_id == beast.beast_id);
            Role_Info_Other other = Account.role_info_other;
            if (row == null || nTrainType != 1 && nTrainType != 2)
            {
                return 0;
            }
            bool gold = nTrainType == 1;
            if ((gold ? other.role_beat_money_count : other.role_beat_goldingot_count) >= VipCount(gold ? 29018 : 29019)
                || !Pay(gold ? (int)GameValueType.VALUE_MONEY_GOLD : (int)GameValueType.VALUE_MONEY_INGOT, gold ? row.beast_train_money : row.beast_train_ingot))
            {
                return 0;
            }
            if (gold)
            {
                other.role_beat_money_count++;
            }
            else
            {
                other.role_beat_goldingot_count++;
            }
            beast.beast_exp += BeastExpPerTrain;
            if (beast.beast_exp >= row.beast_exp && row.beast_next_id > 0)
            {
                beast.beast_exp -= row.beast_exp;
                beast.beast_id = row.beast_next_id;
            }
            Push("PlayerBeast", beast, other.role_beat_money_count, other.role_beat_goldingot_count);
            return 1;
        }

        // 136
        public bool DragBeastSkill(int[] newSkills)
        {
            if (Account2.Beast == null || newSkills == null || newSkills.Length == 0)
            {
                return false;
            }
            Account2.Beast.beast_skill = string.Join(",", newSkills);
            return true;
        }

        // 137: 1 normal (37001), 2 high (37002): the row's type is the ingot price, its value the inner gained;
        // the VIP level sets the daily counts (29020 / 29021).
        public int Meditate(int nType, out int nInner, out int nCount, out int baoji)
        {
            Role_Info_Other other = Account.role_info_other;
            Base_Data row = BaseDataRow(nType == 1 ? 37001 : 37002);
            nInner = Account.role_info.role_inner;
            nCount = nType == 1 ? other.role_inner_normal_count : other.role_inner_high_count;
            baoji = 1;
            if (nType != 1 && nType != 2 || row == null || nCount >= VipCount(nType == 1 ? 29020 : 29021) || !Pay((int)GameValueType.VALUE_MONEY_INGOT, row.base_type))
            {
                return 0;
            }
            Account.role_info.role_inner += int.Parse(row.base_value);
            nCount++;
            if (nType == 1)
            {
                other.role_inner_normal_count = nCount;
            }
            else
            {
                other.role_inner_high_count = nCount;
            }
            nInner = Account.role_info.role_inner;
            return nType;
        }

        // 138
        public Role_Beast PlayerBeast()
        {
            throw new NotSupportedException();
        }

        // 139: once every monster of the page has given its reward, the page's chapter row (baby_id -1) gives its reward in
        // ingots; the role's book of that row records the claim, as the client reads it.
        public int GetExtraBookReward(int nPageID)
        {
            Base_Book chapter = BaseData.baseBook.FirstOrDefault(c => c.page_id == nPageID && c.baby_id == -1);
            List<Base_Book> monsters = BaseData.baseBook.Where(c => c.page_id == nPageID && c.baby_id != -1).ToList();
            if (chapter == null || Account.role_books.Any(c => c.book_id == chapter.book_id)
                || !monsters.All(row => Account.role_books.Any(c => c.book_id == row.book_id && c.is_reward == 1)))
            {
                return -1;
            }
            Role_Book book = new Role_Book { id = Account.role_books.Length + 1, login_id = Account.role_info.login_id, book_id = chapter.book_id, is_reward = 1 };
            Account.role_books = Append(Account.role_books, book);
            Give((int)GameValueType.VALUE_MONEY_INGOT, 0, chapter.baby_reward);
            return chapter.baby_reward;
        }

        // 140
        public void SaveLogLogout()
        {
            throw new NotSupportedException();
        }

        // 141: only a finished activity (is_over, e.g. a recharge the store records) gives its reward.
        public void GetActivityReward(int role_activity_id)
        {
            Role_Activity activity = Account.role_activitys.FirstOrDefault(c => c.id == role_activity_id);
            if (activity == null || activity.is_over != 1 || activity.is_get_reward == 1)
            {
                return;
            }
            Activity_Reward reward = Account.activity_rewards.FirstOrDefault(c => c.activity_reward_id == activity.activity_reward_id);
            activity.is_get_reward = 1;
            activity.get_count++;
            if (reward != null)
            {
                GiveAll(ParseItems(reward.first_reward));
            }
            Push("UpdateRoleActivity", activity);
        }

        // 142
        public void GetRoleMingjiang(out List<Role_Mingjiang> roleMjs, out List<Role_Mingjiang_Combine> roleMjCombine)
        {
            roleMjs = Account.role_Mingjiangs.ToList();
            roleMjCombine = Account.role_Mj_Combines.ToList();
        }

        // 143: a fight with the general (its hero row at the least attack, defence and speed); a won fight activates it.
        // It is challenged from Home, whose fight handler is ReceivePkDataInPKHall.
        public int ChallengeMingjiang(int mingjiangID)
        {
            Base_Mingjiang mingjiang = BaseData.baseMingjiang.FirstOrDefault(c => c.id == mingjiangID);
            if (mingjiang == null)
            {
                return -1;
            }
            Base_Baby baby = BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == mingjiang.baby_type_id);
            PkData pk = FightOne(baby == null ? null : new Fighter(1, 1, AnimationType.Baby, baby.baby_type_id, baby.baby_name, baby.baby_level,
                baby.baby_HP, baby.baby_ATC_min, baby.baby_DEF_min, baby.baby_SPD_min));
            if (pk.nWinID == LoginID && !Account.role_Mingjiangs.Any(c => c.mingjiang_id == mingjiangID))
            {
                Account.role_Mingjiangs = Append(Account.role_Mingjiangs, new Role_Mingjiang { id = Account.role_Mingjiangs.Length + 1, login_id = Account.role_info.login_id, mingjiang_id = mingjiangID, time = DateTime.Now });
            }
            Push("ReceivePkDataInPKHall", pk, new List<ItemValue>());
            return mingjiangID;
        }

        // 144: 22001 / 22003 one draw (free once a day) with gold / ingots, 22002 / 22004 ten; the price is baseDatas 2200x.
        // The draws take the baseRecruitSouls rows of the kind (1 gold, 2 ingot) in order.
        public List<int> RecruitSoul(int nRecruitType)
        {
            Role_Soul soul = RoleSoul;
            Base_Data price = BaseDataRow(nRecruitType);
            if (soul == null || price == null)
            {
                return new List<int>();
            }
            bool gold = nRecruitType == 22001 || nRecruitType == 22002;
            bool ten = nRecruitType == 22002 || nRecruitType == 22004;
            if (!ten && (gold ? soul.money_soul_time : soul.ingot_soul_time) <= DateTime.Now)
            {
                if (gold)
                {
                    soul.money_soul_time = DateTime.Today.AddDays(1);
                }
                else
                {
                    soul.ingot_soul_time = DateTime.Today.AddDays(1);
                }
            }
            else if (!Pay(gold ? (int)GameValueType.VALUE_MONEY_GOLD : (int)GameValueType.VALUE_MONEY_INGOT, int.Parse(price.base_value)))
            {
                return new List<int>();
            }
            List<Base_Recruit_Soul> rows = BaseData.baseRecruitSouls.Where(c => c.recruit_type == (gold ? 1 : 2)).ToList();
            List<int> souls = new List<int>();
            for (int i = 0; i < (ten ? 10 : 1); i++)
            {
                int kind = rows.Count == 0 ? (int)ItemType.ITEM_BULE_SOUL : rows[i % rows.Count].soul_type;
                AddSoul(kind, 1);
                souls.Add(kind);
            }
            Push("GetRoleSoul", soul, SecondsTo(soul.money_soul_time), SecondsTo(soul.ingot_soul_time));
            return souls;
        }

        // 145: ten blue souls make a purple one.
        public bool BlueToPurpleSoul()
        {
            Role_Soul soul = RoleSoul;
            if (soul == null || soul.blue_soul < 10)
            {
                return false;
            }
            soul.blue_soul -= 10;
            soul.purple_soul++;
            Push("GetRoleSoul", soul, SecondsTo(soul.money_soul_time), SecondsTo(soul.ingot_soul_time));
            return true;
        }

        // 146: a draw takes the slot rows in order; one draw uses a free count first.
        public List<int> PlaySlot(int num)
        {
            Slot_Activity slot = Account.slot_activitys;
            if (slot == null || num != 1 && num != 10 || BaseData.baseSlotMachineRewards.Length == 0)
            {
                return new List<int>();
            }
            if (num == 1 && Account.role_info.role_slot_free_count > 0)
            {
                Account.role_info.role_slot_free_count--;
            }
            else if (!Pay(num == 1 ? slot.once_type : slot.ten_type, num == 1 ? slot.once_price : slot.ten_price))
            {
                return new List<int>();
            }
            List<int> places = new List<int>();
            for (int i = 0; i < num; i++)
            {
                Base_Slot_Machine_Reward row = BaseData.baseSlotMachineRewards[i % BaseData.baseSlotMachineRewards.Length];
                Give(row.item_type, row.item_id, row.item_num);
                places.Add(row.reward_pos);
                Account2.SlotRewards.Add(new Role_Slot_Reward { id = Account2.SlotRewards.Count + 1, role_name = Account.role_info.role_name, reward = row.reward_id, time = DateTime.Now });
            }
            return places;
        }

        // 147: every draw on this server is the role's own.
        public void GetSlotRewardLog(int pageCount, out List<Role_Slot_Reward> new_slot_reward, out List<Role_Slot_Reward> mine_slot_reward)
        {
            new_slot_reward = Account2.SlotRewards.Skip(Math.Max(0, Account2.SlotRewards.Count - pageCount)).ToList();
            mine_slot_reward = new_slot_reward.Where(c => c.role_name == Account.role_info.role_name).ToList();
        }

        // 148: -1 takes the fashion off.
        public int UseFashion(int nEquipID)
        {
            if (nEquipID != -1 && !Account.role_equipments.Any(c => c.role_equip_id == nEquipID))
            {
                return Account.role_info.role_equip_fashion;
            }
            Account.role_info.role_equip_fashion = nEquipID;
            return nEquipID;
        }

        // 149
        public Role_CampFight EnterCampFight()
        {
            if (Account2.CampFight == null)
            {
                Account2.CampFight = new Role_CampFight { id = 1, login_id = Account.role_info.login_id, enter_time = DateTime.Now };
            }
            CampMember member = new CampMember { nMemberType = Account2.CampFight.camp_side, strName = Account.role_info.role_name, nLevel = Account.role_info.role_level };
            Push("CampMembers", new List<CampMember> { member });
            return Account2.CampFight;
        }

        // 150: the other players stand in the other camp; the role meets them in turn, the next one after each win
        // (now_win_count is the run of wins).
        public bool ReadyCamp()
        {
            Role_CampFight camp = Account2.CampFight;
            if (camp == null)
            {
                return false;
            }
            List<Fighter> fighters = Seats(0, Account);
            if (Players.Count > 0)
            {
                fighters.AddRange(Seats(1, Players[camp.now_win_count % Players.Count]));
            }
            PkData pk = PlayFight(fighters);
            camp.now_win_count = pk.nWinID == LoginID ? camp.now_win_count + 1 : 0;
            camp.max_win_count = Math.Max(camp.max_win_count, camp.now_win_count);
            Push("CampFightGet", camp);
            Push("CampPK", pk, new List<ItemValue>());
            return true;
        }

        // 151
        public void CancelReadyCamp()
        {
        }

        // 152
        public bool CampInspire()
        {
            Role_CampFight camp = Account2.CampFight;
            Base_Inspire next = camp == null ? null : BaseData.baseInspires.FirstOrDefault(c => c.inspire_count == camp.inspire_count + 1 && c.inspire_type == 1);
            if (next == null || !Pay(next.money_type, next.inspire_price))
            {
                return false;
            }
            camp.inspire_count++;
            return true;
        }

        // 153
        public void ExitCampFight()
        {
        }

        // 154
        public bool IsEnterCamp(out int nLastTime)
        {
            nLastTime = 0;
            return Account2.CampFight != null;
        }

        // 155
        public bool CampIsEnd()
        {
            throw new NotSupportedException();
        }

        // 156
        public List<Role_Trail_Copy> GetRoleTrailCopy()
        {
            foreach (Base_Copy_Group group in BaseData.baseCopyGroup.Where(c => c.group_type == 4))
            {
                if (!Account2.TrailCopies.Any(c => c.group_id == group.base_group_id))
                {
                    Account2.TrailCopies.Add(new Role_Trail_Copy { id = Account2.TrailCopies.Count + 1, login_id = Account.role_info.login_id, group_id = group.base_group_id });
                }
            }
            return Account2.TrailCopies;
        }

        // 157: the client sends copy 0, the next floor.
        public bool StartTrailCopy(int nGroupID, int nCopyID)
        {
            Role_Trail_Copy tower = GetRoleTrailCopy().FirstOrDefault(c => c.group_id == nGroupID);
            List<Base_Copy> floors = BaseData.baseCopys.Where(c => c.group_id == nGroupID).OrderBy(c => c.copy_id).ToList();
            Base_Copy next = tower == null ? null : floors.FirstOrDefault(c => c.copy_id > tower.now_copy_id);
            if (next == null)
            {
                return false;
            }
            PkData pk = FightMonster(CopyBoss(nGroupID, next.copy_id));
            List<ItemValue> drops = new List<ItemValue>();
            if (pk.nWinID == LoginID)
            {
                tower.now_copy_id = next.copy_id;
                tower.max_copy_id = Math.Max(tower.max_copy_id, next.copy_id);
                tower.is_complete = next == floors[floors.Count - 1] ? 1 : 0;
                drops = CopyDrops(nGroupID, next.copy_id);
                GiveAll(drops);
            }
            Push("ReceivePkDataInTrailCopy", pk, drops);
            return true;
        }

        // 158
        public Role_Trail_Copy SweepTrailCopy(int nGroupID)
        {
            Role_Trail_Copy tower = GetRoleTrailCopy().FirstOrDefault(c => c.group_id == nGroupID);
            if (tower == null || tower.max_copy_id == 0)
            {
                return null;
            }
            tower.now_copy_id = tower.max_copy_id;
            return tower;
        }

        // 159: free resets first (29002), then paid ones (29003) up to the VIP count (29022).
        public Role_Trail_Copy ResetTrailCopy(int nGroupID, out int nFreeCount, out int nMoneyCount)
        {
            Role_Info_Other other = Account.role_info_other;
            Role_Trail_Copy tower = GetRoleTrailCopy().FirstOrDefault(c => c.group_id == nGroupID);
            Base_Data price = BaseDataRow(29003);
            nFreeCount = other.role_trailcopy_free_count;
            nMoneyCount = other.role_trailcopy_ingot_count;
            if (tower == null || tower.now_copy_id == 0)
            {
                return null;
            }
            if (other.role_trailcopy_free_count < DataValue(29002))
            {
                other.role_trailcopy_free_count++;
            }
            else if (other.role_trailcopy_ingot_count < VipCount(29022) && price != null && Pay(price.base_type, int.Parse(price.base_value)))
            {
                other.role_trailcopy_ingot_count++;
            }
            else
            {
                return null;
            }
            tower.now_copy_id = 0;
            tower.is_complete = 0;
            nFreeCount = other.role_trailcopy_free_count;
            nMoneyCount = other.role_trailcopy_ingot_count;
            return tower;
        }

        // 160: 0 no such player, 1 sent today, 2 not enough money, 3 sent; the third tier needs VIP 1.
        public int SendFlowers(long recvID, int nFlowerNum)
        {
            if (FindPlayer(recvID) == null)
            {
                return 0;
            }
            if (IsSendFlower())
            {
                return 1;
            }
            Base_Flower[] flowers = BaseData.baseFlowers.OrderBy(c => c.flower_num).ToArray();
            int tier = Array.FindIndex(flowers, c => c.flower_num == nFlowerNum);
            if (tier < 0 || tier == 2 && Account.role_info.role_vip == 0)
            {
                return 4;
            }
            if (!Pay(flowers[tier].price_type, flowers[tier].flower_price))
            {
                return 2;
            }
            Account.role_info.role_reputation += flowers[tier].flower_reputation;
            PushMoney();
            Account2.Flowers.Add(new Role_Flower_Record { id = Account2.Flowers.Count + 1, send_id = Account.role_info.login_id, send_name = Account.role_info.role_name, receive_id = recvID, flower_id = flowers[tier].id, send_time = DateTime.Now });
            return 3;
        }

        // 161
        public FlowersData PlayerFlower(long nLoginID)
        {
            FlowersData data = new FlowersData();
            RoleData player = nLoginID == Account.role_info.login_id ? Account : FindPlayer(nLoginID);
            if (player != null)
            {
                data.strName = player.role_info.role_name;
                data.nLevel = player.role_info.role_level;
                data.nSex = player.role_info.role_sex;
                data.nFashionID = player.role_info.role_equip_fashion;
            }
            List<Role_Flower_Record> received = Account2.Flowers.Where(c => c.receive_id == nLoginID).OrderByDescending(c => c.send_time).ToList();
            data.nFlowerNum = received.Sum(c => BaseData.baseFlowers.Where(f => f.id == c.flower_id).Sum(f => f.flower_num));
            data.records = received.Take(5).ToList();
            return data;
        }

        // 162: the price is baseDatas 39101.
        public bool CreateUnion(string unionName)
        {
            Base_Data price = BaseDataRow(39101);
            if (string.IsNullOrEmpty(unionName) || MyUnionMember() != null || Account2.Unions.Any(c => c.union_name == unionName) || BaseData.baseUnions.Length == 0
                || price == null || !Pay(price.base_type, int.Parse(price.base_value)))
            {
                return false;
            }
            Role_Info info = Account.role_info;
            Role_Union union = new Role_Union
            {
                union_id = Guid.NewGuid(),
                union_level_id = BaseData.baseUnions.Min(c => c.union_level_id),
                union_name = unionName,
                union_member = 1,
                union_leader_id = info.login_id,
                union_leader_name = info.role_name,
                union_desc = string.Empty
            };
            Account2.Unions.Add(union);
            Account2.UnionMembers.Add(new UnionMember
            {
                role_equip_fashion = info.role_equip_fashion,
                role_level = info.role_level,
                role_name = info.role_name,
                role_profession = info.role_profession,
                role_sex = info.role_sex,
                rank = Account.role_info_other.role_arena_rank,
                role_union_member = new Role_Union_Member
                {
                    union_member_id = Account2.UnionMembers.Count + 1,
                    union_id = union.union_id,
                    union_login_id = info.login_id,
                    union_escort_times = Account2.EscortTimes,
                    union_bandit_times = Account2.BanditTimes
                }
            });
            Account2.UnionApplies.RemoveAll(c => c.role_union_apply.union_login_id == info.login_id);
            return true;
        }

        // 163
        public bool EnterUnion(out Role_Union role_union, out List<UnionMember> unionMembers, out bool showApplyManager)
        {
            Role_Union union = MyUnion();
            role_union = union;
            unionMembers = union == null ? new List<UnionMember>() : Account2.UnionMembers.Where(c => c.role_union_member.union_id == union.union_id).ToList();
            showApplyManager = union != null && union.union_leader_id == Account.role_info.login_id
                && Account2.UnionApplies.Any(c => c.role_union_apply.union_id == union.union_id);
            return union != null;
        }

        // 164
        public List<Role_Union> GetUnionList()
        {
            throw new NotSupportedException();
        }

        // 165
        public List<Role_Union_Apply> GetRoleUnionApply(out List<Role_Union> role_unions)
        {
            role_unions = Account2.Unions.ToList();
            return Account2.UnionApplies.Where(c => c.role_union_apply.union_login_id == Account.role_info.login_id).Select(c => c.role_union_apply).ToList();
        }

        // 166: an application waits for the union's leader.
        public Role_Union_Apply ApplyAddUnion(Guid unionID)
        {
            long loginId = Account.role_info.login_id;
            if (MyUnionMember() != null || !Account2.Unions.Any(c => c.union_id == unionID)
                || Account2.UnionApplies.Any(c => c.role_union_apply.union_login_id == loginId && c.role_union_apply.union_id == unionID))
            {
                return null;
            }
            Role_Union_Apply apply = new Role_Union_Apply { union_apply_id = Account2.UnionApplies.Count + 1, union_login_id = loginId, union_id = unionID };
            Account2.UnionApplies.Add(new ApplyUnionMember { role_name = Account.role_info.role_name, role_level = Account.role_info.role_level, role_union_apply = apply });
            return apply;
        }

        // 167
        public List<ApplyUnionMember> GetAddUnionApply()
        {
            Role_Union union = MyUnion();
            if (union == null)
            {
                return new List<ApplyUnionMember>();
            }
            return Account2.UnionApplies.Where(c => c.role_union_apply.union_id == union.union_id).ToList();
        }

        // 168: the leader takes the applicant in; the apply id, or -1.
        public int AgreeApply(int apply_id)
        {
            ApplyUnionMember apply = MyUnionApply(apply_id);
            Role_Union union = MyUnion();
            if (apply == null)
            {
                return -1;
            }
            Account2.UnionApplies.RemoveAll(c => c.role_union_apply.union_login_id == apply.role_union_apply.union_login_id);
            Account2.UnionMembers.Add(new UnionMember
            {
                role_level = apply.role_level,
                role_name = apply.role_name,
                role_union_member = new Role_Union_Member
                {
                    union_member_id = Account2.UnionMembers.Count + 1,
                    union_id = union.union_id,
                    union_login_id = apply.role_union_apply.union_login_id,
                    union_escort_times = Account2.EscortTimes,
                    union_bandit_times = Account2.BanditTimes
                }
            });
            union.union_member++;
            return apply_id;
        }

        // 169: the leader turns the applicant down; the apply id, or -1.
        public int RefuseApply(int apply_id)
        {
            ApplyUnionMember apply = MyUnionApply(apply_id);
            if (apply == null)
            {
                return -1;
            }
            Account2.UnionApplies.Remove(apply);
            return apply_id;
        }

        // an application to the union this role leads
        private ApplyUnionMember MyUnionApply(int apply_id)
        {
            Role_Union union = MyUnion();
            if (union == null || union.union_leader_id != Account.role_info.login_id)
            {
                return null;
            }
            return Account2.UnionApplies.FirstOrDefault(c => c.role_union_apply.union_apply_id == apply_id && c.role_union_apply.union_id == union.union_id);
        }

        // 170: the leader removes a member.
        public long TickOutMember(long login_id)
        {
            Role_Union union = MyUnion();
            UnionMember member = union == null ? null : Account2.UnionMembers.FirstOrDefault(c => c.role_union_member.union_id == union.union_id && c.role_union_member.union_login_id == login_id);
            if (member == null || union.union_leader_id != Account.role_info.login_id || login_id == union.union_leader_id)
            {
                return -1;
            }
            Account2.UnionMembers.Remove(member);
            union.union_member--;
            return login_id;
        }

        // 171: a member leaves; a leader left alone dissolves the union.
        public void LeaveUnion()
        {
            UnionMember me = MyUnionMember();
            Role_Union union = MyUnion();
            if (me == null)
            {
                return;
            }
            if (union.union_leader_id == Account.role_info.login_id)
            {
                if (union.union_member > 1)
                {
                    return;
                }
                Account2.Unions.Remove(union);
                Account2.UnionApplies.RemoveAll(c => c.role_union_apply.union_id == union.union_id);
            }
            Account2.UnionMembers.Remove(me);
            union.union_member--;
        }

        // 172
        public bool TransferUnion(long login_id)
        {
            Role_Union union = MyUnion();
            UnionMember member = union == null ? null : Account2.UnionMembers.FirstOrDefault(c => c.role_union_member.union_id == union.union_id && c.role_union_member.union_login_id == login_id);
            if (member == null || union.union_leader_id != Account.role_info.login_id)
            {
                return false;
            }
            union.union_leader_id = login_id;
            union.union_leader_name = member.role_name;
            return true;
        }

        // 173
        public bool EditUnionDesc(string desc)
        {
            Role_Union union = MyUnion();
            if (union == null || union.union_leader_id != Account.role_info.login_id)
            {
                return false;
            }
            union.union_desc = desc;
            return true;
        }

        // 174: up to the union level's daily limits; what is given adds to the member's and the union's wealth.
        public Role_Union_Member UnionDonate(GameValueType moneyType, int moneyValue)
        {
            UnionMember me = MyUnionMember();
            Role_Union union = MyUnion();
            Base_Union level = union == null ? null : BaseData.baseUnions.FirstOrDefault(c => c.union_level_id == union.union_level_id);
            if (level == null || moneyValue <= 0)
            {
                return null;
            }
            Role_Union_Member member = me.role_union_member;
            if (moneyType == GameValueType.VALUE_MONEY_GOLD && member.union_donate_gold + moneyValue <= level.donate_gold && Pay((int)GameValueType.VALUE_MONEY_GOLD, moneyValue))
            {
                member.union_donate_gold += moneyValue;
            }
            else if (moneyType == GameValueType.VALUE_MONEY_INGOT && member.union_donate_gold_ingot + moneyValue <= level.donate_gold_ingot && Pay((int)GameValueType.VALUE_MONEY_INGOT, moneyValue))
            {
                member.union_donate_gold_ingot += moneyValue;
            }
            else
            {
                return null;
            }
            member.union_member_weath += moneyValue;
            member.union_member_weath_max += moneyValue;
            union.union_weath += moneyValue;
            // the union rises while its wealth reaches the level's upgrad_need_weath (the rest carried), up to the last level
            while (level.next_level_id != 0 && union.union_weath >= level.upgrad_need_weath)
            {
                union.union_weath -= level.upgrad_need_weath;
                union.union_level_id = level.next_level_id;
                level = BaseData.baseUnions.First(c => c.union_level_id == union.union_level_id);
            }
            return member;
        }

        // 175: once a day.
        public bool UnionIncense(int incense_id)
        {
            UnionMember me = MyUnionMember();
            Base_Union_Incense incense = BaseData.baseUnionIncenses.FirstOrDefault(c => c.incense_id == incense_id);
            bool canIncense;
            GetUnionIncenseLog(0, out canIncense);
            if (me == null || incense == null || !canIncense || !Pay(incense.cost_type, incense.cost_value))
            {
                return false;
            }
            Account.role_info.role_reputation += incense.get_reputation;
            PushMoney();
            me.role_union_member.union_member_weath += incense.get_weath;
            me.role_union_member.union_member_weath_max += incense.get_weath;
            Account2.IncenseLogs.Add(new Role_Union_Incense_Log
            {
                id = Account2.IncenseLogs.Count + 1,
                incense_id = incense_id,
                union_id = me.role_union_member.union_id,
                login_id = Account.role_info.login_id,
                role_name = Account.role_info.role_name,
                get_reputation = incense.get_reputation,
                time = DateTime.Now
            });
            return true;
        }

        // 176
        public List<Role_Union_Incense_Log> GetUnionIncenseLog(int count, out bool canIncense)
        {
            Role_Union union = MyUnion();
            canIncense = union != null && !Account2.IncenseLogs.Any(c => c.login_id == Account.role_info.login_id && c.time.Date == DateTime.Today);
            if (union == null)
            {
                return new List<Role_Union_Incense_Log>();
            }
            return Account2.IncenseLogs.Where(c => c.union_id == union.union_id).OrderByDescending(c => c.time).Take(count).ToList();
        }

        // 177: the price of a level is the wealth of the skill's baseSkills row; the union's level opens the skill.
        public Role_Union_Skill StudyUnionSkill(int unionSkillId, out int union_member_weath)
        {
            UnionMember me = MyUnionMember();
            Role_Union union = MyUnion();
            union_member_weath = me == null ? 0 : me.role_union_member.union_member_weath;
            Base_Union_Skill open = BaseData.baseUnionSkills.FirstOrDefault(c => c.union_skill_id == unionSkillId);
            Role_Union_Skill skill = Account.role_union_skills.FirstOrDefault(c => c.union_skill_id == unionSkillId);
            int level = skill == null ? 0 : skill.union_skill_level;
            Base_Skill row = BaseData.baseSkills.FirstOrDefault(c => c.skill_id == unionSkillId && c.skill_level == level);
            if (me == null || open == null || open.union_level_id > union.union_level_id || row == null
                || !BaseData.baseSkills.Any(c => c.skill_id == unionSkillId && c.skill_level == level + 1)
                || me.role_union_member.union_member_weath < row.skill_level_up_cost)
            {
                return null;
            }
            me.role_union_member.union_member_weath -= row.skill_level_up_cost;
            if (skill == null)
            {
                skill = new Role_Union_Skill { union_skill_id = unionSkillId, login_id = Account.role_info.login_id };
                Account.role_union_skills = Append(Account.role_union_skills, skill);
            }
            skill.union_skill_level = level + 1;
            union_member_weath = me.role_union_member.union_member_weath;
            return skill;
        }

        // 178: the union store is store 7; 14012 prices are paid with the member's wealth.
        public int UnionStoreBuy(int store_item_id)
        {
            UnionMember me = MyUnionMember();
            StoreData row = Account.storedatas.FirstOrDefault(c => c.role_store.store_id == 7 && c.role_store.store_item_id == store_item_id);
            if (me == null || row == null || row.role_store.is_can_buy_count == 0 || MyUnion().union_level_id < row.item_store.house_level)
            {
                return -1;
            }
            Item_Store item = row.item_store;
            if (item.price_type == (int)GameValueType.VALUE_UNION_WEATH)
            {
                if (me.role_union_member.union_member_weath < item.original_price)
                {
                    return -1;
                }
                me.role_union_member.union_member_weath -= item.original_price;
            }
            else if (!Pay(item.price_type, item.original_price))
            {
                return -1;
            }
            if (row.role_store.is_can_buy_count > 0)
            {
                row.role_store.is_can_buy_count--;
            }
            Give(item.item_type, item.item_id, Math.Max(1, item.item_num));
            Push("UpdateRoleStore", Account.storedatas.Where(c => c.role_store.store_id == 7).ToList(), false);
            return store_item_id;
        }

        // 179: an escort drawn by the rows' odds.
        public Role_Union_Escort RandUnionEscort()
        {
            int total = BaseData.baseUnionEscorts.Sum(c => Math.Max(0, c.odds));
            if (MyUnionMember() == null || total == 0)
            {
                return null;
            }
            int draw = random.Next(total);
            Base_Union_Escort row = BaseData.baseUnionEscorts.First(c => (draw -= Math.Max(0, c.odds)) < 0);
            Account2.ChosenEscort = NewEscort(row);
            return Account2.ChosenEscort;
        }

        // 180
        public Role_Union_Escort GetMineRoleUnionEscort()
        {
            return Account2.ChosenEscort;
        }

        // 181: an escort other than the drawn one is the paid pick.
        public List<Role_Union_Escort> StartUnionEscort(int escort_id)
        {
            UnionMember me = MyUnionMember();
            Base_Union_Escort row = BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == escort_id);
            if (me == null || row == null || me.role_union_member.union_escort_times <= 0 || Account2.Escorts.Any(c => c.login_id == Account.role_info.login_id))
            {
                return null;
            }
            if ((Account2.ChosenEscort == null || Account2.ChosenEscort.escort_id != escort_id) && !Pay(row.cost_type, row.cost_value))
            {
                return null;
            }
            Role_Union_Escort escort = NewEscort(row);
            escort.start_escort = 1;
            escort.start_time = DateTime.Now;
            Account2.Escorts.Add(escort);
            Account2.ChosenEscort = null;
            me.role_union_member.union_escort_times--;
            return EscortList();
        }

        // 182
        public List<Role_Union_Escort> GetBanditEscort()
        {
            return EscortList();
        }

        // 183: the price is baseDatas 39105.
        public List<Role_Union_Escort> RefreshBanditEscort()
        {
            Base_Data price = BaseDataRow(39105);
            if (price == null || !Pay(price.base_type, int.Parse(price.base_value)))
            {
                return null;
            }
            return EscortList();
        }

        // 184: a fight with the escort's player (Fight); a won fight takes the row's share of the escort.
        public void BanditEscort(long login_id)
        {
            UnionMember me = MyUnionMember();
            Role_Union_Escort escort = Account2.Escorts.FirstOrDefault(c => c.login_id == login_id && c.login_id != Account.role_info.login_id);
            Base_Union_Escort row = escort == null ? null : BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == escort.escort_id);
            RoleData enemy = FindPlayer(login_id);
            if (me == null || row == null || enemy == null || me.role_union_member.union_bandit_times <= 0 || escort.bandit_times <= 0)
            {
                return;
            }
            me.role_union_member.union_bandit_times--;
            PkData pk = Fight(enemy);
            List<ItemValue> bonus = new List<ItemValue>();
            if (pk.nWinID == Account.role_info.login_id)
            {
                escort.bandit_times--;
                escort.cur_coin -= row.once_bandit_coin;
                escort.cur_weath -= row.once_bandit_weath;
                bonus.Add(new ItemValue { nType = (int)GameValueType.VALUE_MONEY_GOLD, nValue = row.once_bandit_coin });
                bonus.Add(new ItemValue { nType = (int)GameValueType.VALUE_UNION_WEATH, nValue = row.once_bandit_weath });
                GiveAll(bonus);
            }
            Push("ReceivePkDataInUnion", pk, bonus);
        }

        // 185
        public Role_Union_Escort GetEscortReward()
        {
            Role_Union_Escort escort = EscortList().FirstOrDefault(c => c.login_id == Account.role_info.login_id);
            if (escort == null || escort.progress < 100)
            {
                return null;
            }
            escort.get_reward = 1;
            Account2.Escorts.Remove(escort);
            Give((int)GameValueType.VALUE_MONEY_GOLD, 0, escort.cur_coin);
            Give((int)GameValueType.VALUE_UNION_WEATH, 0, escort.cur_weath);
            return escort;
        }

        // 186: -1 takes the equipment's horcrux off.
        public Role_Equipment SetHorcrux(int role_equip_id, int role_horcrux_id, out List<Role_Horcrux> role_horcruxes)
        {
            role_horcruxes = null;
            Role_Equipment equipment = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == role_equip_id);
            Role_Horcrux put = Account.role_horcruxs.FirstOrDefault(c => c.role_horcrux_id == role_horcrux_id);
            if (equipment == null || role_horcrux_id != -1 && (put == null || put.horcrux_state != (int)ItemState.ITEM_PACK))
            {
                return null;
            }
            role_horcruxes = new List<Role_Horcrux>();
            Role_Horcrux old = Account.role_horcruxs.FirstOrDefault(c => c.role_horcrux_id == equipment.equip_horcrux);
            if (old != null)
            {
                old.horcrux_state = (int)ItemState.ITEM_PACK;
                role_horcruxes.Add(old);
            }
            equipment.equip_horcrux = null;
            if (put != null)
            {
                put.horcrux_state = (int)ItemState.ITEM_WEAR;
                equipment.equip_horcrux = put.role_horcrux_id;
                role_horcruxes.Add(put);
            }
            return equipment;
        }

        // 187
        public bool SellHorcrux(int role_horcrux_id)
        {
            Role_Horcrux horcrux = Account.role_horcruxs.FirstOrDefault(c => c.role_horcrux_id == role_horcrux_id);
            Base_Horcrux row = horcrux == null ? null : BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == horcrux.horcrux_id);
            if (row == null || horcrux.horcrux_state != (int)ItemState.ITEM_PACK)
            {
                return false;
            }
            Account.role_horcruxs = Account.role_horcruxs.Where(c => c != horcrux).ToArray();
            Push("DeleteRoleHorcrux", new List<Role_Horcrux> { horcrux });
            Give((int)GameValueType.VALUE_SOUL_STONE, 0, row.horcrux_sell_soul_stone);
            Give((int)GameValueType.VALUE_MONEY_GOLD, 0, row.horcrux_sell_price);
            return true;
        }

        // 188: lockdata bits 1, 2, 4 keep attributes 1-3; the price is soul stones (39203), or ingots (39202) when short,
        // times the locks plus one. An attribute takes the horcrux's baseBaptizes row of its place, drawn between its bounds.
        public Role_Horcrux Baptize(int role_horcrux_id, int lockdata)
        {
            Role_Horcrux horcrux = Account.role_horcruxs.FirstOrDefault(c => c.role_horcrux_id == role_horcrux_id);
            int locks = (lockdata & 1) + (lockdata >> 1 & 1) + (lockdata >> 2 & 1);
            if (horcrux == null || locks == 3)
            {
                return null;
            }
            int stones = DataValue(39203) * (locks + 1);
            if (Account.role_info.role_soul_stone >= stones)
            {
                Account.role_info.role_soul_stone -= stones;
                Push("UpdateRoleSoulStone", Account.role_info.role_soul_stone);
            }
            else if (!Pay((int)GameValueType.VALUE_MONEY_INGOT, DataValue(39202) * (locks + 1)))
            {
                return null;
            }
            List<Base_Baptize> rows = BaseData.baseBaptizes.Where(c => c.horcrux_id == horcrux.horcrux_id).ToList();
            if (rows.Count > 0)
            {
                if ((lockdata & 1) == 0)
                {
                    horcrux.horcrux_attribute_1_type = rows[0].horcrux_attribute_type;
                    horcrux.horcrux_attribute_1 = random.Next(rows[0].horcrux_attribute_min, rows[0].horcrux_attribute_max + 1);
                }
                if ((lockdata & 2) == 0)
                {
                    horcrux.horcrux_attribute_2_type = rows[1 % rows.Count].horcrux_attribute_type;
                    horcrux.horcrux_attribute_2 = random.Next(rows[1 % rows.Count].horcrux_attribute_min, rows[1 % rows.Count].horcrux_attribute_max + 1);
                }
                if ((lockdata & 4) == 0)
                {
                    horcrux.horcrux_attribute_3_type = rows[2 % rows.Count].horcrux_attribute_type;
                    horcrux.horcrux_attribute_3 = random.Next(rows[2 % rows.Count].horcrux_attribute_min, rows[2 % rows.Count].horcrux_attribute_max + 1);
                }
            }
            return horcrux;
        }

        // 189: the union channel reaches the members online, the sender too
        public void TalkToUnion(string message)
        {
            if (MyUnionMember() != null)
            {
                Push("TalkToUnion", Account.role_info.login_id, Account.role_info.role_name, message);
            }
        }

        // 190
        public bool ActivityIsOpen(int nActivityID)
        {
            Base_Holiday_Activity activity = BaseData.baseHolidayActivity.FirstOrDefault(c => c.id == nActivityID);
            return activity != null && DateTime.Now >= activity.begin_time && DateTime.Now < activity.end_time;
        }

        // 191
        public List<Role_Holiday_Record> GetHolidayRewardData()
        {
            return Account2.HolidayRecords;
        }

        // 192: type 0 is the login reward; a recharge reward (type 1) needs the record a recharge makes.
        public Role_Holiday_Record GetHolidayReward(int nHolidayID)
        {
            Base_Holiday_Reward reward = BaseData.baseHolidayRewards.FirstOrDefault(c => c.id == nHolidayID);
            if (reward == null || !ActivityIsOpen(reward.activity_id))
            {
                return null;
            }
            Role_Holiday_Record record = Account2.HolidayRecords.FirstOrDefault(c => c.holiday_id == nHolidayID);
            if (record != null && record.reward_state == 1 || record == null && reward.activity_type != 0)
            {
                return null;
            }
            if (record == null)
            {
                record = new Role_Holiday_Record { id = Account2.HolidayRecords.Count + 1, login_id = Account.role_info.login_id, holiday_id = nHolidayID };
                Account2.HolidayRecords.Add(record);
            }
            record.reward_state = 1;
            record.get_time = DateTime.Now;
            Give(reward.item_type, reward.item_id, reward.item_count);
            return record;
        }

        // 193
        public bool IsSendFlower()
        {
            return Account2.Flowers.Any(c => c.send_id == Account.role_info.login_id && c.send_time.Date == DateTime.Today);
        }

        // 194
        public bool PetInherit(int nOldPet, int nNewPet)
        {
            throw new NotSupportedException();
        }

        // 195
        public int PetTrain(int nPetID, int nTrainType)
        {
            throw new NotSupportedException();
        }

        // 196
        public bool SetPetStatus(int nPetID, int nStatus)
        {
            throw new NotSupportedException();
        }

        // 197: one level of a growth (BabyGrowthType 1-4) for the row's money and items, or its ingots when the items are short;
        // the daily count is baseDatas 37205.
        public Role_Baby TrainBaby(int nRoleBabyID, int nGrowthType, out Role_Baby_Growth roleBabyGrowth)
        {
            roleBabyGrowth = null;
            Role_Baby baby = Account.role_babys.FirstOrDefault(c => c.role_baby_id == nRoleBabyID);
            if (baby == null || nGrowthType < 1 || nGrowthType > 4)
            {
                return null;
            }
            Role_Baby_Growth growth = Account2.BabyGrowths.FirstOrDefault(c => c.role_baby_id == nRoleBabyID)
                ?? new Role_Baby_Growth { id = Account2.BabyGrowths.Count + 1, login_id = Account.role_info.login_id, role_baby_id = nRoleBabyID, baby_growth_ATC = 1, baby_growth_HP = 1, baby_growth_DEF = 1, baby_growth_SPD = 1 };
            int[] levels = new int[] { growth.baby_growth_ATC, growth.baby_growth_HP, growth.baby_growth_DEF, growth.baby_growth_SPD };
            int level = levels[nGrowthType - 1];
            Base_Baby_Growth row = BaseData.baseBabyGrowths.FirstOrDefault(c => c.growth_type_id == baby.baby_type_id && c.growth_level == level);
            Role_Pack item = row == null ? null : Account.role_packs.FirstOrDefault(c => c.item_id == row.growth_item_id && c.item_state == (short)ItemState.ITEM_PACK);
            bool useItem = item != null && item.item_num >= row.growth_item_count;
            if (row == null || row.growth_next_id < 0 || growth.daliy_count >= DataValue(37205)
                || !HasMoney(row.money_type, row.growth_money) || !useItem && !HasMoney((int)GameValueType.VALUE_MONEY_INGOT, row.growth_ingot))
            {
                return null;
            }
            Pay(row.money_type, row.growth_money);
            if (useItem)
            {
                AddPackItem(item.item_id, item.item_type_id, -row.growth_item_count);
            }
            else
            {
                Pay((int)GameValueType.VALUE_MONEY_INGOT, row.growth_ingot);
            }
            if (nGrowthType == (int)BabyGrowthType.Atc)
            {
                growth.baby_growth_ATC++;
            }
            else if (nGrowthType == (int)BabyGrowthType.Hp)
            {
                growth.baby_growth_HP++;
            }
            else if (nGrowthType == (int)BabyGrowthType.Def)
            {
                growth.baby_growth_DEF++;
            }
            else
            {
                growth.baby_growth_SPD++;
            }
            growth.daliy_count++;
            if (!Account2.BabyGrowths.Contains(growth))
            {
                Account2.BabyGrowths.Add(growth);
            }
            roleBabyGrowth = growth;
            return baby;
        }

        // 198: false when the role has no union or the boss copy is not open.
        public bool EnterUnionBossScene(out BossSceneData bossSceneData)
        {
            bossSceneData = null;
            if (MyUnionMember() == null || Account2.UnionBoss == null)
            {
                return false;
            }
            bossSceneData = new BossSceneData
            {
                unionBossData = Account2.UnionBoss,
                role_union_boss = Account2.UnionBossInspires.FirstOrDefault(c => c.login_id == Account.role_info.login_id),
                role_union_boss_log = new List<Role_Union_Boss_Log>(),
                unionBossHarmRank = new List<UnionBossHarmRank>()
            };
            return true;
        }

        // 199
        public void LeaveUnionBossScene()
        {
        }

        // 200: the role's inspire count, -1 outside the copy.
        public int UnionBossInspire()
        {
            if (MyUnionMember() == null || Account2.UnionBoss == null)
            {
                return -1;
            }
            Role_Union_Boss inspire = Account2.UnionBossInspires.FirstOrDefault(c => c.login_id == Account.role_info.login_id);
            if (inspire == null)
            {
                inspire = new Role_Union_Boss { login_id = Account.role_info.login_id };
                Account2.UnionBossInspires.Add(inspire);
            }
            inspire.inspire_count++;
            return inspire.inspire_count;
        }

        // 201: a fight with the boss, which starts at the hp it has left and keeps what the fight leaves it
        // (the fight and the new hp come as pushes).
        public bool UnionBossFight()
        {
            UnionBossData boss = Account2.UnionBoss;
            Fighter seat = boss == null ? null : MonsterSeat(boss.monster_id);
            if (MyUnionMember() == null || seat == null || boss.hp <= 0)
            {
                return false;
            }
            seat.Hp = seat.Seat.startHp = boss.hp;
            PkData pk = FightOne(seat);
            boss.hp = seat.Hp;
            Push("ReceivePkDataInUnionCopy", pk, new List<ItemValue>(), null);
            Push("UpdateUnionBossHP", boss);
            return true;
        }

        // 202: nLastTime is the seconds left, below 0 once the work is done.
        public List<BabyWorkModel> GetWorkBabys()
        {
            foreach (BabyWorkModel work in Account2.BabyWorks)
            {
                DateTime end;
                if (work.nRoleBabyID != -1 && Account2.BabyWorkEnds.TryGetValue(work.nPos, out end))
                {
                    work.nLastTime = end > DateTime.Now ? SecondsTo(end) : -1;
                }
            }
            return Account2.BabyWorks;
        }

        // 203: the price of a place is baseDatas 38102.
        public int UnlockWorkPos(int nLockCount)
        {
            Base_Data price = BaseDataRow(38102);
            if (nLockCount <= 0 || price == null || !Pay(price.base_type, (long)nLockCount * int.Parse(price.base_value)))
            {
                return -1;
            }
            Account.role_info_other.role_work_count += nLockCount;
            return Account.role_info_other.role_work_count;
        }

        // 204
        public BabyWorkModel StartBabyWork(int nPos, int nRoleBabyID)
        {
            BabyWorkModel work = GetWorkBabys().FirstOrDefault(c => c.nPos == nPos);
            if (nPos < 1 || nPos > Account.role_info_other.role_work_count || !Account.role_babys.Any(c => c.role_baby_id == nRoleBabyID)
                || work != null && work.nRoleBabyID != -1 || Account2.BabyWorks.Any(c => c.nRoleBabyID == nRoleBabyID))
            {
                return null;
            }
            if (work == null)
            {
                work = new BabyWorkModel { nPos = nPos };
                Account2.BabyWorks.Add(work);
            }
            work.nRoleBabyID = nRoleBabyID;
            work.nLastTime = BabyWorkSeconds;
            Account2.BabyWorkEnds[nPos] = DateTime.Now.AddSeconds(BabyWorkSeconds);
            return work;
        }

        // 205: the pay is the hero's baseBabyWorks row.
        public BabyWorkModel GetBabyWorkReward(int nPos)
        {
            BabyWorkModel work = GetWorkBabys().FirstOrDefault(c => c.nPos == nPos);
            Role_Baby baby = work == null ? null : Account.role_babys.FirstOrDefault(c => c.role_baby_id == work.nRoleBabyID);
            if (baby == null || work.nLastTime >= 0)
            {
                return null;
            }
            Base_Baby_Work pay = BaseData.baseBabyWorks.FirstOrDefault(c => c.baby_type_id == baby.baby_type_id);
            if (pay != null)
            {
                Give(pay.money_type, 0, pay.money_value);
            }
            work.nRoleBabyID = -1;
            work.nLastTime = 0;
            Account2.BabyWorkEnds.Remove(nPos);
            return work;
        }

        // 206
        public Role_Month_Card GetMonthCard(VipStoreType rechargeType)
        {
            throw new NotSupportedException();
        }

        // 207
        public Role_Union_Escort GetBanditCount(long login_id)
        {
            return EscortList().FirstOrDefault(c => c.login_id == login_id);
        }

        // 208: 1 during a meal time of baseDatas 35010 ("start-end/start-end"), else 0.
        public int ForceInTime()
        {
            Base_Data row = BaseDataRow(35010);
            string[] times = row == null ? new string[0] : row.base_value.Split(new char[] { '/', '-' });
            for (int i = 0; i + 1 < times.Length; i += 2)
            {
                if (DateTime.Now.TimeOfDay >= TimeSpan.Parse(times[i]) && DateTime.Now.TimeOfDay < TimeSpan.Parse(times[i + 1]))
                {
                    return 1;
                }
            }
            return 0;
        }

        // 209
        public bool GetDailyForce()
        {
            throw new NotSupportedException();
        }

        // 210: true when the caller's union is in a contest; the contest comes as a push, with the union's members.
        public bool GetUnionWarfarePlan()
        {
            Role_Union union = MyUnion();
            if (Account2.Warfare == null || union == null || !Account2.Warfare.unionWarfareTeamsRank.Any(c => c.union_id == union.union_id))
            {
                return false;
            }
            Union_Warfare_Msg msg = new Union_Warfare_Msg();
            msg.unionWarfareTeamsRank = Account2.Warfare.unionWarfareTeamsRank;
            msg.unionWarfarePlan = Account2.Warfare.unionWarfarePlan;
            msg.unionMembers = Account2.UnionMembers.Where(c => c.role_union_member.union_id == union.union_id).ToList();
            msg.begin = Account2.Warfare.begin;
            Push("UpdateUnionIntegralMatch", msg);
            return true;
        }

        // 211
        public List<Union_Warfaare_Member_Plan> GetUnionWarfareMemberPlan(int union_warfare_plan_id)
        {
            return Account2.WarfareMemberPlans.Where(c => c.union_warfare_plan_id == union_warfare_plan_id).ToList();
        }

        // 212
        public List<Union_Warfare_Result> GetUnionWarfareWinerList()
        {
            return Account2.WarfareResults;
        }

        // 213
        public long AddUnionWarfareMember(long login_id)
        {
            Role_Union union = MyUnion();
            if (union == null || Account2.WarfareMembers.Contains(login_id)
                || !Account2.UnionMembers.Any(c => c.role_union_member.union_id == union.union_id && c.role_union_member.union_login_id == login_id))
            {
                return -1;
            }
            Account2.WarfareMembers.Add(login_id);
            return login_id;
        }

        // 214
        public long RemoveUnionWarfareMember(long login_id)
        {
            return Account2.WarfareMembers.Remove(login_id) ? login_id : -1;
        }

        // 215
        public List<long> GetUnionWarfareMember()
        {
            return Account2.WarfareMembers;
        }

        // 216
        public Fight_Msg GetUnionWarfareFightData(long pk_id)
        {
            return Account2.WarfareFights.FirstOrDefault(c => c.fight_id == pk_id);
        }

        // 217: each copy of the big battle is passed once, by a won fight.
        public Role_War_Copy StartWarCopy(int nGroupID, int nCopyID)
        {
            if (!BaseData.baseCopys.Any(c => c.group_id == nGroupID && c.copy_id == nCopyID) || Account.role_War_Copy.Any(c => c.group_id == nGroupID && c.copy_id == nCopyID))
            {
                return null;
            }
            PkData pk = FightMonster(CopyBoss(nGroupID, nCopyID));
            if (pk.nWinID != LoginID)
            {
                Push("ReceivePkDataInBigBattle", pk, new List<ItemValue>());
                return null;
            }
            Role_War_Copy war = new Role_War_Copy { id = Account.role_War_Copy.Length + 1, login_id = Account.role_info.login_id, group_id = nGroupID, copy_id = nCopyID };
            Account.role_War_Copy = Append(Account.role_War_Copy, war);
            List<ItemValue> drops = CopyDrops(nGroupID, nCopyID);
            GiveAll(drops);
            Push("ReceivePkDataInBigBattle", pk, drops);
            return war;
        }

        // 218
        public Role_Element StartElementCopy(int nElementType)
        {
            throw new NotSupportedException();
        }

        // 219
        public void GetAchievementReward(int role_achievement_id)
        {
            Role_Achievement achievement = Account.role_achievement.FirstOrDefault(c => c.role_achievement_id == role_achievement_id);
            if (achievement == null || achievement.is_over != 1 || achievement.is_get_reward == 1)
            {
                return;
            }
            achievement.is_get_reward = 1;
            Push("UpdateRoleAchievement", achievement);
        }

        // 220: 0 is no title.
        public int SetTitle(int titleId)
        {
            if (titleId != 0 && !Account.role_title.Any(c => c.title_id == titleId))
            {
                return -1;
            }
            Account.role_info.role_title = titleId;
            return titleId;
        }

        // 221
        public void ClientCheckAchievement()
        {
            throw new NotSupportedException();
        }

        // 222: a won fight passes a copy; the first to pass it is its first killer.
        public Role_Warrant_Copy ChallengeWarrant(int nGroupID, int nCopyID)
        {
            if (!BaseData.baseCopys.Any(c => c.group_id == nGroupID && c.copy_id == nCopyID))
            {
                return null;
            }
            PkData pk = FightMonster(CopyBoss(nGroupID, nCopyID));
            if (pk.nWinID != LoginID)
            {
                Push("ReceivePkDataInWanted", pk, new List<ItemValue>());
                return null;
            }
            Role_Warrant_Copy warrant = new Role_Warrant_Copy
            {
                id = Account.role_Warrant_Copy.Length + 1,
                login_id = Account.role_info.login_id,
                group_id = nGroupID,
                copy_id = nCopyID,
                pass_time = DateTime.Now,
                is_first = Account2.FirstKills.Any(c => c.copy_id == nCopyID) ? 0 : 1
            };
            if (warrant.is_first == 1)
            {
                Account2.FirstKills.Add(new TheFirstKill { copy_id = nCopyID, killer_name = Account.role_info.role_name });
            }
            Account.role_Warrant_Copy = Append(Account.role_Warrant_Copy, warrant);
            List<ItemValue> drops = CopyDrops(nGroupID, nCopyID);
            GiveAll(drops);
            Push("ReceivePkDataInWanted", pk, drops);
            return warrant;
        }

        // 223
        public List<TheFirstKill> GetWarrantFirstKills()
        {
            return Account2.FirstKills;
        }

        // 224
        public Role_Fashion StrengtheFashion(int nRoleEquipID, out Role_Equipment roleEquip)
        {
            throw new NotSupportedException();
        }

        // 225: the rows hold nothing a fashion breaks into, so it is only taken away.
        public int DecompositionFashion(int nRoleEquipID)
        {
            Role_Equipment equipment = Account.role_equipments.FirstOrDefault(c => c.role_equip_id == nRoleEquipID);
            if (equipment == null || Account.role_info.role_equip_fashion == nRoleEquipID)
            {
                return -1;
            }
            Account.role_equipments = Account.role_equipments.Where(c => c != equipment).ToArray();
            Push("ServerSendRoleEquipments", Account.role_equipments);
            Role_Pack pack = FindPack(nRoleEquipID, (int)ItemType.ITEM_EQUIP, (int)ItemState.ITEM_PACK);
            if (pack != null)
            {
                AddPackItem(nRoleEquipID, (int)ItemType.ITEM_EQUIP, -pack.item_num);
            }
            return nRoleEquipID;
        }

        // 226
        public Role_Treasure GetTreasureInfo()
        {
            if (Account2.Treasure == null && BaseData.baseTreasures.Length > 0)
            {
                Account2.Treasure = new Role_Treasure { id = 1, login_id = Account.role_info.login_id, treasure_id = BaseData.baseTreasures[0].id, refresh_time = DateTime.Now };
            }
            return Account2.Treasure;
        }

        // 227: 1 with gold (36103), 2 with ingots (36102); the next chest is the next row; baseDatas 36101 is the daily count.
        public Role_Treasure HighTreasure(int nTreasureType)
        {
            Role_Treasure treasure = GetTreasureInfo();
            if (treasure == null || nTreasureType != 1 && nTreasureType != 2 || treasure.treasure_count >= DataValue(36101)
                || !Pay(nTreasureType == 1 ? (int)GameValueType.VALUE_MONEY_GOLD : (int)GameValueType.VALUE_MONEY_INGOT, DataValue(nTreasureType == 1 ? 36103 : 36102)))
            {
                return null;
            }
            int index = Array.FindIndex(BaseData.baseTreasures, c => c.id == treasure.treasure_id);
            treasure.treasure_id = BaseData.baseTreasures[(index + 1) % BaseData.baseTreasures.Length].id;
            treasure.is_get = 0;
            treasure.refresh_time = DateTime.Now;
            return treasure;
        }

        // 228
        public Role_Gossip Indiana(out Role_Treasure newTreasure)
        {
            Role_Treasure treasure = GetTreasureInfo();
            newTreasure = treasure;
            Base_Treasure chest = treasure == null ? null : BaseData.baseTreasures.FirstOrDefault(c => c.id == treasure.treasure_id);
            if (chest == null || treasure.is_get == 1 || treasure.treasure_count >= DataValue(36101))
            {
                return null;
            }
            treasure.treasure_count++;
            treasure.is_get = 1;
            treasure.treasure_time = DateTime.Now;
            return NewGossip(chest.gossip_id);
        }

        // 229: 1 puts the gossip on the hero (0 the role), in place of the one in its place; 2 takes it off (state -1).
        public Role_Gossip UseGossip(int nUseType, int nRoleGossipID, int nRoleBabyID, out Role_Gossip oldGossip)
        {
            oldGossip = null;
            Role_Gossip gossip = Account.role_Gossips.FirstOrDefault(c => c.role_gossip_id == nRoleGossipID);
            Base_Gossip row = gossip == null ? null : BaseData.baseGossips.FirstOrDefault(c => c.gossip_id == gossip.gossip_id);
            if (row == null || gossip.gossip_state == -999)
            {
                return null;
            }
            if (nUseType == 1)
            {
                oldGossip = Account.role_Gossips.FirstOrDefault(c => c != gossip && c.gossip_state == nRoleBabyID
                    && BaseData.baseGossips.Any(b => b.gossip_id == c.gossip_id && b.gossip_pos == row.gossip_pos));
                if (oldGossip != null)
                {
                    oldGossip.gossip_state = -1;
                }
                gossip.gossip_state = nRoleBabyID;
            }
            else
            {
                gossip.gossip_state = -1;
            }
            return gossip;
        }

        // 230: a sold gossip stays with state -999.
        public Role_Gossip SellGossip(int nRoleGossipID)
        {
            Role_Gossip gossip = Account.role_Gossips.FirstOrDefault(c => c.role_gossip_id == nRoleGossipID);
            Base_Gossip row = gossip == null ? null : BaseData.baseGossips.FirstOrDefault(c => c.gossip_id == gossip.gossip_id);
            if (row == null || gossip.gossip_state != -1)
            {
                return null;
            }
            gossip.gossip_state = -999;
            Give((int)GameValueType.VALUE_MONEY_GOLD, 0, row.gossip_sell_price);
            return gossip;
        }

        // 231: -1 is the role; the price is the souls of the row's kind, the row's exp fills the level up to the next row.
        public bool MeltingSoul(int role_baby_id, out Role_Soul role_soul, out int out_role_baby_id, out int critMultiplier, out int melting_soul_id, out int melting_soul_exp)
        {
            Role_Baby baby = Account.role_babys.FirstOrDefault(c => c.role_baby_id == role_baby_id);
            role_soul = RoleSoul;
            out_role_baby_id = role_baby_id;
            critMultiplier = 1;
            melting_soul_id = role_baby_id == -1 ? Account.role_info.melting_soul_id : baby == null ? 0 : baby.melting_soul_id;
            melting_soul_exp = role_baby_id == -1 ? Account.role_info.melting_soul_exp : baby == null ? 0 : baby.melting_soul_exp;
            int id = melting_soul_id;
            Base_Melting_Soul row = BaseData.baseMeltingSouls.FirstOrDefault(c => c.melting_soul_id == id);
            if (role_soul == null || row == null || role_baby_id != -1 && baby == null || row.role_level_limit > Account.role_info.role_level
                || SoulCount(row.once_melting_cost_type) < row.once_melting_cost_value)
            {
                return false;
            }
            AddSoul(row.once_melting_cost_type, -row.once_melting_cost_value);
            melting_soul_exp += row.once_melting_add_exp;
            if (melting_soul_exp >= row.level_up_exp && row.next_melting_soul_id > 0)
            {
                melting_soul_exp -= row.level_up_exp;
                melting_soul_id = row.next_melting_soul_id;
            }
            if (role_baby_id == -1)
            {
                Account.role_info.melting_soul_id = melting_soul_id;
                Account.role_info.melting_soul_exp = melting_soul_exp;
            }
            else
            {
                baby.melting_soul_id = melting_soul_id;
                baby.melting_soul_exp = melting_soul_exp;
            }
            return true;
        }

        private int DataValue(int baseId)
        {
            Base_Data row = BaseDataRow(baseId);
            return row == null ? 0 : int.Parse(row.base_value);
        }

        /// <summary>
        /// The count of a baseVipExtraReward kind at the role's VIP level.
        /// </summary>
        private int VipCount(int baseType)
        {
            Base_Vip_Extra_Reward row = BaseData.baseVipExtraReward.FirstOrDefault(c => c.base_type == baseType && c.vip_level == Account.role_info.role_vip);
            return row == null ? 0 : row.total_count;
        }

        private bool HasMoney(int moneyType, long value)
        {
            Role_Info info = Account.role_info;
            switch (moneyType)
            {
                case (int)GameValueType.VALUE_MONEY_GOLD:
                    return info.role_gold >= value;
                case (int)GameValueType.VALUE_MONEY_INGOT:
                    return info.role_gold_ingot >= value;
                case (int)GameValueType.VALUE_REPUTATION:
                    return info.role_reputation >= value;
            }
            return value <= 0;
        }

        /// <summary>
        /// Gives a reward; cash, union wealth, souls, horcruxes and gossips here, the rest through Give(ItemValue).
        /// </summary>
        private void Give(int type, int id, int value)
        {
            switch (type)
            {
                case (int)GameValueType.VALUE_CASH:
                    Account.role_info.role_cash += value;
                    PushMoney();
                    return;
                case (int)GameValueType.VALUE_UNION_WEATH:
                    UnionMember me = MyUnionMember();
                    if (me != null)
                    {
                        me.role_union_member.union_member_weath += value;
                    }
                    return;
                case (int)ItemType.ITEM_BULE_SOUL:
                case (int)ItemType.ITEM_PURPLE_SOUL:
                case (int)ItemType.ITEM_GOLDEN_SOUL:
                    if (RoleSoul != null)
                    {
                        AddSoul(type, value);
                        Push("GetRoleSoul", RoleSoul, SecondsTo(RoleSoul.money_soul_time), SecondsTo(RoleSoul.ingot_soul_time));
                    }
                    return;
                case (int)ItemType.ITEM_HORCRUX:
                    List<Role_Horcrux> horcruxes = new List<Role_Horcrux>();
                    for (int i = 0; i < value; i++)
                    {
                        Role_Horcrux horcrux = new Role_Horcrux
                        {
                            role_horcrux_id = Account.role_horcruxs.Length == 0 ? 1 : Account.role_horcruxs.Max(c => c.role_horcrux_id) + 1,
                            login_id = Account.role_info.login_id,
                            horcrux_id = id,
                            horcrux_state = (int)ItemState.ITEM_PACK
                        };
                        Account.role_horcruxs = Append(Account.role_horcruxs, horcrux);
                        horcruxes.Add(horcrux);
                    }
                    Push("UpdateRoleHorcrux", horcruxes);
                    return;
                case (int)ItemType.ITEM_GOSSIP:
                    for (int i = 0; i < value; i++)
                    {
                        NewGossip(id);
                    }
                    return;
            }
            Give(new ItemValue { nItemID = id, nType = type, nValue = value });
        }

        private void GiveAll(List<ItemValue> items)
        {
            foreach (ItemValue item in items)
            {
                Give(item.nType, item.nItemID, item.nValue);
            }
        }

        private Role_Gossip NewGossip(int gossipId)
        {
            Role_Gossip gossip = new Role_Gossip
            {
                role_gossip_id = Account.role_Gossips.Length == 0 ? 1 : Account.role_Gossips.Max(c => c.role_gossip_id) + 1,
                login_id = Account.role_info.login_id,
                gossip_id = gossipId,
                gossip_state = -1
            };
            Account.role_Gossips = Append(Account.role_Gossips, gossip);
            Push("UpdateRoleGossip", new List<Role_Gossip> { gossip });
            return gossip;
        }

        private int SoulCount(int kind)
        {
            Role_Soul soul = RoleSoul;
            return kind == (int)ItemType.ITEM_BULE_SOUL ? soul.blue_soul : kind == (int)ItemType.ITEM_PURPLE_SOUL ? soul.purple_soul : kind == (int)ItemType.ITEM_GOLDEN_SOUL ? soul.golden_soul : 0;
        }

        private void AddSoul(int kind, int count)
        {
            Role_Soul soul = RoleSoul;
            if (kind == (int)ItemType.ITEM_BULE_SOUL)
            {
                soul.blue_soul += count;
            }
            else if (kind == (int)ItemType.ITEM_PURPLE_SOUL)
            {
                soul.purple_soul += count;
            }
            else if (kind == (int)ItemType.ITEM_GOLDEN_SOUL)
            {
                soul.golden_soul += count;
            }
        }

        /// <summary>
        /// A fight of the role's side against a monster of the config rows (PlayFight).
        /// </summary>
        private PkData FightMonster(int monsterId)
        {
            return FightOne(MonsterSeat(monsterId));
        }

        /// <summary>
        /// A fight of the role's side against one seat; none (no row) is no enemy, a fight the role wins without rounds.
        /// </summary>
        private PkData FightOne(Fighter enemy)
        {
            List<Fighter> fighters = Seats(0, Account);
            if (enemy != null)
            {
                fighters.Add(enemy);
            }
            return PlayFight(fighters);
        }

        /// <summary>
        /// A monster's seat (modelType Monster, modelId its id) with the HP, attack, defence and speed of its row, or null.
        /// </summary>
        private Fighter MonsterSeat(int monsterId)
        {
            Base_Monster monster = BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == monsterId);
            return monster == null ? null : new Fighter(1, 1, AnimationType.Monster, monster.monster_id, monster.monster_name, monster.monster_level,
                monster.monster_HP, monster.monster_ATC, monster.monster_DEF, monster.monster_SPD);
        }

        /// <summary>
        /// The boss of a copy: the monster of its end place.
        /// </summary>
        private int CopyBoss(int group_id, int copy_id)
        {
            Base_Copy_Sort end = BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == group_id && c.copy_id == copy_id && c.sort_is_end == 1);
            return end == null ? 0 : end.sort_value;
        }

        /// <summary>
        /// What the boss of a copy drops for the role's profession (the rows the sweep screen shows).
        /// </summary>
        private List<ItemValue> CopyDrops(int group_id, int copy_id)
        {
            int boss = CopyBoss(group_id, copy_id);
            return BaseData.baseDrops.Where(c => c.drop_id == boss && c.drop_type == 0 && c.player_profession == Account.role_info.role_profession)
                .Select(c => new ItemValue { nItemID = c.item_id, nType = c.item_type, nValue = c.item_value }).ToList();
        }

        private UnionMember MyUnionMember()
        {
            return Account2.UnionMembers.FirstOrDefault(c => c.role_union_member.union_login_id == Account.role_info.login_id);
        }

        private Role_Union MyUnion()
        {
            UnionMember me = MyUnionMember();
            return me == null ? null : Account2.Unions.FirstOrDefault(c => c.union_id == me.role_union_member.union_id);
        }

        private Role_Union_Escort NewEscort(Base_Union_Escort row)
        {
            Role_Union union = MyUnion();
            return new Role_Union_Escort
            {
                login_id = Account.role_info.login_id,
                union_id = union.union_id,
                union_name = union.union_name,
                role_name = Account.role_info.role_name,
                role_level = Account.role_info.role_level,
                escort_id = row.escort_id,
                cur_coin = row.get_coin,
                cur_weath = row.get_weath,
                bandit_times = row.bandit_times
            };
        }

        /// <summary>
        /// The escorts on the road, their progress set from the start time and the row's need_time (minutes).
        /// </summary>
        private List<Role_Union_Escort> EscortList()
        {
            foreach (Role_Union_Escort escort in Account2.Escorts)
            {
                Base_Union_Escort row = BaseData.baseUnionEscorts.FirstOrDefault(c => c.escort_id == escort.escort_id);
                double minutes = (DateTime.Now - escort.start_time).TotalMinutes;
                escort.progress = row == null || row.need_time <= 0 ? 100 : (int)Math.Min(100, minutes * 100 / row.need_time);
            }
            return Account2.Escorts;
        }
    }
}
