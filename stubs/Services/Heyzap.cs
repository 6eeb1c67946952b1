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

    /// <summary>One kind of ad: ready once fetched; showing it calls the listener with each state in turn.</summary>
    class AdUnit
    {
        readonly string kind;
        readonly string shown;
        readonly string[] states;
        public Action<string, string> listener;
        public bool fetched;

        public AdUnit(string kind, string shown, params string[] states)
        {
            this.kind = kind;
            this.shown = shown;
            this.states = states;
        }

        public void Fetch()
        {
            fetched = true;
            Console.WriteLine("[heyzap] " + kind + " fetched");
        }

        /// <summary>Without a fetched ad, nothing happens.</summary>
        public void Show()
        {
            if (!fetched)
            {
                Console.WriteLine("[heyzap] " + kind + " show: none fetched");
                return;
            }
            fetched = false;
            Console.WriteLine("[heyzap] " + shown);
            foreach (string state in states)
                listener?.Invoke(state, "default");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly AdUnit ad = new AdUnit("interstitial", "interstitial shown", "show", "hide");

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.fetched; }
        public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = (state, tag) => listener(state, tag); }
        public static void Show() { ad.Show(); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly AdUnit ad = new AdUnit("rewarded video", "rewarded video shown and watched to the end",
            "show", "incentivized_result_complete", "hide");

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.fetched; }
        public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = (state, tag) => listener(state, tag); }
        public static void Show() { ad.Show(); }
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
