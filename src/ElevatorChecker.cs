/*
 * Pushes this body sideways while it rests on an Elevator. The collision callbacks record which
 * Elevator is touched and clear it on exit. Each frame, Update overwrites the velocity to
 * powerOfMove units per second, left or right according to that elevator's isLeft flag.
 */
using UnityEngine;

public class ElevatorChecker : MonoBehaviour
{
    public int powerOfMove = 3;

    private bool move;    
    private Elevator elevator;

    private Rigidbody2D rb;

    private void Awake()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.GetComponent<Elevator>())
        {
            move = true;
            elevator = coll.gameObject.GetComponent<Elevator>();
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.GetComponent<Elevator>())
        {
            move = false;
            elevator = null;
        }
    }

    private void Update()
    {
        DoMove();
    }

    void DoMove()
    {
        // Only dynamic bodies are driven. The vertical velocity is set to zero rather than kept,
        // so the body does not fall while it is carried.
        if (move && rb.bodyType == RigidbodyType2D.Dynamic)
        {
            if (elevator.isLeft)
            {
                rb.velocity = new Vector2(-1 * powerOfMove, 0);
            }
            else
            {
                rb.velocity = new Vector2(powerOfMove, 0);
            }
        }
    }
}
