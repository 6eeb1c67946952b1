using UnityEngine;

/// <summary>
/// Holds the shutter, every menu of the menu scene and the award popup.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public static MenuManager instance;

	public Shutter shutter;

	public Menu mainMenu;
	public Menu stageMenu;
	public Menu level1Menu;
	public Menu level2Menu;
	public Menu level3Menu;
	public Menu level4Menu;
	public Menu level5Menu;
	public Menu level6Menu;
	public Menu level7Menu;
	public Menu level8Menu;
	public Menu gameMenu;
	public Menu pauseMenu;
	public Menu winMenu;
	public Menu rateMenu;

	public AwardGUI awardGUI;

	void Awake()
	{
		instance = this;
	}
}
