/*
 * Moves a rigidbody through a loop of waypoint objects and back to its start, pausing delayInPoint
 * seconds at each stop. Awake hides the waypoint objects and drops null entries. FixedUpdate then
 * computes a velocity toward the current target and applies it with MovePosition. No movement
 * happens while Universe.canTap is false or the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveObjectByPoints : MonoBehaviour
{
    public List<GameObject> points = new List<GameObject>();
    public float speed = 5f;
    public float delayInPoint;

    private Vector3 startPosition;

    private Vector3 heading;
    private float distance;
    private Vector3 directions;

    private Vector3 velocity;
    private Rigidbody2D rb;

    private Vector3 nextPoint;
    private int currPoint;

    /// <summary>
    /// True while ChangeInPoint runs; during that time MoveOrWait zeroes the velocity.
    /// </summary>
    private bool inPont;

    private void Awake()
    {
        startPosition = this.gameObject.transform.position;
        rb = this.gameObject.GetComponent<Rigidbody2D>();

        if (points.Count > 0)
        {
            for (int i = 0; i < points.Count; i++)
            {
                if(points[i] != null)
                {
                    points[i].gameObject.SetActive(false);
                }
                else
                {
                    // Removing an entry shifts the later ones down, so i steps back to check the
                    // same index again.
                    points.Remove(points[i]);
                    i--;
                }
   
            }
        }
    }

    private void MoveOrWait()
    {
        if (!inPont)
        {
            Moving();
        }
        else
        {
            velocity = Vector3.zero;
        }
    }

    private void Moving()
    {
        if(Universe.instance.canTap)
        {
            // A currPoint of -1 means the target is startPosition. In that case nextPoint keeps
            // the value set when the last waypoint was passed.
            if (currPoint >= 0)
            {
                nextPoint = points[currPoint].transform.position;
            }

            heading = nextPoint - transform.position;

            distance = heading.magnitude;

            directions = heading / distance;

            velocity = directions * speed;

            // A target counts as reached within 0.1 units. Example with two points: the index goes
            // 0, then 1, then 2, which equals Count. The target becomes the start position with
            // currPoint -1. Reaching the start raises currPoint to 0, and the loop repeats.
            if (distance <= 0.1f)
            {
                currPoint++;

                if (currPoint == points.Count)
                {
                    nextPoint = startPosition;
                    currPoint = -1;
                }

                // The velocity computed this step is still applied once. The pause then holds the
                // body for delayInPoint seconds.
                StartCoroutine(ChangeInPoint());
            }
        }
        else
        {
            velocity = Vector3.zero;
        }
    }

    IEnumerator ChangeInPoint()
    {
        inPont = true;
        yield return new WaitForSeconds(delayInPoint);
        inPont = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (points.Count > 0)
        {
            MoveOrWait();

            rb.MovePosition(transform.position + velocity * Time.fixedDeltaTime);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
