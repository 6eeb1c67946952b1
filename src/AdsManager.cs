/*
 * Wraps Heyzap mediation for interstitial, rewarded and banner ads, and after each interstitial
 * step runs a next, restart or exit event. Start delays setup by invokeTime. Setup registers the
 * display listeners, prefetches both ad types and may read pacing from remote data.
 * ShowInterstitial stores the after-ad state, then either shows an ad or calls DoNext at once;
 * when an ad does show, DoNext runs later from the hide or failure callback. Pacing is either a
 * countdown of calls or a wall-clock delay, and a completed rewarded video pushes both back.
 */
using UnityEngine;
using System;
using Heyzap;

using UnityEngine.Events;
using KHD;

/// <summary>
/// Класс отвечает за показ рекламу.
/// </summary>
public class AdsManager : MonoBehaviour 
{
	public enum TypeDelay { Delay, Count }
	/// <summary>
	/// Seconds Start waits before i_Start runs the SDK setup.
	/// </summary>
	public float invokeTime;

	/// <summary>
	/// Set by the latest Awake; other scripts, such as DebugMenu, reach the manager through it.
	/// </summary>
	public static AdsManager instance = null;

	[HeaderAttribute("Ads Settings")]
	/// <summary>
	/// Введите сюда свой Heyzap Publisher ID
	/// </summary>
	[TooltipAttribute("Enter here the Heyzap Publisher ID")]
	public string HeyZap_ID = "YOUR_HEYZAP_PUBLISHER_ID";

	/// <summary>
	/// Введите сюда свой Applovin Publisher ID
	/// </summary>
	[TooltipAttribute("Enter here the Applovin Publisher ID")]
	public string Applovin_ID = "YOUR_APPLOVIN_SDK_KEY";

	/// <summary>
	/// Тип задержки - по времени или количеству.
	/// </summary>
	public TypeDelay typeDelay = TypeDelay.Count;

	/// <summary>
	/// Задержка между показом рекламы в секундах.
	/// </summary>
	public int adsDelay = 60;

	/// <summary>
	/// Укажите сколько раз вы не будете показывать рекламу.
	/// </summary>
	public int adsCount = 5;

	/// <summary>
	/// Получать ли задержку и количество из Remote Config Heyzap?
	/// </summary>
	[TooltipAttribute("Get Ads Rate From Remote Config in Heyzap Servers? Default: true.")]
	public bool getRemoteConfig = true;
	 
	/// <summary>
	/// Дебаг режим.
	/// </summary>
	public bool verbose;
	
	/// <summary>
	/// Включить cross-promo.
	/// </summary>
	public bool useCrossPromo = true;
	string crossPromoTag = "startGame";

	/// <summary>
	/// Массив наград для Rewarded Video.
	/// </summary>
	public AdsGiftMap.AdsGiftEntry [] rewardedItem;

	/// <summary>
	/// Использовать ли баннер?
	/// </summary>
	public bool useBanners = false;

	/// <summary>
	/// Событие, которое будет вызвано после того, как закроется межстраничная реклама.
	/// </summary>
	public UnityEngine.Events.UnityEvent next;
	/// <summary>
	/// Run by DoNext when the stored state is Restart or Exit, as next is for Next.
	/// </summary>
	public UnityEngine.Events.UnityEvent restart;
	public UnityEngine.Events.UnityEvent exit;
	public enum StateAfterAd { Next, Restart, Exit }
	/// <summary>
	/// Reward name from the last ShowRewardedVideo, matched against rewardedItem names when the
	/// video ends.
	/// </summary>
	string currentGift = string.Empty;

	/// <summary>
	/// Выдавать ли награду без показа ролика?
	/// </summary>
	public bool isFake;
		
	/// <summary>
	/// Событие, которое будет вызвано, если нет видеороликов.
	/// </summary>
	public UnityEngine.Events.UnityEvent noVideoAds;

	/// <summary>
	/// Raised when an interstitial or rewarded flow starts; hideHalfShutter closes it from DoNext
	/// or UnPause.
	/// </summary>
	public UnityEngine.Events.UnityEvent showHalfShutter;
	public UnityEngine.Events.UnityEvent hideHalfShutter;

	int countOfAttempts = 0;
	bool crosspromoOnScene = false;
	/// <summary>
	/// Written by ShowInterstitial and read by DoNext; an unrecognised state string keeps the
	/// previous value.
	/// </summary>
	private StateAfterAd state;

	/// <summary>
	/// Была ли показана межстраничная реклама при последнем вызове.
	/// </summary>
	public bool isShowedAds=false;


	void Awake() 
	{
		instance = this;
	}

	void Start()
	{
		// Invoke finds the method by its name string, so renaming i_Start stops setup without a
		// compile error.
		Invoke ("i_Start", invokeTime);
	}

	void i_Start()
	{
		HeyzapAds.NetworkCallbackListener callbackListener = (string network, string callback) =>
		{
			if (verbose)
			{
				UnityEngine.Debug.Log("Heyzap [" + network + "]: " + callback);
			}
		};

		//Set network callbacks
		HeyzapAds.SetNetworkCallbackListener(callbackListener);

		//Set publisher ID
		const int requestAdDelay = 1;
		HeyzapAds.Start(HeyZap_ID, requestAdDelay);

		//Ads Listening
		SetListeners ();

		// requestAdDelay is the constant 1, so both ad types are always prefetched here.
		if (requestAdDelay == 1) 
		{
			//Load
			CacheInterstitial();
			CacheRewarded ();
		}

		if (getRemoteConfig)
		{
			// Remote pacing is read 5 seconds after setup, again through a method name string.
			Invoke("getRemoteconfig",5);
		}

		// Delay mode needs startTime seeded here; otherwise the first check compares against the
		// default DateTime and passes at once.
		if(typeDelay == TypeDelay.Delay) {ResetTimer();}
	}


	#region Ads Listening

	void SetListeners()
	{
		//Interstitias
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			//Show interstitial
			if ( adState.Equals("available") ) 
			{
			}

			//Tap the interstitial
			if ( adState.Equals("click") ) 
			{
			}

			//Fetch
			if ( adState.Equals("fetch_failed") ) 
			{
				// A failed fetch immediately requests another one.
				CacheInterstitial();
			}

			//Failed to show interstitial
			if ( adState.Equals("didFailToShow") ) 
			{
				// A failed show still has to release the sound pause and run DoNext, because no
				// hide callback will follow.
				if (SoundManager.instance != null)
					SoundManager.instance.Pause(false);

				if(useBanners == true)
					HideBanner();
				DoNext();
			}

			if (adState.Equals ("show")) 
			{
				if(SoundManager.instance != null)
					SoundManager.instance.Pause(true);
			}

			//Hide interstitial
			if ( adState.Equals("hide") ) 
			{
				if (SoundManager.instance != null)
					SoundManager.instance.Pause(false);

				// While crosspromoOnScene is set, this hide only clears the flag, and DoNext does
				// not run.
				if(crosspromoOnScene == false)
				{
					if(useBanners == true)
						ShowBanner();
					DoNext();
				}
				else
				{
					crosspromoOnScene = false;
				}
			}
		};

		HZInterstitialAd.SetDisplayListener( listener );

		//Rewarded
		HZIncentivizedAd.AdDisplayListener rewardedListener = delegate(string adState, string adTag)
		{
			// A completed view runs the matching giftEvent; an incomplete one runs badGiftEvent.
			if ( adState.Equals("incentivized_result_complete") )
			{
				GetGift();
			}
			if ( adState.Equals("incentivized_result_incomplete") )
			{
				GetBadGift();
			}
			if (adState.Equals ("show")) 
			{
				if(SoundManager.instance != null)
					SoundManager.instance.Pause(true);
			}
			if (adState.Equals ("hide")) 
			{
				if(SoundManager.instance != null)
					SoundManager.instance.Pause(false);
			}
		};
		HZIncentivizedAd.SetDisplayListener( rewardedListener );
	}

	#endregion

	void DoNext()
	{
		if(verbose)
			UnityEngine.Debug.Log ("Do: Next, Exit, Restart");

		// Closes the shutter that ShowInterstitial opened, before the state event runs.
		hideHalfShutter.Invoke();

		if (state == StateAfterAd.Next) {
			next.Invoke ();
		}
		else if(state == StateAfterAd.Restart)
		{
			restart.Invoke();
		}
		else if(state == StateAfterAd.Exit)
		{
			exit.Invoke();
		}

		// Refetches so that the next interstitial is ready.
		CacheInterstitial ();
	}
	
	public void ShowInterstitial(string _state = "next", string position = "default")
	{
		
		isShowedAds = false;
		showHalfShutter.Invoke();
		if (verbose) {UnityEngine.Debug.Log ("Should show ads or do state:" + _state + " with type of delay: " + typeDelay);}

		if (_state == "next") 
		{
			state = StateAfterAd.Next;
		} 
		else if (_state == "exit") 
		{
			state = StateAfterAd.Exit;
		}
		else if (_state == "restart") 
		{
			state = StateAfterAd.Restart;
		}

		// When Progress.Ads equals 1, pacing and ads are skipped and DoNext runs straight away.
		if (Progress.Ads != 1) {
			if (typeDelay == TypeDelay.Count)
			{
				// Count example with adsCount 5: calls one to five lower it to 4, 3, 2, 1 and 0
				// and skip the ad. The sixth call shows the ad and sets the counter back to 5,
				// whatever the Inspector or remote value was.
				if (adsCount == 0) 
				{
					_ShowInterstitialAd ();
					adsCount = 5;
				}
				else
				{
					adsCount--;
					// A negative starting value is clamped to 0, so the next call shows an ad.
					if(adsCount < 0)
					{
						adsCount = 0;
					}

					DoNext ();
				}
			}
			else if(typeDelay == TypeDelay.Delay)
			{
				// Delay mode shows an ad once the current time has reached startTime. For example,
				// with adsDelay 60 and a reset at time t, every call before t plus 60 s skips the
				// ad.
				if( (startTime - DateTime.Now).TotalSeconds <= 0 )
				{
					_ShowInterstitialAd ();
					ResetTimer();
				}
				else
				{
					DoNext ();
				}
			}
			else
			{
				DoNext ();
			}
		} 
		else
		{
			DoNext ();
		}
	}



	void _ShowInterstitialAd()
	{
		if (HZInterstitialAd.IsAvailable ()) 
		{
			if (verbose) 
			{
				UnityEngine.Debug.Log ("Show interstitial");
			}

			// Tells callers that this call put an ad on screen.
			isShowedAds = true;
			// The after-ad action waits for the "hide" or "didFailToShow" callback rather than running here.
			HZInterstitialAd.Show ();
		} 
		else 
		{
			isShowedAds = false;
			if (verbose) 
			{
				UnityEngine.Debug.Log ("There is not interstitial");
			}

			if (verbose)
				UnityEngine.Debug.Log ("Do Next");

			DoNext ();
		}
	}

	public void ShowTestAds()
	{
		HeyzapAds.ShowMediationTestSuite();
	}

	#region Rewarded

	public void ShowRewardedVideo(string gift)
	{
		// Stored before the show, so the completion callback knows which reward to give.
		currentGift = gift;
		if(isFake == false)
		{
			if(HZIncentivizedAd.IsAvailable())
			{
				showHalfShutter.Invoke();
				HZIncentivizedAd.Show();
			}
			else
			{
				// With no ready video, no shutter is raised and only noVideoAds runs.
				noVideoAds.Invoke();
			}
		}
		else
		{
			showHalfShutter.Invoke();
			// isFake gives the reward at once, with the same pacing push as a real view.
			GetGift();
		}
	}


	public void UnPause()
	{
		if (SoundManager.instance != null)
			SoundManager.instance.Pause(false);
		
		hideHalfShutter.Invoke();
	}

	public void GetBadGift()
	{
		UnPause();

		int j = 0;
		// Falls back to the first entry when no name matches currentGift.
		for (int i=0; i<rewardedItem.Length; i++)
		{
			if(currentGift == rewardedItem[i].Name)
			{
				j = i;
				break;
			}
		}

		rewardedItem[j].badGiftEvent.Invoke ();
	}

	public void GetGift()
	{
		UnPause();

		int j = 0;
		for (int i=0; i<rewardedItem.Length; i++)
		{
			if(currentGift == rewardedItem[i].Name)
			{
				j = i;
				break;
			}
		}

		rewardedItem[j].giftEvent.Invoke ();
		
		// Adds one more skipped interstitial call and restarts the delay timer.
		adsCount++;
		ResetTimer();
	}


	/// <summary>
	/// Earliest time the next interstitial may show in Delay mode.
	/// </summary>
	private DateTime startTime;
	void ResetTimer()
	{
		startTime = DateTime.Now.AddSeconds(adsDelay);
	}


	public bool IsRewardedVideoReady()
	{
		// isFake reports a video as ready even when none is loaded.
		if (isFake)
			return true;
		else
			return HZIncentivizedAd.IsAvailable();
	}

	public void CacheRewarded()
	{
		if (!HZIncentivizedAd.IsAvailable ())
		{
			HZIncentivizedAd.Fetch ();
		}
	}
	#endregion

	public void CacheInterstitial ()
	{
		// No interstitial is fetched while Progress.Ads equals 1; the banner methods use the same
		// check.
		if (Progress.Ads != 1) 
		{
			if (!HZInterstitialAd.IsAvailable ()) 
			{
				HZInterstitialAd.Fetch ();
			}
		}
	}

	public void ShowBanner()
	{
		if (Progress.Ads != 1) 
		{
			HZBannerAd.ShowWithOptions (new HZBannerShowOptions (){ Position = HZBannerShowOptions.POSITION_BOTTOM });
		}
	}

	public void HideBanner()
	{
		if (Progress.Ads != 1) 
		{
			HZBannerAd.Hide ();
		}
	}

	private void getRemoteconfig()
	{
		try 
		{
			String rc = HeyzapAds.GetRemoteData();
			// A null response, or one of two characters or fewer such as an empty JSON object,
			// counts as not configured, and the current settings stay.
			if(rc == null || rc.Length<=2)
			{
				UnityEngine.Debug.LogWarning("Ads Had not been setup on Heyzap. Please contact us to setup Ads count of server. This can be ignored. Remoteconfig Response:"+rc);
			}
			else
			{
				RemoteConfig fromJson = JsonUtility.FromJson<RemoteConfig> (rc);
				// Any typeOfDelay other than "count" or "delay" keeps the current mode.
				if (fromJson.typeOfDelay!=null) 
				{
					if (fromJson.typeOfDelay == "count")
					{
						typeDelay = TypeDelay.Count;
					} else if (fromJson.typeOfDelay == "delay")
					{
						typeDelay = TypeDelay.Delay;
					}
					if (verbose) { UnityEngine.Debug.Log ("New Type of delay from Heyzap Servers is:" + fromJson.typeOfDelay); }
				}
				// time and count are always copied, and JsonUtility leaves any field missing from
				// the JSON at 0.
				adsDelay = fromJson.time;
				if (verbose) { UnityEngine.Debug.Log ("New Dealay for ads from Heyzap Servers is:" + fromJson.time); }
				adsCount = fromJson.count;
				if (verbose) { UnityEngine.Debug.Log ("New Count for ads from Heyzap Servers is:" + fromJson.count); }
			}
		}
		catch (Exception e)
		{
			// Any error is only logged; values already assigned before it stay in place.
			UnityEngine.Debug.LogWarning ("Exception getting ads count:" + e);
		}
	}

}
/// <summary>
/// JSON shape of the remote pacing data: typeOfDelay is "count" or "delay", count is the number of
/// skipped calls and time is in seconds.
/// </summary>
[Serializable]
public class RemoteConfig 
{
	/* Count */
	/* Delay */
	public string typeOfDelay;

	public int count;
	public int time;
}
