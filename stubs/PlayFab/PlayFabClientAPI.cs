// Stand-in for the PlayFab client SDK: the client calls, answered on a later frame from the JSON
// store (PlayFabStore.FilePath) through the caller's callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>
        /// No call in this stub reads TitleId, so logins work with it unset, while the PlayFab SDK
        /// sends it with each request and refuses to log in without one.
        /// </summary>
        public static string TitleId;
    }

    public static class PlayFabClientAPI
    {
        // The PlayFabId of the account the last successful login opened; null before any login.
        private static string sessionPlayFabId;

        // The title's statistics that add up what is sent (the game sends these as amounts since
        // its last upload); every other statistic keeps the last value sent.
        private static readonly HashSet<string> summedStatistics = new HashSet<string>
        {
            "Total Waves", "Enemies Killed", "Money Spent (Daily)", "Challenge Map Kills", "Epic Boss Kills", "Orc Horde Kills"
        };

        public static void ForgetAllCredentials()
        {
            sessionPlayFabId = null;
        }

        /// <summary>
        /// This stub never checks AuthTicket, so any ticket logs in, while PlayFab verifies it with
        /// Kongregate; customData and extraHeaders are ignored by every call here, whereas the SDK
        /// hands customData back on the result.
        /// </summary>
        public static void LoginWithKongregate(LoginWithKongregateRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            string id = request.KongregateId;
            Login("/Client/LoginWithKongregate", resultCallback, errorCallback, data =>
                LoginWithId(data, id, "KongregateId", request.CreateAccount == true, a => a.KongregateId == id, a => a.KongregateId = id));
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            string id = request.AndroidDeviceId;
            Login("/Client/LoginWithAndroidDeviceID", resultCallback, errorCallback, data =>
                LoginWithId(data, id, "AndroidDeviceId", request.CreateAccount == true, a => a.AndroidDeviceId == id, a => a.AndroidDeviceId = id));
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Login("/Client/LoginWithEmailAddress", resultCallback, errorCallback, data =>
            {
                if (string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password))
                {
                    throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "Email and Password are required");
                }
                StoredAccount account = data.Accounts.Find(a => string.Equals(a.Email, request.Email, StringComparison.OrdinalIgnoreCase));
                if (account == null)
                {
                    throw new PlayFabCallException(PlayFabErrorCode.AccountNotFound, "User not found");
                }
                if (account.Password != request.Password)
                {
                    throw new PlayFabCallException(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
                }
                return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = false };
            });
        }

        /// <summary>
        /// This stub keeps no record permissions (UpdateUserData ignores request.Permission), so
        /// reading another player's data returns all of their keys, while PlayFab gives other
        /// players only the records written as Public.
        /// </summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/GetUserData", resultCallback, errorCallback, (data, me) =>
            {
                StoredAccount owner = request.PlayFabId == null ? me : FindAccount(data, request.PlayFabId);
                var result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>() };
                foreach (KeyValuePair<string, StoredRecord> pair in owner.UserData)
                {
                    if (pair.Value != null && (request.Keys == null || request.Keys.Contains(pair.Key)))
                    {
                        result.Data[pair.Key] = new UserDataRecord { Value = pair.Value.Value, LastUpdated = pair.Value.LastUpdated };
                    }
                }
                return result;
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/UpdateUserData", resultCallback, errorCallback, (data, me) =>
            {
                if (request.Data != null)
                {
                    foreach (KeyValuePair<string, string> pair in request.Data)
                    {
                        // As on the server, a null value removes the key.
                        if (pair.Value == null)
                        {
                            me.UserData.Remove(pair.Key);
                        }
                        else
                        {
                            me.UserData[pair.Key] = new StoredRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
                        }
                    }
                }
                PlayFabStore.Save(data);
                return new UpdateUserDataResult();
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/UpdateUserTitleDisplayName", resultCallback, errorCallback, (data, me) =>
            {
                // Only an empty name is refused here; PlayFab also rejects display names outside 3
                // to 25 characters and names another player already holds.
                if (string.IsNullOrEmpty(request.DisplayName))
                {
                    throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "DisplayName is required");
                }
                me.DisplayName = request.DisplayName;
                PlayFabStore.Save(data);
                return new UpdateUserTitleDisplayNameResult { DisplayName = me.DisplayName };
            });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/UpdatePlayerStatistics", resultCallback, errorCallback, (data, me) =>
            {
                if (request.Statistics == null || request.Statistics.Count == 0 || request.Statistics.Any(s => s == null || string.IsNullOrEmpty(s.StatisticName)))
                {
                    throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "Statistics must name each statistic");
                }
                foreach (StatisticUpdate update in request.Statistics)
                {
                    me.Statistics.TryGetValue(update.StatisticName, out int stored);
                    me.Statistics[update.StatisticName] = summedStatistics.Contains(update.StatisticName) ? stored + update.Value : update.Value;
                }
                PlayFabStore.Save(data);
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/GetLeaderboard", resultCallback, errorCallback, (data, me) =>
            {
                int count = CheckCount(request.StatisticName, request.MaxResultsCount);
                if (request.StartPosition < 0)
                {
                    throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "StartPosition must not be negative");
                }
                List<PlayerLeaderboardEntry> ranked = Ranked(data, request.StatisticName, null);
                // Version is never set by either leaderboard call in this stub, so it stays 0,
                // while PlayFab reports the statistic's current version.
                return new GetLeaderboardResult { Leaderboard = ranked.Skip(request.StartPosition).Take(count).ToList() };
            });
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/GetLeaderboardAroundPlayer", resultCallback, errorCallback, (data, me) =>
            {
                int count = CheckCount(request.StatisticName, request.MaxResultsCount);
                StoredAccount centre = request.PlayFabId == null ? me : FindAccount(data, request.PlayFabId);
                List<PlayerLeaderboardEntry> ranked = Ranked(data, request.StatisticName, centre);
                int at = ranked.FindIndex(e => e.PlayFabId == centre.PlayFabId);
                int start = Math.Max(0, Math.Min(at - (count - 1) / 2, ranked.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = ranked.Skip(start).Take(count).ToList() };
            });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The time comes from this machine's clock, not from PlayFab's servers.
            Answer("/Client/GetTime", resultCallback, errorCallback, (data, me) => new GetTimeResult { Time = DateTime.UtcNow });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Answer("/Client/GetTitleData", resultCallback, errorCallback, (data, me) =>
                new GetTitleDataResult { Data = new Dictionary<string, string>(data.TitleData) });
        }

        // Logins answer like any call and, on success, make the account the session's player
        // before the game's callback runs.
        private static void Login(string api, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, Func<StoreData, LoginResult> work)
        {
            Respond(api, false, (data, me) => work(data), result =>
            {
                sessionPlayFabId = result.PlayFabId;
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            }, errorCallback);
        }

        private static LoginResult LoginWithId(StoreData data, string id, string idName, bool create, Predicate<StoredAccount> match, Action<StoredAccount> setId)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, idName + " is required");
            }
            StoredAccount account = data.Accounts.Find(match);
            if (account != null)
            {
                return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = false };
            }
            if (!create)
            {
                throw new PlayFabCallException(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            account = new StoredAccount { PlayFabId = NewPlayFabId(data) };
            setId(account);
            data.Accounts.Add(account);
            PlayFabStore.Save(data);
            return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = true };
        }

        private static void Answer<T>(string api, Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<StoreData, StoredAccount, T> work)
        {
            Respond(api, true, work, resultCallback, errorCallback);
        }

        // The session is taken when the call is made; the store is read and the callback runs at
        // the start of the next frame. Exceptions thrown by the game's callbacks are not caught.
        private static void Respond<T>(string api, bool needsLogin, Func<StoreData, StoredAccount, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            string player = sessionPlayFabId;
            Engine.NextFrame(() =>
            {
                T result;
                try
                {
                    // Without a login this stub reports NotAuthenticated through the error
                    // callback on the next frame, while the PlayFab SDK throws at once from the
                    // calling method.
                    if (needsLogin && player == null)
                    {
                        throw new PlayFabCallException(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    }
                    StoreData data = PlayFabStore.Load();
                    StoredAccount me = null;
                    if (needsLogin)
                    {
                        me = data.Accounts.Find(a => a.PlayFabId == player);
                        if (me == null)
                        {
                            throw new PlayFabCallException(PlayFabErrorCode.InvalidSessionTicket, "Session ticket's account no longer exists");
                        }
                    }
                    result = work(data, me);
                }
                catch (PlayFabCallException e)
                {
                    if (errorCallback != null)
                    {
                        errorCallback(MakeError(api, e));
                    }
                    return;
                }
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }

        private static PlayFabError MakeError(string api, PlayFabCallException e)
        {
            int http = 400;
            string status = "BadRequest";
            if (e.Code == PlayFabErrorCode.NotAuthenticated || e.Code == PlayFabErrorCode.InvalidSessionTicket || e.Code == PlayFabErrorCode.AuthTokenExpired)
            {
                http = 401;
                status = "Unauthorized";
            }
            else if (e.Code == PlayFabErrorCode.ServiceUnavailable)
            {
                http = 503;
                status = "ServiceUnavailable";
            }
            return new PlayFabError { ApiEndpoint = api, HttpCode = http, HttpStatus = status, Error = e.Code, ErrorMessage = e.Message };
        }

        private static StoredAccount FindAccount(StoreData data, string playFabId)
        {
            StoredAccount account = data.Accounts.Find(a => a.PlayFabId == playFabId);
            if (account == null)
            {
                throw new PlayFabCallException(PlayFabErrorCode.AccountNotFound, "User not found: " + playFabId);
            }
            return account;
        }

        private static int CheckCount(string statisticName, int? maxResultsCount)
        {
            if (string.IsNullOrEmpty(statisticName))
            {
                throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "StatisticName is required");
            }
            int count = maxResultsCount ?? 10;
            if (count < 1 || count > 100)
            {
                throw new PlayFabCallException(PlayFabErrorCode.InvalidParams, "MaxResultsCount must be 1 to 100");
            }
            return count;
        }

        // Players holding the statistic, highest value first; equal values keep the store's
        // account order. A player asked about who holds no value is ranked last with 0.
        private static List<PlayerLeaderboardEntry> Ranked(StoreData data, string statisticName, StoredAccount include)
        {
            List<StoredAccount> holders = data.Accounts.Where(a => a.Statistics.ContainsKey(statisticName))
                .OrderByDescending(a => a.Statistics[statisticName]).ToList();
            var entries = new List<PlayerLeaderboardEntry>();
            foreach (StoredAccount account in holders)
            {
                entries.Add(new PlayerLeaderboardEntry { Position = entries.Count, PlayFabId = account.PlayFabId, DisplayName = account.DisplayName, StatValue = account.Statistics[statisticName] });
            }
            if (include != null && !holders.Contains(include))
            {
                entries.Add(new PlayerLeaderboardEntry { Position = entries.Count, PlayFabId = include.PlayFabId, DisplayName = include.DisplayName, StatValue = 0 });
            }
            return entries;
        }

        private static string NewPlayFabId(StoreData data)
        {
            string id;
            do
            {
                id = System.Random.Shared.NextInt64(0, long.MaxValue).ToString("X16");
            }
            while (data.Accounts.Any(a => a.PlayFabId == id));
            return id;
        }
    }
}
