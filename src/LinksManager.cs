/*
 * Static entry points that open external pages with Application.OpenURL, using the URL fields of
 * one registered instance, and fire optional UnityEvents after the social and more-games links.
 * Every static call reads that instance, so a LinksManager must have run Awake before any button
 * calls these.
 */
using UnityEngine;
using UnityEngine.Events;

public class LinksManager : MonoBehaviour
{
	#region Variables


	public UnityEvent onFacebookEvent;
	public UnityEvent onTwitterEvent;
	public UnityEvent onMoreGamesEvent;

	private static LinksManager instance;

	public string idGame_iOS = string.Empty;
	public string idGame_android = string.Empty;
	public string idGame_amazon = string.Empty;

	[HideInInspector]
	public string urlFacebook = "https://facebook.example/examplestudio";
	[HideInInspector]
	public string urlTwitter = "https://twitter.example/example_studio";
	[HideInInspector]
	public string android_urlMoreGames = "market://search?q=pub:Example%20Studio";
	[HideInInspector]
	public string iOS_urlMoreGames = "itms-apps://appstore.example/developer/id0000000000";
	[HideInInspector]
	public string urlSite = "http://examplestudio.example";
	[HideInInspector]
	public string urlPrivacy = "http://examplestudio.example/PrivacyPolicy.html";

	#endregion
	#region Unity Methods

	void Awake()
	{
		// Only the first instance registers; later copies stay in the scene but are ignored.
		if (instance == null)
		{
			instance = this;
		}
	}

	#endregion
	#region Click methods

	public static void Privacy()
	{
		Application.OpenURL(instance.urlPrivacy);
	}

	public static void Facebook()
	{
		Application.OpenURL(instance.urlFacebook);
		if (instance.onFacebookEvent != null)
		{
			instance.onFacebookEvent.Invoke();
		}
	}

	public static void Twitter()
	{
		Application.OpenURL(instance.urlTwitter);
		if (instance.onTwitterEvent != null)
		{
			instance.onTwitterEvent.Invoke();
		}
	}

	public static void MoreGames()
	{

			// iPhone gets the iOS developer page; every other platform, including the editor, gets
			// the Android market search.
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? instance.iOS_urlMoreGames : instance.android_urlMoreGames);


		if (instance.onMoreGamesEvent != null)
		{
			instance.onMoreGamesEvent.Invoke();
		}
	}

	public static void Site()
	{
		Application.OpenURL(instance.urlSite);
	}
		

	/// <summary>
	/// Builds the store link by appending the platform's game id; any platform other than iPhone
	/// gets the Android market link.
	/// </summary>
	public static void RateIt()
	{
	
			// Opens the store page for idGame_iOS or idGame_android.
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? "itms-apps://itunes.apple.com/app/id" + instance.idGame_iOS : "market://details?id=" + instance.idGame_android);


	}

	#endregion
}
