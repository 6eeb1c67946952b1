/*
 * Base for tappable level pieces: caches the Rigidbody2D and, on the first tap of a round, starts
 * the Universe timer once.
 */
using UnityEngine;

public class Elements : MonoBehaviour {
    public Rigidbody2D rb;

    // Use this for initialization
    void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    public void OnMouseDown()
    {
        if (!Universe.instance.firstTap )
        {
            Universe.instance.StartTimer();
            Universe.instance.firstTap = true;
        }
    }
}
