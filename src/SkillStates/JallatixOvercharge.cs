/*
 * Builds a charge each tick, capped at twice the attack speed, and mirrors it into the animator's
 * GunCharge and the spread bloom. IndicatorHolder creates two ready indicators on enter, plays
 * them once the charge is full and removes them on exit. The skill4 button must be let go and
 * pressed again, and the minimum duration must have passed. Control then moves to
 * JallatixScattercannon, with the charge left on the shared child.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Charge state for the cannon. Charge is stored in CAMORef.localScale.y, which
    /// JallatixScattercannon reads as its damage multiplier.
    /// </summary>
    internal class JallatixOvercharge : BaseSkillState
    {
        public static float damageCoefficient = 2.6f;
        public static float procCoefficient = 2f;
        public static float baseDuration = 0.5f;
        public static float force = 800f;
        public static float recoil = 3f;
        public static float range = 256f;
        /// <summary>
        /// Loaded once, when the class is first used, and shared by every instance.
        /// </summary>
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        private float duration;
        private string muzzleString;
        private float maxcharge = 2f;
        private float chargerate = 1f;
        private float fireTime = 0f;
        private bool hasFired = false;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private float thisloopFirePos = 0f;
        private bool released = false;
        private bool secondpress = false;
        private float progress = 0f;
        private bool pinged = false;
        private float storedAge = 0f;
        protected Animator animator;
        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Vector3 Camo;
        private GameObject ReadyLeft;
        private GameObject ReadyRight;
        private IndicatorHolder Creator;
        private uint enterSoundID;
        private ElectroBoltCannon.FirePort fireport = 0;
        public enum FirePort
        {
            topL,
            topR,
            BottomL,
            BottomR,
        }
        public override void OnEnter()
        {
            base.OnEnter();
            // This is the minimum time before a release can fire: 0.5 / attack speed, so 0.25 s at
            // attack speed 2.
            duration = baseDuration / attackSpeedStat;
            enterSoundID = Util.PlayAttackSpeedSound(EntityStates.TitanMonster.ChargeMegaLaser.chargeAttackSoundString, base.gameObject, 1.5f * duration);
            fireTime = 0.2f * duration;
            base.characterBody.SetAimTimer(2f);
            muzzleString = "FirePoint1";
            animator = base.GetModelAnimator();
            base.StartAimMode(0.5f + duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            FP = "FirePoint2";
            Camo = CAMORef.localScale;
            // The cap scales with attack speed, and so does the per-tick gain, so full charge
            // takes about 2 s. At attack speed 1.5 the cap is 3 and the gain 1.5 per second.
            maxcharge *= attackSpeedStat;
            Creator = new IndicatorHolder();
            ReadyRight = Creator.CreateReadyRight(component);
            ReadyLeft = Creator.CreateReadyLeft(component);
        }
        public override void OnExit()
        {
            Creator.killready(ReadyLeft, ReadyRight);
            base.characterBody.SetSpreadBloom(0f, true);
            animator.SetFloat("GunCharge", 0f);
            AkSoundEngine.StopPlayingID(enterSoundID);
            base.OnExit();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            animator.SetBool("attacking", true);
            base.characterBody.SetAimTimer(1f);
            progress = UnityEngine.Mathf.Clamp(progress + attackSpeedStat * UnityEngine.Time.fixedDeltaTime * chargerate, 0f, maxcharge);
            Camo.y = progress;
            float charge = UnityEngine.Mathf.Clamp(progress / maxcharge, 0, 1);
            base.characterBody.SetSpreadBloom(charge, true);
            // The animator value stops at 0.99, so GunCharge does not reach 1 in this state.
            animator.SetFloat("GunCharge", UnityEngine.Mathf.Clamp(charge, 0f, .99f));
            
            if (charge >= 1f)
            {
                // This repeats until playready reports true. storedAge is the age at that attempt
                // and opens the 0.5 s window for the boosted shot.
                if (!pinged)
                {
                    AkSoundEngine.StopPlayingID(enterSoundID);

                    pinged = Creator.playready(ReadyLeft, ReadyRight, component, base.gameObject,3);
                    storedAge = fixedAge;
                }
            }
            base.characterBody.SetSpreadBloom(charge, true);
            animator.SetFloat("GunCharge", UnityEngine.Mathf.Clamp(charge, 0f, .99f));
            // Written back every tick so the shared child's y scale tracks progress. x and z keep
            // the values copied in OnEnter.
            CAMORef.localScale = Camo;
            // The press that entered the state does not count. The button must first be seen up,
            // then down again.
            if (!released && !inputBank.skill4.down)
                released = true;
            if (released && inputBank.skill4.down)
                secondpress = true;
            if (secondpress && fixedAge >= duration)
            {
                // A second press within 0.5 s of reaching full charge raises the multiplier to 1.5
                // times, for example 2 becomes 3. JallatixScattercannon treats more than the full
                // charge as the sweet spot.
                if ((fixedAge - storedAge) < .5f && charge >= 1f)
                    Camo.y = progress * 1.5f;

                CAMORef.localScale = Camo;
                outer.SetNextState(new JallatixScattercannon());
            }

        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
        /// <summary>
        /// fireport is sent as one byte and cast back to the enum on read.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write((byte)fireport);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            fireport = (ElectroBoltCannon.FirePort)reader.ReadByte();
        }
    }
}
