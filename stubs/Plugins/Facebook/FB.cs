// Stand-in for the Facebook SDK (Facebook.Unity): initialises, is never logged in; a log-in answers with an error result.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get { return null; } }
        public string UserId { get; private set; }
        public string TokenString { get; private set; }
    }

    public static class FB
    {
        static FB() { Host.OnReset += () => IsInitialized = false; }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return false; } }

        /// <summary>
        /// onHideUnity is ignored here, while the real SDK calls it when its own dialogs pause or
        /// resume Unity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// This body is empty, while the real SDK logs an app activation event here.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null) callback(new LoginResult());
        }

        class LoginResult : ILoginResult
        {
            public string Error { get { return "Facebook login is not available on this device"; } }
            public bool Cancelled { get { return false; } }
            public string RawResult { get { return null; } }
        }
    }
}
