// Stand-in for Google Play Games (GooglePlayGames): a local social platform. Sign-in always succeeds for one local
// player ("local-player", "Player"); scores, achievements and saved games live in files under
// Application.persistentDataPath/playgames/. A board keeps the player's best score per day (higher is better):
// LoadScores reads today's (Daily). Callbacks are answered synchronously.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static bool DebugLogEnabled { get; set; }

        readonly PlayGamesLocalUser user;
        public ISavedGameClient SavedGame { get; private set; }
        public ILocalUser localUser { get { return user; } }
        /// <summary>What the UI calls opened, in order ("leaderboards", "leaderboard:ID", "achievements").</summary>
        public readonly List<string> ShownUI = new List<string>();
        internal bool authenticated;

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
            SavedGame = new LocalSavedGameClient(this);
        }

        /// <summary>
        /// The configuration is ignored, and the saved-game client exists either way. A fresh
        /// instance replaces any earlier one, so sign-in and ShownUI start over.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) { instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static string Dir
        {
            get { string d = Path.Combine(Application.persistentDataPath, "playgames"); Directory.CreateDirectory(d); return d; }
        }

        class Store
        {
            public Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
            public Dictionary<string, double> achievements = new Dictionary<string, double>();
        }

        static Store Load()
        {
            string f = Path.Combine(Dir, "store.json");
            return File.Exists(f) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(f)) ?? new Store() : new Store();
        }

        static void Save(Store s) { File.WriteAllText(Path.Combine(Dir, "store.json"), JsonConvert.SerializeObject(s, Formatting.Indented)); }

        public void Authenticate(Action<bool> callback, bool silent = false)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }

        public bool IsAuthenticated() { return authenticated; }
        public void SignOut() { authenticated = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Load();
                Dictionary<string, long> days;
                if (!s.scores.TryGetValue(board, out days)) s.scores[board] = days = new Dictionary<string, long>();
                string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                long best;
                if (!days.TryGetValue(today, out best) || score > best) days[today] = score;
                Save(s);
            }
            if (callback != null) callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Load();
                double old;
                if (!s.achievements.TryGetValue(achievementID, out old) || progress > old) s.achievements[achievementID] = progress;
                Save(s);
            }
            if (callback != null) callback(authenticated);
        }

        /// <summary>Steps are added to the stored progress (100 completes it).</summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Load();
                double old;
                s.achievements.TryGetValue(achievementID, out old);
                s.achievements[achievementID] = old + steps;
                Save(s);
            }
            if (callback != null) callback(authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = authenticated
                ? Load().achievements.Select(p => (IAchievement)new PlayGamesAchievement(p.Key, p.Value)).ToArray()
                : new IAchievement[0];
            callback(list);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Only the local player's id yields a profile, and any other id is dropped from the
            // result, where the library would look those players up.
            callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());
        }

        public void ShowAchievementsUI() { ShownUI.Add("achievements"); }
        public void ShowLeaderboardUI() { ShownUI.Add("leaderboards"); }
        public void ShowLeaderboardUI(string leaderboardId) { ShownUI.Add("leaderboard:" + leaderboardId); }

        /// <summary>The only entry a board can hold is the local player's; rank 1 when there is a score.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            LeaderboardScoreData data = new LeaderboardScoreData(leaderboardId);
            if (!authenticated) { callback(data); return; }
            Dictionary<string, long> days;
            // Ignores start, collection and timeSpan, and keeps only entries dated today: a key
            // from yesterday gives TotalDays 1 and is left out.
            long[] values = Load().scores.TryGetValue(leaderboardId, out days)
                ? days.Where(p => (DateTime.Now.Date - DateTime.ParseExact(p.Key, "yyyy-MM-dd", CultureInfo.InvariantCulture)).TotalDays < 1).Select(p => p.Value).ToArray()
                : new long[0];
            if (values.Length > 0)
            {
                PlayGamesScore mine = new PlayGamesScore(leaderboardId, user.id, values.Max(), 1);
                data.PlayerScore = mine;
                // Whatever rowCount asks for, at most one row comes back, since no other players
                // exist here.
                if (rowCount > 0) data.AddScore(new PlayGamesScore(leaderboardId, user.id, mine.value, 1));
            }
            else data.PlayerScore = new PlayGamesScore(leaderboardId, user.id, 0, 0);
            callback(data);
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;
        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public string id { get { return "local-player"; } }
        public string userName { get { return "Player"; } }
        public string AvatarURL { get { return string.Empty; } }
        public void Authenticate(Action<bool> callback) { platform.Authenticate(callback); }
    }

    public class PlayGamesScore : IScore
    {
        /// <summary>
        /// leaderboardID is accepted but not stored, while the library's score exposes it as a
        /// leaderboardID property, which this class lacks.
        /// </summary>
        public PlayGamesScore(string leaderboardID, string userID, long value, int rank)
        {
            this.userID = userID; this.value = value; this.rank = rank;
        }

        public string userID { get; private set; }
        public long value { get; set; }
        public int rank { get; private set; }
    }

    public class PlayGamesAchievement : IAchievement
    {
        public PlayGamesAchievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
        public string id { get; private set; }
        public double percentCompleted { get; private set; }
        public bool completed { get { return percentCompleted >= 100; } }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { Daily }
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class LeaderboardScoreData
    {
        readonly List<IScore> scores = new List<IScore>();
        internal LeaderboardScoreData(string id) { Id = id; }

        public string Id { get; private set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get { return scores.ToArray(); } }
        public int AddScore(PlayGamesScore score) { scores.Add(score); return scores.Count; }
    }
}
