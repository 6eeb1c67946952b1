/*
 * Drives the level countdown display. Awake copies timer into Universe.currTimer, so
 * Universe.instance must already be set. With a GameManager, Awake hands the display to the game
 * menu's timer and hides this object. Without one, it shows the count in its own TextMesh, and
 * Update animates that count and keeps refreshing it until a win.
 */
using UnityEngine;

public class LevelTimer : MonoBehaviour
{
    public int timer;
    private TextMesh text;
    private Animator ani;

    private void Awake()
    {        
        ani = this.gameObject.GetComponent<Animator>();
        text = this.gameObject.GetComponentInChildren<TextMesh>();

        Universe.instance.currTimer = timer;

        if (GameManager.instance != null)
        {
             (MenuManager.instance.gameMenu as GameMenu).timer.SetActive(true);
             (MenuManager.instance.gameMenu as GameMenu).timerText.text = Universe.instance.currTimer.ToString();
             this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
            text.text = Universe.instance.currTimer.ToString();
        }
    }

    private void Update()
    {
        if (GameManager.instance == null)
        {
            // This reads the text left from the previous frame, so the animation lags the counter
            // by a frame. The digits 3, 2, 1 and 0 map to states 4, 3, 2 and 1.
            if (text.text == "3")
            {
                ani.SetInteger("state", 4);
            }

            if (text.text == "2")
            {
                ani.SetInteger("state", 3);
            }

            if (text.text == "1")
            {
                ani.SetInteger("state", 2);
            }

            if (text.text == "0")
            {
                ani.SetInteger("state", 1);
            }

            if (!Universe.instance.isWin)
            {
                text.text = Universe.instance.currTimer.ToString();
            }
        }
    }
}
