// Stand-in for the Chartboost ad SDK: no ad service is reached. Caching marks an interstitial
// ready at a location, and showing one uses it up and counts it.
using System.Collections.Generic;

namespace ChartboostSDK
{
    public enum CBLocation { HomeScreen }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
        public static int shown;

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);
        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);
        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location)) shown++;
        }
    }
}
