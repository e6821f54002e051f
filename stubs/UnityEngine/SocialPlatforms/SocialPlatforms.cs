// Stand-in for the engine (UnityEngine.SocialPlatforms): the social platform interfaces, only the members the game uses.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); }
    public interface IScore { string userID { get; } long value { get; set; } int rank { get; } }
    public interface IAchievement { string id { get; } bool completed { get; } }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
