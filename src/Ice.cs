/*
 * Ice block that breaks on tap: when tapping is allowed, a tap starts the timer, reports
 * achievements, hides the block and leaves a burst effect.
 */
using UnityEngine;

public class Ice : Elements
{

    public GameObject burst_fx;

    // Use this for initialization
    void Start()
    {

    }

    public void OnMouseDown()
    {
        if (Universe.instance.canTap)
        {
            base.OnMouseDown();
            if (GameManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("breaker_1");
                SocialManager.instance.ReportAchievemnt("breaker_2");
                SocialManager.instance.ReportAchievemnt("breaker_3");
                SocialManager.instance.ReportAchievemnt("breaker_4");
            }
            // DoCloud still runs after the object is deactivated and uses the position the block
            // had.
            gameObject.SetActive(false);
            DoCloud();
            SoundManager.PlaySfx("break_ice", 1f, "sound", false, 1);
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }        
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // rb comes from Elements.Awake; only impacts faster than 2 play a sound.
        if (rb.velocity.magnitude > 2)
        {
            SoundManager.PlaySfx("contact_ice", 1f, "sound", false, 1);
        }
    }

    private void DoCloud()
    {
        GameObject temp = Instantiate(burst_fx);
        temp.transform.position = gameObject.transform.position;
        // The burst copy is destroyed one second after it appears.
        Destroy(temp, 1);
    }

}
