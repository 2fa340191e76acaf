/*
 * On the first LateUpdate only, sets this object's Animator aimPitchCycle to 0.5 and, if any scene
 * object is named mdlJallatixMachinist, turns off the assigned AimAnimator and its aim weight;
 * clearing run stops any further passes.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace BelnoTra

{
    internal class AimAnimCorrecter : MonoBehaviour
    {
        public GameObject body;

        public AimAnimator AimAnimator;

        public Animator Animator;

        private bool enableAimAnimator = true;

        private bool run = true;



        public void Start()
        {

        }

        public void LateUpdate()
        {
            if (run)
            {
                Animator = GetComponent<Animator>();
                Animator.SetFloat("aimPitchCycle", 0.5f);
                // Searches every GameObject in the scene, once. AimAnimator must already be
                // assigned before a matching object is found.
                foreach (GameObject current in GameObject.FindObjectsOfType<GameObject>())
                {
                    if (current.name == "mdlJallatixMachinist")
                    {
                        AimAnimator.enabled = false;
                        AimAnimator.enableAimWeight = false;
                    }
                }
                run = false;
            }
        }

        // Update is called once per frame
        public void Update()
        {

        }
    }
}
