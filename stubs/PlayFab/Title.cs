// Stand-in for the PlayFab client SDK: an in-process title whose state is saved under persistentDataPath; not the real service.
// The title itself: the title file (catalogs, currencies, title data) beside the program, and the players'
// accounts in persistentDataPath/playfab_title_state.json. Each request runs on the next frame against the
// saved state; a failed request saves nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab.Internal
{
    public static class Title
    {
        const string StateFile = "playfab_title_state.json";
        static readonly object gate = new object();
        static TitleFile titleFile;
        static string sessionId, sessionPath;
        static readonly Regex emailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        static readonly Regex userNamePattern = new Regex(@"^[A-Za-z0-9_.-]{3,20}$");

        internal class TitleFile
        {
            public Dictionary<string, string> TitleData = new Dictionary<string, string>();
            public List<CurrencyDef> VirtualCurrencies = new List<CurrencyDef>();
            public Dictionary<string, List<CatalogEntry>> Catalogs = new Dictionary<string, List<CatalogEntry>>();
            public string PrimaryCatalog;
        }

        internal class CurrencyDef
        {
            public string Code;
            public int Initial, RechargeRate, RechargeMax;
        }

        internal class CatalogEntry
        {
            public string ItemId, ItemClass, DisplayName, Description;
            public Dictionary<string, uint> VirtualCurrencyPrices = new Dictionary<string, uint>();
            public Dictionary<string, uint> BundledVirtualCurrencies;
            public List<string> Tags = new List<string>();
            public bool Consumable;
        }

        internal class Account
        {
            public string PlayFabId, Username, Email, PasswordSalt, PasswordHash, DisplayName;
            public string AndroidDeviceId, AndroidDevice, OS;
            public DateTime Created, LastLogin;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public Dictionary<string, int> Currencies = new Dictionary<string, int>();
            public Dictionary<string, DateTime> RechargingSince = new Dictionary<string, DateTime>();
            public List<ItemInstance> Inventory = new List<ItemInstance>();
            public List<string> Friends = new List<string>();
        }

        internal class Mail
        {
            public string To, Subject, Body;
            public DateTime Sent;
        }

        // A store receipt that granted its item, kept so that the same purchase grants once.
        internal class Receipt
        {
            public string OrderId, PlayFabId, ItemId;
            public uint? PurchasePrice;
        }

        internal class State
        {
            public List<Account> Accounts = new List<Account>();
            public List<Mail> Outbox = new List<Mail>();
            public List<Receipt> Receipts = new List<Receipt>();
            [JsonIgnore] public string Path;
            [JsonIgnore] public Account Me;
        }

        internal class Refusal : Exception
        {
            public readonly PlayFabErrorCode Code;
            public Refusal(PlayFabErrorCode code, string message) : base(message) { Code = code; }
        }

        static Refusal Fail(PlayFabErrorCode code, string message) { return new Refusal(code, message); }

        internal static bool LoggedIn
        {
            get { return sessionId != null && sessionPath == StatePath(); }
        }

        // A new start of the host is a new client: no one is logged in.
        internal static void ResetState() { sessionId = null; }

        static string StatePath() { return Path.Combine(UnityEngine.Application.persistentDataPath, StateFile); }

        static TitleFile Definition
        {
            get
            {
                if (titleFile == null)
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "PlayFab", "title.json");
                    if (!File.Exists(path))
                        throw new FileNotFoundException("The PlayFab stand-in's title file is missing beside the program", path);
                    titleFile = JsonConvert.DeserializeObject<TitleFile>(File.ReadAllText(path));
                }
                return titleFile;
            }
        }

        // Runs a request on the next frame and hands its result or error to the caller's callbacks.
        internal static void Call<TResult>(string api, PlayFabRequestCommon request, Action<TResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData, bool needsLogin, Func<State, TResult> work)
            where TResult : PlayFabResultCommon
        {
            UnityEngine.Engine.Later(() =>
            {
                TResult result = null;
                PlayFabError error = null;
                lock (gate)
                {
                    try
                    {
                        State state = Load();
                        // When no player is logged in, this stub still answers on a later frame,
                        // through the error callback with NotAuthenticated. The Unity PlayFab
                        // SDK's client calls instead throw a PlayFabException at once, before any
                        // request is sent.
                        if (needsLogin && state.Me == null)
                            throw Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                        if (request == null)
                            throw Fail(PlayFabErrorCode.InvalidParams, "The request is missing");
                        DateTime now = DateTime.UtcNow;
                        if (state.Me != null) Recharge(state.Me, now);
                        result = work(state);
                        if (state.Me != null) Recharge(state.Me, now);
                        Save(state);
                    }
                    catch (Refusal refusal)
                    {
                        // Only a Refusal becomes a PlayFabError here. Any other exception, such as
                        // a missing title file or an unreadable state file, escapes from the frame
                        // callback and reaches neither callback. The SDK's PlayFabError also
                        // carries HttpCode and HttpStatus from the server's reply, and this stub
                        // leaves both unset.
                        error = new PlayFabError { ApiEndpoint = "/Client/" + api, Error = refusal.Code, ErrorMessage = refusal.Message, CustomData = customData };
                    }
                }
                if (error != null)
                {
                    if (errorCallback != null) errorCallback(error);
                    return;
                }
                result.Request = request;
                result.CustomData = customData;
                if (resultCallback != null) resultCallback(result);
            });
        }

        static State Load()
        {
            string path = StatePath();
            State state = File.Exists(path) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(path)) : null;
            state = state ?? new State();
            state.Path = path;
            if (sessionPath == path)
                state.Me = state.Accounts.Find(a => a.PlayFabId == sessionId);
            return state;
        }

        static void Save(State state)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(state.Path));
            string temp = state.Path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(state, Formatting.Indented));
            File.Move(temp, state.Path, true);
        }

        // ---- accounts and sign-in ----

        static LoginResult SignIn(State state, Account account, bool created, GetPlayerCombinedInfoRequestParams info)
        {
            account.LastLogin = DateTime.UtcNow;
            state.Me = account;
            sessionId = account.PlayFabId;
            sessionPath = state.Path;
            Recharge(account, account.LastLogin);
            return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created, InfoResultPayload = info == null ? null : Payload(account, info) };
        }

        static Account NewAccount(State state)
        {
            string id;
            do id = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)); while (state.Accounts.Exists(a => a.PlayFabId == id));
            var account = new Account { PlayFabId = id, Created = DateTime.UtcNow };
            foreach (CurrencyDef currency in Definition.VirtualCurrencies)
                account.Currencies[currency.Code] = currency.Initial;
            state.Accounts.Add(account);
            return account;
        }

        internal static LoginResult LoginWithAndroidDeviceID(State state, LoginWithAndroidDeviceIDRequest request)
        {
            if (string.IsNullOrEmpty(request.AndroidDeviceId))
                throw Fail(PlayFabErrorCode.InvalidParams, "AndroidDeviceId is required");
            Account account = state.Accounts.Find(a => a.AndroidDeviceId == request.AndroidDeviceId);
            bool created = false;
            if (account == null)
            {
                if (request.CreateAccount != true)
                    throw Fail(PlayFabErrorCode.AccountNotFound, "User not found: no account is linked to this Android device");
                account = NewAccount(state);
                account.AndroidDeviceId = request.AndroidDeviceId;
                created = true;
            }
            account.AndroidDevice = request.AndroidDevice;
            account.OS = request.OS;
            return SignIn(state, account, created, request.InfoRequestParameters);
        }

        internal static LoginResult LoginWithPlayFab(State state, LoginWithPlayFabRequest request)
        {
            if (string.IsNullOrEmpty(request.Username) || string.IsNullOrEmpty(request.Password))
                throw Fail(PlayFabErrorCode.InvalidParams, "Username and Password are required");
            Account account = state.Accounts.Find(a => Same(a.Username, request.Username));
            if (account == null)
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            CheckPassword(account, request.Password);
            return SignIn(state, account, false, request.InfoRequestParameters);
        }

        internal static LoginResult LoginWithEmailAddress(State state, LoginWithEmailAddressRequest request)
        {
            CheckEmail(request.Email);
            if (string.IsNullOrEmpty(request.Password))
                throw Fail(PlayFabErrorCode.InvalidParams, "Password is required");
            Account account = state.Accounts.Find(a => Same(a.Email, request.Email));
            if (account == null)
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            CheckPassword(account, request.Password);
            return SignIn(state, account, false, request.InfoRequestParameters);
        }

        internal static AddUsernamePasswordResult AddUsernamePassword(State state, AddUsernamePasswordRequest request)
        {
            if (request.Username == null || !userNamePattern.IsMatch(request.Username))
                throw Fail(PlayFabErrorCode.InvalidUsername, "Invalid username: 3 to 20 letters, digits, dots, dashes or underscores");
            if (request.Password == null || request.Password.Length < 6 || request.Password.Length > 100)
                throw Fail(PlayFabErrorCode.InvalidPassword, "Invalid password: 6 to 100 characters");
            CheckEmail(request.Email);
            if (state.Me.Username != null)
                throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account already has a username and password");
            if (state.Accounts.Exists(a => Same(a.Username, request.Username)))
                throw Fail(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
            if (state.Accounts.Exists(a => Same(a.Email, request.Email)))
                throw Fail(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
            state.Me.Username = request.Username;
            state.Me.Email = request.Email;
            state.Me.PasswordSalt = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            state.Me.PasswordHash = Hash(state.Me.PasswordSalt, request.Password);
            return new AddUsernamePasswordResult { Username = request.Username };
        }

        internal static SendAccountRecoveryEmailResult SendAccountRecoveryEmail(State state, SendAccountRecoveryEmailRequest request)
        {
            CheckEmail(request.Email);
            Account account = state.Accounts.Find(a => Same(a.Email, request.Email));
            if (account == null)
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found: no account has this email address");
            // Nothing is sent from this stub: the message is only appended to Outbox in the saved
            // state file. The real service emails the address.
            state.Outbox.Add(new Mail
            {
                To = account.Email,
                Subject = "Account recovery",
                Body = "Someone asked to recover the account with username " + account.Username + ". If it was you, sign in with that username or this email address.",
                Sent = DateTime.UtcNow
            });
            return new SendAccountRecoveryEmailResult();
        }

        internal static LinkAndroidDeviceIDResult LinkAndroidDeviceID(State state, LinkAndroidDeviceIDRequest request)
        {
            if (string.IsNullOrEmpty(request.AndroidDeviceId))
                throw Fail(PlayFabErrorCode.InvalidParams, "AndroidDeviceId is required");
            Account owner = state.Accounts.Find(a => a.AndroidDeviceId == request.AndroidDeviceId);
            if (owner != null && owner != state.Me)
            {
                if (request.ForceLink != true)
                    throw Fail(PlayFabErrorCode.LinkedDeviceAlreadyClaimed, "This Android device is already linked to another account");
                owner.AndroidDeviceId = null;
            }
            state.Me.AndroidDeviceId = request.AndroidDeviceId;
            return new LinkAndroidDeviceIDResult();
        }

        internal static UnlinkAndroidDeviceIDResult UnlinkAndroidDeviceID(State state, UnlinkAndroidDeviceIDRequest request)
        {
            string device = request.AndroidDeviceId ?? state.Me.AndroidDeviceId;
            if (state.Me.AndroidDeviceId == null || state.Me.AndroidDeviceId != device)
                throw Fail(PlayFabErrorCode.DeviceNotLinked, "This Android device is not linked to the account");
            state.Me.AndroidDeviceId = null;
            return new UnlinkAndroidDeviceIDResult();
        }

        internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(State state, UpdateUserTitleDisplayNameRequest request)
        {
            string name = request.DisplayName;
            if (name == null || name.Length < 3 || name.Length > 25)
                throw Fail(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters");
            if (state.Accounts.Exists(a => a != state.Me && Same(a.DisplayName, name)))
                throw Fail(PlayFabErrorCode.NameNotAvailable, "Name not available");
            state.Me.DisplayName = name;
            return new UpdateUserTitleDisplayNameResult { DisplayName = name };
        }

        internal static GetPlayerCombinedInfoResult GetPlayerCombinedInfo(State state, GetPlayerCombinedInfoRequest request)
        {
            if (!string.IsNullOrEmpty(request.PlayFabId) && request.PlayFabId != state.Me.PlayFabId)
            {
                if (!state.Accounts.Exists(a => a.PlayFabId == request.PlayFabId))
                    throw Fail(PlayFabErrorCode.AccountNotFound, "User not found: " + request.PlayFabId);
                throw Fail(PlayFabErrorCode.NotAuthorized, "A client may read only its own player's combined info");
            }
            return new GetPlayerCombinedInfoResult { InfoResultPayload = Payload(state.Me, request.InfoRequestParameters ?? new GetPlayerCombinedInfoRequestParams()) };
        }

        static GetPlayerCombinedInfoResultPayload Payload(Account a, GetPlayerCombinedInfoRequestParams p)
        {
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (p.GetUserAccountInfo)
                payload.AccountInfo = new UserAccountInfo
                {
                    PlayFabId = a.PlayFabId,
                    Username = a.Username,
                    Created = a.Created,
                    AndroidDeviceInfo = a.AndroidDeviceId == null ? null : new UserAndroidDeviceInfo { AndroidDeviceId = a.AndroidDeviceId }
                };
            if (p.GetPlayerProfile)
                payload.PlayerProfile = new PlayerProfileModel { DisplayName = a.DisplayName };
            if (p.GetTitleData)
                payload.TitleData = new Dictionary<string, string>(Definition.TitleData);
            if (p.GetUserData)
                payload.UserData = a.Data.ToDictionary(kv => kv.Key, kv => new UserDataRecord { Value = kv.Value });
            if (p.GetUserVirtualCurrency)
            {
                payload.UserVirtualCurrency = new Dictionary<string, int>(a.Currencies);
                payload.UserVirtualCurrencyRechargeTimes = RechargeTimes(a, DateTime.UtcNow);
            }
            if (p.GetUserInventory)
                payload.UserInventory = a.Inventory.Select(Copy).ToList();
            if (p.GetPlayerStatistics)
                payload.PlayerStatistics = a.Statistics.Select(kv => new StatisticValue { StatisticName = kv.Key, Value = kv.Value }).ToList();
            return payload;
        }

        // ---- player data and statistics ----

        internal static GetUserDataResult GetUserData(State state, GetUserDataRequest request)
        {
            var data = new Dictionary<string, UserDataRecord>();
            foreach (var kv in state.Me.Data)
                if (request.Keys == null || request.Keys.Count == 0 || request.Keys.Contains(kv.Key))
                    data[kv.Key] = new UserDataRecord { Value = kv.Value };
            return new GetUserDataResult { Data = data };
        }

        internal static UpdateUserDataResult UpdateUserData(State state, UpdateUserDataRequest request)
        {
            if (request.Data == null || request.Data.Count == 0)
                throw Fail(PlayFabErrorCode.InvalidParams, "Data is required");
            foreach (var kv in request.Data)
            {
                if (kv.Value == null) state.Me.Data.Remove(kv.Key);
                else state.Me.Data[kv.Key] = kv.Value;
            }
            return new UpdateUserDataResult();
        }

        internal static UpdatePlayerStatisticsResult UpdatePlayerStatistics(State state, UpdatePlayerStatisticsRequest request)
        {
            if (request.Statistics == null || request.Statistics.Count == 0 || request.Statistics.Exists(s => string.IsNullOrEmpty(s.StatisticName)))
                throw Fail(PlayFabErrorCode.InvalidParams, "Statistics with names are required");
            foreach (StatisticUpdate update in request.Statistics)
                state.Me.Statistics[update.StatisticName] = update.Value;
            return new UpdatePlayerStatisticsResult();
        }

        internal static GetPlayerStatisticsResult GetPlayerStatistics(State state, GetPlayerStatisticsRequest request)
        {
            var list = new List<StatisticValue>();
            foreach (var kv in state.Me.Statistics)
                if (request.StatisticNames == null || request.StatisticNames.Count == 0 || request.StatisticNames.Contains(kv.Key))
                    list.Add(new StatisticValue { StatisticName = kv.Key, Value = kv.Value });
            return new GetPlayerStatisticsResult { Statistics = list };
        }

        // ---- economy ----

        static List<CatalogEntry> Catalog(string version)
        {
            List<CatalogEntry> catalog;
            if (version == null || !Definition.Catalogs.TryGetValue(version, out catalog))
                throw Fail(PlayFabErrorCode.InvalidParams, "The title has no catalog named " + (version ?? "(none)"));
            return catalog;
        }

        internal static GetCatalogItemsResult GetCatalogItems(State state, GetCatalogItemsRequest request)
        {
            return new GetCatalogItemsResult
            {
                Catalog = Catalog(request.CatalogVersion).Select(e => new CatalogItem
                {
                    ItemId = e.ItemId,
                    ItemClass = e.ItemClass,
                    DisplayName = e.DisplayName,
                    Description = e.Description,
                    VirtualCurrencyPrices = new Dictionary<string, uint>(e.VirtualCurrencyPrices),
                    Tags = new List<string>(e.Tags),
                    Bundle = e.BundledVirtualCurrencies == null ? null : new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint>(e.BundledVirtualCurrencies) }
                }).ToList()
            };
        }

        internal static GetUserInventoryResult GetUserInventory(State state, GetUserInventoryRequest request)
        {
            return new GetUserInventoryResult { Inventory = state.Me.Inventory.Select(Copy).ToList(), VirtualCurrency = new Dictionary<string, int>(state.Me.Currencies) };
        }

        internal static PurchaseItemResult PurchaseItem(State state, PurchaseItemRequest request)
        {
            CatalogEntry item = Catalog(request.CatalogVersion).Find(e => e.ItemId == request.ItemId);
            if (item == null)
                throw Fail(PlayFabErrorCode.ItemNotFound, "No item " + request.ItemId + " in catalog " + request.CatalogVersion);
            string code = request.VirtualCurrency;
            if (code == null || !state.Me.Currencies.ContainsKey(code))
                throw Fail(PlayFabErrorCode.InvalidVirtualCurrency, "Items can be bought only with the title's virtual currencies, not " + (code ?? "(none)"));
            uint price;
            if (!item.VirtualCurrencyPrices.TryGetValue(code, out price))
                throw Fail(PlayFabErrorCode.WrongVirtualCurrency, request.ItemId + " has no price in " + code);
            if (request.Price != price)
                throw Fail(PlayFabErrorCode.WrongPrice, request.ItemId + " costs " + price + " " + code + ", not " + request.Price);
            int balance = state.Me.Currencies[code];
            if (balance < price)
                throw Fail(PlayFabErrorCode.InsufficientFunds, "Insufficient funds: " + request.ItemId + " costs " + price + " " + code + ", the balance is " + balance);
            state.Me.Currencies[code] = balance - (int)price;
            return new PurchaseItemResult { Items = new List<ItemInstance> { Copy(Grant(state.Me, item, price)) } };
        }

        // Gives a catalog item to the player: its bundled currencies, and the item itself unless it is consumable.
        static ItemInstance Grant(Account a, CatalogEntry item, uint price)
        {
            if (item.BundledVirtualCurrencies != null)
                foreach (var kv in item.BundledVirtualCurrencies)
                    Credit(a, kv.Key, (int)kv.Value);
            var granted = new ItemInstance { ItemId = item.ItemId, ItemClass = item.ItemClass, DisplayName = item.DisplayName, UnitPrice = price };
            if (!item.Consumable)
                a.Inventory.Add(granted);
            return granted;
        }

        internal static ModifyUserVirtualCurrencyResult AddUserVirtualCurrency(State state, AddUserVirtualCurrencyRequest request)
        {
            if (request.VirtualCurrency == null || !state.Me.Currencies.ContainsKey(request.VirtualCurrency))
                throw Fail(PlayFabErrorCode.InvalidVirtualCurrency, "The title has no virtual currency " + (request.VirtualCurrency ?? "(none)"));
            if (request.Amount < 0)
                throw Fail(PlayFabErrorCode.InvalidParams, "Amount must not be negative");
            Credit(state.Me, request.VirtualCurrency, request.Amount);
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = request.VirtualCurrency, Balance = state.Me.Currencies[request.VirtualCurrency] };
        }

        internal static ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(State state, ValidateGooglePlayPurchaseRequest request)
        {
            if (string.IsNullOrEmpty(request.ReceiptJson) || string.IsNullOrEmpty(request.Signature))
                throw Fail(PlayFabErrorCode.InvalidParams, "ReceiptJson and Signature are required");
            // The receipt must be signed with the app's Google Play key (the title's licence key).
            bool signed;
            using (RSA licenceKey = RSA.Create())
            {
                licenceKey.ImportSubjectPublicKeyInfo(Convert.FromBase64String(UnityEngine.Purchasing.GooglePlayKey.PublicKey), out _);
                try { signed = licenceKey.VerifyData(Encoding.UTF8.GetBytes(request.ReceiptJson), Convert.FromBase64String(request.Signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1); }
                catch (FormatException) { signed = false; }
            }
            if (!signed)
                throw Fail(PlayFabErrorCode.InvalidReceipt, "The receipt's signature does not match the app's Google Play key");
            var purchase = JsonConvert.DeserializeObject<Dictionary<string, object>>(request.ReceiptJson);
            string orderId = purchase.TryGetValue("orderId", out object o) ? o as string : null;
            string productId = purchase.TryGetValue("productId", out object p) ? p as string : null;
            if (orderId == null || productId == null || !purchase.TryGetValue("purchaseState", out object ps) || Convert.ToInt32(ps) != 0)
                throw Fail(PlayFabErrorCode.InvalidReceipt, "The receipt is not a completed purchase");
            if (state.Receipts.Exists(r => r.OrderId == orderId))
                throw Fail(PlayFabErrorCode.ReceiptAlreadyUsed, "Receipt " + orderId + " was already used");
            // The item granted is the primary catalog's item whose id is the store's product id.
            CatalogEntry item = Catalog(Definition.PrimaryCatalog).Find(e => e.ItemId == productId);
            if (item == null)
                throw Fail(PlayFabErrorCode.ItemNotFound, "No item " + productId + " in catalog " + Definition.PrimaryCatalog);
            Grant(state.Me, item, 0);
            state.Receipts.Add(new Receipt { OrderId = orderId, PlayFabId = state.Me.PlayFabId, ItemId = item.ItemId, PurchasePrice = request.PurchasePrice });
            return new ValidateGooglePlayPurchaseResult();
        }

        static void Credit(Account a, string code, int amount)
        {
            int balance;
            a.Currencies.TryGetValue(code, out balance);
            a.Currencies[code] = (int)Math.Min(int.MaxValue, (long)balance + amount);
        }

        // Currencies that recharge gain RechargeRate units a day up to RechargeMax, counted from when they fell below it.
        static void Recharge(Account a, DateTime now)
        {
            foreach (CurrencyDef c in Definition.VirtualCurrencies.Where(c => c.RechargeRate > 0))
            {
                int balance;
                a.Currencies.TryGetValue(c.Code, out balance);
                DateTime since;
                if (balance >= c.RechargeMax) a.RechargingSince.Remove(c.Code);
                else if (!a.RechargingSince.TryGetValue(c.Code, out since)) a.RechargingSince[c.Code] = now;
                else
                {
                    long period = TimeSpan.TicksPerDay / c.RechargeRate;
                    long units = (now - since).Ticks / period;
                    if (units <= 0) continue;
                    balance = (int)Math.Min(c.RechargeMax, balance + units);
                    a.Currencies[c.Code] = balance;
                    if (balance >= c.RechargeMax) a.RechargingSince.Remove(c.Code);
                    else a.RechargingSince[c.Code] = since.AddTicks(units * period);
                }
            }
        }

        static Dictionary<string, VirtualCurrencyRechargeTime> RechargeTimes(Account a, DateTime now)
        {
            var times = new Dictionary<string, VirtualCurrencyRechargeTime>();
            foreach (CurrencyDef c in Definition.VirtualCurrencies.Where(c => c.RechargeRate > 0))
            {
                DateTime since;
                DateTime next = a.RechargingSince.TryGetValue(c.Code, out since) ? since.AddTicks(TimeSpan.TicksPerDay / c.RechargeRate) : now;
                times[c.Code] = new VirtualCurrencyRechargeTime { RechargeTime = next };
            }
            return times;
        }

        // ---- cloud script ----

        internal static ExecuteCloudScriptResult ExecuteCloudScript(State state, ExecuteCloudScriptRequest request)
        {
            // Only this one function name is answered, with a string holding a random whole number
            // from 1 to 100. Any other name is refused. The real service runs whatever CloudScript
            // functions the title has published.
            if (request.FunctionName == "getRandomNumber")
            {
                var result = new Json.JsonObject();
                result["messageValue"] = Random.Shared.Next(1, 101).ToString();
                return new ExecuteCloudScriptResult { FunctionResult = result };
            }
            throw Fail(PlayFabErrorCode.CloudScriptNotFound, "The title has no cloud script function " + request.FunctionName + " (it sends no push notifications)");
        }

        // ---- friends ----

        internal static AddFriendResult AddFriend(State state, AddFriendRequest request)
        {
            Account friend;
            if (!string.IsNullOrEmpty(request.FriendPlayFabId)) friend = state.Accounts.Find(a => a.PlayFabId == request.FriendPlayFabId);
            else if (!string.IsNullOrEmpty(request.FriendUsername)) friend = state.Accounts.Find(a => Same(a.Username, request.FriendUsername));
            else if (!string.IsNullOrEmpty(request.FriendTitleDisplayName)) friend = state.Accounts.Find(a => Same(a.DisplayName, request.FriendTitleDisplayName));
            else throw Fail(PlayFabErrorCode.InvalidParams, "A friend's PlayFab id, username or display name is required");
            if (friend == null)
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            if (friend == state.Me)
                throw Fail(PlayFabErrorCode.InvalidParams, "A player cannot add themselves as a friend");
            if (state.Me.Friends.Contains(friend.PlayFabId))
                throw Fail(PlayFabErrorCode.UsersAlreadyFriends, "The users are already friends");
            state.Me.Friends.Add(friend.PlayFabId);
            return new AddFriendResult();
        }

        internal static RemoveFriendResult RemoveFriend(State state, RemoveFriendRequest request)
        {
            if (!state.Accounts.Exists(a => a.PlayFabId == request.FriendPlayFabId))
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            state.Me.Friends.Remove(request.FriendPlayFabId);
            return new RemoveFriendResult();
        }

        internal static GetFriendsListResult GetFriendsList(State state, GetFriendsListRequest request)
        {
            var friends = new List<FriendInfo>();
            foreach (string id in state.Me.Friends)
            {
                Account friend = state.Accounts.Find(a => a.PlayFabId == id);
                if (friend != null)
                    friends.Add(new FriendInfo { FriendPlayFabId = friend.PlayFabId, TitleDisplayName = friend.DisplayName });
            }
            return new GetFriendsListResult { Friends = friends };
        }

        // ---- helpers ----

        static bool Same(string a, string b) { return a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        static void CheckEmail(string email)
        {
            if (email == null || !emailPattern.IsMatch(email))
                throw Fail(PlayFabErrorCode.InvalidEmailAddress, "Invalid email address");
        }

        static void CheckPassword(Account account, string password)
        {
            if (account.PasswordHash == null || account.PasswordHash != Hash(account.PasswordSalt, password))
                throw Fail(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
        }

        static string Hash(string salt, string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));
        }

        static ItemInstance Copy(ItemInstance i)
        {
            return new ItemInstance { ItemId = i.ItemId, ItemClass = i.ItemClass, DisplayName = i.DisplayName, UnitPrice = i.UnitPrice };
        }
    }
}
