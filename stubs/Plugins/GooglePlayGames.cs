// Stand-in for Google Play Games (GooglePlayGames), a game service: sign-in always succeeds; unlocked achievements
// and each leaderboard's best score are kept in playgames.json under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GooglePlayGames.BasicApi { public class PlayGamesClientConfiguration { } }

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public class Store { public List<string> Achievements { get; set; } = new List<string>(); public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>(); }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        bool authenticated;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playgames.json");
        public Store Load() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        void Save(Store s) => File.WriteAllText(FilePath, JsonSerializer.Serialize(s));

        public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        public bool IsAuthenticated() => authenticated;
        internal void Reset() => authenticated = false;

        /// <summary>
        /// Progress below 100 records nothing and the callback always gets true, where the real
        /// platform keeps partial progress and can report a failure.
        /// </summary>
        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Store s = Load();
            if (progress >= 100 && !s.Achievements.Contains(id)) { s.Achievements.Add(id); Save(s); Debug.Log("PLAY GAMES achievement unlocked: " + id); }
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Store s = Load();
            if (!s.Scores.TryGetValue(board, out long best) || score > best) { s.Scores[board] = score; Save(s); }
            Debug.Log("PLAY GAMES score " + score + " on " + board);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI() => Debug.Log("PLAY GAMES achievements: " + string.Join(", ", Load().Achievements));
        public void ShowLeaderboardUI()
        {
            var lines = new List<string>();
            foreach (var p in Load().Scores) lines.Add(p.Key + "=" + p.Value);
            Debug.Log("PLAY GAMES leaderboards: " + string.Join(", ", lines));
        }
    }
}
