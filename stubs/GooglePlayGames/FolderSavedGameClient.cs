// Stand-in for the Google Play Games plug-in: saved games kept as files in a folder that stands for the cloud.
using System;
using System.Collections.Generic;
using System.IO;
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
        private const int MaxNameLength = 100;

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
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (!IsValidName(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            try
            {
                Directory.CreateDirectory(CloudFolder);
                string path = PathOf(filename);
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, new byte[0]);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("Saved game " + filename + " could not be opened: " + e.Message);
                callback(SavedGameRequestStatus.InternalError, null);
                return;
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
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            FolderSavedGame save = metadata as FolderSavedGame;
            if (save == null || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            try
            {
                Directory.CreateDirectory(CloudFolder);
                File.WriteAllBytes(PathOf(save.Filename), updatedBinaryData);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("Saved game " + save.Filename + " could not be written: " + e.Message);
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            PlayGamesPlatform.Log("wrote " + updatedBinaryData.Length + " bytes to saved game " + save.Filename);
            callback(SavedGameRequestStatus.Success, new FolderSavedGame(save.Filename));
        }

        /// <summary>
        /// Reads the save's data (an empty array for a save never written).
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, new byte[0]);
                return;
            }
            FolderSavedGame save = metadata as FolderSavedGame;
            if (save == null)
            {
                callback(SavedGameRequestStatus.BadInputError, new byte[0]);
                return;
            }
            byte[] data;
            try
            {
                data = File.ReadAllBytes(PathOf(save.Filename));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("Saved game " + save.Filename + " could not be read: " + e.Message);
                callback(SavedGameRequestStatus.InternalError, new byte[0]);
                return;
            }
            PlayGamesPlatform.Log("read " + data.Length + " bytes from saved game " + save.Filename);
            callback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>
        /// Stands for the picker a player uses: with a signed-in user and at least one save, the
        /// player picks the first save by name. Otherwise the picker stays open and nothing is
        /// called back.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            if (!user.authenticated || maxDisplayedSavedGames == 0)
            {
                PlayGamesPlatform.Log("saved-game picker \"" + uiTitle + "\" open, nothing to pick");
                return;
            }
            List<string> names = SavedNames();
            if (names.Count == 0)
            {
                PlayGamesPlatform.Log("saved-game picker \"" + uiTitle + "\" open, no saved games");
                return;
            }
            PlayGamesPlatform.Log("saved game " + names[0] + " picked in \"" + uiTitle + "\"");
            callback(SelectUIStatus.SavedGameSelected, new FolderSavedGame(names[0]));
        }

        private static List<string> SavedNames()
        {
            List<string> names = new List<string>();
            if (!Directory.Exists(CloudFolder))
            {
                return names;
            }
            foreach (string path in Directory.GetFiles(CloudFolder))
            {
                string name = Path.GetFileName(path);
                if (IsValidName(name))
                {
                    names.Add(name);
                }
            }
            names.Sort(StringComparer.Ordinal);
            return names;
        }

        private static string PathOf(string filename)
        {
            return Path.Combine(CloudFolder, filename);
        }

        /// <summary>
        /// A save name must be a safe file name: letters, digits and "-._~", not only dots.
        /// </summary>
        private static bool IsValidName(string filename)
        {
            if (string.IsNullOrEmpty(filename) || filename.Length > MaxNameLength)
            {
                return false;
            }
            bool onlyDots = true;
            foreach (char c in filename)
            {
                bool allowed = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
                    || c == '-' || c == '.' || c == '_' || c == '~';
                if (!allowed)
                {
                    return false;
                }
                if (c != '.')
                {
                    onlyDots = false;
                }
            }
            return !onlyDots;
        }
    }

    /// <summary>
    /// Metadata of one save in the folder. The game sets no description, so it stays empty.
    /// </summary>
    internal class FolderSavedGame : ISavedGameMetadata
    {
        private readonly string filename;

        internal FolderSavedGame(string filename)
        {
            this.filename = filename;
        }

        public string Filename
        {
            get { return filename; }
        }

        public string Description
        {
            get { return string.Empty; }
        }
    }
}
