// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: the login is the profile kept in a local file,
// facebook.json under persistentDataPath ({"me": {id, name, picture}, "friends": [...]}); FB.API answers the two
// Graph queries that the game makes, in the Graph shape, from that file. No file: the login is cancelled. The login is
// kept, as the SDK keeps its access token, in facebook_login beside it until LogOut.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult { string Error { get; } string RawResult { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        internal static void Reset() => IsInitialized = IsLoggedIn = false;
        static string LoginFile => Path.Combine(Application.persistentDataPath, "facebook_login");

        static JsonNode Profile()
        {
            string file = Path.Combine(Application.persistentDataPath, "facebook.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            IsLoggedIn = File.Exists(LoginFile);
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The permissions list is ignored, and the callback runs before this method returns,
            // where the SDK shows a login dialog and answers later.
            IsLoggedIn = Profile() != null;
            if (IsLoggedIn) File.WriteAllText(LoginFile, (string)Profile()["me"]["id"]);
            Debug.Log(IsLoggedIn ? "FB stand-in: logged in as " + Profile()["me"]?["name"] : "FB stand-in: no facebook.json, login cancelled");
            callback?.Invoke(new Result { Cancelled = !IsLoggedIn, RawResult = IsLoggedIn ? "{}" : "{\"cancelled\":true}" });
        }

        public static void LogOut() { IsLoggedIn = false; File.Delete(LoginFile); }

        /// <summary>
        /// Only queries starting with /me? or me/friends are answered, from the local file; any
        /// other gets an error, where the SDK sends it to the Graph API. The method and formData
        /// are ignored.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            JsonNode profile = IsLoggedIn ? Profile() : null;
            var result = new Result();
            if (profile == null) result.Error = "Not logged in";
            else if (query.StartsWith("/me?")) result.RawResult = Graph(profile["me"]).ToJsonString();
            else if (query.StartsWith("me/friends")) result.RawResult = new JsonObject { ["data"] = new JsonArray((profile["friends"]?.AsArray() ?? new JsonArray()).Select(f => (JsonNode)Graph(f)).ToArray()) }.ToJsonString();
            else result.Error = "Unsupported query: " + query;
            callback?.Invoke(result);
        }

        static JsonObject Graph(JsonNode user) => new JsonObject
        {
            ["id"] = (string)user["id"],
            ["name"] = (string)user["name"],
            ["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = (string)user["picture"] } }
        };
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => json == null ? null : Convert(JsonDocument.Parse(json).RootElement);

        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long l) ? l : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };

        public static string Serialize(object o) => JsonSerializer.Serialize(o);
    }
}
