// Stand-in for the PlayFab client SDK: an in-process title whose state is saved under persistentDataPath; not the real service.
// The SDK's JSON helpers, handing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object> { }

    public static class PlayFabSimpleJson
    {
        public static string SerializeObject(object json) { return JsonConvert.SerializeObject(json); }
        public static T DeserializeObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }

    public static class JsonWrapper
    {
        public static string SerializeObject(object json) { return PlayFabSimpleJson.SerializeObject(json); }
    }
}
