// Stand-in for Google Play Games and Unity's Social API: sign-in and leaderboards kept in memory.
// Social's calls go to PlayGamesPlatform.Instance, also before Activate().
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled;

        /// <summary>Set by a test: sign-in is refused.</summary>
        public bool RefuseSignIn;
        bool authenticated;
        internal readonly UserProfile localUser = new UserProfile { id = "local", userName = "You" };
        readonly Dictionary<string, UserProfile> users = new Dictionary<string, UserProfile>();
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public PlayGamesPlatform() => users[localUser.id] = localUser;

        /// <summary>Social already goes to this instance.</summary>
        public static PlayGamesPlatform Activate() => Instance;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !RefuseSignIn;
            // The callback runs before Authenticate returns, whereas Google Play Games answers
            // later, after its sign-in flow.
            callback(authenticated);
        }

        public bool IsAuthenticated() => authenticated;

        /// <summary>Keeps a player's best score on a leaderboard.</summary>
        public void AddScore(string leaderboardId, string userId, string userName, long score)
        {
            if (!users.ContainsKey(userId)) users[userId] = new UserProfile { id = userId, userName = userName };
            if (!boards.TryGetValue(leaderboardId, out var board)) boards[leaderboardId] = board = new Dictionary<string, long>();
            board[userId] = Math.Max(score, board.TryGetValue(userId, out long old) ? old : long.MinValue);
        }

        public long BestScore(string leaderboardId, string userId) =>
            boards.TryGetValue(leaderboardId, out var board) && board.TryGetValue(userId, out long v) ? v : 0;

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            boards.TryGetValue(leaderboardId, out var board);
            Score[] ranked = (board ?? new Dictionary<string, long>()).OrderByDescending(p => p.Value)
                .Select((p, i) => new Score { userID = p.Key, value = p.Value, rank = i + 1 }).ToArray();
            // Scores come back within the call from memory, where Google Play Games answers only
            // after a request to its servers.
            callback(new LeaderboardScoreData
            {
                Scores = ranked.Take(rowCount).ToArray(),
                PlayerScore = ranked.FirstOrDefault(s => s.userID == localUser.id),
            });
        }

        internal void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) AddScore(board, localUser.id, localUser.userName, score);
            callback(authenticated);
        }

        internal UserProfile[] LoadUsers(string[] userIds) =>
            userIds.Select(id => users.TryGetValue(id, out var u) ? u : new UserProfile { id = id, userName = id }).ToArray();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }

    public class LeaderboardScoreData
    {
        public Score PlayerScore;
        public Score[] Scores;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class UserProfile
    {
        public string id, userName;
        public Texture2D image = new Texture2D();
    }

    public class Score
    {
        public string userID;
        public long value;
        public int rank;
        public string formattedValue => value.ToString();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static UserProfile localUser => PlayGamesPlatform.Instance.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) =>
            PlayGamesPlatform.Instance.ReportScore(score, board, callback);

        public static void LoadUsers(string[] userIds, Action<UserProfile[]> callback) =>
            callback(PlayGamesPlatform.Instance.LoadUsers(userIds));
    }
}
