/*
 * Drives one card in the dealer-picking draw. Start looks up the DealerPicker scene object, and
 * SetUpInitialCard gives the card its rank, face-down look and layer. Update moves the card each
 * frame toward a target chosen by the highlighted, returnHome and placeCard flags until it is
 * picked. A valid click calls pickedSinglePlayer, which records the rank with the dealer and
 * removes the card from the dealer's Deck. The animateCard coroutine then flies the card to the
 * pick spot, reports it to the dealer and turns it face up.
 */
using UnityEngine;
using System.Collections;
using static CardSoundFX;
using UnityEngine.UI;

public class DealerPickerCard : MonoBehaviour
{
	public int ID;
	/// <summary>
	/// Ranks 0 to 12 map to 2 through Ace in getCardRankLetter and getCardRankName. Any other value
	/// logs an error.
	/// </summary>
	private int Rank;
	private DealerPicker dealer;
	
	/// <summary>
	/// Once picked is true, Update stops all idle, return and placement motion.
	/// </summary>
	private bool picked,highlighted;

	/// <summary>
	/// Idle is the resting target for the returnHome and placeCard branches, and the start point of
	/// the highlight lerp.
	/// </summary>
	public Vector3 Idle;
	public Vector3 HighlightedLerp;
	public Vector3 CurrentLerp;
	public Vector3 StartPos;

	public bool returnHome;
	public bool placeCard;
	private float animateTime;

	void Start()
	{
		dealer = GameObject.Find("DealerPicker").GetComponent<DealerPicker>();
		// StartPos is captured on the first frame and is the origin of the placeCard slide.
		StartPos = transform.position;
	}

	public int getRank()
	{
		return Rank;
	}

	/// <summary>
	/// i grows by 2.5 per second, so the lerp reaches endPos in about 0.4 s. The loop ends early
	/// within 0.001 units, or after 500 frames at most. Only a human pick is reported through
	/// singlePlayerPicked, while allPicked counts every card that finishes.
	/// </summary>
	public IEnumerator animateCard(Vector3 endPos,bool isAI)
	{
		int iCount = 0;
		float i = 0;
		float rate = 2.5f;

		CurrentLerp = this.transform.position;
		while (iCount < 500)
		{
			i += Time.deltaTime * rate;
			transform.position = Vector3.Lerp(CurrentLerp, endPos,i);
			iCount++;
			if (Vector3.Distance(transform.position, endPos) < 0.001f)
			{
				break;
			}
			yield return null;
		}

		if (!isAI) 
		{
			dealer.singlePlayerPicked(Rank, gameObject);
		}
		dealer.allPicked += 1;
		setFaceUp (true);
	}

	/// <summary>
	/// The suit passed is always 0, so the border is SuitBorder[0] and the rank text is black.
	/// </summary>
	public void SetUpInitialCard(int id, int rank)
	{
		ID = id;
		Rank = rank;
		SetRendererText(0);
		setFaceUp(false);
		scaleCard();
		SetSortingLayer("Card1");
	}

	/// <summary>
	/// Each sprite renderer and the canvas keep their own layer, so all five must be set or parts
	/// of the card draw on different layers. Each child path must exist, or Find returns null and
	/// the call throws.
	/// </summary>
	public void SetSortingLayer(string layerName)
	{
		this.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		this.transform.Find("CardImage").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		this.transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		this.transform.Find("CardImage/CardFace/CenterImage").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		this.transform.Find("CardImage/CardFace/Canvas").GetComponent<Canvas>().sortingLayerName = layerName;

	}


	/// <summary>
	/// Front and back sprites come from the CardModel on this object or a parent.
	/// </summary>
	public void setFaceUp(bool faceup)
	{
		if (faceup)
		{
			transform.Find("CardImage/CardFace").gameObject.SetActive(true);
			transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = this.gameObject.GetComponentInParent<CardModel>().cardFront;
		} else {
			transform.Find("CardImage/CardFace").gameObject.SetActive(false);
			transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = this.gameObject.GetComponentInParent<CardModel>().cardBack;
		}
	}

	private void SetRendererText(int Suit)
	{
		transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sprite = GetComponentInParent<CardModel>().SuitBorder[Suit];

		transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().text = getCardRankLetter();
		transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().text = getCardRankLetter();

		// Suits 0 and 2 get black rank text, and every other suit gets red.
		if (Suit == 0 || Suit == 2)
		{
			Color s = new Color(0f, 0f, 0f, 1);
			transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = s;
			transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = s;
		} else
		{
			Color s = new Color(0.97f, 0.06f,0.06f, 1);
			transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = s;
			transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = s;
		}
	}

	/// <summary>
	/// A click counts only when the dealer is ready, no winner is chosen, this card is unpicked and
	/// no player card is set yet (playerCard is -1). Slot 0 belongs to the human player.
	/// </summary>
	public void OnMouseDown() 
	{
		if (!dealer.ReadyToDrawCard()){
			return;
		}
		if (!dealer.WinnerChoosen && !picked && dealer.playerCard == -1) {
			pickedSinglePlayer(ID, 0);
			dealer.ChoosenCards[0] = this.gameObject;
			SoundFXPlayer.PlaySoundFX(GameSoundFX.SOUND_FX_PICK_CARD);
		}
			
	}


	/// <summary>
	/// The branches take priority in order: highlighted, then returnHome, then placeCard. At 60
	/// fps, 2.5 per second adds about 0.042 a frame, so a return takes about 24 frames.
	/// </summary>
	void Update()
	{

		if (!picked) 
		{
			if (highlighted) 
			{
				if (Vector3.Distance (transform.position, HighlightedLerp) > 0.001f) 
				{
					animateTime += Time.deltaTime * 2.5f;
					transform.position = Vector3.Lerp (Idle, HighlightedLerp, animateTime);
					// Storing CurrentLerp lets a later return start from wherever the highlight
					// stopped.
					CurrentLerp = transform.position;
				}
			} else if (returnHome) 
			{

				if (Vector3.Distance (transform.position, Idle) > 0.001f) 
				{
					animateTime += Time.deltaTime * 2.5f;
					transform.position = Vector3.Lerp (CurrentLerp, Idle, animateTime);
				} else 
				{
					// animateTime is reset so the next animation starts its lerp at 0.
					animateTime = 0;
					returnHome = false;
				}
			} else if (placeCard) 
			{

				if (Vector3.Distance (transform.position, Idle) > 0.001f) 
				{
					animateTime += Time.deltaTime * 1.9f;
					transform.position = Vector3.Lerp (StartPos, Idle, animateTime);
				} 
				else 
				{
					placeCard = false;
					animateTime = 0;
				}

			}
		}

	}

	/// <summary>
	/// Sends the card face down to stackPos through the returnHome branch, starting from its
	/// current position.
	/// </summary>
	public void StackCardPos(Vector3 stackPos)
	{
		CurrentLerp = this.transform.position;
		Idle = stackPos;
		setFaceUp(false);
		returnHome = true;

	}



	public void OnMouseExit()
	{

		if (highlighted)
		{
			// Resetting animateTime here makes the return lerp start from CurrentLerp.
			animateTime = 0;
			returnHome = true;
			highlighted = false;
		}
	}

	public void removeCardAT(int icard)
	{
		dealer.Deck.RemoveAt(icard);
	}
	/// <summary>
	/// Removes only the first Deck entry whose rank matches. pickedCard1's position is treated as
	/// screen coordinates, and z is then forced to -14.
	/// </summary>
	public void pickedSinglePlayer(int cardPicked,int iPickedPlayer)
	{
		dealer.pickcardText.SetActive(false);
		picked = true;
		dealer.playersPickedCardID[iPickedPlayer] = this.Rank;
		dealer.playerCard = cardPicked;
		SetSortingLayer("Card3");
		Vector3 endPos = Camera.main.ScreenToWorldPoint(dealer.pickedCard1.transform.position);
		for (int i = 0; i < dealer.Deck.Count ; ++i)
		{
			if (this.Rank == dealer.Deck[i].GetComponent<DealerPickerCard>().getRank() )
			{
				dealer.Deck.RemoveAt(i);
				break;
			}


		}


		endPos = new Vector3(endPos.x,endPos.y, -14);

		StartCoroutine(animateCard(endPos,false));
	}

	/// <summary>
	/// A 1024x768 screen (ratio 1.33) gets scale (0.96, 1.33, 1). A 1920x1080 screen (ratio 1.78)
	/// matches neither branch and keeps its current scale.
	/// </summary>
	public void scaleCard(){
		float ratio = Screen.width/(float)Screen.height;
		if (ratio < 1.4f) {
			gameObject.transform.localScale = new Vector3 (.96f, 1.33f, 1);
		} else if (ratio < 1.6) {
			gameObject.transform.localScale = new Vector3 (.96f, 1.33f, 1);
		}

	}

	/// <summary>
	/// Rank 9 gives "Jack_Spades". The suit is fixed at 0, so the result always ends in Spades. An
	/// unknown rank logs an error and returns just "Spades".
	/// </summary>
	public string getCardRankName()
	{
		int iSuit = 0;
		int iRank = getRank();

		string suit = string.Empty;
		switch (iRank) {
		case 0: suit = "2_"; break;
		case 1: suit = "3_"; break;
		case 2: suit = "4_"; break;
		case 3: suit = "5_"; break;
		case 4: suit = "6_"; break;
		case 5: suit = "7_"; break;
		case 6: suit = "8_"; break;
		case 7: suit = "9_"; break;
		case 8: suit = "10_"; break;
		case 9: suit = "Jack_"; break;
		case 10: suit = "Queen_"; break;
		case 11: suit = "King_"; break;
		case 12: suit = "Ace_"; break;
		default: Debug.LogError ("No Rank found"); break;
		}
			
		switch (iSuit) 
		{
		case 0: suit += "Spades"; break;
		case 1: suit += "Hearts"; break;
		case 2: suit += "Clubs"; break;
		case 3: suit += "Diamonds"; break;
		default:  Debug.LogError ("No Suit found"); break;
		}

		return suit;
	}

	/// <summary>
	/// A rank outside 0 to 12 logs an error and returns an empty string.
	/// </summary>
	public string getCardRankLetter()
	{
		int rank = getRank ();
		string rankString = string.Empty;
		switch (rank) 
		{
		case 0: rankString = "2"; break;
		case 1: rankString = "3"; break;
		case 2: rankString = "4"; break;
		case 3: rankString = "5"; break;
		case 4: rankString = "6"; break;
		case 5: rankString = "7"; break;
		case 6: rankString = "8"; break;
		case 7: rankString = "9"; break;
		case 8: rankString = "10"; break;
		case 9: rankString = "J"; break;
		case 10: rankString = "Q"; break;
		case 11: rankString = "K"; break;
		case 12: rankString = "A"; break;
		default: Debug.LogError ("No Rank found"); break;
		}

		return rankString;
	}


}
