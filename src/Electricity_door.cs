/*
 * Runs an electric field through a repeating on/off schedule. Awake shows the initial isEnabled
 * state without sound. cLoop steps through timers, setting the state, playing its sound and
 * holding it for the entry's time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Electricity_door : MonoBehaviour
{
    /// <summary>
    /// Serves as a scope for the serializable entry type that the inspector fills.
    /// </summary>
    public class TimerElementMap : ScriptableObject
    {
        [System.Serializable]
        public class TimerElementEntry
        {
            public enum Type
            {
                On,
                Off
            };
            public Type timerType;
            public float time;
        }
    }

    public bool isEnabled;

    public TimerElementMap.TimerElementEntry[] timers;
    public Animator ani;

    private void Awake()
    {
        if (isEnabled)
        {
            ani.SetInteger("state", 1);
        }else
        {
            ani.SetInteger("state", 0);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(cLoop());
    }

    IEnumerator cLoop()
    {
        // Waiting one physics step first keeps an empty or fully skipped pass from restarting
        // within the same frame.
        yield return new WaitForFixedUpdate();

        foreach (TimerElementMap.TimerElementEntry t in timers)
        {
            // While tapping is disabled, each entry is skipped without waiting, so the pass ends
            // at once and the next pass retries after a physics step. With timers Off 2 and On 3,
            // the field is off for 2 s, on for 3 s, and repeats.
            if (Universe.instance.canTap)
            {
                if (t.timerType == TimerElementMap.TimerElementEntry.Type.Off)
                {
                    isEnabled = false;
                    ChangeState();
                    yield return new WaitForSeconds(t.time);
                }
                else if (t.timerType == TimerElementMap.TimerElementEntry.Type.On)
                {
                    isEnabled = true;
                    ChangeState();
                    yield return new WaitForSeconds(t.time);
                }
            }
        }
        StartCoroutine(cLoop());
    }

    public void ChangeState()
    {
        if (isEnabled)
        {
            ani.SetInteger("state", 1);
            SoundManager.PlaySfx("electricity_on", 1f, "sound", false, 1);
        }
        else
        {
            ani.SetInteger("state", 0);
            SoundManager.PlaySfx("electricity_off", 1f, "sound", false, 1);
        }
    }
}
