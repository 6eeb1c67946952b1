/*
 * Shows one backdrop from a list at a time. Awake stores the instance and shows startBackground,
 * so the static Set works only after that Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Background : MonoBehaviour
{
    public static Background instance;

    public int startBackground;
    public List<GameObject> backgrounds = new List<GameObject>();

    private void Awake()
    {
        instance = this;

        Set(startBackground);
    }

    public static void Set(int stage)
    {
        foreach (var item in instance.backgrounds)
        {
            item.SetActive(false);
        }

        // A stage outside the list's range throws here, after every entry has already been hidden.
        instance.backgrounds[stage].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
