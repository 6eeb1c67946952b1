/*
 * Drives the player character: collision and trigger callbacks keep two contact counters and end
 * the round on spikes or electricity, and Update turns those counters into the win state.
 * Non-monster collisions are counted in floorCollided and monster trigger overlaps in
 * monsterCollided. Once both are positive in the same frame, the character freezes, tapping and
 * the timer stop, and the camera eases in on it. Ordinary impacts pick an effect and sound tier
 * from speed and store an effect angle that Update reapplies every frame. Win, Lose and DoPop hand
 * off to Monster, Universe and the FX object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Alarmy : MonoBehaviour
{
    public GameObject FX;

    private Rigidbody2D rb;
    private Animator ani;
    private bool isCollected;
    private CircleCollider2D col;
    public GameObject alarmy_fx;
    /// <summary>
    /// Latches the win so its setup block runs once, and keeps the camera easing running on every
    /// frame after that.
    /// </summary>
    bool isWin;

    /// <summary>
    /// Number of monster-tagged triggers currently overlapped; OnTriggerEnter2D adds one and
    /// OnTriggerExit2D removes one, using the same tag test.
    /// </summary>
    int monsterCollided;
    /// <summary>
    /// Number of non-monster colliders currently touched, counting spikes and electricity as well
    /// as floors.
    /// </summary>
    int floorCollided;
    /// <summary>
    /// Effect angle from the last ordinary impact, written as world euler angles each frame.
    /// </summary>
    Vector3 localRotFX = Vector3.zero;

    private void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        ani = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // A win needs the character to be resting on something and inside a monster trigger at the
        // same time; checking isWin makes the setup run only once.
        if (floorCollided > 0 && monsterCollided > 0 && !isWin)
        {
            isWin = true;
            Universe.instance.canTap = false;
            Universe.instance.timerStop = true;
            // The identity rotation stands the character upright for the win animation.
            gameObject.transform.rotation = Quaternion.identity;
            // A static body no longer moves under physics, so the character stays put while the
            // win animation and camera move play.
            rb.bodyType = RigidbodyType2D.Static;
            ani.SetInteger("state", 3);
        }

        if (isWin)
        {
            // Each frame the camera covers a Time.deltaTime share of the remaining gap toward a
            // point 1 unit left of and 2 units above the character, at z -10, and the orthographic
            // size eases toward 3.5 in the same way; at 60 fps about 1.7% of the gap closes per
            // frame, so the approach slows as it nears.
            Universe.instance.gameObject.transform.position = Vector3.Lerp(Universe.instance.gameObject.transform.position,
                new Vector3(gameObject.transform.position.x - 1, gameObject.transform.position.y + 2, -10), Time.deltaTime * 1);
            Universe.instance.gameObject.GetComponent<Camera>().orthographicSize =
                Mathf.Lerp(Universe.instance.gameObject.GetComponent<Camera>().orthographicSize, 3.5f, Time.deltaTime * 1);
        }

        // Writing world angles every frame keeps the effect at the impact angle however the body
        // itself rotates.
        alarmy_fx.transform.eulerAngles = localRotFX;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Spike hit: tapping stops, the body stands upright and freezes, and its collider becomes
        // a trigger so later physics contacts turn into trigger events; animator state 4.
        if (coll.collider.tag == "spyke")
        {
            Universe.instance.canTap = false;
            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            GetComponent<CircleCollider2D>().isTrigger = true;
            ani.SetInteger("state", 4);
        }
        else if (coll.gameObject.tag == "electricity")
        {

            Universe.instance.canTap = false;
            // The achievement is reported only when a GameManager exists, although the call goes
            // to SocialManager.
            if(GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("Dogged");
            }
            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            ani.SetInteger("state", 2);
            GetComponent<CircleCollider2D>().isTrigger = true;
        }
        else
        {
         

            // Speed picks the tier: above 4 up to 6 is tier 0, up to 8 is tier 1, up to 10 is tier
            // 2, and above 10 is tier 3. A hit at 7 plays contact_alarmy_1 with effect state 1; at
            // 4 or below, nothing plays.
            if (rb.velocity.magnitude > 4 && rb.velocity.magnitude <= 6)
            {
                alarmy_fx.GetComponent<Animator>().SetInteger("state", 0);
                SoundManager.PlaySfx("contact_alarmy_0", 1f, "sound", false, 1);
            }
            else if (rb.velocity.magnitude > 6 && rb.velocity.magnitude <= 8)
            {
                SoundManager.PlaySfx("contact_alarmy_1", 1f, "sound", false, 1);
                alarmy_fx.GetComponent<Animator>().SetInteger("state", 1);
            }
            else if (rb.velocity.magnitude > 8 && rb.velocity.magnitude <= 10)
            {
                alarmy_fx.GetComponent<Animator>().SetInteger("state", 2);
                SoundManager.PlaySfx("contact_alarmy_2", 1f, "sound", false, 1);
            }
            else if (rb.velocity.magnitude > 10)
            {
                alarmy_fx.GetComponent<Animator>().SetInteger("state", 3);
                SoundManager.PlaySfx("contact_alarmy_3", 1f, "sound", false, 1);
            }

           
            // The angle is recomputed on every ordinary impact, even one too slow to play an
            // effect.
            localRotFX = DoFX(coll);
        }

        // OnCollisionExit2D undoes this with the same tag test, so the count follows the colliders
        // currently touched.
        if (coll.collider.tag != "monster")
        {
            floorCollided++;
        }
    }

    /// <summary>
    /// Maps where the first contact lies, relative to the centre, onto 45-degree steps: an x offset
    /// beyond ±0.1 picks the side and a y offset beyond ±0.2 picks below or above. A contact at
    /// (-0.3, -0.5) gives -45, one at (0.05, 0.4) gives 180, and a contact inside both dead zones,
    /// or no contact at all, leaves zero.
    /// </summary>
    private Vector3 DoFX(Collision2D coll)
    {
        Vector3 currRot = Vector3.zero;
        if (coll.contacts.Length > 0)
        {
            ContactPoint2D point = coll.contacts[0];
            float offsetX = point.point.x - transform.position.x;
            if (offsetX < -0.1f)
            {
                if (point.point.y - gameObject.transform.position.y < -0.2f)
                {
                    currRot = new Vector3(0, 0, -45f);
                }
                else if (point.point.y - gameObject.transform.position.y > 0.2f)
                {
                    currRot = new Vector3(0, 0, -135f);
                }
                else
                {
                    currRot = new Vector3(0, 0, -90f);
                }

            }
            else if (offsetX > 0.1f)
            {
                if (point.point.y - gameObject.transform.position.y < -0.2f)
                {
                    currRot = new Vector3(0, 0, 45f);
                }
                else if (point.point.y - gameObject.transform.position.y > 0.2f)
                {
                    currRot = new Vector3(0, 0, 135f);
                }
                else
                {
                    currRot = new Vector3(0, 0, 90f);
                }
            }
            else
            {
                if (point.point.y - gameObject.transform.position.y < -0.2f)
                {
                    currRot = new Vector3(0, 0, 0);
                }
                else if (point.point.y - gameObject.transform.position.y > 0.2f)
                {
                    currRot = new Vector3(0, 0, 180);
                }
            }
        }

   
        return currRot;
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.collider.tag != "monster")
        {
            floorCollided--;
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "monster")
        {
            monsterCollided++;
        }

        // An electricity trigger ends the round just as an electricity collision does, but without
        // the achievement.
        if(coll.tag == "electricity")
        {
            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            ani.SetInteger("state", 2);
            GetComponent<CircleCollider2D>().isTrigger = true;
            Universe.instance.canTap = false;
        }

        // Sets the round's coffee flag and plays state 1 on the coffee's own animator.
        if (coll.tag == "coffee" && !isCollected)
        {
            Universe.instance.isCollectedCoffee = true;
            coll.gameObject.GetComponent<Animator>().SetInteger("state", 1);
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "monster")
        {
            monsterCollided--;
        }
    }

    public void LetsPlay()
    {
        // Gives control back to the player by allowing taps again.
        Universe.instance.canTap = true;

    }

    public void Win()
    {
        // Wakes the first Monster found in the scene.
        FindObjectOfType<Monster>().Wakeup();
    }

    public void Lose()
    {
        Universe.instance.isLose = true;
    }

    public void DoPop()
    {
        FX.SetActive(true);
    }
}
