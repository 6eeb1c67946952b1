/*
 * Shows one tutorial hint in the sequence kept by Universe.tutorialQue. When the shared counter
 * equals this tutorialQue, the hint's animator is set to state 0 once. When the counter has moved
 * past it, the hint is hidden. Tapping this object hides the hint, but only after it has been
 * shown.
 */
using UnityEngine;

public class TutorialChecker : MonoBehaviour
{
    public GameObject tutorial;
    public int tutorialQue;

    private bool tutorialShown;

    private void OnMouseDown()
    {
        if (tutorial != null)
        {
            if (tutorialShown)
            {
                tutorial.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (tutorial != null)
        {
            if (tutorialQue == Universe.instance.tutorialQue)
            {
                if (!tutorialShown)
                {
                    tutorialShown = true;
                    tutorial.GetComponent<Animator>().SetInteger("state", 0);
                }
            }

            if(Universe.instance.tutorialQue > tutorialQue)
            {
                tutorial.SetActive(false);
                tutorialShown = true;
            }
        }
    }
}
