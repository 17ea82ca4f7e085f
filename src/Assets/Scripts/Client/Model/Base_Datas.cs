/*
 * Gathers every configuration table into one object. Each public field is an array of rows of one
 * model type from GameServer.Model, and the class has no constructor or logic. Every array stays
 * null until something assigns it, so a reader must expect null for any table that was never
 * loaded. Code that fills or reads this object depends on these exact field names, so renaming a
 * field changes that contract for both sides.
 */
using GameServer.Model;


namespace Client {
    public class GBase_Datas {
        //成就数据配置
        public Base_Achievement[] baseAchievements;
        //宝宝配置
        public Base_Baby[] baseBabys;
        //宝宝经验配置
        public Base_Baby_Exp[] baseBabyExps;
        //Buff数据配置
        public Base_Buff[] baseBuffs;
        //副本数据配置
        public Base_Copy[] baseCopys;
        //副本章节基础数据
        public Base_Copy_Sort[] baseCopySorts;
        //副本关联的奖励数据配置
        public Base_Copy_Drop[] baseCopyDrops;
        //游戏升级数据配置(缺少原数据表)
        public Base_Data[] baseDatas;
        //狗仔配置
        public Base_Dogz[] baseDogzs;
        //随机掉落配置
        public Base_Drop[] baseDrops;
        //装备基础数据配置
        public Base_Equipment[] baseEquipments;
        //装备升级数据配置
        public Base_Equipment_Up[] baseEquipmentUps;
        //装备升级所需材料基础数据配置
        public Base_Equipment_Up_Other[] baseEquipmentUpOthers;
        //武学基础数据配置
        public Base_Esoteric[] baseEsoterics;
        //附魔技配置
        public Base_Enchants[] baseEnchants;
        //锻造材料
        public Base_Forge_Material[] baseForgeMaterial;
        //阵型配置
        public Base_Formation[] baseFormations;
        //阵型效果配置
        public Base_Formation_Effect[] baseFormationEffects;
        //功能基础数据配置
        public Base_Function[] baseFunctions;
        //章节基础数据配置
        public Base_Group[] baseGroups;
        //物品基础数据配置                  
        public Base_Item[] baseItems;
        //天梯奖励
        public Base_Ladder_Reward[] baseLadderRewards;
        //怪物战力配置
        public Base_Monster[] baseMonsters;
        //NPC配置
        public Base_NPC[] baseNPCs;
        //pk奖励
        public Base_PK_Reward[] basePKRewards;
        //角色等级经验
        public Base_Role_Exp[] baseRoleExps;
        //角色基础数据配置
        public Base_Role_Info[] baseRoleInfos;
        //角色坐骑数据
        public Base_Role_Ride[] baseRoleRides;
        //技能基础数据配置
        public Base_Skill[] baseSkills;
        //技能BUFF数据配置
        public Base_Skill_Buff[] baseSkillBuffs;
        //技能公式数据
        public Base_Skill_Formula[] baseSkillFormulas;
        //任务基础数据配置
        public Base_Task[] baseTasks;
        //VIP数据配置
        public Base_Vip[] baseVips;
        //副本怪物数据配置
        public Copy_Monster[] copyMonsters;
        //命盘
        public Base_Mingge[] baseMingge;
        //命盘输出
        public Base_Mingge_Output[] baseMinggeOutp;
        //招募数据
        public Base_Recruit[] baseRecruit;
        //技能位置开启
        public Base_Open_Skill_Pos[] baseOpenSkillPos;
        //锻造成长表
        public Base_Growth[] baseGrowth;
        //副本组关联库
        public Base_Copy_Group[] baseCopyGroup;
        // 竞技场奖励
        public Base_Arena_Reward[] baseArenaReward;
        // 道具商店
        public Item_Store[] itemStore;
        /// <summary>
        /// Rows of Base_Title. The separate Base_Title_Attribute rows are held in
        /// baseTitleAttributes further down.
        /// </summary>
        public Base_Title[] baseTitle;
        // 基础消耗基础数据
        public Base_Cost[] baseCost;
        /// <summary>
        /// Rows of Base_PK_Hall, kept apart from the PK reward and PK rank reward arrays, which use
        /// other row types.
        /// </summary>
        public Base_PK_Hall[] basePkHall;
        /// <summary>
        /// Rows of Base_Vip_Extra_Reward, a table separate from baseVips. Nothing here links the
        /// two.
        /// </summary>
        public Base_Vip_Extra_Reward[] baseVipExtraReward;
        // 摇钱树
        public Base_Money_Tree[] baseMoneyTree;
        /// <summary>
        /// Rows of Base_System_Open, a different row type from the Base_Function rows in
        /// baseFunctions.
        /// </summary>
        public Base_System_Open[] baseSystemOpen;
        /// <summary>
        /// Rows of Base_Building. Like every field here, it is null until assigned.
        /// </summary>
        public Base_Building[] baseBuilding;
        /// <summary>
        /// Rows of Base_Pathfind.
        /// </summary>
        public Base_Pathfind[] basePathfind;
        /// <summary>
        /// Rows of Base_Question.
        /// </summary>
        public Base_Question[] baseQuestion;
        /// <summary>
        /// Rows of Base_Book.
        /// </summary>
        public Base_Book[] baseBook;
        /// <summary>
        /// Rows of Base_Liveness_Reward.
        /// </summary>
        public Base_Liveness_Reward[] baseLivenessReward;
        /// <summary>
        /// Rows of Base_Antique.
        /// </summary>
        public Base_Antique[] baseAntique;
        /// <summary>
        /// Rows of Base_Sleep.
        /// </summary>
        public Base_Sleep[] baseSleep;
        /// <summary>
        /// Rows of Base_PK_Rank_Reward, distinct from basePKRewards and basePkHall.
        /// </summary>
        public Base_PK_Rank_Reward[] basePkRankReward;
        // 礼包数据
        public Base_Gift[] baseGift;
        /// <summary>
        /// Rows of Base_Gift_Data, an array separate from baseGift above. This class does not
        /// relate entries of the two.
        /// </summary>
        public Base_Gift_Data[] baseGiftDatas;
        // 会员商店
        public Base_Vip_Store[] baseVipStore;
        /// <summary>
        /// Rows of Base_Role_Equipment, a different row type from the Base_Equipment rows in
        /// baseEquipments.
        /// </summary>
        public Base_Role_Equipment[] baseRoleEquips;
        // 在线奖励奖励
        public Base_Online_Reward[] baseOnlineRewards;
        // 武将试炼基础数据
        public Base_trial[] baseTrials;
        // 武将试炼节点数据
        public Base_trial_node[] BaseTrialNodes;
        // 登录奖励基础数据
        public Base_Login_Reward[] BaseLoginRewards;
        // 武魂面板
        public Base_Beast[] baseBeasts;
        // 签到数据
        public Base_SignIn[] baseSignIn;
        // 名将数据
        public Base_Mingjiang[] baseMingjiang;
        // 名将组合数据
        public Base_Mingjiang_Combine[] baseMjCombine;
        // 摇钱树奖励
        public Base_Slot_Machine_Reward[] baseSlotMachineRewards;
        //场上位置数量
        public Base_Formation_Pos[] baseFormationPos;
        //招募武魂基础数据
        public Base_Recruit_Soul[] baseRecruitSouls;
        //声望数值
        public Base_Reputation[] baseReputations;
        //鲜花数值
        public Base_Flower[] baseFlowers;

        // 公会基础数据
        public Base_Union[] baseUnions;
        /// <summary>
        /// Rows of Base_Union_Escort. With the two arrays below, these sit beside baseUnions as
        /// independent tables.
        /// </summary>
        public Base_Union_Escort[] baseUnionEscorts;
        /// <summary>
        /// Rows of Base_Union_Incense.
        /// </summary>
        public Base_Union_Incense[] baseUnionIncenses;
        /// <summary>
        /// Rows of Base_Union_Skill.
        /// </summary>
        public Base_Union_Skill[] baseUnionSkills;
        // 阵营基础数据
        public Base_Camp_Reward[] baseCampRewards;

        /// <summary>
        /// Rows of Base_Inspire.
        /// </summary>
        public Base_Inspire[] baseInspires;
        // 浴火基础数据
        public Base_Baptize[] baseBaptizes;
        // 命石基础数据
        public Base_Horcrux[] baseHorcruxes;
        // 活动基础数据
        public Base_Holiday_Activity[] baseHolidayActivity;
        /// <summary>
        /// Rows of Base_Holiday_Reward, held separately from baseHolidayActivity above.
        /// </summary>
        public Base_Holiday_Reward[] baseHolidayRewards;
        // 宠物
        public Base_Pet[] basePets;
        // 宝宝基础数据
        public Base_Baby_Growth[] baseBabyGrowths;
        // 公会boss基础数据
        public Base_Union_Boss_Reward[] baseUnionBossRewards;
        // 宝宝打工
        public Base_Baby_Work[] baseBabyWorks;
        // 元素基础数据
        public Base_Element[] baseElements;
        //卡号礼包
        public Base_Card_Gift[] baseCardGifts;
        //成就
        public Base_Achievement_Reward[] baseAchievementRewards;
        //称号
        public Base_Title_Attribute[] baseTitleAttributes;
        //时装升级数据表
        public Base_Fashion_Up[] baseFashionUps;
        //迷雾数据
        public Base_Gossip[] baseGossips;
        //寻宝基础数据
        public Base_Treasure[] baseTreasures;
        //兑换数据
        public Base_Melting_Soul[] baseMeltingSouls;
    }
}
