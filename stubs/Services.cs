// Stand-in for the outside services the game calls: Unity's Social API with the Google Play Games
// platform (sign-in, achievements, leaderboard), the Unity Ads service, and the _2dxFX_Twist shader
// effect. Plain stand-ins: the games service signs the local player in, keeps and prints each report
// and answers it through its callback; the ad service is always ready, prints that an ad was shown
// and answers Finished; the twist effect holds its Distortion and draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();

        /// <summary>Stand-in only: every achievement id and score reported while signed in.</summary>
        public readonly List<string> achievements = new List<string>();
        public readonly List<long> scores = new List<long>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[games service] signed in");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                achievements.Add(achievementID);
                Console.WriteLine("[games service] achievement " + achievementID + " at " + progress + "%");
            }
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                scores.Add(score);
                Console.WriteLine("[games service] score " + score + " on " + board);
            }
            callback(authenticated);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("[games service] signed out");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>Only here so that the scripts' `using GooglePlayGames.BasicApi;` resolves.</summary>
    internal enum Placeholder { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Stand-in only: how many ads were shown.</summary>
        public static int shown;

        public static bool IsReady() { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown++;
            Console.WriteLine("[ads] an ad was shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

/// <summary>The twist distortion effect on the player's sprite; nothing is drawn.</summary>
public class _2dxFX_Twist : MonoBehaviour
{
    public float Distortion;
}
