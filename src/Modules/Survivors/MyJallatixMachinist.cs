/*
 * Defines a playable survivor by overriding SurvivorBase members with fixed data: names and
 * tokens, a stat block, per-renderer materials, and the skills and skins built at setup.
 * InitializeSkills creates eight SkillDefs from SkillDefInfo records and attaches them to
 * bodyPrefab: three primaries, two secondaries, two utilities and one special. InitializeSkins
 * finds the model through bodyPrefab's ModelLocator and adds a ModelSkinController. It gives that
 * controller a default skin and a mastery skin that swap meshes and materials by renderer index.
 * Both skin methods read bodyPrefab, so the base class must have built it before they run.
 */
using BepInEx.Configuration;
using BelnoTra.Modules.Characters;
using BelnoTra.SkillStates;
using RoR2;
using R2API;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using EntityStates;
using UnityObject = UnityEngine.Object;

namespace BelnoTra.Modules.Survivors
{
    /// <summary>
    /// Holds no per-instance state of its own that the shown methods read; each Initialize override
    /// works only from bodyPrefab, the asset bundle and the helper modules.
    /// </summary>
    internal class MyJallatixMachinist : SurvivorBase
    {
        /// <summary>
        /// Token prefix shared by the body. The skill tokens below are built as "NorlaLio" +
        /// "_JallatixMachinist_BODY_...", which spells the same prefix, so renaming one means
        /// renaming both.
        /// </summary>
        public const string JallatixMachinist_PREFIX = "NorlaLio_JallatixMachinist_BODY_";

        /// <summary>
        /// Short body name handed to the base class; bodyInfo.bodyName below holds the longer
        /// "JallatixMachinistBody" form.
        /// </summary>
        public override string bodyName => "JallatixMachinist";
        public override string survivorTokenPrefix => JallatixMachinist_PREFIX;
        /// <summary>
        /// Returns null, so this class supplies no unlockable to gate the character itself.
        /// </summary>
        public override UnlockableDef characterUnlockableDef => null;
        /// <summary>
        /// Plain GenericCharacterMain is used as the body's main state, with no custom movement
        /// state.
        /// </summary>
        public override Type characterMainState => typeof(GenericCharacterMain);
        /// <summary>
        /// Expression-bodied, so every read builds a new JallatixMachinistItemDisplays instance.
        /// </summary>
        public override ItemDisplaysBase itemDisplays => new JallatixMachinistItemDisplays();
        /// <summary>
        /// Returns null, so no config entry is offered for switching the character on or off.
        /// </summary>
        public override ConfigEntry<bool> characterEnabledConfig => null;
        private ChildLocator Locator;
        private static UnlockableDef masterySkinUnlockableDef;

        /// <summary>
        /// Adds nothing to the base setup; it only forwards to the base method.
        /// </summary>
        public override void InitializeCharacter()
        {
            base.InitializeCharacter();
        }

        /// <summary>
        /// Empty. The only unlockable used here, the mastery skin's, comes from JallatixUnlockables
        /// instead.
        /// </summary>
        public override void InitializeUnlockables()
        {
        }

        /// <summary>
        /// Empty; no hitboxes are registered for this body.
        /// </summary>
        public override void InitializeHitboxes()
        {
        }

        /// <summary>
        /// Each skill follows the same three steps: fill a SkillDefInfo, turn it into a SkillDef
        /// with Skills.CreateSkillDef, then add it to a slot on bodyPrefab.
        /// </summary>
        public override void InitializeSkills()
        {
            // Runs before any Add...Skills call below, because those calls attach defs to the
            // skill slots on bodyPrefab.
            Skills.CreateSkillFamilies(bodyPrefab, true);

            // Together with "_JallatixMachinist_BODY_" this gives the same text as
            // JallatixMachinist_PREFIX.
            string prefix = "NorlaLio";

            // Declared outside the braces so the def can be used after the inner block that builds
            // it.
            SkillDef ElectroBolt = null;
            {
                // A one-stock primary with no recharge delay. Because mustKeyPress is true,
                // holding the key does not refire it, and each shot needs a new press. It is the
                // only primary with canceledFromSprinting false, so sprinting does not end its
                // charge state.
                var charge = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_ELECTROBOLTCANNON",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_ELECTROBOLTCANNON_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_ELECTROBOLTCANNON_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texElectroIcon"),

                    activationState = new SerializableEntityStateType(typeof(ElectroBoltCharge)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 1,
                    baseRechargeInterval = 0f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = false,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.Any,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                // The name and description fields must match localization tokens, so editing any
                // of these strings means editing the token text as well.
                ElectroBolt = Skills.CreateSkillDef(charge);
            }
            Skills.AddPrimarySkills(bodyPrefab, ElectroBolt);

            SkillDef PulseCannon = null;
            {
                // Same stock numbers as ElectroBolt, but mustKeyPress is false, so holding the key
                // keeps re-entering Shoot. Sprinting also cancels it.
                var pulse = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_PULSECANNON",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_PULSECANNON_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_PULSECANNON_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texPulseIcon"),

                    activationState = new SerializableEntityStateType(typeof(Shoot)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 1,
                    baseRechargeInterval = 0f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = true,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.Any,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = false,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                // Built as a separate def, so it shares no stock or cooldown with ElectroBolt even
                // though both run on the "Weapon" machine.
                PulseCannon = Skills.CreateSkillDef(pulse);
            }
            Skills.AddPrimarySkills(bodyPrefab, PulseCannon);

            SkillDef ScatterCannon = null;
            {
                // The only primary with resetCooldownTimerOnUse true, so each use restarts its
                // recharge timer. Apart from that and its activation state, its settings match
                // PulseCannon.
                var scatter = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_SCATTERCANNON",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_SCATTERCANNON_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_SCATTERCANNON_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RapidFireIcon"),

                    activationState = new SerializableEntityStateType(typeof(JallatixScattergun)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 1,
                    baseRechargeInterval = 0f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = true,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.Any,
                    resetCooldownTimerOnUse = true,
                    isCombatSkill = true,
                    mustKeyPress = false,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                // The icon key "RapidFireIcon" is loaded as given; a missing asset would leave
                // skillIcon null.
                ScatterCannon = Skills.CreateSkillDef(scatter);
            }
            Skills.AddPrimarySkills(bodyPrefab, ScatterCannon);

            SkillDef JallatixDumbFireRocket = null;
            {
                // Holds up to 2 stocks, and each 4 second recharge restores 1. Taking it from
                // empty to full takes 2 x 4 = 8 seconds. With beginSkillCooldownOnSkillEnd true,
                // that timer starts only once the JallatixAOECharge state ends. Priority Skill
                // means higher-priority states can interrupt it.
                var dumbfire = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_MURATHDUMBFIREROCKET",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_MURATHDUMBFIREROCKET_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_MURATHDUMBFIREROCKET_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texDumbIcon"),

                    activationState = new SerializableEntityStateType(typeof(JallatixAOECharge)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 2,
                    baseRechargeInterval = 4f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = true,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.Skill,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                JallatixDumbFireRocket = Skills.CreateSkillDef(dumbfire);
            }
            // Offered in the secondary slot alongside JallatixMagMine, which is added next.
            Skills.AddSecondarySkills(bodyPrefab, JallatixDumbFireRocket);

            SkillDef JallatixMagMine = null;
            {
                // Same stock and recharge numbers as the rocket (2 stocks, 4 seconds each), but it
                // enters JallatixHurtAOECharge and uses its own icon.
                var magmine = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_MURATHMAGMINE",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_MURATHMAGMINE_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_MURATHMAGMINE_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texDumbHurtIcon"),

                    activationState = new SerializableEntityStateType(typeof(JallatixHurtAOECharge)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 2,
                    baseRechargeInterval = 4f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = true,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.Skill,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                JallatixMagMine = Skills.CreateSkillDef(magmine);
            }
            Skills.AddSecondarySkills(bodyPrefab, JallatixMagMine);

            // Both utility skills run on the "Slide" machine rather than "Weapon", so they can be
            // active at the same time as a primary or secondary state.
            SkillDef JallatixBoost = null;
            {
                // skillName and skillNameToken hold the same string. beginSkillCooldownOnSkillEnd
                // is false, so the 2.5 second recharge counts down while the boost state is still
                // running. With cancelSprintingOnActivation false and the KEYWORD_AGILE keyword,
                // using it does not stop sprinting.
                var boost = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_UTILITY_ROLL_NAME",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_UTILITY_ROLL_NAME",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_UTILITY_ROLL_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texBoostIcon"),

                    activationState = new SerializableEntityStateType(typeof(JallatixBoostCharge)),
                    activationStateMachineName = "Slide",
                    baseMaxStock = 1,
                    baseRechargeInterval = 2.5f,
                    beginSkillCooldownOnSkillEnd = false,
                    canceledFromSprinting = false,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.PrioritySkill,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    cancelSprintingOnActivation = false,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1,
                    keywordTokens = new string[] { "KEYWORD_AGILE" }
                };
                JallatixBoost = Skills.CreateSkillDef(boost);
            }
            Skills.AddUtilitySkills(bodyPrefab, JallatixBoost);

            SkillDef JallatixBoost2 = null;
            {
                // Holds 4 stocks, and each 2 second recharge restores 1. Going from empty back to
                // 4 takes 4 x 2 = 8 seconds, with the timer running during the state.
                var boost = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_UTILITY_DIRECTIONAL_NAME",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_UTILITY_DIRECTIONAL_NAME",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_UTILITY_DIRECTIONAL_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texBoostIcon2"),

                    activationState = new SerializableEntityStateType(typeof(JallatixDirectionalBoost)),
                    activationStateMachineName = "Slide",
                    baseMaxStock = 4,
                    baseRechargeInterval = 2f,
                    beginSkillCooldownOnSkillEnd = false,
                    canceledFromSprinting = false,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.PrioritySkill,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = true,
                    cancelSprintingOnActivation = false,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1,
                    keywordTokens = new string[] { "KEYWORD_AGILE" }
                };
                // Reuses the local name "boost". This is legal because each declaration sits in
                // its own brace block.
                JallatixBoost2 = Skills.CreateSkillDef(boost);
            }
            Skills.AddUtilitySkills(bodyPrefab, JallatixBoost2);

            SkillDef JallatixOvercharge = null;
            {
                // The longest recharge here at 10 seconds, with a single stock. It runs on the
                // "Weapon" machine with PrioritySkill, so entering it can interrupt the primaries
                // and secondaries, whose priorities are Any and Skill.
                var overcharge = new SkillDefInfo
                {
                    skillName = prefix + "_JallatixMachinist_BODY_MURATHOVERCHARGE",
                    skillNameToken = prefix + "_JallatixMachinist_BODY_MURATHOVERCHARGE_TOKEN",
                    skillDescriptionToken = prefix + "_JallatixMachinist_BODY_MURATHOVERCHARGE_DESCRIPTION",
                    skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("texOverchargeIcon"),

                    activationState = new SerializableEntityStateType(typeof(JallatixOvercharge)),
                    activationStateMachineName = "Weapon",
                    baseMaxStock = 1,
                    baseRechargeInterval = 10f,
                    beginSkillCooldownOnSkillEnd = true,
                    canceledFromSprinting = true,
                    forceSprintDuringState = false,
                    fullRestockOnAssign = true,
                    interruptPriority = InterruptPriority.PrioritySkill,
                    resetCooldownTimerOnUse = false,
                    isCombatSkill = true,
                    mustKeyPress = false,
                    cancelSprintingOnActivation = true,
                    rechargeStock = 1,
                    requiredStock = 1,
                    stockToConsume = 1
                };
                JallatixOvercharge = Skills.CreateSkillDef(overcharge);
            }
            // The only special skill, so it is the only choice in that slot.
            Skills.AddSpecialSkills(bodyPrefab, JallatixOvercharge);
        }

        /// <summary>
        /// Returns a copy of defaultRenderers, with materials[i] written into a fixed renderer slot
        /// for each i. Slots 0 and 1 go to the same index. Slot 2 goes to
        /// CharacterBase.instance.mainRendererIndex, slot 3 goes to index 4 and slot 4 goes to
        /// index 9. Any null material, and any index past 4, is skipped.
        /// </summary>
        private static RoR2.CharacterModel.RendererInfo[] SkinRendererInfos(RoR2.CharacterModel.RendererInfo[] defaultRenderers, Material[] materials)
        {
            // The result always has defaultRenderers.Length entries. A non-null material at index
            // 3 or 4 needs at least 5 or 10 entries, or the write below throws.
            RoR2.CharacterModel.RendererInfo[] array = new RoR2.CharacterModel.RendererInfo[defaultRenderers.Length];
            // The assignments below go into this new array, not back into defaultRenderers.
            defaultRenderers.CopyTo(array, 0);
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] != null)
                {
                    // Example: passing { a, null, c } sets array[0] = a, skips index 1 as null,
                    // and writes c to array[mainRendererIndex].
                    if (i != 0 && i != 1)
                    {
                        if (i == 2)
                        {
                            array[CharacterBase.instance.mainRendererIndex].defaultMaterial = materials[i];
                        }
                        else if (i == 3)
                        {
                            array[4].defaultMaterial = materials[i];
                        }
                        else if (i == 4)
                        {
                            array[9].defaultMaterial = materials[i];
                        }
                    }
                    else
                    {
                        array[i].defaultMaterial = materials[i];
                    }
                }
            }
            return array;
        }

        /// <summary>
        /// Builds the default and mastery skins and stores them on a new ModelSkinController
        /// attached to the model object. Both skins use the baseRendererInfos array read here and
        /// index it up to [7], so the model needs at least 8 renderer infos.
        /// </summary>
        public override void InitializeSkins()
        {
            // Searches bodyPrefab and its children. If no ModelLocator is found, the
            // modelTransform read below throws.
            var modelLocator = this.bodyPrefab.GetComponentInChildren<ModelLocator>();

            var model = modelLocator.modelTransform.gameObject;
            var characterModel = model.GetComponent<CharacterModel>();

            var defaultRenderers_Main = characterModel.baseRendererInfos;

            // Starts with no skins. The skins array is set on it only at the very end of this
            // method.
            ModelSkinController skinController = model.AddComponent<ModelSkinController>();

            SkinnedMeshRenderer mainRenderer = characterModel.mainSkinnedMeshRenderer;




            List<SkinDef> skins = new List<SkinDef>();
            #region Default
            // The default skin keeps the base renderer infos unchanged, so its materials are the
            // model's own.
            SkinDef defaultSkin = Skins.CreateSkinDef("NorlaLio_JallatixMachinist_BODY_DEFAULT_SKIN_NAME",
                Assets.mainAssetBundle.LoadAsset<Sprite>("texMainSkin"),
                defaultRenderers_Main,
                mainRenderer,
                model);

            // Each entry pairs a mesh asset with one base renderer, in slot order 0 through 7. The
            // asset names decide which mesh each slot shows.
            defaultSkin.meshReplacements = new SkinDef.MeshReplacement[]
            {
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("RetoHead"),
                    renderer = defaultRenderers_Main[0].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("Guns"),
                    renderer = defaultRenderers_Main[1].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("MainPieces"),
                    renderer = defaultRenderers_Main[2].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("Overalls"),
                    renderer = defaultRenderers_Main[3].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("Gloves"),
                    renderer = defaultRenderers_Main[4].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("Thrusters"),
                    renderer = defaultRenderers_Main[5].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("NewThrusters"),
                    renderer = defaultRenderers_Main[6].renderer
                },
                new SkinDef.MeshReplacement
                {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("Emitters"),
                    renderer = defaultRenderers_Main[7].renderer
                }
            };

            // Added first, so it is element 0 of the final skins array.
            skins.Add(defaultSkin);
            #endregion


            #region MasterySkin
            // CreateHopooMaterial is called once per line, and each value is assigned to the local
            // named on its left.
            var flesh = Materials.CreateHopooMaterial("SpaceManBody");
            var guns = Materials.CreateHopooMaterial("SpaceManGun");
            var clothing = Materials.CreateHopooMaterial("Thruster");
            var thruster = Materials.CreateHopooMaterial("FirePoint");
            var thrust = Materials.CreateHopooMaterial("Thrust");

            // Positions 0 to 2 of this array are read below: [0] and [2] are both the flesh
            // material and [1] is guns.
            Material[] mastery_skinMats = new Material[]
            {
                flesh,
                guns,
                flesh,
                thruster
            };

            // Only one material is passed, so the helper changes only renderer 0. Renderers 1 and
            // 2 are set directly below. Passing them through the helper would have sent index 2 to
            // mainRendererIndex instead of slot 2.
            var masterySkinRendererInfo = SkinRendererInfos(defaultRenderers_Main, new Material[]
            {
                mastery_skinMats[0]
            });

            // Writes into the copied array, so defaultRenderers_Main and the default skin are
            // untouched.
            masterySkinRendererInfo[1].defaultMaterial = mastery_skinMats[1];
            masterySkinRendererInfo[2].defaultMaterial = mastery_skinMats[2];

            // Unlike the default skin, this one is tied to
            // JallatixUnlockables.JallatixMasteryUnlockableDef, which gates it.
            SkinDef masterySkin = Skins.CreateSkinDef("NorlaLio_JallatixMachinist_BODY_MASTERY_SKIN_NAME",
                Assets.mainAssetBundle.LoadAsset<Sprite>("texMasterySkin"),
                masterySkinRendererInfo,
                mainRenderer,
                model,
                JallatixUnlockables.JallatixMasteryUnlockableDef);
            
            // Reads unlockableDef, so JallatixMasteryUnlockableDef must already be set when this
            // runs.
            Log.Debug("MasteryAchievement name = " + masterySkin.unlockableDef.cachedName);
            // Covers renderers 0, 1, 2, 7, 4 and 3, in that order. Renderers 5 and 6 get no
            // replacement entry in this skin. Renderers 4 and 3 both get the "EmptyPlaceholder"
            // mesh asset.
            masterySkin.meshReplacements = new SkinDef.MeshReplacement[]
            {
               new SkinDef.MeshReplacement
               {
                    // Slot 0 is the slot that holds "RetoHead" in the default skin.
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("OxygenTanks"),
                    renderer = defaultRenderers_Main[0].renderer
               },

               new SkinDef.MeshReplacement
               {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("SpaceGuns"),
                    renderer = defaultRenderers_Main[1].renderer
               },

               new SkinDef.MeshReplacement
               {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("SpaceMan"),
                    renderer = defaultRenderers_Main[2].renderer
               },

               new SkinDef.MeshReplacement
               {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("GunEnds"),
                    renderer = defaultRenderers_Main[7].renderer
               },

               new SkinDef.MeshReplacement
               {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("EmptyPlaceholder"),
                    renderer = defaultRenderers_Main[4].renderer
               },

               new SkinDef.MeshReplacement
               {
                    mesh = Assets.mainAssetBundle.LoadAsset<Mesh>("EmptyPlaceholder"),
                    renderer = defaultRenderers_Main[3].renderer
               },
            };

            // Added second, after the default skin, so it is element 1 of the skins array.
            skins.Add(masterySkin);
            #endregion
            // ToArray copies the list into a new array, so later changes to the list would not
            // reach the controller.
            skinController.skins = skins.ToArray();
        }

        /// <summary>
        /// Initial value 10 for this character. The setter lets other code change it after
        /// construction.
        /// </summary>
        internal override int mainRendererIndex { get; set; } = 10;

        // Custom Properties
        public override BodyInfo bodyInfo { get; set; } = new BodyInfo
        {
            bodyName = "JallatixMachinistBody",
            bodyNameToken = "NorlaLio_JallatixMachinist_BODY_NAME",
            subtitleNameToken = "NorlaLio_JallatixMachinist_BODY_SUBTITLE",

            characterPortrait = Assets.mainAssetBundle.LoadAsset<Texture>("texJallatixMachinistIcon"),
            bodyColor = Color.white,
            crosshair = Assets.LoadCrosshair("Captain"),

            podPrefab = RoR2.LegacyResourcesAPI.Load<GameObject>("Prefabs/NetworkedObjects/SurvivorPod"),

            maxHealth = 85f,
            healthRegen = 1.5f,
            armor = 0f,
            jumpCount = 1,
        };

        // Custom Renderers
        public override CustomRendererInfo[] customRendererInfos { get; set; } = new CustomRendererInfo[]
        {
            new CustomRendererInfo
            {
                // There are eight entries. Each CreateHopooMaterial call is separate, so
                // "Clothing" is requested three times. Thrust1 sets only childName and gives no
                // material.
                childName = "Flesh",
                material = Materials.CreateHopooMaterial("Flesh"),
            },
            new CustomRendererInfo
            {
                childName = "Guns",
                material = Materials.CreateHopooMaterial("Guns"),
            },
            new CustomRendererInfo
            {
                childName = "Armour",
                material = Materials.CreateHopooMaterial("Clothing"),
            },
            new CustomRendererInfo
            {
                childName = "Overalls",
                material = Materials.CreateHopooMaterial("Clothing"),
            },
            new CustomRendererInfo
            {
                childName = "Gloves",
                material = Materials.CreateHopooMaterial("Clothing"),
            },
            new CustomRendererInfo
            {
                childName = "Booster",
                material = Materials.CreateHopooMaterial("Thruster"),
            },
            new CustomRendererInfo
            {
                childName = "Thrust1",
            },
            new CustomRendererInfo
            {
                childName = "Emitters",
                material = Materials.CreateHopooMaterial("FirePoint"),
            }
        };
    }
}
