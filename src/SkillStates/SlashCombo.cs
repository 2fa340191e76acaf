using BelnoTra.SkillStates.BaseStates;

namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Registered by States; no skill enters it.
    /// </summary>
    public class SlashCombo : BaseMeleeAttack
    {
    }
}
