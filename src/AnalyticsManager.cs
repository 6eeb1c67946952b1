using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using KHD;
#if UNITY_ANDROID && !UNITY_EDITOR
	using Firebase;
	using Firebase.Analytics;
#endif

public class AnalyticsManager : MonoBehaviour 
{
	public bool verbose;

	public static AnalyticsManager instance;

	public string IOS_FLURRY_ID = string.Empty;
	public string ANDROID_FLURRY_ID = string.Empty;
	public string AMAZON_FLURRY_ID = string.Empty;

	/// <summary>
	/// Событие, в которое можно записать параметры.
	/// </summary>
	/// <param name="name">Название события.</param>
	/// <param name="data">Параметры.</param>
	public static void Send(string name, Dictionary<string, object> data)
	{
		if( instance.verbose )
		{
			UnityEngine.Debug.Log ("Send Log: " + name + ", " + data);
		}

		Analytics.CustomEvent (name, data);
		Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
		foreach (System.Collections.Generic.KeyValuePair<string, object> kvp in data) 
		{
			parameters.Add(kvp.Key, ((kvp.Value == null) ? "" : kvp.Value.ToString()));
		}

		KHD.FlurryAnalytics.Instance.LogEventWithParameters (name, parameters);

	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		#pragma warning disable 0618
		KHD.FlurryAnalytics.Instance.SetDebugLogEnabled(verbose);
		KHD.FlurryAnalytics.Instance.SetAppVersion(GameManager.instance.version);

		// Platform dependent initialization of Flurry SDK
		// Should be called as early as possible to start Flurry SDK session properly
	#if !UNITY_EDITOR
		KHD.FlurryAnalytics.Instance.StartSession(   IOS_FLURRY_ID,          // API Key for iOS version of the app
												ANDROID_FLURRY_ID,      // API Key for Android version of the app
												true);                 // Enable Play/Apple install tracker
												// AMAZON_API_KEY in editor box Flurry Settings
	#endif
		#pragma warning restore 0618

	
	#if UNITY_ANDROID && !UNITY_EDITOR
		// Initialize Firebase
		UnityEngine.Debug.Log("Enabling data collection.");
		Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
	#endif
	}
}
