/*
 * Manages achievements and leaderboards in one of two modes, chosen by isLocal. In local mode,
 * step counts live in PlayerPrefs under each entry's Name, and reaching countOfSteps opens the
 * entry and shows the award popup through MenuManager. Otherwise it signs in through Unity's
 * Social API, and Update watches for authentication so it can load platform achievements once. In
 * that mode ReportAchievemnt sends progress by Android ID, while ReportScore always goes to the
 * Social API. Awake sets the static instance, and the static helpers rely on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
	/// <summary>
	/// Configured achievements; in local mode each entry's Name is also the PlayerPrefs key that
	/// holds its step count.
	/// </summary>
	public AchievementMap.AchievementEntry[] achievements;

	/// <summary>
	/// When true, achievements are counted in PlayerPrefs and shown through the award popup; when
	/// false, the platform Social API is used.
	/// </summary>
	public bool isLocal = true;

	public bool isLocalised;

	public bool isUseNativeBanner;

	public float invokeTime = 10f;

	public static SocialManager instance;

	public string bestScore_ios;

	public string bestScore_android;

	public string bestScore_amazon;

	/// <summary>
	/// Platform achievements keyed by id, filled only by onAchievementsLoadComplete on the iPhone
	/// path.
	/// </summary>
	private Dictionary<string, IAchievement> _achievementDict = new Dictionary<string, IAchievement>();

	public bool verbose;

	[HideInInspector]
	public string boardID = string.Empty;

	/// <summary>
	/// Lets Update load achievements only once, after authentication is first seen.
	/// </summary>
	private bool _update = true;

	private void Awake()
	{
		SocialManager.instance = this;
		if (this.verbose)
		{
			UnityEngine.MonoBehaviour.print("Game has " + this.achievements.Length.ToString() + " achievements");
		}
	}

	private void Start()
	{
		if (!this.isLocal)
		{
			// Automatic sign-in happens only after an earlier session authenticated, because
			// Update stores GameCenter = 1 at that point; a fresh install reads the missing key as
			// 0 and waits for LogIn.
			if (PlayerPrefs.GetInt("GameCenter") == 1)
			{
				base.StartCoroutine(this.c_Authenticate(0.1f));
			}
		}
		else
		{
			// Restores open flags from the saved counts; for example, countOfSteps 3 with a stored
			// 3 opens the entry.
			foreach (AchievementMap.AchievementEntry achievementEntry in this.achievements)
			{
				int steps = PlayerPrefs.GetInt(achievementEntry.Name);
				if (steps >= achievementEntry.countOfSteps)
				{
					achievementEntry.isOpen = true;
				}
			}
		}
	}

	/// <summary>
	/// Numbers are 1-based: 1 returns the first entry, and 0 or anything above Length throws
	/// IndexOutOfRangeException.
	/// </summary>
	public AchievementMap.AchievementEntry getAchievementByNumber(int i)
	{
		return this.achievements[i - 1];
	}

	public AchievementMap.AchievementEntry getAchievementByName(string name)
	{
		AchievementMap.AchievementEntry result = null;
		// The loop does not stop at a match, so with duplicate names the last one wins; the result
		// is null when none match.
		for (int i = 0; i < this.achievements.Length; i++)
		{
			if (this.achievements[i].Name == name)
			{
				result = this.achievements[i];
			}
		}
		return result;
	}

	private void onAchievementsLoadComplete(IAchievement[] Achievements)
	{
		if (this.verbose)
		{
			UnityEngine.MonoBehaviour.print("OnAchievementsLoadComplete");
		}
		if (this.verbose)
		{
			UnityEngine.MonoBehaviour.print("Got " + Achievements.Length.ToString() + " achievements");
		}
		// Dictionary.Add throws on a repeated id, so this expects each id once and a single load
		// per session.
		foreach (IAchievement achievement in Achievements)
		{
			this._achievementDict.Add(achievement.id, achievement);
		}
		// Entries whose Android id the platform did not return get a fresh achievement object, so
		// getAchievement can still find them.
		foreach (AchievementMap.AchievementEntry achievementEntry in this.achievements)
		{
			if (!this._achievementDict.ContainsKey(achievementEntry.ID_android))
			{
				IAchievement newAchievement = Social.CreateAchievement();
				newAchievement.id = achievementEntry.ID_android;
				this._achievementDict.Add(newAchievement.id, newAchievement);
			}
		}
	}

	private void i_Start()
	{
		base.StartCoroutine(this.c_Authenticate(0.1f));
	}

	public void LogIn()
	{
		base.StartCoroutine(this.c_Authenticate(0.1f));
	}

	public void BT_Authenticate()
	{
		base.StartCoroutine(this.c_Authenticate(0.1f));
	}

	private IEnumerator c_Authenticate(float time)
	{
		yield return new WaitForSeconds(time);
		UnityEngine.MonoBehaviour.print("Trying to autentificate");
		// The callback only logs; the follow-up work happens in Update, which polls the
		// authenticated flag.
		Social.localUser.Authenticate(new Action<bool>(this.onProcessAuthentication));
		yield break;
	}

	public void Reset()
	{
	}

	private void Update()
	{
		// Polls every frame; on the first signed-in frame it saves GameCenter = 1 for the next
		// launch's auto sign-in and loads achievements once.
		if (Social.localUser.authenticated && this._update)
		{
			this._update = false;
			PlayerPrefs.SetInt("GameCenter", 1);
			// Only the iPhone path fills the achievement dictionary; other platforms just log what
			// was loaded.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				UnityEngine.MonoBehaviour.print("Trying to load achievements");
				Social.LoadAchievements(new Action<IAchievement[]>(this.onAchievementsLoadComplete));
			}
			else
			{
				UnityEngine.MonoBehaviour.print("Trying to load achievements");
				Social.LoadAchievements(new Action<IAchievement[]>(this.ProcessLoadedAchievements));
			}
		}
	}

	private void onProcessAuthentication(bool success)
	{
		Debug.Log("OnProcessAuthentication: " + success);
	}

	private void ProcessLoadedAchievements(IAchievement[] achievements)
	{
		UnityEngine.MonoBehaviour.print("Load achievemnts after autentificate");
		if (achievements.Length == 0)
		{
			Debug.Log("Error: no achievements found");
		}
		else
		{
			Debug.Log("Got " + achievements.Length + " achievements");
			int number = 0;
			foreach (IAchievement achievement in achievements)
			{
				number++;
				UnityEngine.MonoBehaviour.print(string.Concat(new object[]
				{
					number,
					" ID: ",
					achievement.id,
					" Completed: ",
					achievement.completed,
					" Percent: ",
					achievement.percentCompleted
				}));
			}
		}
	}

	public static void BT_ShowLiderboard(string ID_board = "")
	{
		if (ID_board == string.Empty)
		{
			ID_board = SocialManager.instance.bestScore_android;
		}
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// When not signed in, this starts sign-in and returns without showing the UI, so a second call
	/// is needed afterwards.
	/// </summary>
	public static void BT_ShowAchievements()
	{
		if (!Social.localUser.authenticated)
		{
			SocialManager.instance.LogIn();
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}

	public void onProcessAuthenticationAchievements(bool success)
	{
		if (this.verbose)
		{
			Debug.Log("onProcessAuthentication: " + success);
		}
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// An empty board id falls back to bestScore_android.
	/// </summary>
	public void ReportScore(long score, string ID_board = "")
	{
		if (ID_board == string.Empty)
		{
			ID_board = this.bestScore_android;
		}
		Social.ReportScore(score, ID_board, new Action<bool>(this.onReportProgressComplete));
	}

	public void ReportDelayedAchievement(string id)
	{
		base.StartCoroutine(this.c_ReportAchievemnt(id));
	}

	/// <summary>
	/// Waits 1.5 seconds, then reports by achievement name.
	/// </summary>
	private IEnumerator c_ReportAchievemnt(string id)
	{
		yield return new WaitForSeconds(1.5f);
		this.ReportAchievemnt(id);
		yield break;
	}

	/// <summary>
	/// Takes the entry Name, not a platform id.
	/// </summary>
	public void ReportAchievemnt(string name)
	{
		if (!this.isLocal)
		{
			string id = string.Empty;
			// Maps the name to its ID_android; id stays empty if no entry matches.
			foreach (AchievementMap.AchievementEntry achievementEntry in this.achievements)
			{
				if (achievementEntry.Name == name)
				{
					id = achievementEntry.ID_android;
					break;
				}
			}
			// Only single-step achievements are reported, and as 100 percent; multi-step ones send
			// nothing on this path.
			if (Social.localUser.authenticated && this.getAchievementData(id).countOfSteps == 1)
			{
				Social.ReportProgress(id, 100.0, new Action<bool>(this.onReportProgressComplete));
			}
		}
		else
		{
			// Each call adds one step. With countOfSteps 3, the stored counts go 1, 2, then 3,
			// which opens the entry and shows the award; open entries are skipped after that.
			foreach (AchievementMap.AchievementEntry achievementEntry in this.achievements)
			{
				if (achievementEntry.Name == name && !achievementEntry.isOpen)
				{
					int steps = PlayerPrefs.GetInt(name);
					steps++;
					PlayerPrefs.SetInt(name, steps);
					if (steps >= achievementEntry.countOfSteps)
					{
						achievementEntry.isOpen = true;
						// isLocalised decides whether the title is looked up through
						// localised_Name or taken from localName directly.
						if (!this.isLocalised)
						{
							MenuManager.instance.awardGUI.ShowAward(LocalisationManager.GetValue("got_award"), achievementEntry.localName, achievementEntry.localImage);
						}
						else
						{
							MenuManager.instance.awardGUI.ShowAward(LocalisationManager.GetValue("got_award"), LocalisationManager.GetValue(achievementEntry.localised_Name), achievementEntry.localImage);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks up by ID_android and returns null when nothing matches.
	/// </summary>
	public AchievementMap.AchievementEntry getAchievementData(string id)
	{
		for (int i = 0; i < this.achievements.Length; i++)
		{
			AchievementMap.AchievementEntry achievementEntry = this.achievements[i];
			if (achievementEntry.ID_android == id)
			{
				return achievementEntry;
			}
		}
		return null;
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for an id that was not loaded into the dictionary.
	/// </summary>
	public IAchievement getAchievement(string id)
	{
		return this._achievementDict[id];
	}

	private void onReportProgressComplete(bool result)
	{
		if (result)
		{
			Debug.Log("successful");
		}
		else
		{
			Debug.Log("failed");
		}
	}
}
