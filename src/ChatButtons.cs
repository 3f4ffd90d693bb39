/*
 * Drives the in-game chat panel: opening and closing it and its send field, switching between
 * table and global message views, and sending typed text through CT_Chat. currentMessageType
 * records which view is showing, and SendChatMessage routes the field's text to the matching
 * publish call. Quick canned comments go through InstantChat, which maps a keyword to a taunt
 * type, shows the local line, sends it to other players by RPC in multiplayer and disables the
 * chat button for a while after a burst. CT_Chat pushes received text back through RefreshMessages
 * and RefreshGlobalMessages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// This class handles the press of the chat buttons and the calls between the chat options: global chat, table chat and private chat (currently unused).
public class ChatButtons : MonoBehaviour
{
	[SerializeField]
	private GameObject ChatPanel;

	[SerializeField]
	private Button ChatButton;

	[SerializeField]
	private Text ChatMessages;

	[SerializeField]
	private Text GlobalChatMessages;

	public enum ChatMessageType
	{
		CHAT_TABLE,
		CHAT_GLOBAL,
		CHAT_PRIVATE
	}

	private ChatButtons.ChatMessageType currentMessageType;

	/// <summary>
	/// Set while a global-chat connection is pending so repeated ShowGlobalMessages calls do not
	/// call ConnectToChat again; SetUpGlobalChat clears it.
	/// </summary>
	private bool attemptingToConnect;

	private const int MAX_COMMENTS_BEFORE_DELAY = 3;

	private const int COMMENTS_DELAY = 20;

	private bool delayStarted;

	/// <summary>
	/// Counts InstantChat calls since the last cooldown, unrecognised keywords included, since it
	/// is incremented before the keyword is checked.
	/// </summary>
	private int commentsCount;

	private static ChatButtons m_Instance;

	/// <summary>
	/// Lazily located if Start has not yet run; Start then assigns the instance itself.
	/// </summary>
	public static ChatButtons PlayerChat
	{
		get
		{
			if (ChatButtons.m_Instance == null)
			{
				ChatButtons.m_Instance = (UnityEngine.Object.FindObjectOfType(typeof(ChatButtons)) as ChatButtons);
			}
			return ChatButtons.m_Instance;
		}
	}

	private void Start()
	{
		ChatButtons.m_Instance = this;
		this.currentMessageType = ChatButtons.ChatMessageType.CHAT_TABLE;
		// Global messages are refreshed only when already connected; in single player the global
		// view is also shown at once.
		if (CT_Chat.ChatInstance.isConnectedToChat)
		{
			if (PlayerProperties.SINGLE_PLAYER)
			{
				CT_Chat.ChatInstance.RefreshGlobalMessages();
				this.ShowGlobalMessages(true);
			}
			else
			{
				CT_Chat.ChatInstance.RefreshGlobalMessages();
			}
		}
	}

	public bool CanChatLocal()
	{
		// Table chat is allowed in single player and in multiplayer matches that are not ranked.
		return PlayerProperties.SINGLE_PLAYER || !PhotonNetworkManager.PNM.IsMultiRankedMatch;
	}

	public bool IsChatActive
	{
		get
		{
			return this.ChatPanel.activeSelf;
		}
	}

	public void OpenChatButtons()
	{
		this.ChatPanel.SetActive(true);
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_PANEL_OPEN);
	}

	public void CloseChatButtons()
	{
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_WOOD_CLOSE);
		this.ChatPanel.SetActive(false);
	}

	public void OpenSendMessageField()
	{
		this.ChatPanel.transform.Find("SendMessageField").GetComponent<InputField>().text = string.Empty;
		this.ChatPanel.transform.Find("SendMessageField").gameObject.SetActive(true);
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
	}

	public void CloseSendMessageField()
	{
		this.ChatPanel.transform.Find("SendMessageField").gameObject.SetActive(false);
	}

	public void SendPlayerChatGlobal()
	{
		if (!string.IsNullOrEmpty(this.ChatPanel.transform.Find("SendMessageField").GetComponent<InputField>().text))
		{
			CT_Chat.ChatInstance.PublishGlobalMessage(this.ChatPanel.transform.Find("SendMessageField").GetComponent<InputField>().text);
		}
		// Closes only the send field, leaving the panel open, unlike SendPlayerTableChat.
		this.ChatPanel.transform.Find("SendMessageField").gameObject.SetActive(false);
	}

	public void SendPlayerTableChat()
	{
		// The speech sound plays for any non-empty text even when CanChatLocal blocks publishing;
		// field and panel close either way.
		if (!string.IsNullOrEmpty(this.ChatPanel.transform.Find("SendMessageField").GetComponent<InputField>().text))
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
			if (this.CanChatLocal())
			{
				CT_Chat.ChatInstance.PublishTableMessage(this.ChatPanel.transform.Find("SendMessageField").GetComponent<InputField>().text);
			}
		}
		this.ChatPanel.transform.Find("SendMessageField").gameObject.SetActive(false);
		this.ChatPanel.SetActive(false);
	}

	public void SendInstanceTableChat(string chatMessage)
	{
		if (!string.IsNullOrEmpty(chatMessage))
		{
			CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
			CT_Chat.ChatInstance.PublishTableMessage(chatMessage);
		}
		this.ChatPanel.SetActive(false);
	}

	public void SendChatMessage()
	{
		// CHAT_PRIVATE has no branch, so sending does nothing in that mode.
		if (this.currentMessageType == ChatButtons.ChatMessageType.CHAT_TABLE)
		{
			this.SendPlayerTableChat();
		}
		else if (this.currentMessageType == ChatButtons.ChatMessageType.CHAT_GLOBAL)
		{
			this.SendPlayerChatGlobal();
		}
	}

	public void RefreshMessages(string messages)
	{
		this.ChatMessages.text = messages;
	}

	public void RefreshGlobalMessages(string messages)
	{
		this.GlobalChatMessages.text = messages;
	}

	public void SetUpGlobalChat()
	{
		this.attemptingToConnect = false;
	}

	public void ShowGlobalMessages(bool autoCheck)
	{
		// The mode switches to global even when not connected, so a send before the connection
		// completes still routes to the global publisher.
		this.currentMessageType = ChatButtons.ChatMessageType.CHAT_GLOBAL;
		if (CT_Chat.ChatInstance.isConnectedToChat)
		{
			this.GlobalChatMessages.gameObject.SetActive(true);
			this.ChatMessages.gameObject.SetActive(false);
			if (this.ChatPanel.activeSelf)
			{
				CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_NEW);
			}
		}
		else if (autoCheck)
		{
			if (PlayerPrefs.HasKey("AUTOCHAT") && PlayerPrefs.GetInt("AUTOCHAT") == 1 && !this.attemptingToConnect)
			{
				this.attemptingToConnect = true;
				CT_Chat.ChatInstance.ConnectToChat();
			}
		}
		else if (!this.attemptingToConnect)
		{
			this.attemptingToConnect = true;
			CT_Chat.ChatInstance.ConnectToChat();
		}
	}

	public void ShowTableMessages()
	{
		this.currentMessageType = ChatButtons.ChatMessageType.CHAT_TABLE;
		this.GlobalChatMessages.gameObject.SetActive(false);
		this.ChatMessages.gameObject.SetActive(true);
		CardSoundFX.SoundFXPlayer.PlaySoundFX(CardSoundFX.GameSoundFX.SOUND_FX_SPEAK_BUBBLE_OPEN);
	}

	private void WaitOnDelay()
	{
		// Runs by name through Invoke when the cooldown ends, resetting the burst count and
		// re-enabling the chat button.
		this.commentsCount = 0;
		this.delayStarted = false;
		this.ChatButton.interactable = true;
	}

	public void InstantChat(string comment)
	{
		// Calls are ignored while the cooldown is active.
		if (this.delayStarted)
		{
			return;
		}
		this.commentsCount++;
		PlayerTaunts.TauntType tauntType = PlayerTaunts.TauntType.NO_TAUNTTYPE;
		if (comment == "greet")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_STARTING_HAND;
		}
		else if (comment == "retort")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_RETORT;
		}
		else if (comment == "agree")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_RESPOND_AGREE;
		}
		else if (comment == "hurry")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_HURRY;
		}
		else if (comment == "taunt")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_TAUNT;
		}
		else if (comment == "good")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_GOODHAND;
		}
		else if (comment == "bad")
		{
			tauntType = PlayerTaunts.TauntType.TAUNTTYPE_BADHAND;
		}
		if (tauntType == PlayerTaunts.TauntType.NO_TAUNTTYPE)
		{
			Debug.LogError("myTaunt == PlayerTaunts.TauntType.NO_TAUNTTYPE");
			return;
		}
		if (PlayerProperties.SINGLE_PLAYER)
		{
			Tutorial.tutorialPanel.PlayerChats(this.GetLocalPlayerInstantChat(tauntType), string.Empty, 1);
		}
		else
		{
			// Others receive the local player id and the taunt as an int; the sender shows its own
			// line locally.
			PhotonNetworkManager.PV.RPC("RpcSendPlayerComment", PhotonTargets.Others, new object[]
			{
				Dealer.CardDealer.DEALER_LOCALPLAYERID,
				(int)tauntType
			});
			Tutorial.tutorialPanel.PlayerChats(this.GetLocalPlayerInstantChat(tauntType), string.Empty, 1);
		}
		// In multiplayer the third comment starts a 20 second lockout, e.g. greet, taunt, good
		// disables the button until WaitOnDelay restores it. In single player the count grows but
		// this check never starts a lockout.
		if (!PlayerProperties.SINGLE_PLAYER && this.commentsCount == 3 && !this.delayStarted)
		{
			this.delayStarted = true;
			this.ChatButton.interactable = false;
			base.Invoke("WaitOnDelay", 20f);
		}
		this.ChatPanel.SetActive(false);
	}

	private string GetLocalPlayerInstantChat(PlayerTaunts.TauntType tauntType)
	{
		// Reads the comment for slot 1, the same slot passed to PlayerChats for the local player.
		return PlayerTaunts.PlayerVoices.GetAvatarCommentAt(tauntType, 1);
	}
}
