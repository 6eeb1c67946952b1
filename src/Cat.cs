/*
 * Cycles the cat's animator through random idle states on a timer and reacts when the food reaches
 * it; its public methods set Universe round flags and tapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
    public Animator ani;
    Food food;

    private void Awake()
    {
        ani = gameObject.GetComponent<Animator>();
        food = FindObjectOfType<Food>();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine( ChangeState());
    }

    int GetState()
    {
        // Random.Range(0,100) gives 0 to 99, so state 3 has 16%, state 2 has 20%, state 4 has 30%,
        // state 5 has 25%, and state 1 has the remaining 9%.
        int random = Random.Range(0,100);
        if (random <= 15)
        {
            return 3;
        }
        else if (random > 15 && random <= 35)
        {
            return 2;
        }
        else if (random > 35 && random <= 65)
        {
            return 4;
        }
        else if (random > 65 && random <= 90)
        {
            return 5;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Each pass waits 2 s, picks a state, waits 5 s, picks again, waits 5 s and then starts a
    /// fresh pass, so two states are picked every 12 seconds.
    /// </summary>
    IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(2);
        ani.SetInteger("state", GetState());
        yield return new WaitForSeconds(5);
        ani.SetInteger("state", GetState());
        yield return new WaitForSeconds(5);

        StartCoroutine(ChangeState());
    }

    public void StopTimer()
    {
        Universe.instance.timerStop = true;
    }

    public void Win()
    {
        Universe.instance.isWin = true;
    }

    public void DoHappy()
    {
        ani.Play("win_1");
    }

    public void DoCry()
    {
        ani.Play("sad");
    }

    public void Lose()
    {
        Universe.instance.isLose = true;
    }

    void CanTap()
    {
        Universe.instance.canTap = true;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "food")
        {
            DoHappy();
            // Hides the Food cached in Awake rather than the object of the entering collider.
            food.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
