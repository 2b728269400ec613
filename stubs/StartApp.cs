// Stand-in for the StartApp ad SDK's Unity wrapper. It shows nothing; it keeps the list of banners
// that are up, and its back handling answers false, so the game goes on to quit.
using System.Collections.Generic;
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum BannerType { AUTOMATIC }
        public enum BannerPosition { BOTTOM }

        public static List<BannerPosition> banners = new List<BannerPosition>();

        public static void init(string appId, bool enableReturnAds) { }
        public static void loadAd() { }
        public static void addBanner(BannerType type, BannerPosition position) => banners.Add(position);
        public static void removeBanner(BannerPosition position) => banners.Remove(position);
        public static bool checkIfBannerExists(BannerPosition position) => banners.Contains(position);
        public static bool onBackPressed(string gameObjectName) => false;
    }
}
