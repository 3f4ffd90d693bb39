/*
 * Swaps the sprites shown on the table's cards by copying card front, back and suit-border sprites
 * from a deck prefab under Resources/CardDecks into the shared CardModel on cardObjects, so
 * everything reading that CardModel picks up the new look. LoadCardDeck chooses the deck from
 * player settings or story progress, LoadCardDeckMultiplayer takes an id from the caller, and
 * SetMultiCardBack loads a lone back sprite from Resources/InventoryItems. The NextTest methods
 * step through a fixed rotation of decks and repaint every card the Dealer holds. A static CDC
 * reference, set in Awake, gives other scripts access to the instance.
 */
using System;
using UnityEngine;

public class CardDeckChooser : MonoBehaviour
{
	[SerializeField]
	private GameObject cardObjects;

	public Sprite[] jackTreasures;
	public Sprite allJacks;

	public Color cardRed;
	public Color cardDarkenRed;
	public Color cardBlack;

	public static CardDeckChooser CDC;

	/// <summary>
	/// Position in the GetNextCardDeck rotation, shared by NextTestCardDeck and NextTestCardBack.
	/// </summary>
	private int nextCardDeck;

	/// <summary>
	/// Within this class, set true only after LoadCardDeckMultiplayer copies a deck; LoadCardDeck
	/// does not touch it.
	/// </summary>
	public bool cardsSetup = false;

	private void Awake()
	{
		// Each instance that wakes overwrites the static, so the last one awake is the one others
		// reach.
		CDC = this;
		// Inspector colour values are replaced here; channels are byte values scaled to 0..1, e.g.
		// 193/255 ≈ 0.757 for red.
		this.cardRed = new Color(193f / 255f, 33f / 255f, 17f / 255f);
		this.cardDarkenRed = new Color(94f / 255f, 17f / 255f, 17f / 255f);
		this.cardBlack = Color.black;
	}

	/// <summary>
	/// Returns false and leaves cardBack untouched in story mode or when no custom deck is chosen;
	/// otherwise assigns the sprite at InventoryItems/&lt;deckID&gt; and returns true.
	/// Resources.Load returns null for a missing path rather than throwing, so true can come with a
	/// null cardBack.
	/// </summary>
	public bool SetMultiCardBack(string deckID, ref Sprite cardBack)
	{
		if (PlayerProperties.PlayerProp.IsStoryMode())
		{
			return false;
		}
		if (string.IsNullOrEmpty(deckID) || deckID == "Default")
		{
			return false;
		}
		Sprite sprite = null;
		try
		{
			sprite = Resources.Load<Sprite>("InventoryItems/" + deckID);
		}
		catch (Exception ex)
		{
			Debug.LogError("Failed to create sprite: " + ex.Message);
			return false;
		}
		cardBack = sprite;
		return true;
	}

	public void LoadCardDeck()
	{
		// Story mode: the player's own non-default deck wins, then the story's deck. The branch
		// returns, so the non-story code below never runs in story play, and any exception is
		// logged and swallowed.
		if (PlayerProperties.PlayerProp.IsStoryMode())
		{
			try
			{
				if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.DeckOfCardsID) && PlayerProperties.PlayerProp.DeckOfCardsID != "Default")
				{
					GameObject gameObject = Resources.Load<GameObject>("CardDecks/" + PlayerProperties.PlayerProp.DeckOfCardsID);
					CardModel component = this.cardObjects.GetComponent<CardModel>();
					CardModel component2 = gameObject.GetComponent<CardModel>();
					this.cardObjects.GetComponent<CardModel>().cardFront = component2.cardFront;
					this.cardObjects.GetComponent<CardModel>().cardBack = component2.cardBack;
					// Bounded by the target's SuitBorder length, so the prefab must have at least
					// as many border sprites.
					for (int i = 0; i < component.SuitBorder.Length; i++)
					{
						component.SuitBorder[i] = component2.SuitBorder[i];
					}
				}
				else
				{
					string storyCardDeck = PlayerProperties.PlayerProp.GetStoryCardDeck();
					Debug.Log("Checking story mode cards storyDeck: " + storyCardDeck);
					// Empty or "none" means the story sets no deck; the current sprites stay, and
					// this is only reported as an error past table level 0.
					if (!string.IsNullOrEmpty(storyCardDeck) && storyCardDeck != "none")
					{
						GameObject gameObject2 = Resources.Load<GameObject>("CardDecks/" + storyCardDeck);
						CardModel component3 = this.cardObjects.GetComponent<CardModel>();
						CardModel component4 = gameObject2.GetComponent<CardModel>();
						this.cardObjects.GetComponent<CardModel>().cardFront = component4.cardFront;
						this.cardObjects.GetComponent<CardModel>().cardBack = component4.cardBack;
						for (int j = 0; j < component3.SuitBorder.Length; j++)
						{
							component3.SuitBorder[j] = component4.SuitBorder[j];
						}
					}
					else if (PlayerProperties.PlayerProp.currentTableLevel > 0)
					{
						Debug.LogError("Story mode didnt find card deck");
					}
				}
				return;
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
				return;
			}
		}
		// Outside story mode only a chosen non-default DeckOfCardsID changes the sprites;
		// otherwise the existing ones stay.
		if (!string.IsNullOrEmpty(PlayerProperties.PlayerProp.DeckOfCardsID) && PlayerProperties.PlayerProp.DeckOfCardsID != "Default")
		{
			try
			{
				GameObject gameObject3 = Resources.Load<GameObject>("CardDecks/" + PlayerProperties.PlayerProp.DeckOfCardsID);
				CardModel component5 = this.cardObjects.GetComponent<CardModel>();
				CardModel component6 = gameObject3.GetComponent<CardModel>();
				this.cardObjects.GetComponent<CardModel>().cardFront = component6.cardFront;
				this.cardObjects.GetComponent<CardModel>().cardBack = component6.cardBack;
				for (int k = 0; k < component5.SuitBorder.Length; k++)
				{
					component5.SuitBorder[k] = component6.SuitBorder[k];
				}
			}
			catch (Exception ex2)
			{
				Debug.LogError(ex2.Message);
			}
		}
	}

	public void LoadCardDeckMultiplayer(string cardDeckID)
	{
		if (!string.IsNullOrEmpty(cardDeckID) && cardDeckID != "Default")
		{
			try
			{
				GameObject gameObject = Resources.Load<GameObject>("CardDecks/" + cardDeckID);
				CardModel component = this.cardObjects.GetComponent<CardModel>();
				CardModel component2 = gameObject.GetComponent<CardModel>();
				// Reading .name throws if the prefab lacks a front or back sprite; the catch then
				// logs it and cardsSetup stays as it was.
				Debug.Log(string.Concat(new string[]
				{
					"newCardSprites.cardFront: ",
					component2.cardFront.name,
					" newCardSprites.cardBack: ",
					component2.cardBack.name
				}));
				this.cardObjects.GetComponent<CardModel>().cardFront = component2.cardFront;
				this.cardObjects.GetComponent<CardModel>().cardBack = component2.cardBack;
				for (int i = 0; i < component.SuitBorder.Length; i++)
				{
					component.SuitBorder[i] = component2.SuitBorder[i];
				}
				this.cardsSetup = true;
			}
			catch (Exception ex)
			{
				Debug.LogError("LoadCardDeckMultiplayer" + ex.Message);
			}
		}
		// Logged on every call, whether or not a deck was loaded.
		Debug.Log("{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{LoadCardDeckMultiplayer : " + this.cardObjects.name);
	}

	public Sprite GetCardFront()
	{
		return this.cardObjects.GetComponent<CardModel>().cardFront;
	}

	/// <summary>
	/// Changes only the front and borders, then pushes the front sprite to every Dealer card and
	/// re-enables the CardFace child only for human-held or played cards.
	/// </summary>
	public void NextTestCardDeck()
	{
		// Advances the rotation shared with NextTestCardBack, so alternating the two skips decks:
		// from 0, NextTestCardDeck gets ArabianDeck0 and a following NextTestCardBack gets
		// AztecDeck0.
		string nextCardDeck = this.GetNextCardDeck();
		if (!string.IsNullOrEmpty(nextCardDeck) && nextCardDeck != "none")
		{
			GameObject gameObject = Resources.Load<GameObject>("CardDecks/" + nextCardDeck);
			CardModel component = this.cardObjects.GetComponent<CardModel>();
			CardModel component2 = gameObject.GetComponent<CardModel>();
			this.cardObjects.GetComponent<CardModel>().cardFront = component2.cardFront;
			for (int i = 0; i < component.SuitBorder.Length; i++)
			{
				component.SuitBorder[i] = component2.SuitBorder[i];
			}
		}
		for (int j = 0; j < Dealer.CardDealer.Deck.Length; j++)
		{
			Dealer.CardDealer.Deck[j].transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = this.cardObjects.GetComponent<CardModel>().cardFront;
			Dealer.CardDealer.Deck[j].SetRendererText();
			if (Dealer.CardDealer.Deck[j].isHuman || Dealer.CardDealer.Deck[j].IsPlayed)
			{
				Dealer.CardDealer.Deck[j].transform.Find("CardImage/CardFace").gameObject.SetActive(true);
			}
		}
		Debug.Log("{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{NextTestCardDeck : " + this.cardObjects.name);
	}

	/// <summary>
	/// Counterpart for backs: swaps the back and borders, hides every card's CardFace and shows the
	/// back sprite on all Dealer cards, played or not.
	/// </summary>
	public void NextTestCardBack()
	{
		string nextCardDeck = this.GetNextCardDeck();
		if (!string.IsNullOrEmpty(nextCardDeck) && nextCardDeck != "none")
		{
			GameObject gameObject = Resources.Load<GameObject>("CardDecks/" + nextCardDeck);
			CardModel component = this.cardObjects.GetComponent<CardModel>();
			CardModel component2 = gameObject.GetComponent<CardModel>();
			this.cardObjects.GetComponent<CardModel>().cardBack = component2.cardBack;
			for (int i = 0; i < component.SuitBorder.Length; i++)
			{
				component.SuitBorder[i] = component2.SuitBorder[i];
			}
		}
		for (int j = 0; j < Dealer.CardDealer.Deck.Length; j++)
		{
			Dealer.CardDealer.Deck[j].transform.Find("CardImage/CardFace").gameObject.SetActive(false);
			Dealer.CardDealer.Deck[j].transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = this.cardObjects.GetComponent<CardModel>().cardBack;
			Dealer.CardDealer.Deck[j].SetRendererText();
		}
		Debug.Log("{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{NextTestCardDeck : " + this.cardObjects.name);
	}

	/// <summary>
	/// Returns the deck for the current index and advances it; case 5 and any out-of-range value
	/// give VikingDeck0 and reset to 0, so six calls from 0 yield Arabian, Aztec, Mongol, Ninja,
	/// Pirate, Viking, then wrap to Arabian.
	/// </summary>
	private string GetNextCardDeck()
	{
		string text = string.Empty;
		switch (this.nextCardDeck)
		{
		case 0:
			text = "ArabianDeck0";
			this.nextCardDeck++;
			break;
		case 1:
			text = "AztecDeck0";
			this.nextCardDeck++;
			break;
		case 2:
			text = "MongolDeck0";
			this.nextCardDeck++;
			break;
		case 3:
			text = "NinjaDeck0";
			this.nextCardDeck++;
			break;
		case 4:
			text = "PirateDeck0";
			this.nextCardDeck++;
			break;
		case 5:
			text = "VikingDeck0";
			this.nextCardDeck = 0;
			break;
		default:
			text = "VikingDeck0";
			this.nextCardDeck = 0;
			break;
		}
		return text;
	}
}
