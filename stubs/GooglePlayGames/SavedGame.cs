// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): slots are files under
// Application.persistentDataPath/playgames/saves/ (<name>.bin data, <name>.json metadata). The select UI picks the
// newest slot; with none it offers a new slot (empty Filename) when creating is allowed, else reports UserClosedUI.
// Every call needs a signed-in player (else AuthenticationError); callbacks are answered synchronously.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The plugin's status enums also have InternalError and TimeoutError, which no call in this
    /// stub can report.
    /// </summary>
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }
    public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    /// <summary>
    /// The plugin's ISavedGameMetadata also has IsOpen, Description, CoverImageURL and
    /// LastModifiedTimestamp; this one has only two members.
    /// </summary>
    public interface ISavedGameMetadata
    {
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan? playedTime;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { this.playedTime = playedTime; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime }; }
        }
    }

    class LocalSavedGame : ISavedGameMetadata
    {
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
    }

    class LocalSavedGameClient : ISavedGameClient
    {
        readonly PlayGamesPlatform platform;
        internal LocalSavedGameClient(PlayGamesPlatform platform) { this.platform = platform; }

        static string SaveDir { get { string d = Path.Combine(PlayGamesPlatform.Dir, "saves"); Directory.CreateDirectory(d); return d; } }

        static LocalSavedGame Read(string name)
        {
            string f = Path.Combine(SaveDir, name + ".json");
            LocalSavedGame g = File.Exists(f) ? JsonConvert.DeserializeObject<LocalSavedGame>(File.ReadAllText(f)) : new LocalSavedGame();
            g.Filename = name;
            g.IsOpen = false;
            return g;
        }

        /// <summary>
        /// The plugin lets the player pick from a titled list of at most maxDisplayedSavedGames
        /// slots; this stub ignores uiTitle, maxDisplayedSavedGames and showDeleteSaveUI.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SelectUIStatus.AuthenticationError, null); return; }
            LocalSavedGame newest = Directory.GetFiles(SaveDir, "*.json").Select(f => Read(Path.GetFileNameWithoutExtension(f)))
                .OrderByDescending(g => g.LastModifiedTimestamp).FirstOrDefault();
            if (newest != null) callback(SelectUIStatus.SavedGameSelected, newest);
            else if (showCreateSaveUI) callback(SelectUIStatus.SavedGameSelected, new LocalSavedGame { Filename = string.Empty });
            else callback(SelectUIStatus.UserClosedUI, null);
        }

        /// <summary>
        /// The plugin reads according to the source and merges conflicting versions by the
        /// strategy; this stub ignores both arguments.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            { callback(SavedGameRequestStatus.BadInputError, null); return; }
            LocalSavedGame g = Read(filename);
            g.IsOpen = true;
            callback(SavedGameRequestStatus.Success, g);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            LocalSavedGame g = metadata as LocalSavedGame;
            if (g == null || !g.IsOpen) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            if (update.UpdatedDescription != null) g.Description = update.UpdatedDescription;
            if (update.UpdatedPlayedTime.HasValue) g.TotalTimePlayed = update.UpdatedPlayedTime.Value;
            g.LastModifiedTimestamp = DateTime.Now;
            g.IsOpen = false;
            File.WriteAllBytes(Path.Combine(SaveDir, g.Filename + ".bin"), data ?? new byte[0]);
            File.WriteAllText(Path.Combine(SaveDir, g.Filename + ".json"), JsonConvert.SerializeObject(g, Formatting.Indented));
            callback(SavedGameRequestStatus.Success, g);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!platform.IsAuthenticated()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            LocalSavedGame g = metadata as LocalSavedGame;
            if (g == null || !g.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            string f = Path.Combine(SaveDir, g.Filename + ".bin");
            completedCallback(SavedGameRequestStatus.Success, File.Exists(f) ? File.ReadAllBytes(f) : new byte[0]);
        }
    }
}
