/*
 * Switches a spike on and off from a list of timed entries. Awake sets the animator to match
 * isEnabled without sound. Start runs cLoop, which waits one physics step and then walks the
 * entries, setting each one's state with a sound and waiting its time in seconds. After the last
 * entry cLoop starts itself again, so the sequence repeats for as long as the object lives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Spike : MonoBehaviour
{
    public TimerElementMap.TimerElementEntry[] timers;
    public bool isEnabled = true;

    public Animator ani;

    void Awake()
    {
        if (isEnabled)
        {
            ani.SetInteger("state", 1);
        }
        else
        {
            ani.SetInteger("state", 0);
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(cLoop());
    }

    IEnumerator cLoop()
    {
        yield return new WaitForFixedUpdate();

        foreach (TimerElementMap.TimerElementEntry timer in timers)
        {
            if (timer.timerType == TimerElementMap.TimerElementEntry.Type.Off)
            {
                isEnabled = false;
                ChangeState();
                yield return new WaitForSeconds(timer.time);
            }
            else if (timer.timerType == TimerElementMap.TimerElementEntry.Type.On)
            {
                isEnabled = true;
                ChangeState();
                yield return new WaitForSeconds(timer.time);
            }
        }

        // With an empty timers array, each pass waits only one fixed update before it restarts.
        StartCoroutine(cLoop());
    }

    public void ChangeState()
    {
        if (isEnabled)
        {
            ani.SetInteger("state", 1);
            SoundManager.PlaySfx("spike_on");
        }
        else
        {
            ani.SetInteger("state", 0);
            SoundManager.PlaySfx("spike_off");
        }
    }
}
