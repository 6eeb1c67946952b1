/*
 * Drives one stage button on the stage selection screen. Awake takes the stage number from the
 * digits in the GameObject name. Update checks every frame whether the stage is open through stars
 * or a purchase. A click fades the shutter in, then opens that stage's level menu and music and
 * hides the stage menu. BT_Shop turns a world number into its unlock purchase.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
    public GameObject locker;
    public GameObject buttonShop;
    public GameObject cat;
    public Text countOfStars;
    /// <summary>
    /// This is public, but Awake replaces any inspector value with the number parsed from the name.
    /// </summary>
    public int numberOfStage;
    private Button selfButton;
    public SwipeMenu swipeMenu;

    private void Awake()
    {
        string digits = string.Empty;

        // Every digit anywhere in the name is joined in order: "Stage 12" gives 12, "Stage2 (1)"
        // gives 21. Here numberOfStage is only scratch output for TryParse.
        foreach (var c in gameObject.name)
        {
            if (int.TryParse(c.ToString(), out numberOfStage))
            {
                digits += c.ToString();
            }
        }
        // A name with no digits parses an empty string and throws FormatException. More digits
        // than an int can hold throws OverflowException.
        numberOfStage = int.Parse(digits);

        selfButton = gameObject.GetComponent<Button>();
    }

    private void Update()
    {
        // Stage 1 is always open, and this branch leaves buttonShop as it is.
        if (numberOfStage == 1)
        {
            locker.SetActive(false);
            cat.SetActive(true);
            selfButton.interactable = true;
        }
        else
        {
            // starsForOpenStage is read from index 0, so stage 3 reads element 2 and the array
            // needs at least numberOfStage entries. Either enough stars or a true GetTale for the
            // stage opens it.
            if (Progress.TotalStars(0) >= GameManager.instance.starsForOpenStage[numberOfStage - 1] || Progress.GetTale(numberOfStage))
            {
                locker.SetActive(false);
                cat.SetActive(true);
                buttonShop.SetActive(false);
                selfButton.interactable = true;
            }
            else
            {
                // The locked branch leaves locker and buttonShop as they are and shows progress
                // such as "12/30".
                cat.SetActive(false);
                selfButton.interactable = false;
                countOfStars.text = Progress.TotalStars(0).ToString() + "/" + GameManager.instance.starsForOpenStage[numberOfStage - 1];
            }
        }
    }

    public void BT_Stage()
    {
        if (swipeMenu.canClickButton)
        {
            SoundManager.Click();
            // sh_BT_Stage runs only after the shutter has faded in fully, so the menus swap behind
            // the cover.
            MenuManager.instance.shutter.Show(sh_BT_Stage);
        }
    }

    /// <summary>
    /// Stages 6 to 8 reuse stage 4's track. A number outside 1 to 8 opens no level menu, but the
    /// stage menu is still hidden.
    /// </summary>
    private void sh_BT_Stage()
    {
        if (numberOfStage == 1)
        {
            MenuManager.instance.level1Menu.Show();
            SoundManager.instance.PlayMusic("musicAmerica", true);
        }
        if(numberOfStage == 2)
        {
            MenuManager.instance.level2Menu.Show();
            SoundManager.instance.PlayMusic("musicFrance", true);
        }
        if(numberOfStage == 3)
        {
            MenuManager.instance.level3Menu.Show();
            SoundManager.instance.PlayMusic("musicEgypet", true);
        }
        if(numberOfStage == 4)
        {
            MenuManager.instance.level4Menu.Show();
            SoundManager.instance.PlayMusic("musicJapan", true);
        }
        if(numberOfStage == 5)
        {
            MenuManager.instance.level5Menu.Show();
            SoundManager.instance.PlayMusic("musicBrazil", true);
        }
        if (numberOfStage == 6)
        {
            MenuManager.instance.level6Menu.Show();
            SoundManager.instance.PlayMusic("musicJapan", true);
        }
        if (numberOfStage == 7)
        {
            MenuManager.instance.level7Menu.Show();
            SoundManager.instance.PlayMusic("musicJapan", true);
        }
        if (numberOfStage == 8)
        {
            MenuManager.instance.level8Menu.Show();
            SoundManager.instance.PlayMusic("musicJapan", true);
        }
        MenuManager.instance.stageMenu.Hide();
    }

    /// <summary>
    /// Worlds 2 to 8 map to the purchase ids unlock_2 to unlock_8. Any other value, 1 included,
    /// plays the click and buys nothing.
    /// </summary>
    public void BT_Shop(int world)
    {
        if (swipeMenu.canClickButton)
        {
            SoundManager.Click();
            if (world == 2)
            {
                StoreManager.instance.Buy("unlock_2");
            }
            if (world == 3)
            {
                StoreManager.instance.Buy("unlock_3");
            }
            if (world == 4)
            {
                StoreManager.instance.Buy("unlock_4");
            }
            if (world == 5)
            {
                StoreManager.instance.Buy("unlock_5");
            }
            if (world == 6)
            {
                StoreManager.instance.Buy("unlock_6");
            }
            if (world == 7)
            {
                StoreManager.instance.Buy("unlock_7");
            }
            if (world == 8)
            {
                StoreManager.instance.Buy("unlock_8");
            }
        }
    }
}
