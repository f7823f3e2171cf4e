// Stand-in for the Play Games plugin and service: sign-in, leaderboards and saved games kept in
// memory, with no network and no UI. A host or test sets RefuseSignIn to have sign-in refused.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool RefuseSignIn;
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Each board's best score.</summary>
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Answers at once on the calling thread, where the real plugin normally answers later,
            // after reaching the service.
            authenticated = !RefuseSignIn;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback(true);
        }

        /// <summary>What the player would see is written to standard output.</summary>
        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine($"[leaderboard] {board}: {(scores.TryGetValue(board, out long best) ? best.ToString() : "no scores")}");
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public enum SavedGameRequestStatus { Success }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            string description;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description };
        }
    }

    /// <summary>Saved games by name: each holds its bytes and its description.</summary>
    public class SavedGameClient
    {
        public class Save : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public byte[] Data = new byte[0];
        }

        public readonly Dictionary<string, Save> saves = new Dictionary<string, Save>();

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!saves.ContainsKey(filename)) saves[filename] = new Save { Filename = filename };
            callback(SavedGameRequestStatus.Success, saves[filename]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Save save = saves[metadata.Filename];
            save.Data = data.ToArray();
            save.Description = update.UpdatedDescription;
            callback(SavedGameRequestStatus.Success, save);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback) =>
            callback(SavedGameRequestStatus.Success, saves[metadata.Filename].Data.ToArray());
    }
}
