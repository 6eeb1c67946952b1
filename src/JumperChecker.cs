/*
 * Launches this body off an object tagged jumper. A collision stores that object, and Update
 * re-tests contact with it every frame. While the two touch, DoJump plays the jumper's animation,
 * clears the body's velocity and applies a force along the jumper's rotated up direction. The
 * 0.1-second Jumped flag stops further jumps on the next frames of the same contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumperChecker : MonoBehaviour
{
    public int powerOfJump = 55;

    private bool collJumper;
    private GameObject jumper;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
    }

    void CheckJumper()
    {
        if(collJumper)
        {
            DoJump();
        }
    } 

    private void OnCollisionEnter2D(Collision2D coll)
    {       
        if (coll.gameObject.tag == "jumper")
        {            
            jumper = coll.gameObject;
        }    
    }

    bool jumped;

    void DoJump()
    {
        if(!jumped)
        {
            StartCoroutine(Jumped());
            jumper.GetComponent<Animator>().SetInteger("state", 1);

            rb.velocity = Vector2.zero;

            // The rotation is negated and converted to radians. Example: a jumper at 90 degrees
            // gives angle -π/2, so cos is 0 and sin is -1, which is a force of 5500 toward
            // negative x and none upward.
            var angle = -(Mathf.Deg2Rad * jumper.GetComponent<Rigidbody2D>().rotation);

            var vertical = powerOfJump * 100 * Mathf.Cos(angle);
            var horizontal = powerOfJump * 100 * Mathf.Sin(angle);

            rb.AddForceAtPosition(new Vector2(horizontal, vertical), rb.gameObject.transform.position);
        }
    }

    IEnumerator Jumped()
    {
        jumped = true;
        yield return new WaitForSeconds(0.1f);
        jumped = false;
    }

    void Update()
    {
        if (jumper != null)
        {
            if (this.gameObject.GetComponent<Collider2D>().IsTouching(jumper.GetComponent<Collider2D>()))
            {
                collJumper = true;
            }
            else
            {
                collJumper = false;
            }
        }
      
        CheckJumper();
    }
}
