/*
 * Base for tappable mechanisms, matching Elements: caches the Rigidbody2D and starts the Universe
 * timer on the round's first tap only.
 */
using UnityEngine;

public class Mechanism : MonoBehaviour
{
    public Rigidbody2D rb;

    // Use this for initialization
    void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    public void OnMouseDown()
    {
        if (!Universe.instance.firstTap)
        {
            Universe.instance.StartTimer();
            Universe.instance.firstTap = true;
        }
    }
}
