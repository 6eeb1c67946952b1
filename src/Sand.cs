/*
 * Makes a tappable block that breaks, acting only while Universe.canTap is true. A tap runs the
 * base OnMouseDown, triggers light haptics and reports the sand achievement when a SocialManager
 * exists. It then hides the block, spawns a burst effect for one second and plays a sound.
 */
using UnityEngine;

public class Sand : Elements
{
    public GameObject burst_fx;

    public void OnMouseDown()
    {
        if(Universe.instance.canTap)
        {
            base.OnMouseDown();
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
            if (SocialManager.instance != null)
            {
                SocialManager.instance.ReportAchievemnt("sand");
            }
            this.gameObject.SetActive(false);
            DoCloud();
            SoundManager.PlaySfx("break_sand");
        }
    }

    void DoCloud()
    {
        GameObject so = Instantiate(burst_fx);
        so.transform.position = this.gameObject.transform.position;
        Destroy(so, 1f);
    }
}
