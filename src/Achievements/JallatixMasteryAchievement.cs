/*
 * Supplies the settings of a mastery unlockable for JallatixMachinistBody by overriding base-class
 * properties: token prefix, prerequisite unlock ID, sprite name and a required difficulty
 * coefficient of 3.
 */
using BelnoTra.Modules;
using UnityEngine;
using RoR2;

namespace BelnoTra.Achievements
{
    public class JallatixMasteryAchievement : BaseMasteryUnlockable
    {
        public override string AchievementTokenPrefix => "NorlaLio_JallatixMachinist_BODY_MASTERY";
        public override string PrerequisiteUnlockableIdentifier => "JALLATIX_CHARACTERUNLOCKABLE_ACHIEVEMENT_ID";
        public override string AchievementSpriteName => "texMasterySkin";
        public override string RequiredCharacterBody => "JallatixMachinistBody";
        public override float RequiredDifficultyCoefficient => 3;
    }
}
