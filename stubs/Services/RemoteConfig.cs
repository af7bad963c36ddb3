// Stand-in for Firebase Remote Config: fetch reads the JSON object in the file named by env REMOTE_CONFIG_FILE; keys it lacks give the defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly string value;

        public ConfigValue(string value) { this.value = value; }

        public string StringValue { get { return value ?? ""; } }
        public long LongValue { get { double d; return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0L; } }
        public bool BooleanValue
        {
            get { switch (StringValue.ToLowerInvariant()) { case "1": case "true": case "t": case "yes": case "y": case "on": return true; default: return false; } }
        }
    }

    public class FirebaseRemoteConfig
    {
        public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();

        readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        Dictionary<string, string> fetched;
        readonly Dictionary<string, string> active = new Dictionary<string, string>();

        public Task SetDefaultsAsync(IDictionary<string, object> defaults)
        {
            foreach (var p in defaults) this.defaults[p.Key] = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
            return Task.CompletedTask;
        }

        // A missing or unset file fetches nothing, so the defaults stay.
        public Task FetchAsync() { return FetchAsync(TimeSpan.Zero); }
        /// <summary>
        /// The cacheExpiration argument is ignored here, so every call reads the file again;
        /// Firebase reuses its last fetch until that time has passed.
        /// </summary>
        public Task FetchAsync(TimeSpan cacheExpiration)
        {
            fetched = new Dictionary<string, string>();
            var path = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (!string.IsNullOrEmpty(path) && File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject o)
                foreach (var p in o)
                    fetched[p.Key] = p.Value == null ? "" : p.Value.GetValueKind() == JsonValueKind.String ? (string)p.Value : p.Value.ToJsonString();
            return Task.CompletedTask;
        }

        public Task<bool> ActivateAsync()
        {
            if (fetched == null) return Task.FromResult(false);
            foreach (var p in fetched) active[p.Key] = p.Value;
            fetched = null;
            return Task.FromResult(true);
        }

        public Task<bool> FetchAndActivateAsync()
        {
            FetchAsync();
            return ActivateAsync();
        }

        public ConfigValue GetValue(string key)
        {
            string v;
            if (active.TryGetValue(key, out v)) return new ConfigValue(v);
            if (defaults.TryGetValue(key, out v)) return new ConfigValue(v);
            return new ConfigValue("");
        }

    }
}
