/*
 * Hides the goal at wake; NextState raises the animator's integer state by one.
 */
using UnityEngine;

public class TutorialHand : MonoBehaviour
{
    public Animator animator;
    public GameObject goal;

    void Awake()
    {
        goal.SetActive(false);   
    }

    public void NextState()
    {
        animator.SetInteger("state", animator.GetInteger("state") + 1);
    }
}
