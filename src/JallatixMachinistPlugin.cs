/*
 * Entry point that BepInEx loads. It reads a display setting from its own config file and, if the
 * auto-sprint plugin is loaded, names the skill states that should block sprinting. It then sets
 * instance and Log before registering assets, config, states, buffs, projectiles, text tokens,
 * item displays, unlockables, the survivor and the content pack, in that fixed order. Last, it
 * hooks stat recalculation.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using R2API.Utils;
using RoR2;

namespace BelnoTra
{
    /// <summary>
    /// Every player in a lobby must have this exact version. R2API is required, while the
    /// auto-sprint and Gradius plugins are optional and only affect load order.
    /// </summary>
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInPlugin(MODUID, "JallatixMachinist", MODVERSION)]
    [BepInDependency("com.johnedwa.RTAutoSprintEx", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.Chen.ChensGradiusMod", BepInDependency.DependencyFlags.SoftDependency)]
    [R2APISubmoduleDependency(new string[] { "PrefabAPI", "LanguageAPI", "SoundAPI", "UnlockableAPI" })]
    public class JallatixMachinistPlugin : BaseUnityPlugin
    {
        public const string MODUID = "com.NorlaLio.BelnoTra";
        public const string MODNAME = "BelnoTra";
        public const string MODVERSION = "1.3.31";
        public const string DEVELOPER_PREFIX = "NorlaLio";

        public static JallatixMachinistPlugin instance;

        private static ConfigFile CustomConfigFile { get; set; }

        public static ConfigEntry<int> MyConfigEntry { get; set; }

        private int DisplaysEnabled = 1;

        private void Awake()
        {
            // Stored in its own file next to the other configs. The true argument saves the file
            // on creation, so a first run writes it with DisplayItems set to its default of 1.
            CustomConfigFile = new ConfigFile(Paths.ConfigPath + "\\JallatixMachinist.cfg", true);
            MyConfigEntry = CustomConfigFile.Bind<int>("DisplaySection", "DisplayItems", 1, "Set to 1 for True, 0 for False");
            // Copied once at startup, so later edits to the entry do not change DisplaysEnabled.
            DisplaysEnabled = MyConfigEntry.Value;

            // Unity's SendMessage calls a method with that name on every component of this
            // GameObject. That is how each full state type name reaches the auto-sprint plugin,
            // and it happens only when that plugin is loaded.
            if (Chainloader.PluginInfos.ContainsKey("com.johnedwa.RTAutoSprintEx"))
            {
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.ElectroBoltCharge");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.JallatixAOECharge");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.JallatixOvercharge");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.JallatixScattercannon");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.ElectroBoltCharge");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.ElectroBoltCannon");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.Shoot");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.JallatixScattergun");
                SendMessage("RT_SprintDisableMessage", "BelnoTra.SkillStates.JallatixHurtAOECharge");
            }

            instance = this;
            Log.Init(Logger);

            Modules.Assets.Initialize();
            Modules.Config.ReadConfig();
            Modules.States.RegisterStates();
            Modules.Buffs.RegisterBuffs();
            Modules.Projectiles.RegisterProjectiles();
            Modules.Tokens.AddTokens();
            Modules.ItemDisplays.PopulateDisplays();
            Modules.JallatixUnlockables.RegisterUnlockables();

            new Modules.Survivors.MyJallatixMachinist().Initialize();
            new Modules.ContentPacks().Initialize();

            Hook();
        }

        private void Hook()
        {
            On.RoR2.CharacterBody.RecalculateStats += CharacterBody_RecalculateStats;
        }

        // Calls the game's own stat calculation unchanged and adds no behaviour of its own.
        private void CharacterBody_RecalculateStats(On.RoR2.CharacterBody.orig_RecalculateStats orig, CharacterBody self)
        {
            orig(self);
        }
    }
}
