/*
 * Switches a fan on and off by tap: animator state 1 is on and 0 is off, and a 0.5 s cooldown
 * blocks repeat taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fan : Mechanism
{
    public Animator ani;
    public bool isOn = true;
    bool canPress = true;

    // Use this for initialization
    void Start()
    {
        // Applies the inspector's isOn value before any tap.
        CheckFan();
    }

    public void OnMouseDown()
    {
        if (Universe.instance.canTap && canPress)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
            base.OnMouseDown();

            if (GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("fly");
            }

            isOn = !isOn;

            // The sound follows the new value, so switching on plays fan_on.
            if(isOn)
            {
                SoundManager.instance.PlayFX("fan_on", SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
            }
            else
            {
                SoundManager.instance.PlayFX("fan_off", SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);
            }

            CheckFan();

            // c_CanPress clears canPress for half a second; a tap in that window is ignored
            // entirely, with no timer start, sound or toggle.
            StartCoroutine(c_CanPress());
        }      
        
    }

    IEnumerator c_CanPress()
    {
        canPress = false;
        yield return new WaitForSeconds(0.5f);
        canPress = true;

    }

    void CheckFan()
    {
        if (isOn)
        {
            ani.SetInteger("state", 1);
        }
        else
        {
            ani.SetInteger("state", 0);
        }
    }
}
