/*
 * Fades the tutorial sprites once Universe records the first tap. Update starts Remove a single
 * time, guarded by done. Remove lowers every sprite's alpha by 0.1 every 0.05 seconds for ten
 * steps, about half a second in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private bool done;
    int countOfSteps = 10;

    public List<GameObject> sprites = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(!done)
        {
            if(Universe.instance.firstTap)
            {
                done = true;

                StartCoroutine(Remove());
            }
        }
    }

    IEnumerator Remove()
    {
        if (countOfSteps != 0)
        {
            countOfSteps--;

            foreach (var item in sprites)
            {
                Color newColor = item.GetComponent<SpriteRenderer>().color;
                newColor.a -= 0.1f;

                item.GetComponent<SpriteRenderer>().color = newColor;
            }

            yield return new WaitForSeconds(0.05f);

            // Each step starts a new coroutine, and the chain ends when countOfSteps reaches 0. An
            // alpha starting at 1 ends near 0.
            StartCoroutine(Remove());
        }
    }

    private void OnDestroy()
    {
        StopCoroutine("Remove");
    }
}
