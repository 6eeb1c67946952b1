// Stand-in for the Heyzap ads SDK (not available here): no network, no real ads. Fetch makes an ad
// ready at once; Show "plays" it by calling the display listener straight away. Each call prints a
// "[heyzap] ..." line. Ad readiness is static state: Fetch sets it, Show clears it.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);

        public static void Start(string publisherId, int options)
        {
            Console.WriteLine("[heyzap] start, publisher " + publisherId + ", options " + options);
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
        {
            // No ad networks here, so the listener is never called.
            Console.WriteLine("[heyzap] network callback listener set");
        }

        /// <summary>The HEYZAP_REMOTE_DATA environment variable, else "{}" (no remote set-up).</summary>
        public static string GetRemoteData()
        {
            string data = Environment.GetEnvironmentVariable("HEYZAP_REMOTE_DATA");
            if (string.IsNullOrEmpty(data))
                data = "{}";
            Console.WriteLine("[heyzap] remote data " + data);
            return data;
        }

        public static void ShowMediationTestSuite()
        {
            Console.WriteLine("[heyzap] mediation test suite (nothing to show here)");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool fetched;

        public static void Fetch()
        {
            fetched = true;
            Console.WriteLine("[heyzap] interstitial fetched");
        }

        public static bool IsAvailable()
        {
            return fetched;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        /// <summary>Shows the fetched ad: the listener gets "show" then "hide". Without one, nothing happens.</summary>
        public static void Show()
        {
            if (!fetched)
            {
                Console.WriteLine("[heyzap] interstitial show: none fetched");
                return;
            }
            fetched = false;
            Console.WriteLine("[heyzap] interstitial shown");
            listener?.Invoke("show", "default");
            listener?.Invoke("hide", "default");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool fetched;

        public static void Fetch()
        {
            fetched = true;
            Console.WriteLine("[heyzap] rewarded video fetched");
        }

        public static bool IsAvailable()
        {
            return fetched;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        /// <summary>Plays the fetched video to the end: "show", "incentivized_result_complete", "hide".
        /// Without one, nothing happens.</summary>
        public static void Show()
        {
            if (!fetched)
            {
                Console.WriteLine("[heyzap] rewarded video show: none fetched");
                return;
            }
            fetched = false;
            Console.WriteLine("[heyzap] rewarded video shown and watched to the end");
            listener?.Invoke("show", "default");
            listener?.Invoke("incentivized_result_complete", "default");
            listener?.Invoke("hide", "default");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Console.WriteLine("[heyzap] banner shown at " + options.Position);
        }

        public static void Hide()
        {
            Console.WriteLine("[heyzap] banner hidden");
        }
    }
}
