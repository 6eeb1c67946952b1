/*
 * Pushes whatever it last touched when tapped: collision and trigger entries record currentObject,
 * and a tap plays the push animation and hands the pusher to that object's PusherChecker.
 */
using UnityEngine;

public class Pusher : Mechanism
{
    Animator ani;
    GameObject currentObject;

    private void Awake()
    {
        ani = gameObject.GetComponent<Animator>();
    }

    public void OnMouseDown()
    {
        if (Universe.instance.canTap)
        {
            base.OnMouseDown();
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);

            // Unlike the other pieces, this achievement report checks SocialManager itself rather
            // than GameManager.
            if (SocialManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("pusher");
            }

            ani.SetInteger("state", 1);
            DoPush();
        }        
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        currentObject = coll.gameObject;
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        currentObject = coll.gameObject;
    }

    /// <summary>
    /// Only trigger exits clear the target; a collision target stays until it is replaced or
    /// pushed.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll)
    {
        currentObject = null;
    }

    private void DoPush()
    {
        if (currentObject != null && currentObject.GetComponent<PusherChecker>() != null)
        {
            // Only a target with a PusherChecker is pushed; it is cleared after use, so one tap
            // pushes at most once.
            currentObject.GetComponent<PusherChecker>().DoPush(gameObject);
            currentObject = null;
            // A successful push fires a second medium haptic after the one fired on tap.
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
        }
    }

    /// <summary>
    /// Returns the animator to its idle state 0.
    /// </summary>
    public void ReturnState()
    {
        ani.SetInteger("state", 0);
    }
}
