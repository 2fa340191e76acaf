using EntityStates;

namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Registered by States; no skill enters it.
    /// </summary>
    public class ThrowBomb : BaseSkillState
    {
    }
}
