/*
 * Gives this body a one-shot launch when another script calls DoPush with the pusher. It plays the
 * pusher's animation, clears the body's velocity, then pushes along the pusher's rotated up
 * direction with force powerOfPush × 100, which is 5500 by default.
 */
using UnityEngine;

public class PusherChecker : MonoBehaviour
{
    public int powerOfPush = 55;

    private Rigidbody2D rb;

    private void Awake()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
    }

    public void DoPush(GameObject pusher)
    {
        pusher.GetComponent<Animator>().SetInteger("state", 1);

        rb.velocity = Vector2.zero;

        var angle = -(Mathf.Deg2Rad * pusher.GetComponent<Rigidbody2D>().rotation);
     
        var vertical = powerOfPush * 100 * Mathf.Cos(angle);
        var horizontal = powerOfPush * 100 * Mathf.Sin(angle);

        rb.AddForceAtPosition(new Vector2(horizontal, vertical), rb.gameObject.transform.position);
    }
}
