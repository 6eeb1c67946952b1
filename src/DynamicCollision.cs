/*
 * Gives a moving body impact feedback: each collision puts its squared speed into a scale bucket,
 * and DoFX plays a name-based sound and spawns one puff per contact point at that scale.
 */
using UnityEngine;

public class DynamicCollision : MonoBehaviour
{
    public GameObject fx;
    private Rigidbody2D rb;
    // Use this for initialization
    void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        float scale = 1;
        // A squared speed of 10 or less (about 3.16 units per second) gives no effect. Above that,
        // the scales run 0.6, 0.7 and 0.8, then 1 above 30, so a speed of 4 (squared 16) uses 0.7.
        if (rb.velocity.sqrMagnitude >= 0 && rb.velocity.sqrMagnitude <= 10)
        {
            scale = 0;
        }

        else if (rb.velocity.sqrMagnitude > 10 && rb.velocity.sqrMagnitude <= 15)
        {
            scale = 0.6f;
            DoFX(coll, scale);
        }
        else if (rb.velocity.sqrMagnitude > 15 && rb.velocity.sqrMagnitude <= 20)
        {
            scale = 0.7f;
            DoFX(coll, scale);
        }
        else if (rb.velocity.sqrMagnitude > 20 && rb.velocity.sqrMagnitude <= 30)
        {
            scale = 0.8f;
            DoFX(coll, scale);
        }
        else
        {
            scale = 1;
            DoFX(coll, scale);
        }
    }

    void DoFX(Collision2D coll, float scale)
    {
        // The offset grows more negative per contact, so each later contact puffs 0.1 larger.
        float offset = 0;

        // Only objects whose name contains stone or sand play a sound, and scale is passed as the
        // second argument.
        if (name.Contains("stone")){
            SoundManager.PlaySfx("contact_stone", scale, "sound", false, 1);
        }else if(name.Contains("sand")){
            SoundManager.PlaySfx("contact_sand", scale, "sound", false, 1);
        }

        foreach (ContactPoint2D point in coll.contacts)
        {
            GameObject temp = Instantiate(fx);
            // The spawned effect's size is its prefab size times scale - offset on x and y.
            temp.transform.localScale = Vector3.Scale(temp.transform.localScale, new Vector3(scale - offset, scale - offset, 0));
            temp.transform.position = point.point;
            offset -= 0.1f;
            Animator ani = temp.GetComponent<Animator>();
            // Random.Range(0,10) returns 0 to 9, so values 6 to 9 pick state 1 about 40% of the
            // time.
            if(Random.Range(0,10) > 5)
            {
                ani.SetInteger("state", 1);
            }
            else
            {
                ani.SetInteger("state", 0);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
