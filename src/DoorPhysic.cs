/*
 * Holds a door's colour for ButtonPhysic matching and passes its state, 1 for open and 0 for
 * closed, to the animator.
 */
using UnityEngine;

public class DoorPhysic : MonoBehaviour
{
    public ButtonPhysic.DeviceColor colour;
    private Animator ani;

    // Use this for initialization
    void Awake()
    {
        ani = gameObject.GetComponent<Animator>();
    }

    public void SetState(int state)
    {
        ani.SetInteger("state", state);
    }
}
