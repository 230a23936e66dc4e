// Stand-in for the Google Play Games service (sign-in, achievements, leaderboards, one cloud save slot), kept in the file named by HELI_GPGS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace GooglePlayGames
{
    // The file holds tab-separated lines: "score <leaderboard> <player> <value>", "achievement <id> <progress>", "save <base64 of the text>".
    // It is read on every call and written on every change, so a test may edit or delete it between runs.
    public class PlayGamesPlatform
    {
        public const string localPlayerId = "local";

        private static PlayGamesPlatform instance;
        private bool authenticated;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        /// <summary>
        /// Sign-in always succeeds on the next Engine.Step with no account or dialog, while the
        /// real service can fail or be cancelled by the player.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Engine.RunNextFrame(() =>
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Store.Load();
                double old;
                s.achievements.TryGetValue(achievementId, out old);
                s.achievements[achievementId] = Math.Max(old, Math.Min(progress, 100.0));
                s.Save();
            }
            Answer(callback, authenticated);
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Store.Load();
                string key = leaderboardId + "\t" + localPlayerId;
                long old;
                if (!s.scores.TryGetValue(key, out old) || score > old)
                {
                    s.scores[key] = score;
                    s.Save();
                }
            }
            Answer(callback, authenticated);
        }

        // Calls back with the local player's rank (1 = best) among the scores held for that leaderboard, or 0 if it holds none of the player's.
        public void LoadPlayerRank(string leaderboardId, Action<int> callback)
        {
            int rank = 0;
            if (authenticated)
            {
                Store s = Store.Load();
                long mine;
                if (s.scores.TryGetValue(leaderboardId + "\t" + localPlayerId, out mine))
                {
                    // Ranks only against the scores in the local file, not a global board; ties
                    // share a rank because only strictly higher values add one, so with 50, 80 and
                    // the player's own 80 the rank is 1.
                    rank = 1;
                    foreach (KeyValuePair<string, long> e in s.scores)
                    {
                        if (e.Key.StartsWith(leaderboardId + "\t", StringComparison.Ordinal) && e.Value > mine)
                        {
                            rank++;
                        }
                    }
                }
            }
            Engine.RunNextFrame(() => callback(rank));
        }

        /// <summary>
        /// The one slot is overwritten whole; there are no named snapshots or conflict handling as
        /// in the real saved-games API.
        /// </summary>
        public void WriteSavedGame(string data, Action<bool> callback)
        {
            if (authenticated)
            {
                Store s = Store.Load();
                s.save = data;
                s.Save();
            }
            Answer(callback, authenticated);
        }

        // Calls back with (true, text) when the slot holds a save, else (false, null).
        public void ReadSavedGame(Action<bool, string> callback)
        {
            string data = authenticated ? Store.Load().save : null;
            Engine.RunNextFrame(() => callback(data != null, data));
        }

        // The saved-games screen: prints a line; the player picks the one slot.
        public void ShowSelectSavedGameUI(Action<bool, string> callback)
        {
            Debug.Log("[Play Games] Saved games UI: " + (authenticated && Store.Load().save != null ? "1 save" : "no saves"));
            ReadSavedGame(callback);
        }

        private static void Answer(Action<bool> callback, bool ok)
        {
            if (callback != null)
            {
                Engine.RunNextFrame(() => callback(ok));
            }
        }

        private class Store
        {
            public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
            public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
            public string save;

            private static string FilePath()
            {
                string p = Environment.GetEnvironmentVariable("HELI_GPGS");
                return string.IsNullOrEmpty(p) ? "gpgs.txt" : p;
            }

            public static Store Load()
            {
                Store s = new Store();
                if (!File.Exists(FilePath()))
                {
                    return s;
                }
                foreach (string line in File.ReadAllLines(FilePath()))
                {
                    string[] f = line.Split('\t');
                    if (f[0] == "score" && f.Length == 4)
                    {
                        s.scores[f[1] + "\t" + f[2]] = long.Parse(f[3], CultureInfo.InvariantCulture);
                    }
                    else if (f[0] == "achievement" && f.Length == 3)
                    {
                        s.achievements[f[1]] = double.Parse(f[2], CultureInfo.InvariantCulture);
                    }
                    else if (f[0] == "save" && f.Length == 2)
                    {
                        s.save = Encoding.UTF8.GetString(Convert.FromBase64String(f[1]));
                    }
                }
                return s;
            }

            public void Save()
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, long> e in scores)
                {
                    sb.Append("score\t").Append(e.Key).Append('\t').Append(e.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
                }
                foreach (KeyValuePair<string, double> e in achievements)
                {
                    sb.Append("achievement\t").Append(e.Key).Append('\t').Append(e.Value.ToString("R", CultureInfo.InvariantCulture)).Append('\n');
                }
                if (save != null)
                {
                    sb.Append("save\t").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(save))).Append('\n');
                }
                File.WriteAllText(FilePath(), sb.ToString());
            }
        }
    }
}
