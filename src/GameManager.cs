using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays levels: each level is the scene "Level_stage_level", loaded additively over the menu
/// scene behind the shutter.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public string version;
	public bool debugMode;
	public int currentStage;
	public int currentLevel;
	public int[] starsForOpenStage;
	public float tabletCoefCamera;

	// Name of the level scene now loaded, or null when none is.
	private string levelScene;

	void Awake()
	{
		// Set before Progress.Init, which reads debugMode through instance.
		instance = this;
		Progress.Init();
	}

	/// <summary>
	/// The scene is swapped once the shutter covers the screen; Universe.Start lifts it again.
	/// </summary>
	public void LoadLevel(int stage, int level)
	{
		currentStage = stage;
		currentLevel = level;
		MenuManager.instance.shutter.Show(sh_LoadLevel);
	}

	private void sh_LoadLevel()
	{
		GetLevelMenu(currentStage).Hide();
		UnloadLevel();
		levelScene = "Level_" + currentStage + "_" + currentLevel;
		SceneManager.LoadSceneAsync(levelScene, LoadSceneMode.Additive);
	}

	private void UnloadLevel()
	{
		if (levelScene != null)
		{
			SceneManager.UnloadSceneAsync(levelScene);
			levelScene = null;
		}
	}

	private Menu GetLevelMenu(int stage)
	{
		MenuManager menus = MenuManager.instance;
		Menu[] levelMenus = { menus.level1Menu, menus.level2Menu, menus.level3Menu, menus.level4Menu,
			menus.level5Menu, menus.level6Menu, menus.level7Menu, menus.level8Menu };
		return levelMenus[stage - 1];
	}

	/// <summary>
	/// After a stage's last level (30, as Progress counts them) Next returns to the level menu.
	/// </summary>
	public void ads_Next()
	{
		if (currentLevel == 30)
		{
			ads_Exit();
		}
		else
		{
			LoadLevel(currentStage, currentLevel + 1);
		}
	}

	public void ads_Restart()
	{
		LoadLevel(currentStage, currentLevel);
	}

	public void ads_Exit()
	{
		MenuManager.instance.shutter.Show(sh_ads_Exit);
	}

	private void sh_ads_Exit()
	{
		UnloadLevel();
		MenuManager.instance.gameMenu.Hide();
		MenuManager.instance.winMenu.Hide();
		GetLevelMenu(currentStage).Show();
	}
}
