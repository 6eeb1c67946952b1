/*
 * Wakes the monster's animation with state 1 when Alarmy wins; Win sets the Universe win flag.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class Monster : MonoBehaviour
{

    Animator ani;
    // Use this for initialization
    void Awake()
    {
        ani = gameObject.GetComponent<Animator>();
    }

    public void Wakeup()
    {
        ani.SetInteger("state", 1);
    }

    public void Win()
    {
        Universe.instance.isWin = true;
    }
}
