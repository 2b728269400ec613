// Stand-in for Google Play Games services. There is no account on this machine: sign-in answers
// false, and the achievements and leaderboard screens are only logged as asked for.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void Activate() { }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            Debug.Log("Play Games sign-in tried: no account");
            callback(false);
        }

        public void ShowAchievementsUI() => Debug.Log("Play Games achievements screen asked for");
        public void ShowLeaderboardUI() => Debug.Log("Play Games leaderboard screen asked for");
    }
}
