// Stand-in for the PlayFab client SDK: the server's records, kept in a JSON file that is read at
// every call and written after every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PlayFab
{
    public static class PlayFabStore
    {
        /// <summary>The store file; relative paths are taken from the working folder.</summary>
        public static string FilePath { get; set; } = "playfab.json";

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        internal static StoreData Load()
        {
            StoreData data = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    string text = File.ReadAllText(FilePath);
                    if (text.Trim().Length > 0)
                    {
                        data = JsonSerializer.Deserialize<StoreData>(text, options);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                // In this stub a store file that cannot be read or parsed fails the call as
                // ServiceUnavailable, which MakeError turns into HTTP 503; the real client gets
                // its errors from the service's HTTP replies.
                throw new PlayFabCallException(PlayFabErrorCode.ServiceUnavailable, "cannot read the store " + FilePath + ": " + e.Message);
            }
            data = data ?? new StoreData();
            data.Accounts = data.Accounts ?? new List<StoredAccount>();
            data.Accounts.RemoveAll(a => a == null);
            data.TitleData = data.TitleData ?? new Dictionary<string, string>();
            foreach (StoredAccount account in data.Accounts)
            {
                account.UserData = account.UserData ?? new Dictionary<string, StoredRecord>();
                account.Statistics = account.Statistics ?? new Dictionary<string, int>();
            }
            return data;
        }

        internal static void Save(StoreData data)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
                Directory.CreateDirectory(folder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(data, options));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new PlayFabCallException(PlayFabErrorCode.ServiceUnavailable, "cannot write the store " + FilePath + ": " + e.Message);
            }
        }
    }

    internal class StoreData
    {
        public List<StoredAccount> Accounts { get; set; } = new List<StoredAccount>();
        public Dictionary<string, string> TitleData { get; set; } = new Dictionary<string, string>();
    }

    internal class StoredAccount
    {
        public string PlayFabId { get; set; }
        public string KongregateId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string AndroidDeviceId { get; set; }
        public string DisplayName { get; set; }
        public Dictionary<string, StoredRecord> UserData { get; set; } = new Dictionary<string, StoredRecord>();
        public Dictionary<string, int> Statistics { get; set; } = new Dictionary<string, int>();
    }

    internal class StoredRecord
    {
        public string Value { get; set; }
        public DateTime LastUpdated { get; set; }
    }

    internal class PlayFabCallException : Exception
    {
        public readonly PlayFabErrorCode Code;

        public PlayFabCallException(PlayFabErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }
}
