// Stand-in for the PlayFab client SDK: an in-process title whose state is saved under persistentDataPath; not the real service.
// The client API: each call is answered on a later frame (Engine.Later) by the in-process title (PlayFab.Internal.Title).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Internal;

namespace PlayFab
{
    /// <summary>
    /// extraHeaders is taken by every call here but never handed on to Title.Call, while the
    /// PlayFab SDK sends those headers with its HTTP request.
    /// </summary>
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn() { return Title.LoggedIn; }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("LoginWithAndroidDeviceID", request, resultCallback, errorCallback, customData, false, s => Title.LoginWithAndroidDeviceID(s, request));
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("LoginWithEmailAddress", request, resultCallback, errorCallback, customData, false, s => Title.LoginWithEmailAddress(s, request));
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("LoginWithPlayFab", request, resultCallback, errorCallback, customData, false, s => Title.LoginWithPlayFab(s, request));
        }

        public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("SendAccountRecoveryEmail", request, resultCallback, errorCallback, customData, false, s => Title.SendAccountRecoveryEmail(s, request));
        }

        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("AddUsernamePassword", request, resultCallback, errorCallback, customData, true, s => Title.AddUsernamePassword(s, request));
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("LinkAndroidDeviceID", request, resultCallback, errorCallback, customData, true, s => Title.LinkAndroidDeviceID(s, request));
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("UnlinkAndroidDeviceID", request, resultCallback, errorCallback, customData, true, s => Title.UnlinkAndroidDeviceID(s, request));
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("UpdateUserTitleDisplayName", request, resultCallback, errorCallback, customData, true, s => Title.UpdateUserTitleDisplayName(s, request));
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetPlayerCombinedInfo", request, resultCallback, errorCallback, customData, true, s => Title.GetPlayerCombinedInfo(s, request));
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetUserData", request, resultCallback, errorCallback, customData, true, s => Title.GetUserData(s, request));
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("UpdateUserData", request, resultCallback, errorCallback, customData, true, s => Title.UpdateUserData(s, request));
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("UpdatePlayerStatistics", request, resultCallback, errorCallback, customData, true, s => Title.UpdatePlayerStatistics(s, request));
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetPlayerStatistics", request, resultCallback, errorCallback, customData, true, s => Title.GetPlayerStatistics(s, request));
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetCatalogItems", request, resultCallback, errorCallback, customData, true, s => Title.GetCatalogItems(s, request));
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetUserInventory", request, resultCallback, errorCallback, customData, true, s => Title.GetUserInventory(s, request));
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("PurchaseItem", request, resultCallback, errorCallback, customData, true, s => Title.PurchaseItem(s, request));
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("AddUserVirtualCurrency", request, resultCallback, errorCallback, customData, true, s => Title.AddUserVirtualCurrency(s, request));
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("ValidateGooglePlayPurchase", request, resultCallback, errorCallback, customData, true, s => Title.ValidateGooglePlayPurchase(s, request));
        }

        /// <summary>
        /// The SDK also offers a generic ExecuteCloudScript&lt;T&gt; that turns FunctionResult into
        /// T; this stub has only the non-generic call.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("ExecuteCloudScript", request, resultCallback, errorCallback, customData, true, s => Title.ExecuteCloudScript(s, request));
        }

        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("AddFriend", request, resultCallback, errorCallback, customData, true, s => Title.AddFriend(s, request));
        }

        public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("RemoveFriend", request, resultCallback, errorCallback, customData, true, s => Title.RemoveFriend(s, request));
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Title.Call("GetFriendsList", request, resultCallback, errorCallback, customData, true, s => Title.GetFriendsList(s, request));
        }
    }
}
