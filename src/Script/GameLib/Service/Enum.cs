namespace GameServer.Service
{
    /// <summary>
    /// Values are implicit, 0–8. ATTACK_NO is 0, so it is also the default.
    /// </summary>
    public enum AttackRange
    {
        ATTACK_NO,
        ATTACK_SELF,
        ATTACK_SINGLE,
        ATTACK_RANGE_COLUMN,
        ATTACK_RANGE_ROW,
        ATTACK_RANGE_CROSS,
        ATTACK_RANGE_ALL,
        ATTACK_RANDOM_SINGLE, //随机攻击单排
        ATTACK_LASTONE, //攻击最后依
    }

    public enum AttackReaction
    {
        REACTION_NULL,
        REACTION_AGL,
        REACTION_BLK,
        REACTION_CRI,
        REACTION_NORMAL,
        REACTION_ABSORB,
        /// <summary>
        /// These are aliases: miss is 1, block 2, crit 3 and normal_atk 4. When two names share a
        /// value, ToString may return either name.
        /// </summary>
        miss = REACTION_AGL, block = REACTION_BLK, crit = REACTION_CRI, normal_atk = REACTION_NORMAL,
    }

    public enum BuffType
    {
        BUFF_NOT_HELPFUL,
        BUFF_IS_HELPFUL,
    }

    /// <summary>
    /// DAMAGE_NULL is 0, the default for an unset field.
    /// </summary>
    public enum DamageType
    {
        DAMAGE_NULL,
        DAMAGE_FIXED, //固定数值 FHP
        DAMAGE_FIXPERCENT, //自身固定数值百分比 HPX  StandAttribute
        DAMAGE_HPPERCENT, //目标当前血量百分比 XHP
        DAMAGE_MULTISECTION, //分段伤害
        DAMAGE_MULTIATTACK, //多段伤害
    }

    /// <summary>
    /// TEAM_LEFT is 0, so an unset FightTeam reads as the left team, not TEAM_ERROR (-1).
    /// </summary>
    public enum FightTeam
    {
        TEAM_ERROR = -1,
        TEAM_LEFT,
        TEAM_RIGHT,
    }

    /// <summary>
    /// FIGHT_SOLO is 0, so an unset fight type reads as solo.
    /// </summary>
    public enum FightType
    {
        FIGHT_SOLO = 0,     //solo战
        FIGHT_MONSTER,      //单人打怪 
        FIGHT_MULTICOPY,    //多人副本 
        FIGHT_WORLDBOSS,    //跨服世界boss
        FIGHT_MULTIPLAYER,  //多人对战 
	}

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no effect.
    /// </summary>
    public enum PassiveSkillEffect
    {
        SKILL_COUNTERATTACK  = 1, //反击
        SKILL_REFLEX = 2, //反伤
        SKILL_BLEED = 3, //流血
        SKILL_INGOREDEF = 4, //无视减伤  漫天花雨
        SKILL_IMMUNEDEAD = 5, //免死
        SKILL_ADDASSASSINHARM = 6,//增加对刺客伤害  狼来了
        SKILL_SECONDATTACK = 7, //二次攻击  镰史
        SKILL_VAMPIRE = 8,//吸血  舞掌
        ATTACK_ADDMAGICHARM = 9,//增加对法师伤害 风行天下
    }

    public enum SkillAttackType
    {
        ATTACK_NULL,
        ATTACK_MELEE,    //近战攻击
        ATTACK_RANGED,   //远程攻击
        ATTACK_BUFF,     //buff
    }

    /// <summary>
    /// Explicit ids 1–30. A new effect should take 31 so stored ids keep their meaning.
    /// </summary>
    public enum SkillEffect
    {
        SKILL_SHEILD = 1,       //防护（对应的临时血量）
        SKILL_CLEANSE = 2,      //清除（技能，BUFF，中毒）
        SKILL_LASTDAMAGE = 3,   //最后一击（延迟杀死）
        SKILL_STOPATTACK = 4,   //禁手（）
        SKILL_ADDATC = 5,
        SKILL_ADDDEF = 6,
        SKILL_ADDAGL = 7,
        SKILL_ADDBLK = 8,
        SKILL_ADDCRI = 9,
        SKILL_ADDHIT = 10,
        SKILL_ADDHPLIMIT = 11,
        SKILL_REDUCEHPLIMIT = 12,
        SKILL_REDUCEHIT = 13,
        SKILL_REDUCEDEF = 14,
        SKILL_REDUCEATC = 15,       //武攻下降
        SKILL_TEMPTATION = 16,      //诱惑
        SKILL_CONFINESKILL = 17,
        SKILL_STEALTH = 18,         //隐蔽
        SKILL_ELECTRIFIED = 19,     //麻痹
        SKILL_SIGNED = 20,          //标记
        SKILL_RESIST = 21,          //抗拒  死城
        SKILL_CLOAKSHADOWS = 22,    //遮蔽  幽光
        SKILL_AMBUSH = 23,          //偷袭  栈影
        SKILL_ADDBLOOD = 24,        //回血  栈影
        SKILL_ADDHPPERCENT = 25,//最大血量增加百分比 
        SKILL_REDUCEHPPERCENT = 26,//最大血量减少百分比
        SKILL_ADDATCPERCENT =27, //攻击增加百分比
        SKILL_ADDDEFPERCENT = 28,//武力增加百分比
        SKILL_REDUCEDEFPERCENT = 29,//武力减少百分比
        SKILL_REDUCEATCPERCENT = 30,//攻击减少百分比
    } 
}
