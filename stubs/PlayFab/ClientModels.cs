// Stand-in for the PlayFab client SDK: an in-process title whose state is saved under persistentDataPath; not the real service.
// The request, result and model classes, with the fields the game reads and writes.
using System;
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon { }

    public class PlayFabResultCommon
    {
        public PlayFabRequestCommon Request;
        public object CustomData;
    }
}

namespace PlayFab.ClientModels
{
    using PlayFab.SharedModels;

    public class GetPlayerCombinedInfoRequestParams
    {
        /// <summary>
        /// Only seven of the SDK's request flags; the PlayFab class also has, among others,
        /// GetUserReadOnlyData, GetCharacterList and key filters such as UserDataKeys, none of
        /// which can be set here.
        /// </summary>
        public bool GetUserAccountInfo, GetUserInventory, GetUserVirtualCurrency, GetUserData, GetPlayerStatistics, GetTitleData, GetPlayerProfile;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        public PlayerProfileModel PlayerProfile;
        public Dictionary<string, string> TitleData;
        public Dictionary<string, UserDataRecord> UserData;
        public Dictionary<string, int> UserVirtualCurrency;
        public Dictionary<string, VirtualCurrencyRechargeTime> UserVirtualCurrencyRechargeTimes;
        public List<ItemInstance> UserInventory;
        public List<StatisticValue> PlayerStatistics;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public string Username;
        public DateTime Created;
        public UserAndroidDeviceInfo AndroidDeviceInfo;
    }

    public class UserAndroidDeviceInfo { public string AndroidDeviceId; }

    public class PlayerProfileModel { public string DisplayName; }

    /// <summary>
    /// Only the value is kept; the SDK's UserDataRecord also carries LastUpdated and Permission.
    /// </summary>
    public class UserDataRecord { public string Value; }

    public class VirtualCurrencyRechargeTime
    {
        public DateTime RechargeTime;
    }

    public class ItemInstance
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public uint UnitPrice;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public uint? Version;
        public int Value;
    }

    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public string Description;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public List<string> Tags;
        public CatalogItemBundleInfo Bundle;
    }

    public class CatalogItemBundleInfo
    {
        public Dictionary<string, uint> BundledVirtualCurrencies;
    }

    public class FriendInfo
    {
        public string FriendPlayFabId;
        public string TitleDisplayName;
    }

    // Logins
    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string AndroidDeviceId;
        public string AndroidDevice;
        public string OS;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithEmailAddressRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Email;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithPlayFabRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Username;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class AddUsernamePasswordRequest : PlayFabRequestCommon
    {
        public string Username;
        public string Email;
        public string Password;
    }
    public class AddUsernamePasswordResult : PlayFabResultCommon { public string Username; }

    public class SendAccountRecoveryEmailRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Email;
    }
    public class SendAccountRecoveryEmailResult : PlayFabResultCommon { }

    public class LinkAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDeviceId;
        public bool? ForceLink;
    }
    public class LinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class UnlinkAndroidDeviceIDRequest : PlayFabRequestCommon { public string AndroidDeviceId; }
    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

    public class GetPlayerCombinedInfoRequest : PlayFabRequestCommon
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }
    public class GetPlayerCombinedInfoResult : PlayFabResultCommon { public GetPlayerCombinedInfoResultPayload InfoResultPayload; }

    // User data and statistics
    public class GetUserDataRequest : PlayFabRequestCommon { public List<string> Keys; }
    public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }

    public class UpdateUserDataRequest : PlayFabRequestCommon { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult : PlayFabResultCommon { }

    public class UpdatePlayerStatisticsRequest : PlayFabRequestCommon { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }

    public class GetPlayerStatisticsRequest : PlayFabRequestCommon { public List<string> StatisticNames; }
    public class GetPlayerStatisticsResult : PlayFabResultCommon { public List<StatisticValue> Statistics; }

    // Economy
    public class GetCatalogItemsRequest : PlayFabRequestCommon { public string CatalogVersion; }
    public class GetCatalogItemsResult : PlayFabResultCommon { public List<CatalogItem> Catalog; }

    public class GetUserInventoryRequest : PlayFabRequestCommon { }
    public class GetUserInventoryResult : PlayFabResultCommon
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    public class PurchaseItemRequest : PlayFabRequestCommon
    {
        public string CatalogVersion;
        public string ItemId;
        public int Price;
        public string VirtualCurrency;
    }
    public class PurchaseItemResult : PlayFabResultCommon { public List<ItemInstance> Items; }

    public class AddUserVirtualCurrencyRequest : PlayFabRequestCommon
    {
        public string VirtualCurrency;
        public int Amount;
    }
    public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon
    {
        public string VirtualCurrency;
        public int Balance;
    }

    public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon
    {
        public uint? PurchasePrice;
        public string ReceiptJson;
        public string Signature;
    }
    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }

    // Cloud script
    public class ExecuteCloudScriptRequest : PlayFabRequestCommon
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }
    public class ExecuteCloudScriptResult : PlayFabResultCommon { public object FunctionResult; }

    // Friends
    public class AddFriendRequest : PlayFabRequestCommon
    {
        public string FriendPlayFabId;
        public string FriendUsername;
        public string FriendTitleDisplayName;
    }
    public class AddFriendResult : PlayFabResultCommon { }

    public class RemoveFriendRequest : PlayFabRequestCommon { public string FriendPlayFabId; }
    public class RemoveFriendResult : PlayFabResultCommon { }

    public class GetFriendsListRequest : PlayFabRequestCommon
    {
        public bool? IncludeSteamFriends;
        public bool? IncludeFacebookFriends;
    }
    public class GetFriendsListResult : PlayFabResultCommon { public List<FriendInfo> Friends; }
}
