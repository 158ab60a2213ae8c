// Stand-in for the Google Play Games plug-in: the social platform, its local user and sign-in.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// The games service as a social platform. Signing in uses a local stand-in account (the
    /// device's user name); saved games are files in a folder that stands for the cloud.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user;
        private readonly ISavedGameClient savedGameClient;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            user = new PlayGamesLocalUser();
            if (configuration.EnableSavedGames)
            {
                savedGameClient = new FolderSavedGameClient(user);
            }
        }

        /// <summary>
        /// Logs the platform's steps with Debug.Log when true.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// The platform; made with a default configuration (no saved games) when
        /// <see cref="InitializeInstance"/> was not called first.
        /// </summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    Log("no configuration given, using the default one");
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                }
                return instance;
            }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// The saved-games client, or null when the configuration did not enable saved games.
        /// </summary>
        public ISavedGameClient SavedGame
        {
            get { return savedGameClient; }
        }

        /// <summary>
        /// Makes the platform with this configuration. Once made it is kept (with whoever is
        /// signed in) for the rest of the run, as on a device; later calls change nothing.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (instance != null)
            {
                Log("already initialized, keeping the first configuration");
                return;
            }
            instance = new PlayGamesPlatform(configuration);
            Log("initialized, saved games " + (configuration.EnableSavedGames ? "on" : "off"));
        }

        /// <summary>
        /// Makes this platform the active social platform and returns it.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform platform = Instance;
            Social.Active = platform;
            Log("activated");
            return platform;
        }

        public void SignOut()
        {
            if (user.authenticated)
            {
                Log("signing out " + user.userName);
            }
            user.SignOut();
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + message);
            }
        }
    }

    /// <summary>
    /// The player signed in on this device. The stand-in account is the device's own user.
    /// </summary>
    internal class PlayGamesLocalUser : ILocalUser
    {
        private string name = string.Empty;
        private bool signedIn;

        public bool authenticated
        {
            get { return signedIn; }
        }

        /// <summary>The account's name; empty while nobody is signed in.</summary>
        public string userName
        {
            get { return name; }
        }

        /// <summary>
        /// Signs in the local stand-in account (if not signed in yet) and calls back at once.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!signedIn)
            {
                name = LocalAccountName();
                signedIn = true;
                PlayGamesPlatform.Log("signed in as " + name);
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        internal void SignOut()
        {
            signedIn = false;
            name = string.Empty;
        }

        private static string LocalAccountName()
        {
            string account = Environment.UserName;
            return string.IsNullOrEmpty(account) ? "player" : account;
        }
    }
}
