/*
 * Throws each listed part body once with a random impulse, then marks the round lost half a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlarmyPop : MonoBehaviour
{
    public List<Rigidbody2D> parts = new List<Rigidbody2D>();

    // Use this for initialization
    void Start()
    {
        foreach (Rigidbody2D part in parts)
        {
            // Integer Random.Range excludes its maximum, so each factor is -15 to 14 times 50: x
            // spans -750 to 700, and the negated y spans -700 to 750.
            part.AddForce(new Vector3(
                Random.Range(-15, 15) * 50,
                -Random.Range(-15, 15) * 50,
                0));
        }

        StartCoroutine(c_Lose());
    }

    IEnumerator c_Lose()
    {
        yield return new WaitForSeconds(0.5f);
        Universe.instance.isLose = true;
    }
}
