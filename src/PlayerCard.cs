/*
 * Drives one playing card in a trick-taking game. It holds the card's identity (ID, suit, rank,
 * trump flag), its owner, captor and bid state, and the HighLow counts that the AI scoring helpers
 * read. Update runs a chain of mutually exclusive movements each frame: sliding into the hand,
 * following a drag, flying to the table centre, and being gathered toward the trick winner.
 * SetUpCard or LoadCardData fill in the card, and FinishSetup rebuilds its visuals. Mouse handlers
 * check CanClickOnCard and canPlayCard before a play is sent through
 * Game.CardGame.RpcHuman_PlayCard or PhotonNetworkManager.PNM.HumanPlaysCard. Animation progress
 * is shared through Game.CardGame.CARD_ANIMATING, CardPlayedAnimationCount, HandWinnerPos and
 * TricksTaken.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayerCard : MonoBehaviour
{
    public int DeckID;
    /// <summary>
    /// -1 marks an unowned card, and resetCard restores it. The value is used as an index into
    /// gamePlayers in CanClickOnCard, canPlayCard and DeselectCards, so it must be a real seat
    /// before those run.
    /// </summary>
    public int OwnerID = -1;
    /// <summary>
    /// -1 when no player has captured the card; resetCard puts it back to -1.
    /// </summary>
    public int captorID = -1;
    /// <summary>
    /// Written only by setPlayerBid when the value is positive; isPlayerBid reads this value rather
    /// than bisBid.
    /// </summary>
    public float fPlayerBid;
    public bool bPlayed;
    public bool bisBid;
    public bool bCheapy;
    public bool bOutlast;
    public bool bAutoTrick;
    [SerializeField]
    bool bFaceUp;
    /// <summary>
    /// Two uses. For a dragged human card it becomes true when the card leaves CardPlayedCollider
    /// and false again if it re-enters. For the local player's animated card it marks that the
    /// start position has already been fixed.
    /// </summary>
    public bool Placed;
    public bool TrickTaken;
    public bool AnimateRandom;
    /// <summary>
    /// Target of the deal and sort lerps, and origin of lerpToCenter and the dropped-card lerp;
    /// LoadCardData sets it to the loaded position.
    /// </summary>
    public Vector3 startPos;
    /// <summary>
    /// Position before the card was lifted (double tap) or dragged; restored on deselect or on an
    /// incomplete drag, and saved in place of the lifted position.
    /// </summary>
    public Vector3 selectPos;
    public bool isHuman;
    /// <summary>
    /// Filled by setBidValue from the rank; isPotentialBid compares it with 0.6.
    /// </summary>
    public float fBidValue;
    [SerializeField]
    bool isSelected;
    bool humanDropped;
    public bool IsTrump;
    /// <summary>
    /// Set by OnMouseDown in drag mode; while true, Update moves the card under the single touch
    /// until it is released.
    /// </summary>
    bool mobileMovement;

    [SerializeField]
    private int Suit;
    [SerializeField]
    private Dealer.SuitTypes SUIT;
    [SerializeField]
    private int ID;
    /// <summary>
    /// Rank index compared with Dealer.CardRanks values and with literals (9 jack, 10 queen, 11
    /// king per isJack, isQueen and isKing).
    /// </summary>
    public int iRank;
    /// <summary>
    /// Set by setCardMemoryRank: it rises from 1 for a 2 to 5 for 7 and 8, then falls back to 0 for
    /// an ace.
    /// </summary>
    private int memoryRank;
    private byte lowCardSkipped;
    public int catchAward;
    public int looseBagAward;
    /// <summary>
    /// Suit index that canPlayCard compares with the lead suit and skips when looking for non-spade
    /// suits.
    /// </summary>
    private const int SPADES = 0;
    /// <summary>
    /// Index 0 is the high count, started as HIGHEST_CARD_RANK minus the rank; index 1 is the low
    /// count, started as the rank. CheckHighLow lowers them as cards are seen, and every AI helper
    /// below reads them.
    /// </summary>
    public int[] HighLow = new int[2];
    /// <summary>
    /// Starts equal to HighLow and is lowered alongside it in CheckHighLow; setHighCount,
    /// SetHighCount, setLowCount and SetLowCount change only HighLow.
    /// </summary>
    public int[] actualHighLow = new int[2];

    /// <summary>
    /// Makes sure the drag enlargement of (0.55, 0.765) is added once per drag and removed once on
    /// release.
    /// </summary>
    bool isResized;
    public bool Animate = true;
    /// <summary>
    /// Random height, between 5.9 and 7.22, at which the local player's played card stops rising.
    /// </summary>
    float AnimateRangeY;
    /// <summary>
    /// Rotation direction, 1 or -1, chosen once per animation.
    /// </summary>
    float AnimateAngle = 0;
    /// <summary>
    /// Lerp parameter for every movement. Each movement resets it to 0 when it finishes, and
    /// GatherDelay resets it too.
    /// </summary>
    float animateTime;
    public float playSpeed = 12f;
    public float gatherSpeed = 30f;
    [Range(-100f, 100f)]
    float rotateSpeed = -80f;
    public bool returnHome;
    private Vector3 openPosition;

    // For loaded card game system
    public bool dealToStartPosition;
    /// <summary>
    /// While true, Update slides the card from currentPosition to startPos and then clears the
    /// flag.
    /// </summary>
    public bool sortCardInHand;
    /// <summary>
    /// Origin of the deal and sort lerps. Start captures it, and it must hold the position where
    /// the movement begins or the card jumps on its first frame.
    /// </summary>
    public Vector3 currentPosition;

    /// <summary>
    /// Returns the card to an unowned, unrotated, enabled state. HighLow is rebuilt from the
    /// current rank and suit. ActivateCard undoes the disabling done by CardTaken.
    /// </summary>
    public void resetCard()
    {
        setupHighLow();
        isHuman = false;
        transform.localEulerAngles = new Vector3(0, 0, 0);

        if (Game.DebugMe)
        {
            if (transform.localScale.x != 1.1)
            {
                // In debug mode the card is given a fixed scale instead of the aspect-based one
                // from scaleCard.
                transform.localScale = new Vector3(1.1f, 1.53f, 1);

            }
        }
        OwnerID = -1;
        captorID = -1;
        // LightenCards leaves a played card's colours unchanged, so that flag is part of what this
        // reset restores.
        LightenCards();

        ActivateCard();
    }

    /// <summary>
    /// Copies every persistent field into a saveCardData. Visibility and sorting layer are read
    /// from the CardImage child so that FinishSetup can restore them on load.
    /// </summary>
    public saveCardData SaveCardData()
    {
        saveCardData initData = new saveCardData();


        initData.versionFlag = 0;
        initData.OwnerID = OwnerID;
        initData.captorID = captorID;
        initData.DeckID = DeckID;
        initData.fPlayerBid = fPlayerBid;
        initData.bPlayed = bPlayed;
        initData.bisBid = bisBid;
        initData.bCheapy = bCheapy;
        initData.bOutlast = bOutlast;
        initData.bAutoTrick = bAutoTrick;
        initData.bFaceUp = bFaceUp;
        initData.Placed = Placed;
        initData.Animate = Animate;
        initData.TrickTaken = TrickTaken;
        initData.AnimateRandom = AnimateRandom;
        // transform.Find returns null when the child path is missing, so this line and the next
        // need a CardImage child that has a SpriteRenderer.
        initData.isRendered = transform.Find("CardImage").gameObject.activeSelf;
        initData.layerName = transform.Find("CardImage").GetComponent<SpriteRenderer>().sortingLayerName;

        // A card already taken is saved at a fixed (-5, 0, 0) with no rotation; on load
        // FinishSetup hides it, so its position is never shown.
        if (TrickTaken)
        {
            initData.startPosX = -5.0f;
            initData.startPosY = 0.0f;
            initData.startPosZ = 0.0f;
            initData.rotPosZ = 0.0f;
        }
        else
        {
            // A raised card is saved at selectPos, so a reload does not keep the 0.8 lift.
            if (!isSelected)
            {
                initData.startPosX = transform.position.x;
                initData.startPosY = transform.position.y;
                initData.startPosZ = transform.position.z;
            }
            else
            {
                initData.startPosX = selectPos.x;
                initData.startPosY = selectPos.y;
                initData.startPosZ = selectPos.z;
            }

            initData.rotPosZ = transform.localEulerAngles.z;
        }

        initData.fBidValue = fBidValue;
        initData.bIsTrump = IsTrump;
        initData.Suit = Suit;
        initData.SUIT = (int)SUIT;
        initData.ID = ID;
        initData.iRank = iRank;
        initData.lowCardSkipped = lowCardSkipped;
        initData.catchAward = catchAward;
        initData.looseBagAward = looseBagAward;
        initData.HighLow = HighLow;
        initData.ActualHighLow = actualHighLow;

        return initData;
    }

    /// <summary>
    /// Restores what SaveCardData wrote, in the same field order. startPos takes the loaded
    /// position so that later deal or sort lerps target it. FinishSetup runs last because it needs
    /// rank, suit and flags already in place.
    /// </summary>
    public void LoadCardData(saveCardData data)
    {

        OwnerID = data.OwnerID;
        captorID = data.captorID;
        DeckID = data.DeckID;
        fPlayerBid = data.fPlayerBid;
        bPlayed = data.bPlayed;
        bisBid = data.bisBid;
        bCheapy = data.bCheapy;
        bOutlast = data.bOutlast;
        bAutoTrick = data.bAutoTrick;
        bFaceUp = data.bFaceUp;
        Placed = data.Placed;
        Animate = data.Animate;
        TrickTaken = data.TrickTaken;
        AnimateRandom = data.AnimateRandom;

        Vector3 newPosition = new Vector3(data.startPosX, data.startPosY, data.startPosZ);

        fBidValue = data.fBidValue;
        IsTrump = data.bIsTrump;
        Suit = data.Suit;
        SUIT = (Dealer.SuitTypes)data.SUIT;
        ID = data.ID;
        iRank = data.iRank;
        lowCardSkipped = data.lowCardSkipped;
        catchAward = data.catchAward;
        looseBagAward = data.looseBagAward;
        HighLow = data.HighLow;
        actualHighLow = data.ActualHighLow;

        transform.position = newPosition;
        startPos = newPosition;

        // A saved rotation of 0 is skipped, so the card keeps whatever rotation it already had.
        if (data.rotPosZ != 0)
        {
            transform.localEulerAngles = new Vector3(0.0f, 0.0f, data.rotPosZ);
        }

        FinishSetup(data.isRendered, data.layerName);

    }

    /// <summary>
    /// Finishes a card after loading or a network resend. The name comes first because
    /// SetRendererText compares it with the award names. When fromSendSave is true, setFaceUp is
    /// skipped and the current face state stays. A taken card is hidden whatever rendered says, and
    /// its sorting layer is left unchanged.
    /// </summary>
    public void FinishSetup(bool rendered, string layername, bool fromSendSave = false)
    {
        // Permanet Functions go here
        name = getCardRankName();

        if (!fromSendSave)
        {
            setFaceUp(bFaceUp);
        }

        if (TrickTaken)
        {
            EnableCard(false);
        }
        else
        {
            SetSortingLayer(layername);
            EnableCard(rendered);
        }

        SetRendererText();
        setCardMemoryRank();

        scaleCard();
        // Re-enables the component in case CardTaken had disabled it, so Update runs again.
        gameObject.GetComponent<PlayerCard>().enabled = true;
    }

    /// <summary>
    /// Shows or hides the card image. The face child is toggled only when the card is face up, so a
    /// face-down card never reveals its face here.
    /// </summary>
    public void EnableCard(bool enableCard)
    {
        transform.Find("CardImage").gameObject.SetActive(enableCard);
        if (bFaceUp)
        {
            transform.Find("CardImage/CardFace").gameObject.SetActive(enableCard);
        }
    }

    void Start()
    {
        if (OwnerID == 0)
        {
            playSpeed = 12f;
        }

        // First origin for the deal and sort lerps.
        currentPosition = transform.position;
    }

    /// <summary>
    /// Each frame runs at most one branch of an if/else-if chain. In normal mode the order is deal,
    /// sort, drag, dropped card, gather to winner, then played-card animation. Debug mode uses its
    /// own shorter chain that snaps cards into place.
    /// </summary>
    void Update()
    {
        if (Game.DebugMe)
        {
            // In debug mode, once a winner is set, a played card counts the trick straight away
            // without moving. TricksTaken grows once per card, and TrickTaken stops any repeat.
            if (!TrickTaken && bPlayed && !Animate)
            {
                if (Game.CardGame.HandWinnerPos != -1)
                {
                    if (OwnerID == 0)
                    {
                        Game.CardGame.TricksTaken += 1;
                        TrickTaken = true;
                    }
                    else if (OwnerID == 1)
                    {
                        Game.CardGame.TricksTaken += 1;
                        TrickTaken = true;
                    }
                    else if (OwnerID == 2)
                    {
                        Game.CardGame.TricksTaken += 1;
                        TrickTaken = true;
                    }
                    else if (OwnerID == 3)
                    {
                        Game.CardGame.TricksTaken += 1;
                        TrickTaken = true;
                    }
                    else
                    {
                        Debug.LogError("game.HandWinnerPos != Correct Number");
                    }
                }
            }
            else if(sortCardInHand)
            {
                // animateTime grows by 2.5 per second, so the slide takes about 0.4 s. At 60 fps
                // each frame adds about 0.042, about 24 frames in all. Lerp clamps t at 1, so the
                // card reaches startPos and the else branch ends the slide.
                if (Vector3.Distance(transform.position, startPos) > 0.001f)
                {
                    animateTime += Time.deltaTime * 2.5f;
                    transform.position = Vector3.Lerp(currentPosition, startPos, animateTime);
                }
                else
                {
                    startPos = transform.position;
                    animateTime = 0;
                    sortCardInHand = false;
                }
            }
            else if (bPlayed && Animate)
            {
                // Debug play snaps the card to a fixed spot chosen by the owner's seat relative to
                // the local player, then ends the animation in the same frame.
                const float dpos = -20f;
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID == OwnerID)
                {
                    transform.position = new Vector3(11.65f, 4.81f, dpos);
                    Placed = false;
                    AnimateRandom = false;
                    // endAnimation starts GatherDelay, which sets Animate to false before its
                    // first yield, so this branch is left on the next frame.
                    endAnimation();
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 0)
                {
                    if (OwnerID == 1)
                    {
                        transform.position = new Vector3(5.13f, 5, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }
                    else if (OwnerID == 2)
                    {
                        transform.position = new Vector3(17.5f, 5f, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }

                    // Adds Game.DebugCardVector to the scale of opponents' cards in debug mode.
                    transform.localScale += Game.DebugCardVector;
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 1)
                {
                    if (OwnerID == 2)
                    {
                        transform.position = new Vector3(5.13f, 5, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }
                    else if (OwnerID == 0)
                    {
                        transform.position = new Vector3(17.5f, 5f, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }

                    transform.localScale += Game.DebugCardVector;
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 2)
                {
                    if (OwnerID == 0)
                    {
                        transform.position = new Vector3(5.13f, 5, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }
                    else if (OwnerID == 1)
                    {
                        transform.position = new Vector3(17.5f, 5f, dpos);
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }

                    transform.localScale += Game.DebugCardVector;
                }
            }
        }
        else
        {
            // if sort cards are on, move card back into hand at start of run
            if (dealToStartPosition)
            {
                // Same 0.4 s clamped slide as the sort case, used when a loaded or dealt card
                // moves into the hand.
                if (Vector3.Distance(transform.position, startPos) > 0.001f)
                {
                    animateTime += Time.deltaTime * 2.5f;
                    transform.position = Vector3.Lerp(currentPosition, startPos, animateTime);
                }
                else
                {
                    startPos = transform.position;
                    animateTime = 0;
                    dealToStartPosition = false;
                }
            }
            else if (sortCardInHand)
            {
                // Slides the card to its new slot after the hand is re-sorted; canPlayCard refuses
                // a human play while this runs.
                if (Vector3.Distance(transform.position, startPos) > 0.001f)
                {
                    animateTime += Time.deltaTime * 2.5f;
                    transform.position = Vector3.Lerp(currentPosition, startPos, animateTime);
                }
                else
                {
                    startPos = transform.position;
                    animateTime = 0;
                    sortCardInHand = false;
                }
            }
            else if (mobileMovement)
            {
                // The drag follows only a single touch; multi-touch frames leave the card where it
                // is.
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    // Maps pixels to a 23 by 13 world area. A touch at the centre of a 1920x1080
                    // screen gives (11.5, 6.5), and the card is drawn at (11.5, 8.5, -20), two
                    // units above the finger.
                    float x = 23f * touch.position.x / Screen.width;
                    float y = 13f * touch.position.y / Screen.height;


                    if (!isResized)
                    {
                        isResized = true;
                        // Make sure both bigger;
                        transform.localScale += new Vector3(0.55f, 0.765f, 0);
                    }

                    transform.position = new Vector3(x, y + 2f, -20f);
                }


                // Release is detected when no touches remain or the first touch has ended; the ||
                // short-circuits, so touches[0] is read only when a touch exists.
                if (Input.touchCount == 0 || Input.touches[0].phase == TouchPhase.Ended)
                {
                    // Removes the same scale added when the drag began, so repeated drags do not
                    // keep growing the card.
                    if (isResized)
                    {
                        isResized = false;
                        transform.localScale -= new Vector3(0.55f, 0.765f, 0);
                    }
                    // Placed is true when the last trigger event with CardPlayedCollider was an
                    // exit, which counts as dropping the card on the table.
                    if (Placed)
                    {
                        mobileMovement = false;
                        Placed = false;
                        AnimateRandom = false;
                        isSelected = false;
                        endAnimation();
                        // Single player plays locally. Multiplayer plays locally and also sends
                        // the play to the other clients with PhotonTargets.Others, without setting
                        // waitForServer.
                        if (PlayerProperties.SINGLE_PLAYER)
                        {

                            Game.CardGame.RpcHuman_PlayCard(DeckID, OwnerID);
                            
                        }
                        else
                        {
                            Game.CardGame.RpcHuman_PlayCard(DeckID, OwnerID);

                            PhotonNetworkManager.PNM.HumanPlaysCard(DeckID, OwnerID, Game.CardGame.GameTurn, PhotonTargets.Others);
                        }
                    }
                    else
                    {
                        // An incomplete drag snaps the card back to the position recorded in
                        // OnMouseDown.
                        transform.position = selectPos;
                        isSelected = false;
                        mobileMovement = false;
                    }
                }
            }
            else if (humanDropped)
            {
                // Lerps from startPos to the table's cardStopper at 2.5 per second (about 0.4 s),
                // then hands over to humanFinishPlay.
                if (Vector3.Distance(transform.position, Game.CardGame.cardStopper.transform.position) > 0.001f)
                {
                    animateTime += Time.deltaTime * 2.5f;
                    transform.position = Vector3.Lerp(startPos, Game.CardGame.cardStopper.transform.position, animateTime);
                }
                else
                {
                    Debug.Log("Human Dropped Card");
                    humanDropped = false;
                    humanFinishPlay();
                }
            }
            else if (!TrickTaken && bPlayed && !Animate)
            {
                // Waits until a trick winner is known. Winner positions 1 to 4 move the card down,
                // left, right or up at gatherSpeed world units per second until it passes a fixed
                // edge. Each card then adds one to TricksTaken and disables itself through
                // CardTaken. At gatherSpeed 30 and 60 fps the card moves 0.5 units a frame.
                if (Game.CardGame.HandWinnerPos != -1)
                {

                    if (Game.CardGame.HandWinnerPos == 1)
                    {
                        transform.Translate(0, gatherSpeed * Time.deltaTime * -1, 0, Space.World);

                        if (transform.position.y <= -4.5f)
                        {
                            Game.CardGame.TricksTaken += 1;
                            CardTaken();
                        }
                    }
                    else if (Game.CardGame.HandWinnerPos == 2)
                    {
                        transform.Translate(gatherSpeed * Time.deltaTime * -1, 0, 0, Space.World);
                        if (transform.position.x <= -6f)
                        {
                            Game.CardGame.TricksTaken += 1;
                            CardTaken();
                        }
                    }
                    else if (Game.CardGame.HandWinnerPos == 3)
                    {
                        transform.Translate(gatherSpeed * Time.deltaTime, 0, 0, Space.World);
                        if (transform.position.x >= 29f)
                        {
                            Game.CardGame.TricksTaken += 1;
                            CardTaken();
                        }
                    }
                    else if (Game.CardGame.HandWinnerPos == 4)
                    {
                        transform.Translate(0, gatherSpeed * Time.deltaTime, 0, Space.World);
                        if (transform.position.y >= 27.5)
                        {
                            Game.CardGame.TricksTaken += 1;
                            CardTaken();
                        }
                    }
                    else
                    {
                        Debug.LogError("game.HandWinnerPos != Correct Number");
                    }
                }
            }
            else if (bPlayed && Animate)
            {

                // Animation for the local player's own card: pick a stop height and spin
                // direction, snap x to 11.5, then rise at playSpeed while spinning until it
                // reaches AnimateRangeY.
                if (OwnerID == Dealer.CardDealer.DEALER_LOCALPLAYERID)
                {
                    if (AnimateRandom == false)
                    {
                        // CARD_ANIMATING stays true until GatherDelay clears it, and canPlayCard
                        // refuses human plays while it is set.
                        Game.CardGame.CARD_ANIMATING = true;
                        AnimateRangeY = Random.Range(5.9f, 7.22f);
                        AnimateRandom = true;
                        AnimateAngle = Random.value;
                        // Random.value lies in [0, 1]; values above 0.5 spin one way and the rest
                        // the other, roughly a coin toss.
                        if (AnimateAngle > .5)
                        {
                            AnimateAngle = 1;
                        }
                        else
                        {
                            AnimateAngle = -1;
                        }
                    }
                    if (Placed == false)
                    {
                        // The card restarts at x = 11.5 while keeping its current height and
                        // depth; startPos is recorded once, and Placed stops this from repeating.
                        float tempx = 11.5f;

                        startPos.x = tempx;
                        startPos.y = transform.position.y;
                        startPos.z = transform.position.z;
                        transform.position = startPos;
                        Placed = true;

                    }

                    if (transform.position.y < AnimateRangeY)
                    {
                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        transform.Translate(0, playSpeed * Time.deltaTime, 0, Space.World);
                    }
                    else
                    {
                        Placed = false;
                        AnimateRandom = false;
                        endAnimation();
                    }
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 0)
                {
                    if (OwnerID == 1)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 2)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 3)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 1)
                {
                    if (OwnerID == 2)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 0)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 3)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                }
                else if (Dealer.CardDealer.DEALER_LOCALPLAYERID == 2)
                {
                    if (OwnerID == 0)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 1)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                    else if (OwnerID == 3)
                    {
                        if (AnimateRandom == false)
                        {
                            Game.CardGame.CARD_ANIMATING = true;
                            rotateSpeed = Random.Range(-210f, -25f);

                            AnimateRandom = true;
                            AnimateAngle = Random.value;
                            if (AnimateAngle > .5)
                            {
                                AnimateAngle = 1;
                            }
                            else
                            {
                                AnimateAngle = -1;
                            }
                        }

                        transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * AnimateAngle);
                        lerpToCenter();
                    }
                }

            }

        }
    }
    /// <summary>
    /// Double-tap play. The first tap on a playable card raises it by 0.8 and drops any other
    /// raised card; a second tap on the same card plays it. In ranked multiplayer a zero bomb timer
    /// blocks the play, and otherwise the timer property is reset before continuing.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (!CanClickOnCard()) return;

        if (PlayerProperties.DOUBLE_TAP)
        {
                // Passing true skips the CARD_ANIMATING and sorting checks in canPlayCard for this
                // path.
                if (canPlayCard(true))
                {
                    if (!PlayerProperties.SINGLE_PLAYER && PhotonNetworkManager.PNM.IsMultiRankedMatch)
                    {
                        if (PlayerProperties.LB_BOMB_TIMER == 0)
                        {
                            return;
                        }
                        PhotonNetworkManager.PNM.CheckResetPlayerTimerProperty();
                    }
                    Debug.Log("On mouse up as button");

                    if (isSelected == false)
                    {
                        // The unraised position is stored first so that DeselectCards,
                        // OnMouseEnter and SaveCardData can put the card back.
                        selectPos = transform.position;
                        Vector3 newPos = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                        transform.position = newPos;
                        isSelected = true;


                        // Runs after this card is marked selected and skips it by ID, so only the
                        // other cards in the hand are lowered.
                        DeselectCards();

                    }
                    else
                    {
                        isSelected = false;

                        if (PlayerProperties.SINGLE_PLAYER)
                        {
                            Game.CardGame.RpcHuman_PlayCard(DeckID, OwnerID);
                        }
                        else
                        {
                            // Multiplayer sets waitForServer, which makes CanClickOnCard refuse
                            // clicks, and sends the play through the server to every client.
                            if(PhotonNetworkManager.PNM.IsMultiRankedMatch && PlayerProperties.LB_BOMB_TIMER - PhotonNetwork.time < 5f)
                            {
                                PhotonNetworkManager.PNM.waitForServer = true;
                                PhotonNetworkManager.PNM.HumanPlaysCard(DeckID, OwnerID, Game.CardGame.GameTurn, PhotonTargets.AllViaServer);
                            
                            }
                            else
                            {
                                PhotonNetworkManager.PNM.waitForServer = true;
                                PhotonNetworkManager.PNM.HumanPlaysCard(DeckID, OwnerID, Game.CardGame.GameTurn, PhotonTargets.AllViaServer);
                            }
                        }

                    }


                }
        }
    }
    /// <summary>
    /// Drag-mode start: if the card may be played it records selectPos (except in debug mode) and
    /// sets mobileMovement so Update follows the touch.
    /// </summary>
    public void OnMouseDown()
    {
        if (!CanClickOnCard()) return;


        if (!PlayerProperties.DOUBLE_TAP)
        {
            // Passing false keeps the CARD_ANIMATING and sorting checks for human cards, so a drag
            // cannot start mid-animation.
            if (canPlayCard(false))
            {
                        if (Game.DebugMe)
                        {
                            mobileMovement = true;
                        }
                        else
                        {
                            selectPos = transform.position;
                            mobileMovement = true;
                        }

            }
        }


    }

    /// <summary>
    /// Lowers every other raised card in the owner's hand back to its selectPos. The loop reads
    /// MAXCARDS_INHAND entries of hand, so each slot must hold a card. The bPlayed test is on this
    /// card, not on the one being lowered.
    /// </summary>
    void DeselectCards()
    {
        for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++)
        {
            if (this.ID != Dealer.dealer.gamePlayers[OwnerID].hand[i].ID)
            {
                if (Dealer.dealer.gamePlayers[OwnerID].hand[i].isSelected == true)
                {
                    if(!bPlayed)
                    {
                        Dealer.dealer.gamePlayers[OwnerID].hand[i].transform.position = Dealer.dealer.gamePlayers[OwnerID].hand[i].selectPos;
                        Dealer.dealer.gamePlayers[OwnerID].hand[i].isSelected = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// In double-tap mode, hovering over one of the local player's cards lowers the first other
    /// raised card found; break stops after that one.
    /// </summary>
    public void OnMouseEnter()
    {
        if (PlayerProperties.DOUBLE_TAP)
        {
            // make sure local player turn
            if (Dealer.CardDealer.DEALER_LOCALPLAYERID == OwnerID)
            {
                // loop through and deselect any other card in hand that is effect by the bigger size
                for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++)
                {
                    if (ID != Dealer.dealer.gamePlayers[OwnerID].hand[i].ID)
                    {
                        if (Dealer.dealer.gamePlayers[OwnerID].hand[i].isSelected == true)
                        {
                            if (!bPlayed)
                            {
                                Dealer.dealer.gamePlayers[OwnerID].hand[i].transform.position = Dealer.dealer.gamePlayers[OwnerID].hand[i].selectPos;
                                Dealer.dealer.gamePlayers[OwnerID].hand[i].isSelected = false;
                                break;
                            }
                        }
                    }
                }

            }
        }

    }

    public int getDeckID
    {
        get
        {
            return DeckID;
        }
    }

    /// <summary>
    /// Cheap gate checked before any click is handled: no open menu, no pending server reply, not a
    /// spectator, this owner's turn, and the trick not already full. OwnerID indexes gamePlayers,
    /// so -1 would fail here.
    /// </summary>
    public bool CanClickOnCard()
    {
        if (ButtonManager.BM.isAnyMenuActive) return false;

        if (PhotonNetworkManager.PNM.waitForServer) return false;

        if (Dealer.CardDealer.gamePlayers[OwnerID].IsSpectator) return false;

        if (Game.CardGame.NextPlayer != OwnerID) return false;

        if (Game.CardGame.CardsPlayedThisTurn == Dealer.MAXPLAYERS) return false;

        return true;
    }

    /// <summary>
    /// Applies the play rules in order. First placement, deal, readiness, menus or chat, turn, and
    /// (for human cards with skipAnimate false) animation or sorting in progress. Then the card
    /// must not already be played. With a lead suit, the player must follow it when they hold any.
    /// With no lead, a trump cannot lead before spades are broken while another suit is in hand.
    /// </summary>
    public bool canPlayCard(bool skipAnimate, bool skipMenus = false)
    {
        if (Placed) return false;

        if (dealToStartPosition) return false;

        if (!Game.CardGame.readyForPlay())
            return false;

        if (!skipMenus)
        {
            if (ButtonManager.BM.isAnyMenuActive || ChatButtons.PlayerChat.IsChatActive)
                return false;
        }

        if (Game.CardGame.NextPlayer != OwnerID)
            return false;

        if (!skipAnimate && isHuman)
        {
            // if the cards are still animating
            // STOP!
            if (Game.CardGame.CARD_ANIMATING)
                return false;

            if (sortCardInHand)
                return false;

        }

        if (isPlayed())
            return false;

        int leadSuit = Game.CardGame.getLeadSuit();
        int mySuitCount = 0;

        if (leadSuit != -1)
        {
            // Example: lead suit is not spades and this card is trump. If the player still holds 2
            // cards of the lead suit the play is refused; with 0 it is allowed.
            mySuitCount = Dealer.dealer.gamePlayers[OwnerID].getMySuitCount(leadSuit);
            if (isTrump() && leadSuit != SPADES)
            {
                if (mySuitCount != 0)
                    return false;
            }
            else if (getSuit() != leadSuit && mySuitCount > 0)
            {
                return false;
            }
        }
        else if (isTrump() && !Game.CardGame.isSpadesBroke())
        {
            bool otherSuitsAvailable = false;

            for (int nSuitIter = 0; nSuitIter < Dealer.NUM_SUITS; ++nSuitIter)
            {
                if (nSuitIter != SPADES && Dealer.dealer.gamePlayers[OwnerID].MySuitCount[nSuitIter] > 0)
                {
                    otherSuitsAvailable = true;
                    break;
                }
            }

            if (otherSuitsAvailable)
                return false;
        }


        return true;

    }

    /// <summary>
    /// Greys out cards that fail canPlayCard, with menus ignored, and restores white otherwise.
    /// Only the rank text of red suits is recoloured; black rank text stays as it is. Played cards
    /// are left unchanged.
    /// </summary>
    public void setCardHighLight()
    {
        if (!bPlayed)
        {
            if (!canPlayCard(true, true))
            {
                transform.Find("CardImage").GetComponent<SpriteRenderer>().color = Color.grey;
                transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().color = Color.grey;
                if (Suit == (int)Dealer.SuitTypes.SUIT_HEARTS || Suit == (int)Dealer.SuitTypes.SUIT_DIAMONDS)
                {
                    transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardDarkenRed;
                    transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardDarkenRed;
                }

            }
            else
            {
                transform.Find("CardImage").GetComponent<SpriteRenderer>().color = Color.white;
                transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().color = Color.white;
                if (Suit == (int)Dealer.SuitTypes.SUIT_HEARTS || Suit == (int)Dealer.SuitTypes.SUIT_DIAMONDS)
                {
                    transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
                    transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
                }

            }
        }
    }

    /// <summary>
    /// Restores the white colouring of an unplayed card without checking whether it can be played.
    /// </summary>
    public void LightenCards()
    {

        if (!bPlayed)
        {
            transform.Find("CardImage").GetComponent<SpriteRenderer>().color = Color.white;
            transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().color = Color.white;
            if (Suit == (int)Dealer.SuitTypes.SUIT_HEARTS || Suit == (int)Dealer.SuitTypes.SUIT_DIAMONDS)
            {
                transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
                transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
            }
        }

    }

    /// <summary>
    /// Applies a fixed scale for aspect ratios below 1.6, and leaves wider screens at their current
    /// scale. 4:3 (1.33) and 3:2 (1.5) are rescaled; 16:10 (exactly 1.6) and 16:9 (1.78) are not.
    /// </summary>
    public void scaleCard()
    {
        float ratio = (float)Screen.width / (float)Screen.height;

        if (ratio < 1.4f)
        {
            transform.localScale = new Vector3(0.96f, 1.33f, 1);
        }
        else if (ratio < 1.6)
        {
            transform.localScale = new Vector3(0.96f, 1.33f, 1);
        }
    }

    /// <summary>
    /// In normal mode, a human card leaving CardPlayedCollider is marked Placed, which the drag
    /// release in Update treats as a play. Gather speed is 30 when PLAYSPEED is 1 or more and 48
    /// below that.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (!Game.DebugMe)
        {
            if (isHuman)
            {
                if (other.name == "CardPlayedCollider")
                {
                    if (PlayerProperties.PLAYSPEED >= 1.0f)
                    {
                        gatherSpeed = 30f;
                    }
                    else if (PlayerProperties.PLAYSPEED < 1.0f)
                    {
                        gatherSpeed = 48.0f;
                    }

                    Placed = true;
                }
            }
        }
    }

    /// <summary>
    /// Re-entering CardPlayedCollider during a drag clears Placed, so a release there snaps the
    /// card back. Touching any other collider ends the flight of a still-animating opponent card,
    /// which is how lerpToCenter finishes.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!Game.DebugMe)
        {
            if (other.name == "CardPlayedCollider")
            {
                if (mobileMovement)
                {
                    Placed = false;
                }
            }
            else
            {
                if (Dealer.CardDealer.DEALER_LOCALPLAYERID != OwnerID)
                {
                    if (Animate)
                    {
                        endAnimation();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disabling the component stops Update, so the gather loop no longer runs; ActivateCard or
    /// FinishSetup turn it back on.
    /// </summary>
    public void CardTaken()
    {
        TrickTaken = true;
        GetComponent<PlayerCard>().enabled = false;
    }

    public void ActivateCard()
    {
        GetComponent<PlayerCard>().enabled = true;
    }

    /// <summary>
    /// Chooses a sorting layer by who played the card: the last player's card goes on Card3, the
    /// middle player's on Card2, and the rest, or any card played before a lead player exists, on
    /// Card1.
    /// </summary>
    public void setPlayedPosition()
    {
        if (!Game.DebugMe)
        {

            if (Game.CardGame.GetLeadPlayer() != null)
            {

                if (Game.CardGame.LastPlayerID == OwnerID)
                {
                    SetSortingLayer("Card3");
                }
                else if (Game.CardGame.MidPlayer.getID() == OwnerID)
                {
                    SetSortingLayer("Card2");
                }
                else
                {
                    SetSortingLayer("Card1");
                }
            }
            else
            {
                SetSortingLayer("Card1");
            }

        }
    }

    /// <summary>
    /// Every renderer of the card gets the same layer, and the Canvas holding the rank text is set
    /// separately; all five child paths must exist.
    /// </summary>
    public void SetSortingLayer(string layerName)
    {

        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        transform.Find("CardImage").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        transform.Find("CardImage/CardFace/CenterImage").GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        transform.Find("CardImage/CardFace/Canvas").GetComponent<Canvas>().sortingLayerName = layerName;
    }



    /// <summary>
    /// Counts this card's animation as done, then sends the play, locally in single player or
    /// through the server with waitForServer set.
    /// </summary>
    public void humanFinishPlay()
    {
        Game.CardGame.CardPlayedAnimationCount++;


        if (PlayerProperties.SINGLE_PLAYER)
        {
            Game.CardGame.RpcHuman_PlayCard(DeckID, OwnerID);
        }
        else
        {
            PhotonNetworkManager.PNM.waitForServer = true;
            PhotonNetworkManager.PNM.HumanPlaysCard(DeckID, OwnerID, Game.CardGame.GameTurn, PhotonTargets.AllViaServer);
        }

    }

    /// <summary>
    /// Moves at 1.5 per second along a clamped lerp from startPos to the cardStopper, arriving
    /// after about 0.67 s; the flight ends only through OnTriggerEnter2D.
    /// </summary>
    void lerpToCenter()
    {
        animateTime += Time.deltaTime * 1.5f;
        transform.position = Vector3.Lerp(startPos, Game.CardGame.cardStopper.transform.position, animateTime);
    }

    /// <summary>
    /// The coroutine body runs at once up to its first yield, so Animate and CARD_ANIMATING change
    /// in the same frame this is called.
    /// </summary>
    void endAnimation()
    {
        StartCoroutine(GatherDelay());
    }

    /// <summary>
    /// Ends a card's flight and prepares the gather. Gather speed is 48 in multiplayer, and in
    /// single player it is 30 or 48 depending on PLAYSPEED. CardPlayedAnimationCount is then
    /// raised, capped at MAXPLAYERS. Example with 4 players: a count of 3 means this is the last
    /// card, so it waits 1 s and the count becomes 4.
    /// </summary>
    IEnumerator GatherDelay()
    {

        Game.CardGame.CARD_ANIMATING = false;
        Animate = false;
        animateTime = 0;
        if (PlayerProperties.SINGLE_PLAYER)
        {
            if (PlayerProperties.PLAYSPEED >= 1.0f)
            {
                gatherSpeed = 30f;
            }
            else if (PlayerProperties.PLAYSPEED < 1.0f)
            {
                gatherSpeed = 48f;
            }
        }
        else
        {
            gatherSpeed = 48f;
        }

        // The last Card in the trick will have a longer wait time
        if (!PlayerProperties.FASTPLAY || !PlayerProperties.SINGLE_PLAYER)
        {
            if (Game.CardGame.CardPlayedAnimationCount + 1 == Dealer.MAXPLAYERS)
            {
                yield return new WaitForSeconds(1f);
            }
        }
        if (Game.CardGame.CardPlayedAnimationCount < Dealer.MAXPLAYERS)
        {
            Game.CardGame.CardPlayedAnimationCount++;
        }

    }



    /// <summary>
    /// Builds a fresh card from deck index, suit and rank. The ID must come first because the trump
    /// rule reads id: 38 and above in a 3-player game, 39 and above otherwise. The name is set
    /// before the award check and SetRendererText because both compare it with Dealer's award
    /// names.
    /// </summary>
    public void SetUpCard(int id, int suit, int rank, Sprite img)
    {

        setID(id);
        DeckID = id;
        setSuit(suit);
        setRank(rank);
        // setBidValue runs before IsTrump is set below, so it reads the trump flag the card
        // already had.
        setBidValue();

        if (Dealer.MAXPLAYERS == 3)
        {
            if (id >= 38)
            {
                IsTrump = true;
            }
        }
        else
        {
            if (id >= 39)
            {
                IsTrump = true;
            }
        }
        setupHighLow();
        // New cards start face down, showing the CardModel back sprite.
        setFaceUp(false);
        name = getCardRankName();

        if (name == Dealer.CATCH_AWARD_NAME0 || name == Dealer.CATCH_AWARD_NAME1)
        {
            catchAward = Dealer.CATCH_AWARD_MAX;
        }
        else if (name == Dealer.LOSE_BAG_NAME0)
        {
            looseBagAward = Dealer.LOSE_BAG_AWARD;
        }

        SetRendererText();

        gameObject.GetComponent<PlayerCard>().enabled = true;
    }

    /// <summary>
    /// Lays out the face: the top rank text is offset by rank width, the border sprite is chosen,
    /// and the rank letters are coloured by suit. Jacks of suits above index 0 that match an award
    /// name take their border from jackTreasures[Suit - 1]; Suit &gt; 0 keeps that index
    /// non-negative.
    /// </summary>
    public void SetRendererText()
    {

        bool isT2C = false;


        // Make sure its only local player with t2c
        if (iRank == 9 && Suit > 0)
        { // 9 is jack, and non clubs
            if (name == Dealer.CATCH_AWARD_NAME0 || name == Dealer.CATCH_AWARD_NAME1 || name == Dealer.LOSE_BAG_NAME0)
            {
                // this card is a jack of some kind. ca, t2c, or lb
                isT2C = true;
            }
        }


        // King text gets its own offset; 10, queen and ace share a narrower x (0.26) with a lower
        // y than the king; every other rank uses x 0.33.
        if (iRank == 11)
        { // if King
            transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<RectTransform>().anchoredPosition = new Vector3(0.26f, 0.21f, 0);
        }
        else if (iRank == 8 || iRank == 10 || iRank == 12)
        { // if 10, Q, or A
            transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<RectTransform>().anchoredPosition = new Vector3(0.26f, 0.1858973f, 0);
        }
        else
        {
            transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<RectTransform>().anchoredPosition = new Vector3(0.33f, 0.1858973f, 0);
        }


        // Get SuitBorder Image
        if (!isT2C)
        {
            transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sprite = GetComponentInParent<CardModel>().SuitBorder[Suit];
        }
        else
        {
            transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sprite = CardDeckChooser.CDC.jackTreasures[Suit-1];
        }

        transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().text = getCardRankLetter();
        transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().text = getCardRankLetter();
        // Spades and clubs get black rank text; any other suit gets red.
        if (Suit == (int)Dealer.SuitTypes.SUIT_SPADES || Suit == (int)Dealer.SuitTypes.SUIT_CLUBS)
        {
            transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardBlack;
            transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardBlack;
        }
        else
        {
            transform.Find("CardImage/CardFace/Canvas/TopRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
            transform.Find("CardImage/CardFace/Canvas/BottomRank").GetComponent<Text>().color = CardDeckChooser.CDC.cardRed;
        }


    }

    /// <summary>
    /// Moves the card to the world origin and logs it.
    /// </summary>
    public void Selected()
    {
        Vector3 tempV = new Vector3(0, 0, 0);
        Debug.Log("Selected");
        transform.position = tempV;
    }

    /**
     * Uses the rank and suit of this card to generate its internal name, which is used to
     * assign its sprite.
     * 
     * @return the generated name of this card.
     */
    public string getCardRankName()
    {
        // Builds rank prefix plus suit name, for example a queen of hearts gives "Queen_Hearts".
        // An unknown rank logs an error and leaves only the suit, such as "Spades"; an unknown
        // suit leaves only the prefix, such as "Queen_".
        string name = string.Empty;
        switch (iRank)
        {
            case (int)Dealer.CardRanks.CARD_2:
                name = "2_";
                break;
            case (int)Dealer.CardRanks.CARD_3:
                name = "3_";
                break;
            case (int)Dealer.CardRanks.CARD_4:
                name = "4_";
                break;
            case (int)Dealer.CardRanks.CARD_5:
                name = "5_";
                break;
            case (int)Dealer.CardRanks.CARD_6:
                name = "6_";
                break;
            case (int)Dealer.CardRanks.CARD_7:
                name = "7_";
                break;
            case (int)Dealer.CardRanks.CARD_8:
                name = "8_";
                break;
            case (int)Dealer.CardRanks.CARD_9:
                name = "9_";
                break;
            case (int)Dealer.CardRanks.CARD_10:
                name = "10_";
                break;
            case (int)Dealer.CardRanks.CARD_JACK:
                name = "Jack_";
                break;
            case (int)Dealer.CardRanks.CARD_QUEEN:
                name = "Queen_";
                break;
            case (int)Dealer.CardRanks.CARD_KING:
                name = "King_";
                break;
            case (int)Dealer.CardRanks.CARD_ACE:
                name = "Ace_";
                break;
            default:
                Debug.LogError("No Rank found");
                break;
        }
        switch (Suit)
        {
            case (int)Dealer.SuitTypes.SUIT_SPADES:
                name += "Spades";
                break;
            case (int)Dealer.SuitTypes.SUIT_HEARTS:
                name += "Hearts";
                break;
            case (int)Dealer.SuitTypes.SUIT_CLUBS:
                name += "Clubs";
                break;
            case (int)Dealer.SuitTypes.SUIT_DIAMONDS:
                name += "Diamonds";
                break;
            default:
                Debug.LogError("No Suit found");
                break;
        }
        return name;
    }

    public string getCardRankLetter()
    {
        // Short label shown on the card face, for example "Q" or "10"; an unknown rank logs an
        // error and returns an empty string.
        string name = string.Empty;
        switch (iRank)
        {
            case (int)Dealer.CardRanks.CARD_2:
                name = "2";
                break;
            case (int)Dealer.CardRanks.CARD_3:
                name = "3";
                break;
            case (int)Dealer.CardRanks.CARD_4:
                name = "4";
                break;
            case (int)Dealer.CardRanks.CARD_5:
                name = "5";
                break;
            case (int)Dealer.CardRanks.CARD_6:
                name = "6";
                break;
            case (int)Dealer.CardRanks.CARD_7:
                name = "7";
                break;
            case (int)Dealer.CardRanks.CARD_8:
                name = "8";
                break;
            case (int)Dealer.CardRanks.CARD_9:
                name = "9";
                break;
            case (int)Dealer.CardRanks.CARD_10:
                name = "10";
                break;
            case (int)Dealer.CardRanks.CARD_JACK:
                name = "J";
                break;
            case (int)Dealer.CardRanks.CARD_QUEEN:
                name = "Q";
                break;
            case (int)Dealer.CardRanks.CARD_KING:
                name = "K";
                break;
            case (int)Dealer.CardRanks.CARD_ACE:
                name = "A";
                break;
            default:
                Debug.LogError("No Rank found");
                break;
        }

        return name;
    }

    public string getCardSuitName()
    {
        // Suit word alone; an unknown suit logs an error and returns an empty string.
        string name = string.Empty;

        switch (Suit)
        {
            case (int)Dealer.SuitTypes.SUIT_SPADES:
                name += "Spades";
                break;
            case (int)Dealer.SuitTypes.SUIT_HEARTS:
                name += "Hearts";
                break;
            case (int)Dealer.SuitTypes.SUIT_CLUBS:
                name += "Clubs";
                break;
            case (int)Dealer.SuitTypes.SUIT_DIAMONDS:
                name += "Diamonds";
                break;
            default:
                Debug.LogError("No Suit found");
                break;
        }

        return name;
    }

    /// <summary>
    /// Starts both arrays from the rank alone. With H as HIGHEST_CARD_RANK, a jack (9) starts at {H
    /// - 9, 9}, and a club starts with one fewer in the low count when Dealer.Remove2OfClubs is
    /// set. resetCard and SetUpCard call this, so rank and suit must be set first.
    /// </summary>
    public void setupHighLow()
    {
        HighLow[0] = Dealer.HIGHEST_CARD_RANK - iRank;
        actualHighLow[0] = Dealer.HIGHEST_CARD_RANK - iRank;
        if (Suit == (int)Dealer.SuitTypes.SUIT_CLUBS && Dealer.Remove2OfClubs)
        {
            HighLow[1] = iRank - 1;
            actualHighLow[1] = iRank - 1; // for autoplay
        }
        else
        {
            HighLow[1] = iRank;
            actualHighLow[1] = iRank; // for autoplay
        }

    }

    /// <summary>
    /// The table is symmetric: 2 and king give 1, 3 and jack give 2, ace gives 0, and 7 and 8 peak
    /// at 5; an unknown rank logs an error and keeps the old value.
    /// </summary>
    public void setCardMemoryRank()
    {
        switch (iRank)
        {
            case (int)Dealer.CardRanks.CARD_2:
                memoryRank = 1;
                break;
            case (int)Dealer.CardRanks.CARD_3:
                memoryRank = 2;
                break;
            case (int)Dealer.CardRanks.CARD_4:
                memoryRank = 3;
                break;
            case (int)Dealer.CardRanks.CARD_5:
                memoryRank = 4;
                break;
            case (int)Dealer.CardRanks.CARD_6:
                memoryRank = 4;
                break;
            case (int)Dealer.CardRanks.CARD_7:
                memoryRank = 5;
                break;
            case (int)Dealer.CardRanks.CARD_8:
                memoryRank = 5;
                break;
            case (int)Dealer.CardRanks.CARD_9:
                memoryRank = 4;
                break;
            case (int)Dealer.CardRanks.CARD_10:
                memoryRank = 4;
                break;
            case (int)Dealer.CardRanks.CARD_JACK:
                memoryRank = 3;
                break;
            case (int)Dealer.CardRanks.CARD_QUEEN:
                memoryRank = 2;
                break;
            case (int)Dealer.CardRanks.CARD_KING:
                memoryRank = 1;
                break;
            case (int)Dealer.CardRanks.CARD_ACE:
                memoryRank = 0;
                break;
            default:
                Debug.LogError("No Rank found");
                break;
        }
    }

    /// <summary>
    /// Lowers one count when another card of the suit is seen. A higher card uses up one of the
    /// high count while any are left; otherwise the low count drops if above 0. Example: a jack at
    /// {3, 9} seeing rank 11 becomes {2, 9}, then seeing rank 4 becomes {2, 8}.
    /// </summary>
    public void CheckHighLow(int icheckrank)
    {
        if (HighLow[0] > 0 && icheckrank > iRank)
        {
            HighLow[0]--;
            actualHighLow[0]--;
        }
        else if (HighLow[1] > 0)
        {
            HighLow[1]--;
            actualHighLow[1]--;
        }
    }

    /// <summary>
    /// True when both counts have reached 0.
    /// </summary>
    public bool isPlayerOnlySuit()
    {
        if (HighLow[0] == 0 && HighLow[1] == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Score for avoiding a trick, with M as MAXCARDS_INHAND and N as MAX_NUM_CARDS. A top card
    /// with lower cards left gives -M, or -M - N for trump. A top card with nothing left gives -2M,
    /// or -M - 2N for trump. With no lower cards left the score is +M; otherwise it is high minus
    /// low, so {3, 5} gives -2.
    /// </summary>
    public int getNotTakeTrickValue()
    {

        // make high card lead bid below low if not our trump
        if (HighLow[0] == 0)
        {
            int value = Dealer.MAXCARDS_INHAND * -1;
            if (IsTrump) value = value + -Dealer.MAX_NUM_CARDS;

            if (HighLow[1] != 0)
            {
                return value; // 1 away from take all
            }
            else
            {
                if (IsTrump) value = value + -Dealer.MAX_NUM_CARDS;
                else value = value + -Dealer.MAXCARDS_INHAND;

                return value; // 0 away from take all
            }
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND;
        }
        else
        {
            // subtracting the high count from the low count gets you our number
            return HighLow[0] - HighLow[1];
        }
    }

    /// <summary>
    /// Same scale as getNotTakeTrickValue without the trump penalty: -M, -2M, +M, or high minus
    /// low.
    /// </summary>
    public int getLoseTrickChance()
    {
        if (HighLow[0] == 0)
        {
            int value = Dealer.MAXCARDS_INHAND * -1;

            if (HighLow[1] != 0)
            {
                return value; // 1 away from take all
            }
            else
            {
                return value + -Dealer.MAXCARDS_INHAND; // 0 away from take all
            }
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND;
        }
        else
        {
            return HighLow[0] - HighLow[1];
        }
    }

    /// <summary>
    /// Bid cards score 100 minus rank, so an ace (12) gives 88; other cards score high minus low.
    /// </summary>
    public int getNotTakeTrickChanceBidCards()
    {
        if (bisBid)
        {
            return 100 - iRank;
        }
        else
        {
            return HighLow[0] - HighLow[1];
        }
    }

    public int getNotTakeTrickChanceAverage()
    {
        return HighLow[0] - HighLow[1];
    }

    /// <summary>
    /// Three tiers: bid cards 200 minus rank, powerful hands 100 minus rank, and otherwise high
    /// minus low.
    /// </summary>
    public int getNotTakeTrickChancePower(bool powerful)
    {
        if (bisBid)
        {
            return 200 - iRank;
        }
        else
        {
            if (powerful)
            {
                return 100 - iRank;
            }
            else
            {
                int value = HighLow[0] - HighLow[1];
                return value;
            }
        }

    }

    /**
     * Used by AI to determine which card to sluff when holding the lowest card of a suit. If
     * holding one of the cards that are also bid on, then it will score the card pretty
     * low because it is bad to sluff a card that is guaranteed to lose a trick.
     */
    public int getSluffLowestChance(bool isPowerful, bool isBid)
    {
        // Tiers from most to least negative: auto-trick or powerful bid (-300 - rank), powerful
        // (-200 - rank), bid top card (-200 - rank), other bid or top card (-100 - rank).
        // Otherwise getSluffTrickChance is used. Within a tier lower ranks score higher: rank 0
        // gives -300 and rank 12 gives -312.
        if (bAutoTrick) return -300 - iRank;

        if (isPowerful)
        {
            if (isBid)
            {
                return -300 - iRank;
            }
            else
            {
                return -200 - iRank;
            }
        }
        else
        {
            if (isBid)
            {
                if (HighLow[0] == 0)
                {
                    return -200 - iRank;
                }
                else
                {
                    return -100 - iRank;
                }
            }

            if (HighLow[0] == 0)
            {
                return -100 - iRank;
            }
            else
            {

                return getSluffTrickChance();
            }
        }

    }

    public int getSluffHighestChance(bool isPowerful, bool isBid, bool midPlayer)
    {

        // Like getSluffLowestChance but mostly with +rank, so within a tier higher ranks score
        // higher. The middle player with a powerful bid and the last player without a bid flip the
        // sign of rank. Otherwise the score falls through to getTakeTrickChance plus rank.
        if (bAutoTrick) return -400 + iRank;

        if (isPowerful)
        {
            if (isBid)
            {
                // if we are mid player, play higher bid 
                if (midPlayer) return -100 - iRank;
                else return -100 + iRank;
            }
            else
            {
                // if you are last player, dump higher cards instead
                if (IsOwnerLastPlayer) return -200 + iRank;
                else return -200 - iRank;
            }
        }
        else
        {
            // A bid card that is the top of its suit gets -600 + rank, the lowest score this
            // method returns.
            if (isBid && HighLow[0] == 0)
            {
                return -600 + iRank;
            }
        }

        return getTakeTrickChance() + iRank;
    }

    public int getTakeLowSluffHighChance(bool isPowerful, bool isBid, bool lastPlayerCanTake)
    {
        // Treats the last player as unable to take when this card is the top of its suit, before
        // any scoring.
        if (lastPlayerCanTake)
        {
            lastPlayerCanTake = !isHighCardOfSuit();
        }

        // The tree picks a tier by auto-trick, power and bid. Powerful bid cards use
        // getSluffTrickChance when the last player cannot take, otherwise -200 + rank. Other
        // powerful cards get -400 + rank. Non-powerful bid cards get -500 + rank when no lower
        // card is left, otherwise -200 + rank.
        if (bAutoTrick) return -300 + iRank;

        if (isPowerful)
        {
            if (isBid)
            {
                if (!lastPlayerCanTake)
                {
                    return getSluffTrickChance();
                }
                else
                {
                    return -200 + iRank;
                }
            }

            return -400 + iRank;
        }
        else
        {

            if (isBid)
            {

                if (HighLow[1] == 0)
                {
                    return -500 + iRank;
                }

                return -200 + iRank;
            }
        }

        // Fallback for non-powerful, non-bid cards: -100 minus the sluff chance minus the rank, so
        // a {3, 5} card of rank 6 gives -100 + 2 - 6 = -104.
        return -100 - getSluffTrickChance() - iRank;

    }

    public int getTakeLowSluffLowChance(bool isPowerful, bool isBid, bool lastPlayerCanTake, bool lastPlayer = false, bool willTakeTrick = false)
    {
        // Early exits come first: auto-trick cards, then the cases where this card will take the
        // trick. Those score 100 - getTakeTrickChance for a powerful bid and a flat -300
        // otherwise. For the last player a powerful bid scores the same even when it will not
        // take.
        if (bAutoTrick) return -300 - iRank;

        if (lastPlayerCanTake)
        {
            lastPlayerCanTake = !isHighCardOfSuit();
        }

        if (lastPlayer)
        {

            if (willTakeTrick)
            {
                if (isPowerful && isBid)
                {
                    return 100 - getTakeTrickChance();
                }
                else
                {
                    return -300;
                }
            }
            else
            {
                if (isPowerful && isBid)
                {
                    return 100 - getTakeTrickChance();
                }
            }

        }
        else
        {
            if (willTakeTrick)
            {
                if (isPowerful && isBid)
                {
                    return 100 - getTakeTrickChance();
                }
                else
                {
                    return -300;
                }
            }
        }

        if (isPowerful)
        {

            // A powerful bid that is not last and where the last player can take: bid cards play
            // high at -300 - rank. Non-bid cards score getTakeTrickChance when their high count is
            // 2 or less, and -200 - rank otherwise.
            if (isBid)
            {
                if (lastPlayer)
                {
                    return 100 - getTakeTrickChance();
                }
                else
                {
                    if (!lastPlayerCanTake) // last player cant win trick
                    {
                        return getTakeTrickChance(); // drop bid
                    }
                    else
                    {

                        // bid high if your counts are low
                        if (!bisBid && HighLow[0] <= 2)
                        {
                            return getTakeTrickChance(); // drop bid
                        }

                        if (bisBid)
                        {
                            return -300 - iRank; // play high card bid
                        }

                        return -200 - iRank; // do not play low card bid
                    }
                }
            }
            else
            {
                return -100 - iRank;
            }

        }
        else
        { // not powerful


            // Non-powerful hands: bid cards -300 - rank, top cards -100 - rank, and otherwise 100
            // - getTakeTrickChance, so a {3, 5} card scores 100 - 2 = 98.
            if (isBid)
            {
                return -300 - iRank;
            }
            else
            {

                if (HighLow[0] == 0)
                {
                    return -100 - iRank;
                }

                // this makes AI play low card with lesser Highmin - lowmin chance
                // or when AI is the lead bid
                return 100 - getTakeTrickChance();
            }
        }
    }

    /// <summary>
    /// Middle-player version: the last player counts as unable to take when this card tops its
    /// suit. Powerful hands then exit early: 100 - getTakeTrickChance for bids when the last player
    /// cannot take, +100 + chance for non-bid cards that are not the top, and -300 otherwise. The
    /// fallback mirrors getTakeLowSluffLowChance but starts from 50.
    /// </summary>
    public int getMidTakeLowSluffLowChance(bool isPowerful, bool isBid, bool lastPlayerCanTake, bool willTakeTrick = false, bool closeBid = false)
    {
        if (bAutoTrick) return -300 - iRank;

        if (lastPlayerCanTake)
        {
            lastPlayerCanTake = !isHighCardOfSuit();
        }

        if (!lastPlayerCanTake)
        {
            if (isPowerful)
            {
                if (isPowerful && isBid)
                {
                    return 100 - getTakeTrickChance();
                }
                else
                {
                    return -300;
                }
            }
        }
        else
        {
            if (isPowerful && !isHighCardOfSuit())
            {
                if (!isBid)
                {
                    return 100 + getTakeTrickChance();
                }
                else
                {
                    return -300;
                }
            }
        }

        if (isBid)
        {
            return -300 - iRank;
        }
        else
        {

            if (HighLow[0] == 0)
            {
                return -100 - iRank;
            }

            // this makes AI play low card with lesser Highmin - lowmin chance
            // or when AI is the lead bid
            return 50 - getTakeTrickChance();
        }
    }

    /// <summary>
    /// With checkCover set the method returns getTakeTrickChance at once, skipping the auto-trick
    /// check. Top cards of a suit score 100 + chance + rank when a bid should take, and -100 + rank
    /// otherwise. Non-top bid cards score -300 - rank. Non-top non-bid cards score the chance, or
    /// -100 ± chance depending on playHighNoneBid.
    /// </summary>
    public int getTakeHighValue(bool isBid, bool takeWithBid, bool playHighNoneBid, bool shouldRunThem = false, bool checkCover = false)
    {
        if (!checkCover)
        {
            if (!shouldRunThem && bAutoTrick)
            {
                return -400 + iRank;
            }
        }
        else
        {
            return getTakeTrickChance();
        }

        if (isHighCardOfSuit())
        {
            if (isBid)
            {
                if (takeWithBid)
                {
                    return 100 + getTakeTrickChance() + iRank;
                }
                else
                {
                    return -100 + iRank;
                }
            }
            else
            {
                return -100 + iRank;
            }
        }
        else
        {
            if (isBid)
            {
                if (!isHighCardOfSuit())
                {
                    return -300 - iRank;
                }
                else
                {
                    return -100 + iRank;
                }
            }
            else
            {

                if (!takeWithBid)
                {
                    return getTakeTrickChance();
                }
                else
                {
                    if (playHighNoneBid)
                    {
                        return -100 + getTakeTrickChance();
                    }

                    return -100 - getTakeTrickChance();
                }
            }
        }
    }

    /// <summary>
    /// Top cards score 200 minus rank; others 100 minus getTakeTrickChance.
    /// </summary>
    public int getTakeHighValue(bool highCard)
    {

        if (highCard)
        {
            return 200 - iRank;
        }


        return 100 - getTakeTrickChance();
    }

    /// <summary>
    /// Bid and power tiers give -50, -100 or -200 minus rank; a non-bid card that tops its suit
    /// also gets -200 - rank; otherwise the score is high minus low.
    /// </summary>
    public int getTakeTrickChance(bool isPowerful, bool isBid)
    {
        if (isPowerful)
        {
            if (isBid)
            {
                return -100 - iRank;
            }
            else
            {
                return -200 - iRank;
            }
        }
        else
        {
            if (isBid)
            {
                return -50 - iRank;
            }
            else
            {
                if (HighLow[0] == 0)
                {
                    return -200 - iRank;
                }
                else
                {
                    return (HighLow[0] - HighLow[1]);
                }
            }
        }


    }


    /// <summary>
    /// Chance this card takes a trick, with M as MAXCARDS_INHAND. A top card with lower cards left
    /// gives +M. A top card with none left, or a card with nothing lower, gives -M. Otherwise low
    /// minus high: {2, 7} gives 5 and {6, 1} gives -5.
    /// </summary>
    public int getTakeTrickChance()
    {

        if (HighLow[0] == 0)
        {
            if (HighLow[1] == 0)
            {
                return Dealer.MAXCARDS_INHAND * -1;
            }
            else
            {
                return Dealer.MAXCARDS_INHAND;
            }
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }
        else
        {
            return HighLow[1] - HighLow[0];
        }
    }

    /// <summary>
    /// Gives the same values as getTakeTrickChance for every HighLow state.
    /// </summary>
    public int getTakeTrickChanceSpadesFactor()
    {
        if (HighLow[0] == 0)
        {
            if (HighLow[1] == 0)
            {
                return Dealer.MAXCARDS_INHAND * -1;
            }
            else
            {
                return Dealer.MAXCARDS_INHAND;
            }
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }
        else
        {
            return HighLow[1] - HighLow[0];
        }

    }

    /// <summary>
    /// Mirror of the take chance: a top card gives -M, a card with nothing lower gives +M, and
    /// otherwise high minus low.
    /// </summary>
    public int getSluffTrickChance()
    {
        if (HighLow[0] == 0)
        {
            return -Dealer.MAXCARDS_INHAND;
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND;
        }
        else
        {
            return HighLow[0] - HighLow[1];
        }
    }

    public int getHighMinusLow()
    {
        return HighLow[0] - HighLow[1];
    }

    public int getLowMinusHigh()
    {
        return HighLow[1] - HighLow[0];
    }

    /// <summary>
    /// Bid cards score -M first; other cards get +M as top card, -M with nothing lower, or low
    /// minus high.
    /// </summary>
    public int getTakeTrickChanceBid()
    {

        if (isBid())
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }

        if (HighLow[0] == 0)
        {
            return Dealer.MAXCARDS_INHAND;
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }
        else
        {
            return HighLow[1] - HighLow[0];
        }
    }

    /// <summary>
    /// True for a positive catch award or a negative lose-bag value; SetUpCard assigns both from
    /// Dealer constants by card name.
    /// </summary>
    public bool hasCatchAward()
    {
        return (CatchAward > 0 || looseBagAward < 0);
    }

    /// <summary>
    /// Bid cards score -M unless potentialBidGreater; otherwise the same cases as
    /// getTakeTrickChanceBid.
    /// </summary>
    public int getTakeBagChance(bool potentialBidGreater)
    {

        if (isBid() && !potentialBidGreater)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }

        if (HighLow[0] == 0)
        {
            return Dealer.MAXCARDS_INHAND;
        }
        else if (HighLow[1] == 0)
        {
            return Dealer.MAXCARDS_INHAND * -1;
        }
        else
        {
            return HighLow[1] - HighLow[0];
        }
    }

    public bool isLastCardOfSuit()
    {

        // True when no higher or lower cards of the suit remain unseen.
        if (HighLow[0] == 0 && HighLow[1] == 0)
        {
            return true;
        }

        return false;
    }

    public bool isLowestCard()
    {

        // True when cards above remain but none below.
        if (HighLow[0] > 0 && HighLow[1] == 0)
        {
            return true;
        }

        return false;
    }

    public bool isHighestCard()
    {

        // True when this card tops its suit and lower cards remain.
        if (HighLow[0] == 0 && HighLow[1] > 0)
        {
            return true;
        }

        return false;
    }

    public bool couldTakeBag()
    {

        // A non-bid card that tops its suit while lower cards remain.
        if (!isBid() && HighLow[0] == 0 && HighLow[1] > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets only HighLow[0]. The value is first raised to minHigh unless minHigh equals
    /// HIGHEST_CARD_RANK, then capped at HIGHEST_CARD_RANK minus rank, then floored at 0. Example:
    /// cap 3, ivalue 1, minHigh 2 gives 2.
    /// </summary>
    public void setHighCount(int ivalue, int minHigh)
    {

        if (minHigh != Dealer.HIGHEST_CARD_RANK)
        {
            if (ivalue < minHigh)
            {
                ivalue = minHigh;
            }
        }
        ivalue = Mathf.Min((Dealer.HIGHEST_CARD_RANK - iRank), ivalue);
        HighLow[0] = Mathf.Max(0, ivalue);
    }

    public void SetHighCount(int ivalue)
    {
        // Unclamped variant: only negatives are raised to 0.
        HighLow[0] = Mathf.Max(0, ivalue);
    }

    public int getHighCount()
    {
        return HighLow[0];
    }

    /// <summary>
    /// Sets only HighLow[1]. maxLow -1 turns off the first cap; the result is then capped at the
    /// rank and floored at 0. Example: rank 5, ivalue 7, maxLow 6 gives 6, then 5.
    /// </summary>
    public void setLowCount(int ivalue, int maxLow)
    {

        if (maxLow > -1 && ivalue > maxLow)
        {
            ivalue = maxLow;
        }
        ivalue = Mathf.Min(iRank, ivalue);
        HighLow[1] = Mathf.Max(0, ivalue);
    }

    public void SetLowCount(int ivalue)
    {
        HighLow[1] = Mathf.Max(0, ivalue);
    }

    public int getLowCount()
    {
        return HighLow[1];
    }

    public bool isHighCardOfSuit()
    {
        // True when no higher card of the suit remains unseen.
        return HighLow[0] == 0;
    }

    public bool canHighTakeLow()
    {
        if (HighLow[0] == 0 && HighLow[1] > 0)
        {
            return true;
        }

        return false;
    }

    public bool noLowSuitLeft()
    {
        return (HighLow[0] == 0 && HighLow[1] == 0);
    }

    /// <summary>
    /// A card counts as off-suit unless it is in the lead suit, or is trump while trump is
    /// protected, or is a bid card while checkforbid is set.
    /// </summary>
    public bool isOffSuit(bool checkforbid, bool trump)
    {
        if (Suit == Game.CardGame.LEAD_SUIT)
        {
            return false; // its a leadsuit never offsuit
        }

        if (trump && IsTrump)
        {
            return false; // never sluff trump
        }

        if (checkforbid && bisBid)
        {
            return false; // never sluff a bid unless set
        }
        return true;
    }

    /// <summary>
    /// Like isOffSuit, but trump is always excluded.
    /// </summary>
    public bool isOffSuitNoTake(bool checkforbid)
    {

        if (Suit == Game.CardGame.LEAD_SUIT)
        {
            return false; // its a leadsuit never offsuit
        }

        if (IsTrump)
        {
            return false; // never sluff trump
        }

        if (checkforbid && bisBid)
        {
            return false; // never sluff a bid unless set
        }

        return true;
    }

    /// <summary>
    /// An unmarked trump that tops its suit counts as an auto-trick. During a trick that has a lead
    /// card and is not yet full, it does not count if another player has already played a trump of
    /// higher rank. Any other card returns the stored bAutoTrick flag.
    /// </summary>
    public bool isAutoTrick()
    {
        // just check if first played trump is card.

        if (IsTrump && HighLow[0] == 0 && !bAutoTrick)
        {
            if (Game.CardGame.getLeadCard() != null && Game.CardGame.CardsPlayedThisTurn < Dealer.MAXPLAYERS)
            {
                for (int i = 0; i < Dealer.CardDealer.gamePlayers.Length; ++i)
                {
                    if (Dealer.CardDealer.gamePlayers[i].ID != OwnerID)
                    {
                        if (Dealer.CardDealer.gamePlayers[i].getCardPlayedThisTurn())
                        {
                            if (Dealer.CardDealer.gamePlayers[i].getCardPlayedThisTurn().IsTrump && Dealer.CardDealer.gamePlayers[i].getCardPlayedThisTurn().iRank > iRank)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        else
        {
            return bAutoTrick;
        }


    }

    public bool isAutoTrickSet()
    {

        return bAutoTrick;

    }

    public void setAutoTrick(bool bSet)
    {

        bAutoTrick = bSet;

    }

    public int CatchAward
    {
        get { return catchAward; }
        set { catchAward = value; }
    }

    public bool isPlayerBid()
    {
        return getPlayerBidValue() > 0;
    }

    /// <summary>
    /// A positive bid stores the value and marks the card as bid; zero or less only clears the
    /// flag, and fPlayerBid keeps its old value.
    /// </summary>
    public void setPlayerBid(float fSet)
    {
        if (fSet > 0)
        {
            fPlayerBid = fSet;
            bisBid = true;
        }
        else
        {
            bisBid = false;
        }

    }

    public int getOwnerID()
    {
        return OwnerID;
    }

    public void setOwnerID(int iID)
    {
        OwnerID = iID;
    }

    public int getCaptorID()
    {
        return captorID;
    }

    public void setCaptorID(int iID)
    {
        captorID = iID;
    }

    public float getPlayerBidValue()
    {
        return fPlayerBid;
    }

    public bool isTrump()
    {
        return IsTrump;
    }

    public bool isCheapy()
    {
        return bCheapy;
    }

    public void setisCheapy(bool bValue)
    {
        bCheapy = bValue;
    }

    /// <summary>
    /// Ranks below 9 are folded to 0 before the switch so they share one case, giving 0 plus 0.3
    /// when already trump. Jack, queen, king and ace give 0.2, 0.6, 0.8 and 1; any other value logs
    /// an error and keeps the old bid value.
    /// </summary>
    public void setBidValue()
    {

        int irankiter = 0;

        irankiter = iRank;
        if (iRank < 9)
        {
            irankiter = 0;
        }

        switch (irankiter)
        {
            case (int)Dealer.CardRanks.CARD_2:
                fBidValue = 0;
                if (IsTrump)
                {
                    fBidValue += .3f;
                }
                break;
            case (int)Dealer.CardRanks.CARD_JACK:
                fBidValue = .2f;
                break;
            case (int)Dealer.CardRanks.CARD_QUEEN:
                fBidValue = .6f;
                break;
            case (int)Dealer.CardRanks.CARD_KING:
                fBidValue = .8f;
                break;
            case (int)Dealer.CardRanks.CARD_ACE:
                fBidValue = 1f;
                break;
            default:
                Debug.LogError("Bid Value extended Max!!!");
                break;
        }
    }

    public bool isKing()
    {
        return (iRank == 11);
    }

    public bool isQueen()
    {
        return (iRank == 10);
    }

    public bool isJack()
    {
        return (iRank == 9);
    }

    /// <summary>
    /// Swaps the CardImage sprite between the parent CardModel's front and back and toggles the
    /// face child to match; a CardModel must exist on a parent.
    /// </summary>
    public void setFaceUp(bool faceup)
    {
        bFaceUp = faceup;
        if (bFaceUp)
        {
            transform.Find("CardImage/CardFace").gameObject.SetActive(true);
            transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = gameObject.GetComponentInParent<CardModel>().cardFront;
        }
        else
        {
            transform.Find("CardImage/CardFace").gameObject.SetActive(false);
            transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = gameObject.GetComponentInParent<CardModel>().cardBack;
        }
    }

    /// <summary>
    /// Refreshes the front sprite when face up and the suit border. Jacks matching an award name
    /// keep their current border, unlike SetRendererText, which assigns one from jackTreasures.
    /// </summary>
    public void SetCardImages()
    {
        if (bFaceUp)
            transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite = gameObject.GetComponentInParent<CardModel>().cardFront;

        bool isT2C = false;

        if (iRank == 9 && Suit > 0)
        { // 9 is jack, and non clubs
            if (name == Dealer.CATCH_AWARD_NAME0 || name == Dealer.CATCH_AWARD_NAME1 || name == Dealer.LOSE_BAG_NAME0)
            {
                // this card is a jack of some kind. ca, t2c, or lb
                isT2C = true;
            }

        }

        # region Get Suit
        if (!isT2C)
            transform.Find("CardImage/CardFace/SuitBorder").GetComponent<SpriteRenderer>().sprite = gameObject.GetComponentInParent<CardModel>().SuitBorder[Suit];

        #endregion
    }

    public bool isFaceUp()
    {
        return bFaceUp;
    }

    public float getBidValue()
    {
        return fBidValue;
    }

    /// <summary>
    /// True for cards with a bid value of at least 0.6 (queen, king and ace by setBidValue) that
    /// carry no award.
    /// </summary>
    public bool isPotentialBid()
    {

        return (getBidValue() >= .6f && !hasCatchAward());
    }

    public bool isPlayed()
    {
        return bPlayed;
    }

    public bool IsPlayed
    {
        get
        {
            return bPlayed;
        }
        set
        {
            bPlayed = value;
        }
    }

    public bool isBid()
    {
        return bisBid;
    }

    public bool IsBid
    {
        get
        {
            return bisBid;
        }
    }

    public void setisBid(bool bValue)
    {
        bisBid = bValue;
    }

    /// <summary>
    /// Playing a card turns it face up and shows it in one step, then picks its sorting layer.
    /// Clearing the flag turns it face down and hides the image.
    /// </summary>
    public void setPlayed(bool bValue)
    {
        bPlayed = bValue;
        setFaceUp(bValue);
        transform.Find("CardImage").gameObject.SetActive(bValue);

        if (bValue)
        {
            setPlayedPosition();
        }
    }

    public void setID(int iID)
    {
        ID = iID;
    }

    public int getID()
    {
        return ID;
    }

    public int getSuit()
    {
        return Suit;
    }

    public int GetSuit
    {
        get
        {
            return Suit;
        }
        set
        {
            Suit = value;
        }
    }

    /// <summary>
    /// Keeps the SUIT enum in line with the integer suit; an unknown index logs an error and leaves
    /// SUIT unchanged.
    /// </summary>
    public void setSuit(int s)
    {
        Suit = s;
        switch (s)
        {
            case (int)Dealer.SuitTypes.SUIT_SPADES:
                SUIT = Dealer.SuitTypes.SUIT_SPADES;
                break;
            case (int)Dealer.SuitTypes.SUIT_HEARTS:
                SUIT = Dealer.SuitTypes.SUIT_HEARTS;
                break;
            case (int)Dealer.SuitTypes.SUIT_CLUBS:
                SUIT = Dealer.SuitTypes.SUIT_CLUBS;
                break;
            case (int)Dealer.SuitTypes.SUIT_DIAMONDS:
                SUIT = Dealer.SuitTypes.SUIT_DIAMONDS;
                break;
            default:
                Debug.LogError("Failed to set suit");
                break;
        }
    }

    public int getRank()
    {
        return iRank;
    }

    public void setRank(int rank)
    {
        iRank = rank;
    }

    public int MemoryRank
    {
        get { return memoryRank; }
    }

    public Sprite getImage()
    {
        return transform.Find("CardImage").GetComponent<SpriteRenderer>().sprite;
    }

    public Dealer.SuitTypes getSuitType()
    {
        return SUIT;
    }

    public int getSuitTypeValue()
    {
        return (int)SUIT;
    }

    public byte LowCardSkipped
    {
        get { return lowCardSkipped; }
        set { lowCardSkipped = value; }
    }

    /// <summary>
    /// True when this card's owner plays last in the current trick; getSluffHighestChance uses it
    /// to dump higher cards.
    /// </summary>
    bool IsOwnerLastPlayer
    {
        get
        {
            return Game.CardGame.LastPlayerID == OwnerID;
        }
    }

}
