using EntityStates;

namespace BelnoTra.SkillStates.BaseStates
{
    /// <summary>
    /// Registered by States; no skill enters it.
    /// </summary>
    public class BaseMeleeAttack : BaseSkillState
    {
    }
}
