// Stands in for the Google Play Games plugin, a sign-in service that can't be had here: the client
// interface, its configuration and leaderboard types, and DummyClient, which answers as not signed in.
using System;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        void SignOut();
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void UnlockAchievement(string achievementId, Action<bool> callback);
        void IncrementAchievement(string achievementId, int steps, Action<bool> callback);
        void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback);
    }

    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
    }

    public enum LeaderboardStart { TopScores, PlayerCentered }

    public enum LeaderboardCollection { Public, Social }

    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public bool Valid;
        public IScore[] Scores = new IScore[0];
    }

    /** The editor's client: there is no Play service, so every call is answered as not signed in */
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback) { Logger.d("DummyClient: Authenticate"); callback(false); }

        public void SignOut() { Logger.d("DummyClient: SignOut"); }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            Logger.d("DummyClient: SubmitScore " + leaderboardId + " " + score);
            callback(false);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Logger.d("DummyClient: UnlockAchievement " + achievementId);
            callback(false);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Logger.d("DummyClient: IncrementAchievement " + achievementId + " " + steps);
            callback(false);
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            Logger.d("DummyClient: LoadScores " + leaderboardId);
            callback(new LeaderboardScoreData());
        }
    }
}
