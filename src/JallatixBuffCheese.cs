/*
 * Projectile-attached component that, on its first frame, turns the projectile's damage value into
 * stacks of the scatter gun buff on the firing body, then removes the projectile.
 */
using EntityStates;
using RoR2;
using UnityEngine;

using UnityEngine.Networking;

namespace BelnoTra
{
    internal class JallatixBuffCheese : MonoBehaviour
    {
        public void Start()
        {
            RoR2.Projectile.ProjectileDamage projectileDamage = GetComponent<RoR2.Projectile.ProjectileDamage>();
            RoR2.Projectile.ProjectileController projectileController = GetComponent<RoR2.Projectile.ProjectileController>();
            GameObject owner = projectileController.Networkowner;

            if (NetworkServer.active)
            {
                owner.GetComponent<CharacterBody>().ClearTimedBuffs(Modules.Buffs.ScatterGunBuff);
                // On the server, existing stacks are cleared first so the count resets. Then one
                // 2-second stack, up to 10, is added per loop pass. For example, damage 3.4 runs i
                // = 0 to 3, giving 4 stacks.
                for (int i = 0; i < projectileDamage.damage; i++)
                {
                    owner.GetComponent<CharacterBody>().AddTimedBuff(Modules.Buffs.ScatterGunBuff, 2, 10);
                }

            }
            // Destroyed on every peer right after the first frame, not just on the server.
            Destroy(base.gameObject);
        }
    }
}
