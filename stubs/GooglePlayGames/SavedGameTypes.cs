// Stand-in for the Google Play Games plug-in: the saved-games API (client, metadata, statuses).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>How a saved-games request ended.</summary>
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError,
        InternalError,
        TimeoutError
    }

    /// <summary>How the saved-game picker ended.</summary>
    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError,
        BadInputError,
        InternalError,
        TimeoutError
    }

    /// <summary>Where a save is read from.</summary>
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    /// <summary>
    /// Which version wins when two devices changed the same save. The stand-in has one folder and
    /// so never sees a conflict.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    /// <summary>What is known of one saved game.</summary>
    public interface ISavedGameMetadata
    {
        string Filename { get; }

        string Description { get; }
    }

    /// <summary>
    /// Changes to a save's metadata made along with a commit; the game changes none.
    /// </summary>
    public class SavedGameMetadataUpdate
    {
        private SavedGameMetadataUpdate()
        {
        }

        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    /// <summary>
    /// Opens, writes, reads and picks the player's saved games. Each call answers through its
    /// callback.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> callback);

        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }
}
