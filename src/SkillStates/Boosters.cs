/*
 * Movement and overcharge states for one survivor, run by RoR2's entity state machine.
 * JallatixBoostCharge waits for skill3 to be released and then hands over to JallatixBoostAction,
 * which flies along the model's local axes on a height curve. JallatixDirectionalBoost is a flat
 * dash that follows move input. JallatixOvercharge builds charge while skill4 is held and passes
 * it to JallatixScattercannon by writing it into the y scale of the CAMORef child transform. The
 * cannon reads that value on entry and zeroes it when done. Meanwhile it fires a blast at the
 * aimed point each physics tick, cycling through four fire points and spawning a beam effect per
 * shot.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using BelnoTra.Modules;
using static BelnoTra.SkillStates.JallatixHurtAOECharge;

namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Aimed thruster dash entered from JallatixBoostCharge. It drives motion along the model's
    /// local axes for duration seconds, then hands off to the main state with a fixed exit speed.
    /// </summary>
    public class JallatixBoostAction : BaseSkillState
    {
        /// <summary>
        /// A helper object made when the state is constructed, placed at the model and turned
        /// toward the target on entry; OnExit destroys it so it does not outlive the dash.
        /// </summary>
        GameObject refTransform = new GameObject();
        private Vector3 forwardDirection;
        private Animator animator;
        private Vector3 previousPosition;
        private Vector3 targetLocation;
        private Vector3 targetDirection;

        /// <summary>
        /// Length of the dash in seconds and the divisor of every curve in FixedUpdate;
        /// JallatixDirectionalBoost also reads it for its speed curve and animation rate.
        /// </summary>
        public static float duration = 0.5f;
        public static float initialSpeedCoefficient = 5f;
        public static float finalSpeedCoefficient = 2.5f;
        /// <summary>
        /// Outer control values of the height curve built in FixedUpdate; Detour is its middle
        /// control value.
        /// </summary>
        private float start = -0.5f;
        private float end = 0.5f;
        public static string dodgeSoundString = "JallatixMachinistJallatixBoostAction";
        public static float dodgeFOV = global::EntityStates.Commando.DodgeState.dodgeFOV;

        private float Detour = 0;
        private float startBlend = 0;
        private float endBlend = 1;
        private float height = 0;

        /// <summary>
        /// Steepness of the speed envelope: speed ramps from zero to full over the first 1/20 of
        /// the dash and back to zero over the last 1/20.
        /// </summary>
        private float velocityDisplace = 20f;

        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private OverlapAttack attack;

        /// <summary>
        /// Scales the per-tick speed; divided by duration (0.5) it gives 5000, which FixedUpdate
        /// multiplies by Time.fixedDeltaTime.
        /// </summary>
        private static float distance = 2500f;

        public override void OnEnter()
        {
            base.OnEnter();
            Util.PlaySound(EntityStates.Commando.SlideState.soundString, gameObject);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");

            animator = GetModelAnimator();

            // Aim direction, not move input, sets the heading; the target point 10 units along it
            // only orients CAMORef and refTransform.
            targetDirection = getMovementVector();
            targetLocation = base.transform.position + (targetDirection * 10);

            // Fall damage is ignored for the whole dash; OnExit clears the flag again.
            characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;

            previousPosition = transform.position;

            // Passing duration fits the roll animation to the length of the dash.
            PlayAnimation("FullBody, Override", "Roll", "Roll.playbackRate", duration, 0.0f);

            base.characterDirection.forward = getMovementVector();
            CAMORef.transform.LookAt(targetLocation);

            refTransform.transform.position = modelTransform.position;
            refTransform.transform.LookAt(targetLocation, Vector3.up);

            characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
        }

        protected Vector3 getMovementVector()
        {
            return inputBank.aimDirection;
        }
        /// <summary>
        /// Writes a numbered checkpoint to the debug log; FixedUpdate calls it between its steps.
        /// </summary>
        public void ql(int no)
        {
            Log.Debug("Line: " + no.ToString());
        }

        public override void FixedUpdate()
        {
            ql(1);
            base.FixedUpdate();
            ql(2);
            // Envelope in 0..1 with t = fixedAge / duration: the first factor is min(20t, 1) and
            // the second min(20 - 20t, 1), both clamped at 0. At t = 0.01 it is 0.2, from t = 0.05
            // to 0.95 it is 1, at t = 0.99 it is 0.2, and from t = 1 on it is 0, so the motor is
            // held still until the state leaves.
            float SnapDisp = Mathf.Clamp(velocityDisplace * (fixedAge / duration), 0, 1f) * Mathf.Clamp(velocityDisplace - (velocityDisplace * (fixedAge / duration)), 0, 1f);
            ql(3);
            float t = fixedAge / duration;
            ql(4);
            // A quadratic Bezier over start, Detour and end. With -0.5, 0 and 0.5 it reduces to
            // height = t - 0.5: -0.5 at entry, 0 halfway, 0.5 at the end.
            startBlend = (start * (1-t)) + (Detour * t);
            endBlend = (Detour * (1-t)) + (end * t);
            ql(5);
            height = (startBlend * (1 - t)) + (endBlend * t);

            // Local direction tilting from down-forward to up-forward: (0, -0.5, 1.5) at entry,
            // (0, 0, 1) halfway, (0, 0.5, 0.5) at the end. y and z always sum to 1, so the
            // vector's length changes along the way.
            Vector3 direction = new Vector3(0, height, 1 - (height));
            ql(6);

            ql(7);
            if (base.characterMotor && base.characterDirection)
            {
                base.characterDirection.forward = getMovementVector();
                // Velocity is overwritten each tick, so gravity and earlier motion do not build
                // up; TransformDirection turns the local direction by the model's rotation.
                // Halfway the speed is 1 × 1 × 5000 × fixedDeltaTime, which for a 0.02 s step is
                // 100 units per second.
                base.characterMotor.velocity = ((SnapDisp) * (GetModelTransform().transform.TransformDirection(direction)) * (distance * 1/duration) * Time.fixedDeltaTime);
            }
            ql(8);
            // Only the authority ends the dash. The exit velocity uses the direction at the
            // current t, about (0, 0.5, 0.5) in model space, times 50, so the character leaves
            // moving up and forward at about 35 units per second.
            if (base.isAuthority && base.fixedAge >= duration)
            {
                base.characterMotor.velocity = (GetModelTransform().transform.TransformDirection(direction) * 50);
                outer.SetNextStateToMain();
                return;
            }
        }

        public override void OnExit()
        {
            // Clears any FOV override and the air-control lock, then lifts the fall-damage
            // immunity set on entry.
            if (base.cameraTargetParams) base.cameraTargetParams.fovOverride = -1f;
            base.characterMotor.disableAirControlUntilCollision = false;
            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            Destroy(refTransform);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        /// <summary>
        /// Writes forwardDirection as a Vector3; OnDeserialize must read back the same type in the
        /// same order.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(forwardDirection);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            forwardDirection = reader.ReadVector3();
        }
    }

    /// <summary>
    /// Holds while skill3 is down, then moves to JallatixBoostAction. Only the authority advances
    /// the state.
    /// </summary>
    public class JallatixBoostCharge : BaseSkillState
    {
        public float duration = 0.25f;

        private float rollSpeed;
        private Vector3 forwardDirection;
        private bool released = false;
        private float maxcharge = 2;

        public static float initialSpeedCoefficient = 5f;
        public static float finalSpeedCoefficient = 2.5f;
        public float minDuration = 0.1f;

        public static string dodgeSoundString = "JallatixMachinistRoll";
        public static float dodgeFOV = global::EntityStates.Commando.DodgeState.dodgeFOV;

        private Animator animator;
        private Vector3 previousPosition;
        private Vector3 targetLocation;
        private Vector3 targetDirection;

        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Vector3 Camo;

        public override void OnEnter()
        {
            base.OnEnter();
            animator = GetModelAnimator();

            targetDirection = getMovementVector();
            targetLocation = base.transform.position + (targetDirection * 10);

            // ThrusterWarble stays on for the whole charge and OnExit turns it off.
            animator.SetBool("ThrusterWarble", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            Camo = CAMORef.localScale;
            previousPosition = transform.position;
            int Bullets = 1;

            // Stocks above the skill's base maximum; d / 2 is integer division, so three extra
            // stocks give Bullets = 1 + 1 = 2.
            int d = this.activatorSkillSlot.maxStock - this.activatorSkillSlot.baseSkill.baseMaxStock;

            Bullets += d / 2;
        }

        protected Vector3 getMovementVector()
        {
            return inputBank.aimDirection;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Keeps the aim pose up and turns the body toward the aim on every tick while the
            // charge holds.
            base.characterBody.SetAimTimer(1f);
            base.characterDirection.forward = getMovementVector();

            if (base.isAuthority)
            {
                // A missing input bank counts as released. Once released, the state moves to
                // JallatixBoostAction on that same tick, so a tap passes straight through on the
                // first authority tick.
                if (!released && (!inputBank || !inputBank.skill3.down))
                {
                    released = true;
                }
                if(released)
                {
                    outer.SetNextState(new JallatixBoostAction());
                    return;
                }
            }
        }

        public override void OnExit()
        {
            // Undoes the charge's FOV, spread bloom and thruster animator flag whether the state
            // ends by release or by interruption.
            if (cameraTargetParams) cameraTargetParams.fovOverride = -1f;
            characterBody.SetSpreadBloom(0.0f, true);
            animator.SetBool("ThrusterWarble", false);
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Death priority means only a death-level state can interrupt the charge.
            return InterruptPriority.Death;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(forwardDirection);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            forwardDirection = reader.ReadVector3();
        }
    }

    /// <summary>
    /// Flat dash that follows move input and falls back to facing, slowing from ten times to one
    /// times a base speed of 7 over its length.
    /// </summary>
    internal class JallatixDirectionalBoost : BaseSkillState
    {
        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Animator animator;

        private Vector3 direction;

        private float Duration = 0.5f;
        private int AfterBurnerCount = 0;
        private int layerIndex;
        private bool presstest = false;

        private static float DodgeMultiplier = 10;

        protected Vector3 GetDirection()
        {
            // Move input if there is any, otherwise the body's facing, as a unit vector.
            return ((inputBank.moveVector == Vector3.zero) ? characterDirection.forward : inputBank.moveVector).normalized;
        }

        /// <summary>
        /// This falls back to the dash's current direction, so the heading taken on entry holds.
        /// </summary>
        protected Vector3 GetDirection2()
        {
            return ((inputBank.moveVector == Vector3.zero) ? direction : inputBank.moveVector).normalized;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            animator = GetModelAnimator();
            // EndDirectional stays false while the dash runs; OnExit sets it true so the animator
            // can leave the pose.
            animator.SetBool("EndDirectional", false);
            layerIndex = animator.GetLayerIndex("Fullbody, Override");
            PlayAnimation("FullBody, Override", "EnterDirectional", "EnterDirectional.playbackRate", JallatixBoostAction.duration, 0.0f);

            Util.PlaySound(EntityStates.Commando.SlideState.soundString, gameObject);

            // Only the horizontal part is kept, scaled to length 7.
            direction = GetDirection();
            direction.y = 0;
            direction = direction.normalized * 7;

            AfterBurnerCount = 1;
            // Same stock count as in JallatixBoostCharge: 1 plus extra stocks / 2, rounded down.
            int d = this.activatorSkillSlot.maxStock - this.activatorSkillSlot.baseSkill.baseMaxStock;

            AfterBurnerCount += d / 2;
        }

        public override void FixedUpdate()
        {
            // The heading is re-read every tick, so the dash can be steered; zeroing y also sets
            // vertical velocity to zero, so the character does not fall during it.
            direction = GetDirection2();
            direction.y = 0;
            direction = direction.normalized * 7;
            base.FixedUpdate();
            // This uses JallatixBoostAction.duration (0.5) for both the speed curve and the
            // animation rate, so changing that field also changes this dash.
            float t = fixedAge / JallatixBoostAction.duration;

            // Speed = 7 × clamp(10 - 10t, 1, 10): 70 at entry, 35 at 0.25 s, and the floor of 7
            // from 0.45 s until the dash ends at Duration 0.5 s.
            base.characterMotor.velocity = (direction) * Mathf.Clamp((DodgeMultiplier - (DodgeMultiplier * t)), 1, DodgeMultiplier);

            if (base.isAuthority && base.fixedAge >= Duration)
            {
                outer.SetNextStateToMain();
                return;
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Any priority may interrupt this dash, unlike the Skill minimum of
            // JallatixBoostAction.
            return InterruptPriority.Any;
        }
        public override void OnExit()
        {
            Log.Debug("Ends animation");
            GetModelAnimator().SetBool("EndDirectional", true);
            base.OnExit();
        }
    }

    /// <summary>
    /// Reuses JallatixAOECharge and only changes the state that getNextState returns.
    /// </summary>
    internal class JallatixHurtAOECharge : JallatixAOECharge
    {
        protected override EntityState getNextState()
        {
            return new hurtAOE();
        }
    }

    /// <summary>
    /// Charge state for the overcharge (skill4). The charge is handed to JallatixScattercannon
    /// through the y scale of the CAMORef child, not through a field.
    /// </summary>
    internal class JallatixOvercharge : BaseSkillState
    { 
        public static GameObject tracerEffectPrefab = RoR2.LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");

        public static float damageCoefficient = 2.6f;
        public static float procCoefficient = 2f;
        public static float baseDuration = 0.5f;
        public static float force = 800f;
        public static float recoil = 3f;
        public static float range = 256f;
        private float duration;
        private float maxcharge = 2;
        private float chargerate = 1f;
        private float fireTime = 0f;
        private bool hasFired = false;
        private string muzzleString;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private float thisloopFirePos = 0;
        private bool released = false;
        private bool secondpress = false;

        protected Animator animator;

        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private float progress = 0;
        private Vector3 Camo;
        GameObject ReadyLeft;
        GameObject ReadyRight;
        private bool pinged = false;
        private float storedAge = 0f;
        private IndicatorHolder Creator;

        private uint enterSoundID;

        public override void OnEnter()
        {
            base.OnEnter();
            // Higher attack speed shortens the minimum time before firing: at 2 it is 0.25 s. The
            // charge sounds are scaled by the same value.
            duration = baseDuration / this.attackSpeedStat;
            enterSoundID = Util.PlayAttackSpeedSound(global::EntityStates.TitanMonster.ChargeMegaLaser.chargeAttackSoundString, this.gameObject, 1.5f * duration);
            Util.PlayAttackSpeedSound(global::EntityStates.Captain.Weapon.ChargeCaptainShotgun.playChargeSoundString, this.gameObject, 2.1f / duration);

            fireTime = 0.2f * duration;
            base.characterBody.SetAimTimer(2f);
            muzzleString = "FirePoint1";
            animator = GetModelAnimator();
            base.StartAimMode(0.5f + duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;

            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            FP = "FirePoint2";
            Camo = CAMORef.localScale;
            // maxcharge grows with attack speed, but so does the fill rate in FixedUpdate, so a
            // full charge takes 2 / chargerate = 2 s at any attack speed.
            maxcharge *= this.attackSpeedStat;
            // IndicatorHolder makes the left and right ready markers here; playready shows them at
            // full charge and killready removes them in OnExit.
            Creator = new IndicatorHolder();
            ReadyRight = Creator.CreateReadyRight(component);
            ReadyLeft = Creator.CreateReadyLeft(component);
        }

        public override void OnExit()
        {
            // Removes the ready markers, resets bloom and the GunCharge blend and stops the charge
            // sound, whichever way the state ends.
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

            // progress rises by attackSpeed × fixedDeltaTime per tick and stops at maxcharge.
            // Writing it to Camo.y and then to CAMORef's scale is what hands the charge to
            // JallatixScattercannon.
            progress = Mathf.Clamp(progress + (this.attackSpeedStat * Time.fixedDeltaTime * chargerate), 0, maxcharge);
            Camo.y = progress;
            float Charge = Mathf.Clamp(progress / maxcharge, 0, 1);
            base.characterBody.SetSpreadBloom(Charge, true);
            animator.SetFloat("GunCharge", Mathf.Clamp(Charge, 0, 0.99f));
            // On the first tick at full charge the charge sound stops, the ready markers play and
            // storedAge marks the start of the sweet-spot window. pinged takes playready's result,
            // so if that is false this repeats next tick and storedAge moves forward.
            if (Charge >= 1)
            {
                if (pinged == false)
                {
                    AkSoundEngine.StopPlayingID(enterSoundID);
                    pinged = Creator.playready(ReadyLeft, ReadyRight, component, gameObject, 3);
                    storedAge = base.fixedAge;
                }
            }
            base.characterBody.SetSpreadBloom(Charge, true);
            animator.SetFloat("GunCharge", Mathf.Clamp(Charge, 0, 0.99f));
            CAMORef.localScale = Camo;

            // Firing needs a release and then a second press of skill4; holding the first press
            // only charges. The second press also waits until fixedAge reaches duration.
            if (released == false)
                if (!base.inputBank.skill4.down) released = true;

            if (released)
                if (base.inputBank.skill4.down) secondpress = true;

            if (secondpress)
                if (base.fixedAge >= duration)
                {
                    // Pressing within 0.5 s of full charge multiplies the handed-over charge by
                    // 1.5. At attack speed 1, 2 becomes 3, which JallatixScattercannon treats as
                    // the sweet spot.
                    if (base.fixedAge - storedAge < 0.5f && Charge >= 1)
                        Camo.y = progress * 1.5f;
                    CAMORef.localScale = Camo;
                    this.outer.SetNextState(new JallatixScattercannon());
                    return;
                }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Pain priority or higher can interrupt the charge.
            return InterruptPriority.Pain;
        }

        public enum FirePort
        {
            topL,
            topR,
            BottomL,
            BottomR
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // fireport is sent as a single byte and cast back to the enum on read.
            writer.Write((byte)fireport);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            fireport = (ElectroBoltCannon.FirePort)reader.ReadByte();
        }

        private ElectroBoltCannon.FirePort fireport;
    }

    /// <summary>
    /// Beam whose length in time is set by the charge read from CAMORef's y scale, which it also
    /// spends as a damage multiplier before clearing it.
    /// </summary>
    internal class JallatixScattercannon : BaseSkillState
    {
        public static GameObject tracerEffectPrefab = RoR2.LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");

        public static float damageCoefficient = 22.5f;
        public static float procCoefficient = 12f;
        public static float baseDuration = 0.5f;
        public static float force = 600f;
        public static float recoil = 6f;
        public static float range = 500f;
        private float duration;
        private float fireTime = 0f;
        private bool hasFired = false;
        private string muzzleString;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private float thisloopFirePos = 0;
        private float timeAtStart = 0;
        private bool SweetSpot = false;

        protected Animator animator;

        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Vector3 Camo;

        private int firePointNumber = 1;
        private bool flip = false;

        public override void OnEnter()
        {
            base.OnEnter();
            // The loop sound started here is stopped in OnExit.
            Util.PlaySound(EntityStates.TitanMonster.FireMegaLaser.playLoopSoundString, gameObject);

            Ray aimRay = base.GetAimRay();
            duration = baseDuration;

            base.characterBody.SetAimTimer(2f);
            muzzleString = "FirePoint1";
            animator = GetModelAnimator();
            base.StartAimMode(0.5f + duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;

            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            FP = "FirePoint2";
            Camo = CAMORef.localScale;

            // Firing time is 0.5 × (charge + 0.1), capped at 5 s. At attack speed 1 a full charge
            // of 2 gives 1.05 s; a sweet-spot charge of 3 gives 1.55 s, because this is computed
            // before the division below.
            fireTime = baseDuration * Mathf.Clamp(Camo.y + 0.1f, 0, 10);
            animator.SetFloat("GunCharge", 0.9f);

            // The charge particles are shrunk to nothing here and deactivated in OnExit.
            component.FindChild("OverChargeParticle1").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverChargeParticle2").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverchargeParticle3").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverChargeParticle4").gameObject.transform.localScale = Vector3.zero;
            timeAtStart = Time.timeSinceLevelLoad;

            // Only a charge above the full one (2 x attack speed) counts here. Damage then uses the
            // full charge.
            if (Camo.y > 2 * attackSpeedStat)
            {
                SweetSpot = true;
                // Dividing by 1.5 undoes JallatixOvercharge's bonus, so 3 goes back to 2.
                Camo.y /= 1.5f;
            }
        }

        public override void OnExit()
        {
            // Stops the loop sound from OnEnter, turns the charge particles off and resets the
            // GunCharge blend.
            Util.PlaySound(EntityStates.TitanMonster.FireMegaLaser.stopLoopSoundString, gameObject);
            component.FindChild("OverChargeParticle1").gameObject.SetActive(false);
            component.FindChild("OverChargeParticle2").gameObject.SetActive(false);
            component.FindChild("OverchargeParticle3").gameObject.SetActive(false);
            component.FindChild("OverChargeParticle4").gameObject.SetActive(false);

            animator.SetFloat("GunCharge", 0f);
            base.OnExit();
        }

        /// <summary>
        /// Places the given beam object at the fire point, points it at the hit point and spawns it
        /// as a networked effect. V.z carries the beam length: startSpeed becomes 25 × V.z before z
        /// is reset to 1 for the scale, so a 40-unit beam (V.z 4) gets startSpeed 100. The passed
        /// object's own transform and particle settings are changed before it is spawned.
        /// </summary>
        public void spawnLaser(string FPoint, ChildLocator component, Vector3 vector, Vector3 V, Vector3 StartVector, GameObject LaserCopy1)
        {
            Transform modelTransform1 = component.FindChild(FPoint);
            GameObject LaserCopy = LaserCopy1;
            LaserCopy.transform.position = StartVector;
            float BeamLength = V.z;
            ParticleSystem.MainModule PCG = LaserCopy.GetComponent<ParticleSystem>().main;
            PCG.startSpeed = 25 * BeamLength;
            V.z = 1;
            LaserCopy.transform.localScale = V;
            LaserCopy.transform.LookAt(vector);
            EffectManager.SimpleEffect(LaserCopy, LaserCopy.transform.position, LaserCopy.transform.rotation, true);
        }

        public void ElectroBoltFire(string FPoint, ChildLocator component, int modifier)
        {
            muzzleString = FPoint;
            Transform modelTransform1 = component.FindChild(FPoint);
            // The child index lets the hit effect follow this fire point through the child
            // locator.
            int CF = component.FindChildIndex(FPoint);
            EffectManager.SimpleMuzzleFlash(global::EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, gameObject, muzzleString, false);

            // The muzzle flash above plays on every peer; the raycast, damage and beam effect run
            // only on the authority.
            if (base.isAuthority)
            {
                Ray aimRay = base.GetAimRay();
                GameObject tracerEffect1 = null;
                GameObject Prefab = null;
                if (modifier == 0)
                {
                    tracerEffect1 = tracerEffectPrefab;
                    Prefab = global::EntityStates.Commando.CommandoWeapon.FirePistol2.hitEffectPrefab;
                }

                modifier = 1;

                // The hit point defaults to the full 500-unit range along the aim and is pulled in
                // to the first world, default or entityPrecise hit; the ray starts at the fire
                // point, not the camera.
                Vector3 Pos1 = modelTransform1.position + aimRay.direction * range;
                aimRay.origin = modelTransform1.position;

                RaycastHit raycastHit;
                if (Physics.Raycast(aimRay, out raycastHit, range, (int)LayerIndex.world.mask | (int)LayerIndex.defaultLayer.mask | (int)LayerIndex.entityPrecise.mask))
                {
                    Pos1 = raycastHit.point;
                }
                // Damage scales with the remaining charge; SweetSpot multiplies it by 5 on the
                // first shot only and is then cleared.
                float dmg = damageStat * damageCoefficient * Camo.y;

                if (SweetSpot)
                {
                    dmg = dmg * 5;
                    SweetSpot = false;
                }

                // Damage, force and proc are scaled by Time.deltaTime, which inside FixedUpdate is
                // the fixed step, so they act as per-second rates. With damage stat 12 and charge
                // 2, a target inside the 4-unit radius takes about 12 × 22.5 × 2 = 540 damage per
                // second of beam.
                BlastAttack x = new BlastAttack()
                {
                    attacker = base.gameObject,
                    inflictor = base.gameObject,
                    teamIndex = TeamComponent.GetObjectTeam(base.gameObject),
                    baseDamage = dmg * Time.deltaTime,
                    baseForce = force * Camo.y * Time.deltaTime,
                    position = Pos1,
                    radius = 4,
                    falloffModel = BlastAttack.FalloffModel.None,
                    procCoefficient = procCoefficient * Camo.y * Time.deltaTime,
                };
                x.procChainMask = default(ProcChainMask);
                // Crit is rolled separately for each blast.
                x.crit = base.RollCrit();
                x.Fire();

                if (this.modelTransform)
                {
                    if (this.component)
                    {
                        EffectData effectData = new EffectData
                        {
                            origin = Pos1,
                            start = modelTransform1.position + (aimRay.direction * aimRay.direction.magnitude * 20)
                        };
                        effectData.SetChildLocatorTransformReference(base.gameObject, CF);

                        // z holds the beam length in tenths of the distance, for spawnLaser.
                        Vector3 V = new Vector3(1, 1, Vector3.Distance(modelTransform1.position, Pos1) / 10);
                        //Overcharge Beam
                        spawnLaser(FPoint, component, Pos1, V, modelTransform1.position, Assets.OverchargeShot2);
                        EffectManager.SpawnEffect(EntityStates.GolemMonster.FireLaser.hitEffectPrefab, effectData, true);
                    }
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            animator.SetBool("attacking", true);
            base.characterBody.SetAimTimer(1f);

            // Fire points cycle FirePoint1 to FirePoint4 and wrap, one per shot.
            string message = "FirePoint" + firePointNumber.ToString();
            
            if(flip == false)
            {
                ElectroBoltFire(message, component, 0);
                firePointNumber++;
                if (firePointNumber > 4) firePointNumber = 1;
            }
            else
            {
                flip = !flip;
            }

            // The authority ends the beam at fireTime. It re-reads CAMORef's scale so x and z keep
            // their values and only the charge in y goes back to 0.
            if (base.fixedAge >= fireTime)
                if (base.isAuthority)
                {
                    Camo = CAMORef.localScale;
                    Camo.y = 0;
                    CAMORef.localScale = Camo;
                    this.outer.SetNextStateToMain();
                    return;
                }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
    }
}
