/*
 * When a GameManager exists, shows the game menu's item and, on Collect, plays the item's animator
 * state 1; without a GameManager, both do nothing.
 */
using UnityEngine;

public class Coffee : MonoBehaviour
{
    Animator ani;
    // Use this for initialization
    void Awake()
    {
        ani = gameObject.GetComponent<Animator>();

        if(GameManager.instance != null)
        {
            (MenuManager.instance.gameMenu as GameMenu).item.SetActive(true);
        }
    }

    public void Collect()
    {
        if (GameManager.instance != null)
        {
            (MenuManager.instance.gameMenu as GameMenu).item.GetComponent<Animator>().SetInteger("state", 1);  
        }
    }
}
