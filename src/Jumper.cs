/*
 * Resets the jumper's animator state to 0 when ReturnState is called.
 */
using UnityEngine;

public class Jumper : MonoBehaviour
{
    Animator ani;
    // Use this for initialization
    void Awake()
    {
        ani = gameObject.GetComponent<Animator>();
    }

    public void ReturnState()
    {
        ani.SetInteger("state", 0);
    }
}
