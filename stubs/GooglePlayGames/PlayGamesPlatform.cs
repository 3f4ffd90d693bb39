// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): not the real plugin.
// It is Unity's local social platform (see Social.cs) made the active one, plus the plugin's own calls:
// increments are counted in the same record, the leaderboard UI logs the best scores.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Signed(callback, r => r.Steps[achievementID] = steps + (r.Steps.TryGetValue(achievementID, out int s) ? s : 0));
        }

        public void ShowLeaderboardUI()
        {
            if (!user.authenticated) { Debug.LogWarning("Leaderboard UI: the local user is not signed in"); return; }
            Debug.Log("Leaderboard UI: " + string.Join(", ", Load().BestScores.Select(s => s.Key + " " + s.Value)));
        }

        public void SignOut()
        {
            user.SignOut();
        }
    }
}
