// Stand-in for the PlayFab client SDK: an in-process title whose state is saved under persistentDataPath; not the real service.
// Errors as the SDK hands them to error callbacks; the codes are the ones this title gives and the game checks by name.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Success,
        InvalidParams,
        AccountNotFound,
        InvalidUsernameOrPassword,
        InvalidEmailAddress,
        EmailAddressNotAvailable,
        InvalidUsername,
        InvalidPassword,
        UsernameNotAvailable,
        AccountAlreadyLinked,
        DeviceNotLinked,
        LinkedDeviceAlreadyClaimed,
        NameNotAvailable,
        NotAuthenticated,
        NotAuthorized,
        InsufficientFunds,
        ItemNotFound,
        WrongPrice,
        WrongVirtualCurrency,
        InvalidVirtualCurrency,
        InvalidReceipt,
        ReceiptAlreadyUsed,
        CloudScriptNotFound,
        UsersAlreadyFriends
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + Error + ": " + ErrorMessage;
        }
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}
