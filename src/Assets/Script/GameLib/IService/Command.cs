namespace GameServer.IService
{
    /// <summary>
    /// Command ids are implicit, counting from 0 in declaration order. Inserting, removing or
    /// reordering any member before KeepAlive shifts every later number, so both ends of the
    /// connection must be built from this same list.
    /// </summary>
    public enum ServerCommand
    {
        RoleData,//角色数据同步
        UnLockGrid,//解锁格子
        UseItem,//使用物品
        UseWarehouse,//使用仓库
        UseEquipmentint,//使用装备
        SellItem,//出售物品
        EquipForge,//装备强化
        EquipEnchants,//装备附魔
        ComposeJewel,//珠宝合成
        StrengtheEquip,//镶嵌珠宝
        EquipSetJewel,//更改装备开孔
        OpenEquipHole,//开开珠宝孔 
        ChangeFormation,//改变阵型
        DragFormation, //拖拽阵型
        LevelUpFormation,//阵型升级
        LevelUpEsoteric,//升级修炼
        SkillLevelUp,//升级技能
        DragSkill,//拖动技能
        OpenSkillPos,//开孔使用技能插槽
        ReadyRecruitBaby,//招募准备
        RecruitBaby,//招募伙伴
        MultiRecruits,//聚灵鸟，炼金鸟
        ExchangeBaby, //伙伴兑换
        BabyGradationUp, //伙伴进阶
        BabyInherit, //伙伴继承
        LieMing,//猎命
        PickUpMingge,//一键拾取
        MinggeCompose,//命格合成
        MinggeConvert, //命格转换
        OpenMinggePack,//开命格包裹
        MinggeMove,//命格移动
        EquipMingge,//穿戴命格
        CallLieMinge,//呼唤猎命者
        EnterArena,//进入竞技场
        GetPkData,//获取玩家战斗数据
        GetPkResult,//获取战斗结果
        RefreshArenaFighter,//刷新竞技场挑战者
        RefreshArenaRank,//刷新竞技场排名
        ArenaChallenge,//竞技场挑战
        Revenge,//复仇
        ClearArenaCoolingTime,//竞技场免除冷却时间
        RegisterModernRole,//手机号注册
        RegisterAncientRole,//古代角色注册
        RoleLevelTest,//角色升级
        EnterCopy,//进入副本
        EnterSort,//进入章节
        ModernBuy,//现代商城购物
        BuyDogz,//购买宠物
        AncientStoreBuy,//古代商店购物
        DoWork,//开始任务
        CalibrationWork,//刷新任务
        OpenWork,//打开任务
        ClearWorkTime,//完成任务
        GetWorkReward,//领取任务奖励
        RequestEnterGroup,//进入组队界面
        LeaveGroup,//离开组队界面
        GetGroupPageMsg,//获取组队界面信息
        GetGroupFightMsg,//获取组队相关战斗数据
        GetGroupPlayerFight,
        HouseGetBodyForce,//房屋收获体力
        CarSpeedUp,//减少免费载入时间
        EnterHall,//进入pk大厅
        InitiativePK,//主动请求pk
        RandomMatch,//随机匹配
        BeginPK,//开始pk
        GetRevengeList,//获取复仇列表
        HallRevenge,//复仇
        ChangeHallType,//更改显示模式
        ChangeBranch,//更改分线
        BuyPkCount,//购买pk次数
        HallPlayerMove,//玩家移动
        LeaveHall,//离开pk大厅
        TalkToPlayer,//与某玩家聊天
        TalkToWorld,//世界聊天
        SysToWorld,//系统世界聊天
        SendApply,//请求添加好友
        AgreeOrRefuse,//是否同意添加好友
        GetFriendList,//打开好友列表获取好友信息
        GetApplyList,//获取申请列表
        DeleteFriend,//删除好友
        EnterMultipleCopy, //进入多人副本
        LeaveMultipleCopy, //离开多人副本
        EnterCopyRanks, //进入多人副本排行榜
        NewCopyRanks, //多人副本排行榜更新
        LeaveCopyRanks, //离开多人副本排行榜
        KickedOutRanks, //移除副本排行榜玩家
        AskFriendToRanks, //邀请好友加入多人副本
        StartMultipleCopyFight, //开始多人副本
        OtherRoleView, //查看角色信息
        GetEMail,//获取邮件
        ReadEmail,//阅读邮件
        GetEMaillReward,//获取邮件奖励
        DeleteEMaill,//删除邮件
        SendEmail,//发送私人邮件
        GetFriendInformation,//获取好友邮件
        GetTaskReward,//获取任务奖励
        AddNextTask,//进阶任务
        SaveGuide,//保存教程id
        MoneyTree,//聚宝盆
        UserDisConnect,//玩家断线
        RequstRoleSignIn,//打开签到界面
        RoleDaySignIn,//玩家签到
        RetroactiveSignIn,//玩家补签
        MultiDaysReward,//领取连续签到奖励
        //Newest
        BujinkanFight,//要求开始对物殿前的挑战
        RefreshBujinkan,//刷新顶尖挑战
        GetBujinkanLog,//获得顶尖挑战匹配日志
        AnswerQuestion,//答题
        CopyPK,//副本随机事件pk
        RequestRoleBook,//获取图鉴信息
        GetBookReward,//领取图鉴奖励
        RefreshDailyTask,//刷新每日任务
        GetLivenessReward,//领取每日任务活跃度奖励
        AppraisalAntique,//开启鉴宝界面
        TakeAMine,//双击挖矿
        TakeBatchMines,//批量挖矿
        RequestRoleSleep,//请求睡眠
        DaySleep,//睡眠
        CopySweepTenTimes,// 地图扫荡10次
        CopySweepOneTimes,//地区地图每分钟扫荡1次
        RefreshRoleStore,//刷新玩家商店
        GetAllCopyPassReward, //领取所有章节通关奖励
        WatchPkRank,//观看擂台排行榜
        GetGroupPlayerCount,//获取极限试炼 副本人数据
        WatchPkHallMsg,//观看竞技场大厅排行榜
        GetMonthCardLastTime,//获取月卡剩余天数
        GetRoleVipStoreRecord,  //同步商店购物记录
        GiftReward,//领取礼包
        GetRoleGift,//获得玩家礼包购买记录
        Register,//注册账号
        BuyForce,//购买体力
        GetOnlineReward, //获取在线奖励
        GetOneCopyPassReward,//获取单章节通关奖励
        GetUserTrial,//获取玩家试用信息
        TrialFight,//请求试用战斗
        TrainBeast,//培养神兽
        DragBeastSkill,//拖动神兽技能
        Meditate,//开始冥想
        PlayerBeast,//玩家神兽、宠汇总
        GetExtraBookReward, //领取补领图鉴奖励
        SaveLogLogout,
        GetActivityReward, 
        GetRoleMingjiang, //获取玩家名将
        ChallengeMingjiang, //挑战名将
        RecruitSoul, //招募灵魂
        BlueToPurpleSoul, //蓝魂变紫魂
        PlaySlot ,//角色扭蛋
        GetSlotRewardLog ,//获取扭蛋日志
        UseFashion, //时装使用

        EnterCampFight, //进入诸侯争霸
        ReadyCamp,//准备
        CancelReadyCamp,//取消准备
        CampInspire,//请求炼气
        ExitCampFight,//退出诸侯争霸
        IsEnterCamp,//是否进入诸侯争霸
        CampIsEnd,//诸侯争霸是否结束
        GetRoleTrailCopy,
        StartTrailCopy,
        SweepTrailCopy,
        ResetTrailCopy,
        SendFlowers,
        PlayerFlower,
        CreateUnion,
        EnterUnion,
        GetUnionList,
        GetRoleUnionApply,
        ApplyAddUnion,
        GetAddUnionApply,
        AgreeApply,
        RefuseApply,
        TickOutMember,
        LeaveUnion,
        TransferUnion,
        EditUnionDesc,
        UnionDonate,
        UnionIncense,
        GetUnionIncenseLog,
        StudyUnionSkill,
        UnionStoreBuy,
        RandUnionEscort,
        GetMineRoleUnionEscort,
        StartUnionEscort,
        GetBanditEscort,
        RefreshBanditEscort,
        BanditEscort,
        GetEscortReward,

        SetHorcrux,
        SellHorcrux,
        Baptize,
        TalkToUnion,//帮派聊天

        ActivityIsOpen,//活动是否开启
        GetHolidayRewardData,
        GetHolidayReward,
        IsSendFlower,

        PetInherit,
        PetTrain,
        SetPetStatus,

        TrainBaby,

        EnterUnionBossScene,
        LeaveUnionBossScene,
        UnionBossInspire,
        UnionBossFight,

        GetWorkBabys,
        UnlockWorkPos,
        StartBabyWork,
        GetBabyWorkReward,
        GetMonthCard,
        GetBanditCount,
        ForceInTime,
        GetDailyForce,

        GetUnionWarfarePlan, //获取帮派攻城战计划书基础数据
        GetUnionWarfareMemberPlan, //获取帮派攻城战计划书成员
        GetUnionWarfareWinerList,//获取上一轮攻城战胜利帮派数据
        AddUnionWarfareMember, //添加攻城战器女
        RemoveUnionWarfareMember, //移除攻城战期女
        GetUnionWarfareMember, //帮派攻城战器女
        GetUnionWarfareFightData, //获取攻城战战报

        StartWarCopy, //进入打猴秘境
        StartElementCopy, //进入元素位面
        GetAchievementReward,//领取成就奖励
        SetTitle,//设置佩带的称号
        ClientCheckAchievement,

        ChallengeWarrant,//挑战特勤处战令副本
        GetWarrantFirstKills,//极限试炼战令副本首杀记录
        StrengtheFashion,//强化时装
        DecompositionFashion,//时装分解
        GetTreasureInfo,//打开秘宝界面
        HighTreasure,//秘宝挖宝
        Indiana,//开始分宝
        UseGossip,//使用小道消息
        SellGossip,//出售小道消息
        /// <summary>
        /// Add new game commands after this member so existing numbers keep their values. The
        /// implicit block must stay below 1000 or it collides with KeepAlive.
        /// </summary>
        MeltingSoul,//神魂魔族，一键熔炼所有神魂

        /// <summary>
        /// Pinned at 1000. The members after it count on from here: SelectPlayer is 1001 and
        /// RemoveStopUser is 1027.
        /// </summary>
        KeepAlive = 1000,
        SelectPlayer,
        SelectPlayerBaby,
        SelectPlayerItem,
        SelectPlayerSkill,
        SelectPlayerMingge,
        DeletePlayerData,
        SelectPlayerValueLog,
        SelectPlayerItemLog,
        UpdatePlayerBaseData,
        StopUserByID,
        BlockadeByID,
        StopUserTalk,
        GetAnnouncement,
        SendAnnouncement,
        DeleteAnnouncement,
        SendAReward,
        SendRewards,
        AddNewActivity,
        SelectPlayerBabyLog,
        SelectPlayerMinggeLog,
        SelectPlayerEMailLog,
        SelectPlayerTrailLog,
        GetActivity,
        RemoveActivity,
        SelectOnlinePlayers,
        ReLoadBaseData,
        /// <summary>
        /// A new member placed here takes 1028 without moving any earlier id.
        /// </summary>
        RemoveStopUser,
    }//end ServerCommand
}
