/// <summary>
/// Defines string constants for friend presence states, a plain record for one chat friend, and a
/// private message that carries a sender, text, a request flag and a short type code. Callers
/// compare against these constants. Nothing here checks that a field holds one of them.
/// </summary>
public class CTFriendStatus
{
	public const string OFFLINE 	= "Offline"; // User offline.
	public const string INVISIBLE 	= "Invisible"; // Offline; invisible.
	public const string ONLINE 		= "Online"; // Online and available.
	public const string AWAY 		= "Away"; // Online and unavailable.
	public const string DND 		= "DND"; // Online; do not disturb.
	public const string LFG 		= "Invite"; // Online; free to play, lfg.
	public const string PLAYING		= "Busy"; // Online; already playing a game.
}

public class ChatFriend
{
	public string chatName;
	public string PlayFabID;
	public int Status;
	public string StatusMessage;
}


/// <summary>
/// Holds one message's sender, text, request flag and type code. All fields are public and can
/// change after construction.
/// </summary>
public class CTPrivateMessage
{
	public bool request;
	public string senderName;
	public string message;
	public string messageType;

	public const string INVITATION = "INV";
	public const string CONFIRM = "YES";
	public const string DENY = "NO";
	public const string JOIN = "Join";

	public const string MSG_TYPE_GAME_INVITE = "GI";
	public const string MSG_TYPE_FRIEND_REQUEST = "FR";
	public const string MSG_TYPE_FRIEND_CONFIRMED = "FC";
	public const string MSG_TYPE_TAUNT_MESSAGE = "TM";

	public CTPrivateMessage(string sender,string mesg, bool req,string msgType)
	{
		senderName = sender;
		request = req;
		messageType = msgType;
		message = mesg;
	}

	/// <summary>
	/// Builds a message with an empty sender and request false, for when only the text and type are
	/// known.
	/// </summary>
	public CTPrivateMessage(string mesg, string msgType)
	{
		senderName = string.Empty;
		request = false;
		messageType = msgType;
		message = mesg;
	}
}
