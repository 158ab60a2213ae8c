/*
 * Switches three bool parameters on this GameObject's Animator through paired public setters. The
 * Animator reference is cached in Start, so calling a setter before Start runs would dereference
 * null.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;
using Random = UnityEngine.Random;

public class BossA6Animator : MonoBehaviour
{
    private Animator anim;
 

        void Start()
        {
            anim = GetComponent<Animator>();
        }

        /// <summary>
        /// Each True/False pair writes one bool; the Animator controller decides what that bool
        /// changes.
        /// </summary>
        public void CoreTrue()
        {
            anim.SetBool("IddleCore", true);
        }
        public void CoreFalse()
        {
            anim.SetBool("IddleCore", false);
        }
        
        public void ArmsTrue()
        {
            anim.SetBool("IddleArms", true);
        }
        public void ArmsFalse()
        {
            anim.SetBool("IddleArms", false);
        }
        
        public void DroneTrue()
        {
            anim.SetBool("IddleDrone", true);
        }
        public void DroneFalse()
        {
            anim.SetBool("IddleDrone", false);
        }
}
