/*
 * Skill kinds: 0 for active, 1 for passive.
 */
namespace GameServer.ShareModel
{
    public enum SkillType
    { 
        ActiveSkill = 0,
        PassiveSkill = 1,
    }
}
