/*
 * Creates and drives the charge-ready particle indicators on the two upper fire points. A charge
 * state creates both indicators on entry, stopped and parented to FirePoint1 and FirePoint2. It
 * calls playready once when its charge is full and calls killready on exit to destroy them.
 */
using RoR2;
using UnityEngine;

namespace BelnoTra
{
    public class IndicatorHolder : MonoBehaviour
    {
        public GameObject CreateReadyRight(ChildLocator component)
        {
            GameObject readyPrefab = Modules.Assets.ChargeReady;
            GameObject indicator = Instantiate(readyPrefab, component.FindChild("FirePoint1"));
            indicator.GetComponent<ParticleSystem>().Stop();
            return indicator;
        }

        public GameObject CreateReadyLeft(ChildLocator component)
        {
            GameObject readyPrefab = Modules.Assets.ChargeReady;
            GameObject indicator = Instantiate(readyPrefab, component.FindChild("FirePoint2"));
            indicator.GetComponent<ParticleSystem>().Stop();
            return indicator;
        }

        /// <summary>
        /// Moves each indicator back onto its fire point before playing it, then plays the paint
        /// sound multiplier times on baseObject. It always returns true, so callers can store the
        /// result as a play-once flag.
        /// </summary>
        public bool playready(GameObject ReadyLeft, GameObject ReadyRight, ChildLocator component, GameObject baseObject, int multiplier)
        {
            ReadyLeft.transform.position = component.FindChild("FirePoint2").position;
            ReadyLeft.GetComponent<ParticleSystem>().Play();
            ReadyRight.transform.position = component.FindChild("FirePoint1").position;
            ReadyRight.GetComponent<ParticleSystem>().Play();
            for (int i = 0; i < multiplier; i++)
            {
                Util.PlaySound(EntityStates.Engi.EngiMissilePainter.Paint.enterSoundString, baseObject);
            }
            return true;
        }

        /// <summary>
        /// Skips an indicator that is null or already destroyed, so the method can be called from
        /// any exit path.
        /// </summary>
        public void killready(GameObject ReadyLeft, GameObject ReadyRight)
        {
            if (ReadyLeft)
            {
                Destroy(ReadyLeft.gameObject);
            }
            if (ReadyRight)
            {
                Destroy(ReadyRight.gameObject);
            }
        }
    }
}
