// Stand-in for the Heyzap ads SDK: a banner that only keeps whether it shows, and rewarded ads that report the state the host set.
namespace Heyzap
{
    public delegate void HZDisplayListener(string state, string tag);

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static bool Showing { get; private set; }

        public static void ShowWithOptions(HZBannerShowOptions options) { Showing = true; }

        public static void Hide() { Showing = false; }
    }

    public static class HZIncentivizedAd
    {
        public const string Failed = "failed";

        // What the next Show reports; after it the ads fail again, as with no ad network.
        public static string NextState = Failed;

        static HZDisplayListener listener;

        public static void SetDisplayListener(HZDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            string state = NextState;
            NextState = Failed;
            if (listener != null)
                listener(state, "default");
        }
    }
}
