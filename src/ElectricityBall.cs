/*
 * Freezes the ball in place as a static body when it collides with an object tagged alarmy.
 */
using UnityEngine;

public class ElectricityBall : MonoBehaviour
{
    public Rigidbody2D rb;

    private void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "alarmy")
        {
            rb.bodyType = RigidbodyType2D.Static;
        }
    }
}
