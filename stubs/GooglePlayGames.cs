// Stand-in for the Google Play Games plug-in. There is no sign-in service here, so the local user's
// sign-in answers false; scores and the leaderboard shown are kept so that they can be read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, long> reported = new Dictionary<string, long>();
        public string shownLeaderboard;

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            reported[board] = score;
            callback(true);
        }
        public void ShowLeaderboardUI(string leaderboardId) => shownLeaderboard = leaderboardId;
    }
}
