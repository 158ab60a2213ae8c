// Stand-in for the Google Play Games plug-in: the client configuration and its builder.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// What the game asks of the games service; made with <see cref="Builder"/>.
    /// </summary>
    public class PlayGamesClientConfiguration
    {
        private readonly bool savedGamesEnabled;
        private readonly bool requestServerAuthCode;

        private PlayGamesClientConfiguration(Builder builder)
        {
            savedGamesEnabled = builder.SavedGamesEnabled;
            requestServerAuthCode = builder.ServerAuthCodeRequested;
        }

        /// <summary>Whether the saved-games client is available.</summary>
        internal bool EnableSavedGames
        {
            get { return savedGamesEnabled; }
        }

        /// <summary>Whether a server auth code is asked for at sign-in (the stand-in has no server).</summary>
        internal bool IsRequestingAuthCode
        {
            get { return requestServerAuthCode; }
        }

        public class Builder
        {
            internal bool SavedGamesEnabled;
            internal bool ServerAuthCodeRequested;

            public Builder EnableSavedGames()
            {
                SavedGamesEnabled = true;
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                ServerAuthCodeRequested = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(this);
            }
        }
    }
}
