// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): not Unity's code.
// Social.Active starts as the local platform, which signs in the one local user (on a later frame) and
// records achievements and best scores in social.json under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ISocialPlatform declares many more members, such as Authenticate, LoadScores and
    /// ShowLeaderboardUI; this stub keeps only these five.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
    }

    /// <summary>
    /// Unity's ILocalUser also has friends, underage and LoadFriends; this stub keeps four members.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public class Local : ISocialPlatform
    {
        internal class Record
        {
            public string PlayerId;
            public Dictionary<string, double> Progress = new Dictionary<string, double>();
            public Dictionary<string, int> Steps = new Dictionary<string, int>();
            public Dictionary<string, long> BestScores = new Dictionary<string, long>();
        }

        internal static readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Signed(callback, r => r.Progress[achievementID] = Math.Max(progress, r.Progress.TryGetValue(achievementID, out double p) ? p : 0));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Signed(callback, r => r.BestScores[board] = Math.Max(score, r.BestScores.TryGetValue(board, out long b) ? b : long.MinValue));
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Engine.Later(() => callback?.Invoke(!user.authenticated ? new IAchievement[0] :
                Load().Progress.Select(p => (IAchievement)new Achievement(p.Key, p.Value)).ToArray()));
        }

        public void ShowAchievementsUI()
        {
            if (!user.authenticated) { Debug.LogWarning("Achievements UI: the local user is not signed in"); return; }
            Debug.Log("Achievements UI: " + string.Join(", ", Load().Progress.Select(p => p.Key + " " + p.Value + "%")));
        }

        // A report made while signed out fails, as the service refuses it.
        internal static void Signed(Action<bool> callback, Action<Record> change)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                Record r = Load();
                change(r);
                Save(r);
            }
            Engine.Later(() => callback?.Invoke(ok));
        }

        internal static string PlayerId()
        {
            Record r = Load();
            if (r.PlayerId == null)
            {
                var rng = new System.Random();
                r.PlayerId = "g" + string.Concat(Enumerable.Range(0, 20).Select(i => (char)('0' + rng.Next(10))));
                Save(r);
            }
            return r.PlayerId;
        }

        static string RecordFile { get { return Path.Combine(Application.persistentDataPath, "social.json"); } }

        internal static Record Load()
        {
            return File.Exists(RecordFile) ? JsonConvert.DeserializeObject<Record>(File.ReadAllText(RecordFile)) ?? new Record() : new Record();
        }

        static void Save(Record r)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(RecordFile, JsonConvert.SerializeObject(r, Formatting.Indented));
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = string.Empty;
        public string id { get; private set; } = "0";

        public void Authenticate(Action<bool> callback)
        {
            Engine.Later(() =>
            {
                id = Local.PlayerId();
                userName = Environment.UserName;
                authenticated = true;
                callback?.Invoke(true);
            });
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = string.Empty;
            id = "0";
        }
    }

    public class Achievement : IAchievement
    {
        public string id { get; private set; }
        public double percentCompleted { get; private set; }
        /// <summary>
        /// Here completed follows the percentage, so 100 or more counts as done, whereas Unity's
        /// Achievement keeps completed as its own flag.
        /// </summary>
        public bool completed { get { return percentCompleted >= 100.0; } }

        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }
    }
}
