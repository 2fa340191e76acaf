/*
 * Fires the stored charge as a beam of short blasts, cycling through FirePoint1 to FirePoint4.
 * OnEnter reads the charge from CAMORef's y scale, sets the beam's length from it, starts the loop
 * sound and hides the overcharge particles. On the authority, each bolt raycasts along the aim
 * from the fire point, blasts the hit point or the end of range, and spawns a stretched laser and
 * a hit effect. When the beam time is up the authority clears the stored charge and returns to
 * main, and OnExit stops the sound and disables the particles.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    internal class JallatixScattercannon : BaseSkillState
    {
        public static float damageCoefficient = 22.5f;
        public static float procCoefficient = 12f;
        public static float baseDuration = 0.5f;
        public static float force = 600f;
        public static float recoil = 6f;
        public static float range = 500f;
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        private float duration;
        private string muzzleString;
        private float fireTime = 0f;
        private bool hasFired = false;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private float thisloopFirePos = 0f;
        private float timeAtStart = 0f;
        private bool SweetSpot = false;
        protected Animator animator;
        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Vector3 Camo;
        int i = 1;
        private bool flip = false;
        public override void OnEnter()
        {
            base.OnEnter();
            Util.PlaySound(EntityStates.TitanMonster.FireMegaLaser.playLoopSoundString, base.gameObject);
            Ray aimRay = base.GetAimRay();
            duration = baseDuration;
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
            // Beam time grows with charge: 0.5 × (charge + 0.1), capped at 5 s, so a charge of 2
            // gives 1.05 s. It is computed before the sweet-spot reduction. A charge of 3 at
            // attack speed 1 still fires for 1.55 s, while dealing damage at multiplier 2.
            fireTime = baseDuration * Mathf.Clamp(Camo.y + .1f, 0f, 10f);
            animator.SetFloat("GunCharge", .9f);
            // The four overcharge particles are shrunk to zero here and deactivated in OnExit.
            component.FindChild("OverChargeParticle1").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverChargeParticle2").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverchargeParticle3").gameObject.transform.localScale = Vector3.zero;
            component.FindChild("OverChargeParticle4").gameObject.transform.localScale = Vector3.zero;
            timeAtStart = Time.timeSinceLevelLoad;
            // A sweet-spot shot carries more than the full charge (2 x attack speed). It is flagged
            // here and its multiplier is brought back to the full charge, so the extra damage
            // comes only from the one-time x5.
            if (Camo.y > 2f * attackSpeedStat)
            {
                SweetSpot = true;
                Camo.y /= 1.5f;
            }
        }
        public override void OnExit()
        {
            RoR2.Util.PlaySound(EntityStates.TitanMonster.FireMegaLaser.stopLoopSoundString, base.gameObject);
            component.FindChild("OverChargeParticle1").gameObject.SetActive(false);
            component.FindChild("OverChargeParticle2").gameObject.SetActive(false);
            component.FindChild("OverchargeParticle3").gameObject.SetActive(false);
            component.FindChild("OverChargeParticle4").gameObject.SetActive(false);
            animator.SetFloat("GunCharge", 0f);
            base.OnExit();
        }
        /// <summary>
        /// The z of V carries the beam length and sets the particle start speed at 25 per unit. It
        /// is then reset to 1, so only x and y scale the effect. A 40 m beam gives z 4 and a speed
        /// of 100.
        /// </summary>
        public void spawnLaser(string FPoint, ChildLocator component, Vector3 vector, Vector3 V, Vector3 StartVector, GameObject laser)
        {
            laser.transform.position = StartVector;
            float Z = V.z;
            ParticleSystem.MainModule particles = laser.GetComponent<ParticleSystem>().main;
            particles.startSpeed = 25f * Z;
            V.z = 1;
            laser.transform.localScale = V;
            laser.transform.LookAt(vector);
            EffectManager.SimpleEffect(laser, laser.transform.position, laser.transform.rotation, true);
        }
        public void ElectroBoltFire(string FPoint, ChildLocator component, int modifier)
        {
            muzzleString = FPoint;
            Transform firePoint = component.FindChild(FPoint);
            int childIndex = component.FindChildIndex(FPoint);
            EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);
            if (base.isAuthority)
            {
                Ray ray = base.GetAimRay();
                GameObject TracerCase = null;
                GameObject ImpactCase = null;
                if (modifier == 0)
                {
                    TracerCase = tracerEffectPrefab;
                    ImpactCase = EntityStates.Commando.CommandoWeapon.FirePistol2.hitEffectPrefab;
                }
                modifier = 1;
                // The end point defaults to full range along the aim. The ray is moved to start at
                // the fire point, and a hit on the world, default or entityPrecise layers shortens
                // it to the hit point.
                Vector3 point = firePoint.position + ray.direction * range;
                ray.origin = firePoint.position;
                if (Physics.Raycast(ray, out RaycastHit raycastHit, range, LayerIndex.world.mask | LayerIndex.defaultLayer.mask | LayerIndex.entityPrecise.mask))
                {
                    point = raycastHit.point;
                }
                // Damage scales with the stored charge. The ×5 applies to the first bolt only,
                // because the flag is cleared at once.
                float damage = damageStat * damageCoefficient * (Camo.y);
                if (SweetSpot)
                {
                    damage *= 5f;
                    SweetSpot = false;
                }
                // Each blast is scaled by Time.deltaTime, which Unity reports as the fixed step
                // inside FixedUpdate, so the amounts act per second. Damage 12 and charge 2 give
                // 12 × 22.5 × 2 = 540 per second of beam.
                new BlastAttack
                {
                    attacker = base.gameObject,
                    inflictor = base.gameObject,
                    teamIndex = TeamComponent.GetObjectTeam(base.gameObject),
                    baseDamage = damage * Time.deltaTime,
                    baseForce = force * Camo.y * Time.deltaTime,
                    position = point,
                    radius = 4f,
                    falloffModel = BlastAttack.FalloffModel.None,
                    
                    procCoefficient = procCoefficient * Camo.y * Time.deltaTime,
                    procChainMask = default,
                    crit = base.RollCrit(),
                    damageType = DamageType.Generic
                }.Fire();
                    
                if (this.modelTransform)
                {
                    if (component)
                    {
                        // The hit effect starts 20 units ahead of the fire point along the
                        // normalized aim and ends at the blast point.
                        EffectData effectData = new EffectData
                        {
                            origin = point,
                            start = firePoint.position + ray.direction * ray.direction.magnitude * 20f
                        };
                        effectData.SetChildLocatorTransformReference(base.gameObject, childIndex);
                        // The scale is 1 × 1, with z = distance / 10, which spawnLaser turns into
                        // particle speed.
                        Vector3 vect = new Vector3(1, 1, Vector3.Distance(firePoint.position, point) / 10);
                        spawnLaser(FPoint, component, point, vect, firePoint.position, BelnoTra.Modules.Assets.OverchargeShot2);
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
            // The fire point name comes from i, which wraps from 4 back to 1 after each bolt. flip
            // starts false, so a bolt fires on every tick.
            string FP = "FirePoint" + i.ToString();
            if (!flip)
            {
                ElectroBoltFire(FP, component, 0);
                i++;
                if (i > 4)
                    i = 1;
            }
            else
                flip = !flip;
            // Once the beam time is up, the authority zeroes the shared child's y scale, clearing
            // the stored charge, then returns to the main state.
            if (fixedAge >= fireTime && base.isAuthority)
            {
                Camo = CAMORef.localScale;
                Camo.y = 0f;
                CAMORef.localScale = Camo;
                outer.SetNextStateToMain();
            }
            return;
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Pain;
        }
    }
}
