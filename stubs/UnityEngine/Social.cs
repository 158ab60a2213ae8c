// Stand-in for the engine's social platform API: the active platform and its signed-in user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// A social platform (a plug-in installs one with <c>Social.Active</c>).
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>
    /// The user of this device on the active platform.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Entry point to the active social platform.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}
