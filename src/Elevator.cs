/*
 * Switches an elevator between two animator states on tap, 0 for left and 1 for right, with
 * haptics, a sound and an achievement report.
 */
using UnityEngine;

public class Elevator : Elements
{
    public Animator ani;
    public bool isLeft = true;
    public float speed = 10;

    // Use this for initialization
    void Awake()
    {
        // Applies the inspector's isLeft value at load.
        CheckElevator();
    }

    void CheckElevator()
    {
        if (isLeft)
        {
            ani.SetInteger("state", 0);
        }
        else
        {
            ani.SetInteger("state", 1);
        }
    }

    private void OnMouseDown()
    {
        if (Universe.instance.canTap)
        {
            // The base call starts the round timer if this is the first tap.
            base.OnMouseDown();
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
            SoundManager.instance.PlayFX("elevator_click", SoundManager.SoundFXChannel.First, false, "sound", default(Vector3), 1f);

            if (GameManager.instance != null)
            {
                // Reported only when a GameManager exists.
                SocialManager.instance.ReportAchievemnt("mechanic");
            }

            isLeft = !isLeft;
            CheckElevator();
        }      
       
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
