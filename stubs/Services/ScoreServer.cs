// Stand-in for the leaderboard web service (prison_post.php / prison_get.php): in process, scores kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public static class ScoreServer
{
    public const string Host = "scores.example";
    public const int TopCount = 50;

    // false: the server answers every request with 503.
    public static bool Available = true;

    public static string FilePath
    {
        get { var p = Environment.GetEnvironmentVariable("SCORE_SERVER_FILE"); return string.IsNullOrEmpty(p) ? "scores.json" : p; }
    }

    // Answers one request: the HTTP status code and the body.
    public static int Handle(string path, IDictionary<string, string> fields, out string body)
    {
        body = "";
        if (!Available) return 503;
        string userId;
        fields.TryGetValue("userID", out userId);
        if (path.EndsWith("/prison_post.php"))
        {
            if (string.IsNullOrEmpty(userId)) { body = "missing userID"; return 400; }
            double score;
            string s, name;
            fields.TryGetValue("score", out s);
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out score)
                && !double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out score)) { body = "bad score"; return 400; }
            var table = Load();
            var row = table[userId] as JsonObject;
            if (row == null) table[userId] = row = new JsonObject { ["score"] = 0.0, ["country"] = "" };
            if (fields.TryGetValue("name", out name)) row["name"] = name;
            if (fields.TryGetValue("authen_type", out s)) row["authen_type"] = s;
            row["score"] = Math.Max((double)row["score"], score);   // keeps each player's best
            File.WriteAllText(FilePath, table.ToJsonString());
            body = "ok";
            return 200;
        }
        if (path.EndsWith("/prison_get.php"))
        {
            // Ranked by score, highest first; equal scores by userID.
            var ranked = Load().Select(p => new { id = p.Key, row = (JsonObject)p.Value })
                .OrderByDescending(p => (double)p.row["score"]).ThenBy(p => p.id, StringComparer.Ordinal).ToList();
            var list = new JsonArray();
            for (int i = 0; i < ranked.Count && i < TopCount; i++)
                list.Add(new JsonObject { ["userID"] = ranked[i].id, ["name"] = (string)ranked[i].row["name"] ?? "", ["score"] = (double)ranked[i].row["score"], ["position"] = i + 1, ["country"] = (string)ranked[i].row["country"] ?? "" });
            int at = ranked.FindIndex(p => p.id == userId);
            // A player with no posted score: score 0, position 0 (unranked).
            var current = at < 0 ? new JsonObject { ["score"] = 0.0, ["position"] = 0, ["country"] = "" }
                : new JsonObject { ["score"] = (double)ranked[at].row["score"], ["position"] = at + 1, ["country"] = (string)ranked[at].row["country"] ?? "" };
            body = new JsonObject { ["list_player"] = list, ["current_player"] = current }.ToJsonString();
            return 200;
        }
        body = "not found";
        return 404;
    }

    // userID -> { name, score, country, authen_type }
    static JsonObject Load()
    {
        if (!File.Exists(FilePath)) return new JsonObject();
        return JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject();
    }
}
