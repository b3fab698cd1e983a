// Stand-in for Game Center (sign-in and leaderboard server). The local player is "local"/"Player";
// every report is a line of Leaderboard.txt (board, user id, user name, score, yyyy-MM-dd), and
// every answer arrives on the next frame, as a server's would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
        DateTime date { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        const string Store = "Leaderboard.txt";
        static readonly LocalUser local = new LocalUser();

        public static ILocalUser localUser => local;
        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (local.authenticated) File.AppendAllText(Store, $"{board}\t{local.id}\t{local.userName}\t{score}\t{DateTime.Today:yyyy-MM-dd}\n");
            Engine.Later(() => callback(local.authenticated));
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Dictionary<string, string> names = new Dictionary<string, string>();
            foreach (string[] line in Lines()) names[line[1]] = line[2];
            IUserProfile[] users = userIDs.Where(names.ContainsKey).Select(id => (IUserProfile)new Profile(id, names[id], new Texture2D(64, 64))).ToArray();
            Engine.Later(() => callback(users));
        }

        static IEnumerable<string[]> Lines() => File.Exists(Store) ? File.ReadAllLines(Store).Select(l => l.Split('\t')).Where(l => l.Length == 5) : new string[0][];

        class Profile : IUserProfile
        {
            public Profile(string id, string userName, Texture2D image) { this.id = id; this.userName = userName; this.image = image; }
            public string id { get; }
            public string userName { get; }
            public Texture2D image { get; }
        }

        class LocalUser : Profile, ILocalUser
        {
            public LocalUser() : base("local", "Player", null) { }
            public bool authenticated { get; private set; }
            /// <summary>
            /// Sign-in always succeeds here, unlike Game Center, which can refuse or fail it.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; Engine.Later(() => callback(true)); }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
            public DateTime date { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public TimeScope timeScope { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                bool ok = local.authenticated;
                if (ok)
                {
                    DateTime from = timeScope == TimeScope.Today ? DateTime.Today : timeScope == TimeScope.Week ? DateTime.Today.AddDays(-6) : DateTime.MinValue;
                    scores = Lines().Where(l => l[0] == id)
                        .Select(l => new Score { userID = l[1], value = long.Parse(l[3]), date = DateTime.ParseExact(l[4], "yyyy-MM-dd", CultureInfo.InvariantCulture) })
                        .Where(s => s.date >= from)
                        .GroupBy(s => s.userID).Select(g => g.OrderByDescending(s => s.value).First())
                        .OrderByDescending(s => s.value).ToArray();
                    for (int i = 0; i < scores.Length; i++) ((Score)scores[i]).rank = i + 1;
                    localUserScore = scores.FirstOrDefault(s => s.userID == local.id);
                }
                Engine.Later(() => callback(ok));
            }
        }
    }
}
