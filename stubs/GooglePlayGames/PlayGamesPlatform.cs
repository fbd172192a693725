// Stands in for the Google Play Games plugin: the social platform, which hands every call to the
// client that PlayGamesClientFactory gives for this platform.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform sInstance;
        private readonly IPlayGamesClient mClient;
        private readonly PlayGamesLocalUser mLocalUser;

        private PlayGamesPlatform(IPlayGamesClient client)
        {
            mClient = client;
            mLocalUser = new PlayGamesLocalUser(client);
        }

        public static PlayGamesPlatform Instance =>
            sInstance ?? (sInstance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration)));

        /** Makes Play Games the platform of Unity's Social API */
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => mLocalUser;

        public void ReportScore(long score, string board, Action<bool> callback) => mClient.SubmitScore(board, score, callback);

        /** The game reports whole achievements only, so a report unlocks one */
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => mClient.UnlockAchievement(achievementID, callback);

        public void SignOut() => mClient.SignOut();

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => mClient.IncrementAchievement(achievementID, steps, callback);

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) =>
            mClient.LoadScores(leaderboardId, start, rowCount, collection, timeSpan, callback);
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly IPlayGamesClient mClient;
        internal PlayGamesLocalUser(IPlayGamesClient client) { mClient = client; }
        public void Authenticate(Action<bool> callback) => mClient.Authenticate(callback);
    }
}
