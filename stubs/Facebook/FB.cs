// Stand-in for the Facebook Unity SDK: answers as a plain local user; not the real SDK.
// Login gives a local user id kept under persistentDataPath (the session survives a restart, as the SDK's does),
// the Graph API knows only "me" and "me/picture", share and app requests succeed locally with an id.
// Every callback runs on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppLinkResult, IAccessTokenRefreshResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        /// <summary>
        /// Always false here, because no login dialog or share sheet is shown that a user could
        /// dismiss; the real SDK reports true when the user cancels.
        /// </summary>
        public bool Cancelled { get { return false; } }
        public Texture2D Texture { get; private set; }

        public Result(IDictionary<string, object> values, Texture2D texture = null)
        {
            ResultDictionary = values;
            RawResult = JsonConvert.SerializeObject(values);
            Texture = texture;
        }

        public Result(string error)
        {
            Error = error;
            ResultDictionary = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } };
            RawResult = JsonConvert.SerializeObject(ResultDictionary);
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; set; }
        public string TokenString { get; set; }
        public DateTime ExpirationTime { get; set; }
    }

    public static class FB
    {
        static bool loaded;
        static string localUserId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return loaded && AccessToken.CurrentAccessToken != null; } }

        // A new start of the host is a new process: the SDK is not loaded and holds no session.
        internal static void ResetState() { loaded = false; IsInitialized = false; localUserId = null; AccessToken.CurrentAccessToken = null; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            loaded = true;
            UnityEngine.Engine.Later(() =>
            {
                LoadSession();
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Loaded();
            // This only logs, while the real SDK sends an app-activation event to Facebook.
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Loaded();
            // Every requested permission is reported as granted and no dialog appears, unlike the
            // SDK, where the user sees a login dialog and may decline or cancel.
            string granted = string.Join(",", permissions ?? Enumerable.Empty<string>());
            UnityEngine.Engine.Later(() =>
            {
                if (localUserId == null) localUserId = NewId();
                AccessToken token = NewToken();
                SaveSession();
                callback?.Invoke(new Result(new Dictionary<string, object> {
                    { "user_id", token.UserId }, { "access_token", token.TokenString },
                    { "expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds().ToString() },
                    { "granted_permissions", granted } }));
            });
        }

        public static void LogOut()
        {
            Loaded();
            AccessToken.CurrentAccessToken = null;
            SaveSession();
        }

        /// <summary>
        /// formData is ignored here, while the SDK sends it with the request.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Loaded();
            UnityEngine.Engine.Later(() => callback?.Invoke(Graph(query, method)));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Loaded();
            // No share dialog opens, and contentDescription and photoURL are unused, whereas the
            // real SDK shows Facebook's share dialog.
            UnityEngine.Engine.Later(() =>
            {
                string postId = (localUserId ?? "0") + "_" + NewId();
                Debug.Log("Facebook: shared " + contentURL + " \"" + contentTitle + "\" as post " + postId);
                callback?.Invoke(new Result(new Dictionary<string, object> { { "postId", postId } }));
            });
        }

        /// <summary>
        /// filters, excludeIds, maxRecipients, data and title are ignored, and no request dialog
        /// opens, unlike the SDK.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Loaded();
            string recipients = string.Join(",", to ?? Enumerable.Empty<string>());
            UnityEngine.Engine.Later(() =>
            {
                string requestId = NewId();
                Debug.Log("Facebook: app request " + requestId + " \"" + message + "\" to [" + recipients + "]");
                callback?.Invoke(new Result(new Dictionary<string, object> { { "request", requestId }, { "to", recipients } }));
            });
        }

        // The app was not opened from a link here, so the answer carries no url.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Loaded();
            UnityEngine.Engine.Later(() => callback?.Invoke(new Result(new Dictionary<string, object>())));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                Loaded();
                UnityEngine.Engine.Later(() =>
                {
                    if (AccessToken.CurrentAccessToken == null)
                    {
                        callback?.Invoke(new Result("No current access token to refresh."));
                        return;
                    }
                    // A refresh here makes a new random token string with a fresh 60-day expiry
                    // without asking any server, unlike the real SDK's refresh.
                    AccessToken token = NewToken();
                    SaveSession();
                    callback?.Invoke(new Result(new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } }));
                });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                Loaded();
                UnityEngine.Engine.Later(() => callback?.Invoke(new Result(new Dictionary<string, object>())));
            }
        }

        static readonly System.Random Rng = new System.Random();

        static string NewId() { return "1" + string.Concat(Enumerable.Range(0, 14).Select(i => (char)('0' + Rng.Next(10)))); }

        static AccessToken NewToken()
        {
            byte[] bytes = new byte[24];
            Rng.NextBytes(bytes);
            return AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = localUserId,
                TokenString = "EAAL" + Convert.ToBase64String(bytes).Replace("+", "").Replace("/", "").Replace("=", ""),
                ExpirationTime = DateTime.UtcNow.AddDays(60)
            };
        }

        static IGraphResult Graph(string query, HttpMethod method)
        {
            string[] parts = (query ?? "").TrimStart('/').Split(new[] { '?' }, 2);
            var args = new Dictionary<string, string>();
            if (parts.Length > 1)
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            string path = parts[0].TrimEnd('/');

            if (path != "me" && path != "me/picture" || method != HttpMethod.GET)
                return new Result("Unsupported " + method.ToString().ToLowerInvariant() + " request: " + path);
            if (AccessToken.CurrentAccessToken == null)
                return new Result("An active access token must be used to query information about the current user.");

            if (path == "me/picture")
            {
                int width = ParseSize(args, "width"), height = ParseSize(args, "height");
                // The picture is a blank texture of the requested size, not the user's profile
                // photo that the Graph API returns; a width of "abc", "0" or none becomes 50.
                return new Result(new Dictionary<string, object>(), new Texture2D(width, height));
            }

            // The name comes from the operating system's account name, not from a Facebook
            // profile.
            string name = Environment.UserName;
            var known = new Dictionary<string, object> {
                { "id", localUserId }, { "name", name }, { "first_name", name }, { "short_name", name } };
            var answer = new Dictionary<string, object>();
            string fields = args.TryGetValue("fields", out string f) ? f : "id,name";
            foreach (string field in fields.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                if (!known.TryGetValue(field, out object value))
                    return new Result("(#100) Tried accessing nonexisting field (" + field + ") on node type (User)");
                answer[field] = value;
            }
            if (!answer.ContainsKey("id")) answer["id"] = localUserId;
            return new Result(answer);
        }

        static int ParseSize(Dictionary<string, string> args, string key)
        {
            return args.TryGetValue(key, out string v) && int.TryParse(v, out int n) && n > 0 ? n : 50;
        }

        static void Loaded()
        {
            if (!loaded) throw new NullReferenceException("Facebook object is not yet loaded.  Did you call FB.Init()?");
        }

        class Session { public string UserId; public AccessToken Token; }

        static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "facebook_session.json"); } }

        static void LoadSession()
        {
            localUserId = null;
            AccessToken.CurrentAccessToken = null;
            if (!File.Exists(SessionFile)) return;
            Session s = JsonConvert.DeserializeObject<Session>(File.ReadAllText(SessionFile));
            localUserId = s?.UserId;
            if (s?.Token != null && s.Token.ExpirationTime > DateTime.UtcNow) AccessToken.CurrentAccessToken = s.Token;
        }

        static void SaveSession()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(new Session { UserId = localUserId, Token = AccessToken.CurrentAccessToken }));
        }
    }
}
