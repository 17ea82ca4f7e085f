/*
 * Pairs a skill ID with an effect value. The two-argument constructor widens a short effect into
 * the int field.
 */
namespace GameServer.Service
{
    /// <summary>
    /// 记录战报中Buff作用的目标
    /// </summary>
    public class TargetBuff
    {
        public int nSkillID;
        public int skillEffect;

        public TargetBuff()
        {

        }

        public TargetBuff(int skillID, short skillEffect)
        {
            this.nSkillID = skillID;
            this.skillEffect = skillEffect;
        }
    }
}
