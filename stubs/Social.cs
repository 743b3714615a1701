// Stand-in for Unity's Social API, the sign-in and achievements service (not rebuilt): the local
// user starts signed out, Authenticate signs in on this machine, and ReportProgress records the
// achievement for a signed-in user and calls back.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        /// <summary>Progress reported per achievement id; Engine.Reset empties it.</summary>
        public static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            if (success) reported[achievementID] = progress;
            callback(success);
        }
    }
}
