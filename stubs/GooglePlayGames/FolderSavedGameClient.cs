// Stand-in for the Google Play Games plug-in: saved games kept as files in a folder that stands for the cloud.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Saved games as files named after the save in <c>persistentDataPath/cloud</c>. Every call
    /// answers at once through its callback, and answers AuthenticationError while nobody is
    /// signed in.
    /// </summary>
    internal class FolderSavedGameClient : ISavedGameClient
    {
        private readonly ILocalUser user;

        internal FolderSavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        /// <summary>The folder that stands for the cloud (it follows the data path).</summary>
        internal static string CloudFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "cloud"); }
        }

        /// <summary>
        /// Opens the named save, creating it empty when it does not exist yet.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            Directory.CreateDirectory(CloudFolder);
            if (!File.Exists(PathOf(filename)))
            {
                File.WriteAllBytes(PathOf(filename), new byte[0]);
            }
            PlayGamesPlatform.Log("opened saved game " + filename);
            callback(SavedGameRequestStatus.Success, new FolderSavedGame(filename));
        }

        /// <summary>
        /// Replaces the save's data with the given bytes.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            File.WriteAllBytes(PathOf(metadata.Filename), updatedBinaryData);
            PlayGamesPlatform.Log("wrote " + updatedBinaryData.Length + " bytes to saved game " + metadata.Filename);
            callback(SavedGameRequestStatus.Success, metadata);
        }

        /// <summary>
        /// Reads the save's data (an empty array for a save never written).
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, new byte[0]);
                return;
            }
            byte[] data = File.ReadAllBytes(PathOf(metadata.Filename));
            PlayGamesPlatform.Log("read " + data.Length + " bytes from saved game " + metadata.Filename);
            callback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>
        /// Stands for the picker a player uses: the player picks the first save by name, or closes
        /// the picker when there is none.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            string first = Directory.Exists(CloudFolder)
                ? Directory.GetFiles(CloudFolder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).FirstOrDefault()
                : null;
            if (first == null)
            {
                PlayGamesPlatform.Log("saved-game picker \"" + uiTitle + "\" closed, nothing to pick");
                callback(SelectUIStatus.UserClosedUI, null);
                return;
            }
            PlayGamesPlatform.Log("saved game " + first + " picked in \"" + uiTitle + "\"");
            callback(SelectUIStatus.SavedGameSelected, new FolderSavedGame(first));
        }

        private static string PathOf(string filename)
        {
            return Path.Combine(CloudFolder, filename);
        }
    }

    /// <summary>
    /// Metadata of one save in the folder. The game sets no description, so it stays empty.
    /// </summary>
    internal class FolderSavedGame : ISavedGameMetadata
    {
        internal FolderSavedGame(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }

        public string Description
        {
            get { return string.Empty; }
        }
    }
}
