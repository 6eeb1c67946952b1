/*
 * Drives the food ball that must reach the cat. Awake shows one of eight world skins for the
 * current stage. Collisions and triggers end the round on spikes or electricity and make the cat
 * cry, and side triggers steer the cat's animator. DoPop fires the stage's burst effect, and Lose
 * marks the round lost.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    Animator ani;
    Cat cat;
    Rigidbody2D rb;
    private bool isCollected;

    /// <summary>
    /// FX_n and foodWorld_n belong to stage n; Awake and DoPop choose by
    /// GameManager.instance.currentStage.
    /// </summary>
    public GameObject FX_1;
    public GameObject FX_2;
    public GameObject FX_3;
    public GameObject FX_4;
    public GameObject FX_5;
    public GameObject FX_6;
    public GameObject FX_7;
    public GameObject FX_8;

    public GameObject foodWorld_1;
    public GameObject foodWorld_2;
    public GameObject foodWorld_3;
    public GameObject foodWorld_4;
    public GameObject foodWorld_5;
    public GameObject foodWorld_6;
    public GameObject foodWorld_7;
    public GameObject foodWorld_8;

    private void Awake()
    {
        // All skins are hidden first, so afterwards only the one for stages 1 to 8 is shown; any
        // other stage leaves no skin, and without a GameManager world 1 is used.
        foodWorld_1.SetActive(false);
        foodWorld_2.SetActive(false);
        foodWorld_3.SetActive(false);
        foodWorld_4.SetActive(false);
        foodWorld_5.SetActive(false);
        foodWorld_6.SetActive(false);
        foodWorld_7.SetActive(false);
        foodWorld_8.SetActive(false);
        if(GameManager.instance != null)
        {
            if (GameManager.instance.currentStage == 1)
            {
                foodWorld_1.SetActive(true);
            }
            if (GameManager.instance.currentStage == 2)
            {
                foodWorld_2.SetActive(true);
            }
            if (GameManager.instance.currentStage == 3)
            {
                foodWorld_3.SetActive(true);
            }
            if (GameManager.instance.currentStage == 4)
            {
                foodWorld_4.SetActive(true);
            }
            if (GameManager.instance.currentStage == 5)
            {
                foodWorld_5.SetActive(true);
            }
            if (GameManager.instance.currentStage == 6)
            {
                foodWorld_6.SetActive(true);
            }
            if (GameManager.instance.currentStage == 7)
            {
                foodWorld_7.SetActive(true);
            }
            if (GameManager.instance.currentStage == 8)
            {
                foodWorld_8.SetActive(true);
            }
        }else
        {
            foodWorld_1.SetActive(true);
        }

        // The first Cat found is cached; every fail branch and side trigger below calls into it,
        // so a Cat must be in the scene.
        cat = FindObjectOfType<Cat>();
        ani = gameObject.GetComponent<Animator>();
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Spike: freezes the food upright, turns its collider into a trigger, hides every skin and
        // sets animator state -2 while the cat cries.
        if (coll.collider.tag == "spyke")
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
            Universe.instance.canTap = false;

            if (GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("slice");
                SocialManager.instance.ReportAchievemnt("dogged");
            }

            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            GetComponent<CircleCollider2D>().isTrigger = true;
            foodWorld_1.SetActive(false);
            foodWorld_2.SetActive(false);
            foodWorld_3.SetActive(false);
            foodWorld_4.SetActive(false);
            foodWorld_5.SetActive(false);
            foodWorld_6.SetActive(false);
            foodWorld_7.SetActive(false);
            foodWorld_8.SetActive(false);
            cat.DoCry();
            ani.SetInteger("state", -2);
        }else if(coll.gameObject.tag == "electricity")
        {
            // An electricity collision keeps the skin visible, plays the contact sound and uses
            // state -1.
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
            Universe.instance.canTap = false;
            SoundManager.PlaySfx("contact_electricity", 1f, "sound", false, 1);

            if (GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("electricity");
                SocialManager.instance.ReportAchievemnt("dogged");
            }

            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            ani.SetInteger("state", -1);
            GetComponent<CircleCollider2D>().isTrigger = true;
            cat.DoCry();
        }       
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // The side triggers set cat states 7 and 8; the cat's timed cycle overwrites them at its
        // next pick.
        if (coll.tag == "leftTrigger")
        {
            cat.ani.SetInteger("state", 7);
        }

        if (coll.tag == "rightTrigger")
        {
            cat.ani.SetInteger("state", 8);
        }

        // An electricity trigger has the same result as the electricity collision branch above.
        if (coll.tag == "electricity")
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
            if (GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("electricity");
                SocialManager.instance.ReportAchievemnt("dogged");
            }

            SoundManager.PlaySfx("contact_electricity", 1f, "sound", false, 1);
            gameObject.transform.rotation = Quaternion.identity;
            rb.bodyType = RigidbodyType2D.Static;
            ani.SetInteger("state", -1);
            GetComponent<CircleCollider2D>().isTrigger = true;
            cat.DoCry();
            Universe.instance.canTap = false;
        }

        // Sets the round's coffee flag and plays state 1 on the coffee's animator.
        if (coll.tag == "coffee" && !isCollected)
        {
            Universe.instance.isCollectedCoffee = true;
            coll.gameObject.GetComponent<Animator>().SetInteger("state", 1);
        }
    }

    public void Lose()
    {
        Universe.instance.isLose = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reads GameManager.instance.currentStage directly, so a GameManager must exist here, unlike
    /// Awake, which falls back to world 1; a stage outside 1 to 8 shows no effect.
    /// </summary>
    public void DoPop()
    {
        if (GameManager.instance.currentStage == 1)
        {
            FX_1.SetActive(true);
        }
        if (GameManager.instance.currentStage == 2)
        {
            FX_2.SetActive(true);
        }
        if (GameManager.instance.currentStage == 3)
        {
            FX_3.SetActive(true);
        }
        if (GameManager.instance.currentStage == 4)
        {
            FX_4.SetActive(true);
        }
        if (GameManager.instance.currentStage == 5)
        {
            FX_5.SetActive(true);
        }
        if (GameManager.instance.currentStage == 6)
        {
            FX_6.SetActive(true);
        }
        if (GameManager.instance.currentStage == 7)
        {
            FX_7.SetActive(true);
        }
        if (GameManager.instance.currentStage == 8)
        {
            FX_8.SetActive(true);
        }
    }
}
