using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class Player : MonoBehaviour
{
	/// <summary>
	/// Picks the scene object for this player's on-screen seat from GuiPos 1, 2 or 3 and passes the
	/// coin count to its WidgetCoins. Any other GuiPos only logs. The named object must exist in
	/// the scene, because the result of GameObject.Find is used without a null check.
	/// </summary>
	public void SetVictoryCoins(int coins)
	{
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>SetVictoryCoins: " + coins + "GuiPos: " +  GuiPos);
		if (GuiPos == 1)
		{
			GameObject.Find ("TourneyCoins1").GetComponent<WidgetCoins>().ChangeVictoryCoins(coins);
		}
		else if (GuiPos == 2)
		{
			GameObject.Find ("TourneyCoins2").GetComponent<WidgetCoins>().ChangeVictoryCoins(coins);
		}
		else if (GuiPos == 3)
		{
			GameObject.Find ("TourneyCoins3").GetComponent<WidgetCoins>().ChangeVictoryCoins(coins);
		}
		else
			Debug.Log("Did not find GUIPos");
	}

	/// <summary>
	/// Maps the AI skill level to a score threshold; a higher skill gives a higher threshold.
	/// SKILL_1 and SKILL_2 share -0.5. An unmatched skill logs an error and returns 0.
	/// </summary>
	private float AI_getSuitLowBidValue()
	{
		float fbid = 0f;

		switch (attributeSkill)
		{
		case (int)PlayerProperties.AttributeSkill.SKILL_1:
		case (int)PlayerProperties.AttributeSkill.SKILL_2:
		fbid = -0.5f;
			break;
		case (int)PlayerProperties.AttributeSkill.SKILL_3:
		fbid = 0f;
			break;
		case (int)PlayerProperties.AttributeSkill.SKILL_4:
		fbid = 1.2f;
			break;
		case (int)PlayerProperties.AttributeSkill.SKILL_5:
		fbid = 1.5f;
			break;
		case (int)PlayerProperties.AttributeSkill.SKILL_6:
		fbid = 2.1f;
			break;
		case (int)PlayerProperties.AttributeSkill.SKILL_7:
		fbid = 2.5f;
			break;
		default:
			Debug.LogError("Did not find attributeStrategy for getSuitLowBidValue");
			break;
		}

		return fbid;
	}

	//this is for when we have the AI player hasnt bid yet
	//but the player has to bid a card with a projection of what
	//it would be worth for the AI player to bid at this moment
	public float getHumanBidScore()
	{
		float totalChance = 0f;
		float tempBagChance = 0f;
		int suitCount = 0;

		int countSuit = 0;

		int currentSuit = 0;

		// Assumes the hand is grouped by suit. currentSuit moves up by one each time a card's suit
		// differs from it, so it follows the real suit index only while suits appear in order.
		foreach (PlayerCard card in hand)
		{
			if (card.getSuit () != currentSuit)
			{
				currentSuit++;
			}
			// Bid cards count toward the suit size but add no not-take chance. They are also left
			// out of countSuit, so only non-bid cards go into the suit's average.
			if (card.isBid ())
			{

				suitCount++;

				if (card.IsTrump && suitCount > 3 )
				{
					//bags
					//Since this is bid its a 50% chance to get a bag
					tempBagChance -= 0.5f;

				}


			}
			else
			{
				if (card.IsTrump && suitCount > 3 )
				{
					tempBagChance--;
				}
				
				// For a suit of three non-bid cards with averages 0.6, 0.4 and 0.8, tempBagChance
				// ends at 1.8 and countSuit at 3, so the suit adds 0.6 to totalChance.
				tempBagChance += card.getNotTakeTrickChanceAverage();

				suitCount++;
				countSuit++;
			}


				// This runs after every card, but a suit is closed only once every card of it has
				// been seen. At that point its average joins the running total and the per-suit
				// counters are reset for the next suit.
				if (suitCount == getMySuitCount(currentSuit))
				{
					if (countSuit > 0)
						totalChance += (tempBagChance / countSuit);

					if (totalChance < getSuitLowBidValue())
					{
						Debug.Log("Suit: " + currentSuit +  " Want bid because of totalchance: " + totalChance );
						// -100 is a sentinel meaning "this hand wants to bid". The check uses the
						// running total, so a weak early suit can stop the scan before later suits
						// are counted.
						return -100f;
					}
					Debug.Log("No Bag Average in : " + currentSuit + " = " + (tempBagChance / suitCount) +  " Total: " + totalChance );
					tempBagChance = 0f;
					suitCount = 0;
					countSuit = 0;


				}
		}

		// Averages the per-suit contributions over the number of suit groups walked. For example,
		// a total of 1.8 over three suit indices (0 to 2) gives 0.6.
		totalChance = totalChance / (currentSuit + 1);

		Debug.Log("Total getTwoFortySuitChance(): " + totalChance);

		return totalChance;
	}

	public Player.Strategy getStrategy() 
	{
		return myStrategy;
	}

	/// <summary>
	/// True only when a card has been led, this card is trump and the led card is not trump; that
	/// is, playing this card would trump in.
	/// </summary>
	private bool wouldBeTrumping(PlayerCard thiscard)
	{

		if (Game.CardGame.getLeadCard () == null)
			return false;
		
		if (thiscard.isTrump() == false)
			return false;
		
		
		if (Game.CardGame.getLeadCard().isTrump() == true)
			return false;
		
		
		return true;
	}

	/// <summary>
	/// Same test against a given lead card. There is no null check here, so leadcard must be
	/// non-null.
	/// </summary>
	private bool wouldBeTrumping(PlayerCard leadcard, PlayerCard thiscard)
	{

		if (thiscard.isTrump() == false)
			return false;
		
		
		if (leadcard.isTrump() == true)
			return false;
		
		
		return true;
	}

	public void SetUpHighLow()
	{
		int currentSuit;
		int currentRank;
		int spadeCount = 0;
		
		// Compares each card with every other card of the same suit and a different rank.
		// CheckHighLow receives each such rank, and setCardMemoryRank runs after all same-suit
		// ranks have been seen. The cost is quadratic in hand size.
		foreach (PlayerCard card in hand)
		{
			currentSuit = card.getSuit();
			currentRank = card.getRank();

			if (currentSuit == SPADES)
			{
				spadeCount++;
			}
			
			foreach(PlayerCard secondCard in hand)
			{
				if (secondCard.getSuit() == currentSuit && secondCard.getRank() != currentRank)
				{
					card.CheckHighLow(secondCard.getRank());
				}
				
			}

			card.setCardMemoryRank();

		}
	}

	//This is from the game engines to check for the AI players 
	public void CheckHighLow(int iSuit, int iRank, int OwnerID)
	{
		// Cards played by this player's own ID are skipped, so only other players' plays update
		// the unplayed same-suit cards held here.
		foreach (PlayerCard card in hand)
		{
			if (card.isPlayed() == false && card.getSuit() == iSuit &&  OwnerID != ID)
			{
				card.CheckHighLow(iRank);
			}
		}
		
	}
	
	/// <summary>
	/// The first pass walks the hand one suit run at a time, expecting ranks to fall within a suit.
	/// Each unplayed card may fail a memory roll, which drifts its high/low counts through
	/// cardMemoryLoss. Cards that follow in unbroken rank order copy the run's counts. The second
	/// pass then spreads the first forgotten card's bounds onto the lower cards of that suit.
	/// </summary>
	public void memoryCheckHighLow()
	{
		//go throught the hand
		int[] cardsCheckedSuit = {-1, -1, -1, -1};
		int currentSuit = -1;
		int lowCount = 0;
		int highCount = 0;
		int prevCard = -1;
		
		for (int i = 0; i < hand.Length; i++)
		{
			//if were conitnuing from lower ranking card
			if (currentSuit != -1 && currentSuit != hand[i].GetSuit)
			{
				currentSuit = -1;
			}
			
			if ( !hand[i].isPlayed())
			{
				// The chance of forgetting grows with the card's MemoryRank and the game turn, and
				// shrinks with attributeMemory. For example, MemoryRank 3, attributeMemory 2 and
				// turn 1 give 20.
				int attributeCheck = (hand[i].MemoryRank - attributeMemory + Game.CardGame.GameTurn) * 10;
				if (attributeCheck > 0)
				{
					int rand = UnityEngine.Random.Range(1,101);
					// With a check of 20, rolls from 80 to 100 pass, which is 21 of the 100
					// possible values.
					if ( rand >= (100 - attributeCheck) )
					{
						if ( currentSuit == -1)//its a new suit
						{
							// Records the hand index of the first forgotten card for each suit;
							// the second loop reads it. The array has four slots, so suit values
							// must be 0 to 3.
							cardsCheckedSuit[hand[i].GetSuit] = i;
							prevCard = hand[i].iRank;
							currentSuit = hand[i].GetSuit;
							// The first card of a run gets its counts drifted with the widest
							// bounds, -1 and the highest card rank.
							cardMemoryLoss(hand[i], -1, Dealer.HIGHEST_CARD_RANK);
							lowCount = hand[i].getLowCount();
							highCount = hand[i].getHighCount();
						}
						else if (currentSuit == hand[i].GetSuit)
						{
							// A card exactly one rank below the previous one is treated as the
							// same block, so it inherits the run's counts without a new memory
							// loss.
							if ( ( prevCard - 1) == hand[i].iRank)//its the next card in succession
							{
								prevCard = hand[i].iRank;
								hand[i].SetLowCount(lowCount);
								hand[i].SetHighCount(highCount);
							}
							else //skipped a card
							{
								// After a rank gap, the drift is bounded by the run's current low
								// and high counts. The run's high count can only rise from here.
								cardMemoryLoss(hand[i], lowCount, highCount);
								prevCard = hand[i].iRank;
								if (hand[i].getHighCount() > highCount)
								{
									highCount = hand[i].getHighCount();
								}
							}
						}
					}
					else
					{
						//if we didnt pass memmory check reset
						if (currentSuit == -1)//its a new suit
						{
							// When the check is not even attempted or fails on a suit's first
							// card, that card still starts the run. Later cards of the suit then
							// compare against its rank and counts.
							prevCard = hand[i].iRank;
							currentSuit = hand[i].GetSuit;
							lowCount = hand[i].getLowCount();
							highCount = hand[i].getHighCount();
						}
					}
				}
				else
				{
					//if we didnt pass memmory check reset
					if (currentSuit == -1)//its a new suit
					{
						prevCard = hand[i].iRank;
						currentSuit = hand[i].GetSuit;
						lowCount = hand[i].getLowCount();
						highCount = hand[i].getHighCount();
					}
				}
			}
		}
		
		
		// For each suit with a forgotten first card, every lower unplayed card of that suit gets
		// its low count capped at, and its high count raised to, that card's values. Higher cards
		// are skipped.
		for (int i = 0; i < cardsCheckedSuit.Length;i++)
		{
			if ( cardsCheckedSuit[i] > -1)
			{
				lowCount = hand[cardsCheckedSuit[i]].getLowCount();
				highCount = hand[cardsCheckedSuit[i]].getHighCount();
				prevCard = hand[cardsCheckedSuit[i]].iRank;
				currentSuit = hand[cardsCheckedSuit[i]].GetSuit;
				
				for (int j = 0; j < hand.Length; j++)
				{
					if (!hand[j].IsPlayed)
					{
						
						if (currentSuit == hand[j].GetSuit )
						{
							if (hand[j].iRank > prevCard)
							{
								continue;
							}
							else if ( prevCard > hand[j].iRank)
							{
								if (hand[j].getLowCount() > lowCount)
								{
									hand[j].SetLowCount(lowCount);
								}
								if (hand[j].getHighCount() < highCount)
								{
									hand[j].SetHighCount(highCount);
								}
							}
						}
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// One roll from 1 to 100 picks what drifts by a random ±1. Rolls 1–35 move the high count
	/// (only when MemoryRank is above 0). Rolls 73–100 move the low count and, with a freshly
	/// re-rolled sign, also the high count. All other rolls move only the low count. maxLow and
	/// minHigh go to the setters as their second argument.
	/// </summary>
	private void cardMemoryLoss(PlayerCard card, int maxLow, int minHigh)
	{
		int i =  UnityEngine.Random.Range(1,101);
		int value = 1;
		
		if (UnityEngine.Random.value > .5f)
		{
			value = -1;
		}
		
		Debug.Log("%%%%%%%%%%%%%^^^^^^^^^^^^^^*************  cardMemoryLoss for: " + card.getCardRankName() + " High: " + card.HighLow[0] + " Low: " + card.HighLow[1] + " maxLow: " + maxLow +
		          " minHigh: " + minHigh);
		
		//High first then Low
		if (i < 36 && card.MemoryRank > 0)
		{
			card.setHighCount(card.getHighCount() + value, minHigh);
		}
		else if (i > 72)
		{
			card.setLowCount(card.getLowCount() + value, maxLow);
			if (UnityEngine.Random.value > .5f)
			{
				value *= -1;
			}
			if (card.MemoryRank > 0)
			{
				card.setHighCount(card.getHighCount() + value, minHigh);
			}
		}
		else
		{
			card.setLowCount(card.getLowCount() + value, maxLow);
		}
		
		Debug.Log("%%%%%%%%%%%%%^^^^^^^^^^^^^^************* new High: " + card.HighLow[0] + " new Low: " + card.HighLow[1]);
	}


	public void AI_setupSkipTimes()
	{
		// A take-all strategy never skips, which matches hasSkipTimes returning false for it.
		if (this.myStrategy == Player.Strategy.STRATEGY_TAKE_ALL )
		{
			return;
		}

		int lastSuitCounted = -1;

			foreach(PlayerCard card in hand)
			{
				// Only the first card seen in a suit whose high count is 0 sets that suit's skip
				// value. If the first card has a nonzero high count, lastSuitCounted is not
				// updated, so a later card of the same suit can still set it.
				if (lastSuitCounted != card.getSuit() && card.getHighCount () == 0 )
				{
					lastSuitCounted = card.getSuit();
					if (this.getMySuitCount(lastSuitCounted) > 1 )
					{
						if (this.getMySuitCount(lastSuitCounted) <= 3 )
						{
							// For a suit of 2 or 3 cards, the skips are the non-bid cards; for
							// example, 3 cards with 1 bid give 2. Suits of 4 to 6 cards get 1.
							// Singletons and suits of 7 or more are left unchanged.
							this.AI_SkipTimes[lastSuitCounted] = this.getMySuitCount(lastSuitCounted) - this.BidsInSuit[lastSuitCounted];
						}
						else if (this.getMySuitCount(lastSuitCounted) < 7 )
						{
							this.AI_SkipTimes[lastSuitCounted] = 1;
						}
					}


				}

			}

	}

	public void setupAutoTricks()
	{
		// Low-skill AI players, at skill 1 or below, never compute auto tricks. Human players
		// always do.
		if (attributeSkill <= 1 && ishuman == false)
			return;

		//make sure we check spades
		int spadesCount = getMySuitCount(SPADES);

		//how many spades are left in the game
		int numberUncountedSpades = Game.CardGame.getSuitCount(SPADES) - spadesCount;

		//can definitely get all the trick
		if (numberUncountedSpades == 0)
		{
			// With no spades left outside this hand, every held spade is counted as a sure trick.
			// Only unplayed spades with no higher outstanding card are flagged.
			iNumAutoTricks = spadesCount;

			foreach (PlayerCard card in hand)
			{
				if ( card.getSuit() == SPADES && card.isPlayed() == false && card.getHighCount() == 0)
				{
					card.setAutoTrick(true);
				}
			}

		}
		else if(spadesCount >= 1)
		{
			//if we goto for loop below multiple times 
			int currentAutoTricks = 0;
			int numAutoPotential = 0;
			int numTricks;

			int matchingCardCount = 0;

			iNumAutoTricks = 0;

			// Pass j looks at spades that have exactly j higher cards outstanding. At j 0 every
			// such spade is a sure trick. At higher j, each matching card beyond the j-th counts,
			// because the earlier cards can absorb the higher ones. For example, three spades each
			// with one higher card outstanding add 2.
			for (int j = 0; j <= 6; j++)
			{
				matchingCardCount = 0;
				foreach (PlayerCard card in hand)
				{
					if ( card.getSuit() == SPADES && card.isPlayed() == false )
					{
						numTricks = card.getHighCount();

						// Only the j 0 pass feeds numAutoPotential, which is the number of top
						// spades.
						if ( numTricks == 0 && j == 0 )
						{
							currentAutoTricks++;
							numAutoPotential++;
							card.setAutoTrick(true);
						}
						else if (numTricks == j)
						{
							matchingCardCount++;
							if (matchingCardCount > numTricks)
							{
								currentAutoTricks++;
							}

						}
						

						
					}
				}

			}

			/*
			 * look to add more if we have auto_tricks in multiple runs of the cards
			 */
			if (numAutoPotential > 1)
			{
				// With at least as many spades as are outstanding, and more than one top spade,
				// the estimate allows for the outstanding spades falling under the top ones. For
				// example, 5 spades, 3 outstanding and 2 top spades give 5 - (3 - 2) = 4.
				if (spadesCount >= numberUncountedSpades)
				{
					if (numAutoPotential >= numberUncountedSpades)
					{
						iNumAutoTricks = spadesCount;
					}
					else
					{
						iNumAutoTricks = spadesCount - (numberUncountedSpades -  numAutoPotential);
					}
				}
				else if(currentAutoTricks > 0)
				{
					iNumAutoTricks = currentAutoTricks;
				}

				Debug.Log(">>>>>>>>>>>>>>>>>>>iNumAutoTricks +=: " + iNumAutoTricks + " numPotentialAutoTricks: " + matchingCardCount);
			}
			else if (currentAutoTricks > 0)
			{

				iNumAutoTricks = currentAutoTricks;

				Debug.Log(">>>>>>>>>>>>>>>>>>>iNumAutoTricks +=: " + iNumAutoTricks + " numPotentialAutoTricks: " + matchingCardCount);

			}

		}

	}


	public void changeDoublins(int iChange)
	{
		// Doublins is the counter that IncreaseVictoryCoins, SetDoublins and getDoublins also work
		// on.
		Doublins += iChange;
	}
	public void IncreaseVictoryCoins()
	{
		// Adds one win and passes a change of 0 to this seat's coin widget, then has the dealer
		// store the player's win record.
		Doublins++;
		if (GuiPos == 1)
		{
			GameObject.Find ("TourneyCoins1").GetComponent<WidgetCoins>().ChangeVictoryCoins(0);
		}
		else if (GuiPos == 2)
		{
			GameObject.Find ("TourneyCoins2").GetComponent<WidgetCoins>().ChangeVictoryCoins(0);
		}
		else if (GuiPos == 3)
		{
			GameObject.Find ("TourneyCoins3").GetComponent<WidgetCoins>().ChangeVictoryCoins(0);
		}
		Dealer.CardDealer.StorePlayerNameWins();
	}


	public  int SetDoublins
	{
		set{ Doublins = value;}
	}

	public int getDoublins()
	{
		return Doublins;
	}

	public bool isLeadPlayer()
	{
		// Only reports whether a lead suit has been set for the current trick. It does not look at
		// which player this is.
		return (Game.CardGame.LEAD_SUIT == -1) ? true : false;
	}

	private void setStrategy(Strategy Strat)
	{
		// Assigns and logs only on an actual change, so repeated calls with the same strategy stay
		// quiet.
		if (myStrategy != Strat)
		{
			Debug.LogWarning(myName + " Changing Strategy from: " + myStrategy + " To: " +Strat);
			myStrategy = Strat;
		}
	}

	private void RemoveAllBidValues()
	{
		// Clears the bid values on unplayed cards and then resets every per-suit AI counter. The
		// nil-bid paths use this so that no card is still marked as one to win.
		foreach (PlayerCard card in hand)
		{
			if (card.isPlayed() == false)
				card.setPlayerBid(0);
		}
		
		ResetAIPlayValues();
		
	}

	private void ResetAIPlayValues()
	{
			for (int i = 0; i < Dealer.NUM_SUITS; i++)
		{
			this.aiCheapyChance[i] = 0;
			TrashSuitCount[i] = 0;
			AI_SkipTimes[i] = 0;
			this.BidsInSuit[i] = 0;

		}
	}

	private void checkTrashSuits()
	{
		// Rebuilds the trash state from scratch. A suit holding any unplayed bid card is marked -1
		// and counts its bid cards in BidsInSuit. Every other suit counts its unplayed cards. For
		// example, a suit with four unplayed cards and none bid gets 4.
		for (int i = 0; i < Dealer.NUM_SUITS; i++)
		{
			TrashSuitCount[i] = 0;
			this.BidsInSuit[i] = 0;
		}

		for (int i = 0; i < hand.Length; i++)
		{
			if (!hand[i].IsPlayed && hand[i].getPlayerBidValue() > 0)
			{
				if (TrashSuitCount[hand[i].GetSuit] != -1) 
				{
					TrashSuitCount[hand[i].GetSuit] = -1;
				}

				this.BidsInSuit[hand[i].GetSuit]++;

			}
			
		}
		
		for (int i = 0; i < hand.Length; i++)
		{
			// The -1 marker blocks counting, so a positive TrashSuitCount means the suit has
			// unplayed cards and none of them are bid.
			if (!hand[i].IsPlayed && TrashSuitCount[hand[i].GetSuit] >= 0)
			{
				TrashSuitCount[hand[i].GetSuit]++;
			}

		
		}
		
		
		
	}

	private bool hasSkipTimes(int Suit)
	{
		if (this.myStrategy == Player.Strategy.STRATEGY_TAKE_ALL)
		{
			return false;
		}
		else
		{

			return AI_SkipTimes[Suit] > 0;
		}
	}

	private bool isTrashSuit(int iSuit)
	{
		return TrashSuitCount[iSuit] > 0;
	}

	public void DecreaseTrashSuits(int suit)
	{
		// Counts down to 0 at most and leaves the -1 marker of a bid suit unchanged.
		if (TrashSuitCount[suit] > 0)
			TrashSuitCount[suit]--;
	}

	private bool hasTrashSuit()
	{
		for (int i = 0; i < Dealer.NUM_SUITS; i++)
		{
			if (TrashSuitCount[i] > 0)
				return true;
		}
		
		return false;
	}
	
	
	public void setupTrumpChances()
	{
		int numSpades = getMySuitCount(SPADES);
		float numSpadesToIterate = numSpades; 
		float numberOfSaveCards = 0f;
		// Expected rank for the next top spade. It falls by one for each spade met in unbroken
		// order from the highest rank, which assumes the hand lists spades from high to low.
		int currentCardRank = Dealer.HIGHEST_CARD_RANK;
		
		int spadeCount = 0;
		
		int currentCard = 0;
		
		bool hasAceSpades = false;
		
		//foreach determine how many cards we own in the current suit and determine suit chance
		foreach (PlayerCard card in hand)
		{
			if (card.getSuit() == SPADES)//same suit
			{
				//examine the rank
				//if the rank is the same as the currentCardRank
				currentCard = card.getRank();
				// Only an unbroken run from the highest rank counts as save cards. hasAceSpades is
				// therefore set only when the highest spade is held.
				if (currentCard == currentCardRank)
				{
					hasAceSpades = true;
					currentCardRank--;
					numberOfSaveCards ++;
				}
				else if (currentCard >= 6)
				{
					// A lower spade, rank 6 or above, is marked as able to outlast the higher ones
					// when enough of the remaining spade count is left to cover its outstanding
					// higher cards. The covering spades are then used up.
					if (numSpades - card.getHighCount() - 1 >= 0)
					{
						numSpades--;
						card.bOutlast = true;
					}
				}
			}
		}
		

		
		// Only spades outside the top run can be used for ruffing other suits.
		numSpadesToIterate -= numberOfSaveCards;
		
		float tempTrump = 0f;
		
		for (int i = 0; i < Dealer.NUM_SUITS; i++)
		{
			if (numSpadesToIterate <= 0)
				break;
			
			// numSpades is reused here as the size of suit i, not as a spade count.
			numSpades = getMySuitCount(i);
			
			if (i != SPADES) //can't be the spade suit
			{
				
				if (0 == numSpades)
				{
					// A void is worth up to 3 ruffs, a singleton 2, a doubleton 1.5 and three
					// cards 0.5. Each ruff uses up the same amount of spare spades. Suits of four
					// or more add nothing.
					tempTrump += 3f;
					//*******  Dont Modify yet ********************
					numSpadesToIterate -= 3f;
				}
				else if(1 == numSpades )
				{
					//if this happens this should make it hard for the AI to bid 6
					//This is where the AI is hoodwinked
					
					tempTrump += 2f;
					//*******  Dont Modify yet ********************
					numSpadesToIterate -= 2f;
				}
				else if (2 == numSpades)
				{
					tempTrump += 1.5f;
					
					//*******  Dont Modify yet ********************
					numSpadesToIterate -= 1.5f;
				}
				else if (3 == numSpades)
				{
					tempTrump += .5f;
					//*******  Dont Modify yet ********************
					numSpadesToIterate -= .5f;
				}
				
			}
			else
			{
				spadeCount = numSpades;
			}
		}


	// Spare spades left after the ruffs add length tricks, less a margin that shrinks as the spade
	// count grows and shrinks further when the top spade is held. For example, 6 spades with the
	// top spade and 2.5 spares left add 2.5 - 1.5 = 1.
	if (spadeCount >= 9 && numSpadesToIterate > 0)
	{
			float trumpMod = 0.5f;
			tempTrump += Mathf.Max (0f, ( numSpadesToIterate - trumpMod ) );
		Debug.Log("Trump Chances Change: " + tempTrump);

	}
	else if (spadeCount >= 7 && numSpadesToIterate > 0)
	{
		float trumpMod = 1f;
		tempTrump += Mathf.Max (0f, ( numSpadesToIterate - trumpMod ) );
		Debug.Log("Trump Chances Change: " + tempTrump);
	}
	else if (spadeCount >= 5  && numSpadesToIterate > 0)
	{
		float trumpMod = 2f;
		if (hasAceSpades) {
			trumpMod = 1.5f;
		}
			tempTrump += Mathf.Max (0f, ( numSpadesToIterate - trumpMod ) );
		Debug.Log("Trump Chances Change: " + tempTrump);

	}
	else if (spadeCount >= 3 && numSpadesToIterate > 0)
	{
		float trumpMod = 3f;
		if (hasAceSpades) {
			trumpMod = 2f;
		}

			tempTrump += Mathf.Max (0f, ( numSpadesToIterate - trumpMod ) );
		Debug.Log("Trump Chances Change: " + tempTrump);

	}

	changeTrumpChances(tempTrump);
	
	//before we dtermine the handvalue according so trump we will set up the trump chances member variable.
	
	}


	public bool canBidBlind(Player.MyBidTypes mybidType)
	{
		// A revealed hand can never bid blind. AI players below SKILL_4 can't either.
		if (this.isHandRevealed == true)
			return false;

		if (ishuman == false && attributeSkill < (int)PlayerProperties.AttributeSkill.SKILL_4)
		{
			return false;
		}

		int myScore = getPlayerScore();
		
		//check if its blind six
		if (mybidType == Player.MyBidTypes.BIDTYPE_BLIND_SIX && Dealer.MAX_BLIND6 != -1)
		{
			
			//are we cool to bid blindsix in the game setup.
			if (this.iNumBlind6 < Dealer.MAX_BLIND6 || Dealer.MAX_BLIND6 == 0)
			{
				
				for (int otherPlayerID = 0; otherPlayerID < Dealer.MAXPLAYERS ; otherPlayerID++)
				{
					if (otherPlayerID != this.ID)
					{
						//If were within the min score we can consider bidding blind six
						if (Dealer.dealer.gamePlayers[otherPlayerID].getPlayerScore() >= myScore + Dealer.BLIND_SIX_MIN)
						{
							Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<Player score " + Dealer.dealer.Players[otherPlayerID].GetComponent<Player>().getPlayerScore() +
							          " my Score: " + myScore );
							return true;
						}
					}
					
				}
				
			}
			

		}
		//spades we can always go into here
		else if (mybidType == Player.MyBidTypes.BIDTYPE_SPADES)
		{
			return true;
		}
		
		
		return false;
	}

	public bool canBidBlindAny()
	{
		if (this.isHandRevealed == true)
			return false;
		
		return true;
	}

	private void AI_getSetBidValue(bool bidBlind6, bool barelyBlindSix,  float fbid, int cardsWithBid )
	{
		Debug.Log("************************ getSetBidValue *************************** fbid: " + fbid);
		//IF the AI takes it takes it...
		//unless one bid the other boid is in trouble

		if (bidBlind6 == true)
		{
			setMyBidType(Dealer.BLIND_SIX, false);
			
			//if it was close cause of the last player set the strategy
			if (ishuman == false && barelyBlindSix == true)
			{
				setStrategy(Strategy.STRATEGY_BARLEY_BLIND_SIX);
			}


			iBid = getMyBidFaceValue(Dealer.BLIND_SIX);
		}
		else if (AI_ShouldAlterBid(ref fbid) == false)
		{
			
			// Mathf.Round rounds halves to the even integer, so fbid minus iBidSet can be negative
			// and then adds no extra bids. For example, 2.5 becomes 2, but 2.6 becomes 3 with a
			// difference of -0.4.
			int iBidSet = (int)Mathf.Round(fbid);
			int extraBids = 0; //in case AI player needs to bag for last player

			// The dealer bids last and may pad the bid to soak up tricks that would otherwise
			// become bags. For example, fbid 2.4 with a table total of 8 rounds to 2, and the
			// remainder 0.4 asks for 2 extra before AI_convertExtraBagsToBid adjusts them.
			if (isLastPlayerToBid() )
			{
				//There is an issue with the face value of 1.5 causing it to bid 1 and getting checked... 
				//then failing the contract and getting a bag which does not need to happen.

				if (Game.CardGame.TOTAL_BID + iBidSet <= 12 )
				{

					float fRoundedDown = (float)iBidSet;
					if ( (fbid - fRoundedDown) > .3f)
					{
						extraBids += 2;
					}
					else if ( (fbid - fRoundedDown) > 0f)
					{
						extraBids++;
					}

					AI_convertExtraBagsToBid(ref extraBids, iBidSet, cardsWithBid);


					Debug.Log ("Preventing Bags1: " + (fbid - fRoundedDown));

				}
				else if (Game.CardGame.TOTAL_BID + iBidSet < 15)
				{
					float fRoundedDown = (float)iBidSet;
					
					if ( (fbid - fRoundedDown) > .0f)
					{
						extraBids++;
					}

					AI_convertExtraBagsToBid(ref extraBids, iBidSet, cardsWithBid);


					Debug.Log ("Preventing Bags2: " + (fbid - fRoundedDown));
				}

				Debug.Log("Previous: " + fbid + " iBidset: " + iBidSet);
				iBidSet += extraBids;
				fbid += (float)extraBids;
				Debug.Log("New Bid Set too: " + fbid);
			}


			//our bid is < 1
			if (fbid <= 1)
			{

				// Nil is never chosen while the early tutorial applies.
				if (CheckTutorialSkipNeed() == false &&  AI_shouldBidNill() == true)
				{
					myBidType = Player.MyBidTypes.BIDTYPE_NILL;
					
					iBid = 0;

					RemoveAllBidValues();
				}
				else  if (AI_shouldBidOneFifty() == true)
				{
					myBidType = Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY;
					Debug.Log("AI was going to bid Nill but bid 1");
					iBid = 1;
				}
				else //turn it into a two
				{
					if (AI_shouldBidTwoForty() == true)
					{
						myBidType = Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY;
						
						Debug.Log("AI was going to bid Nill but bid 2");
						iBid = 2;
					}
					else
					{
						//if we got here we have a sucky hand
						//no need for removing bag values here.
						myBidType = Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY;

						Debug.Log("AI was going to bid Nill but be the last 1F");
						iBid = 1; //1
						// The fallback bid of 1 is a one-for-fifty bid, but its bid cards are
						// re-picked for the higher bid here.
						AI_GetCardsForNewHigherBids(iBid);
					}
				}
			}
			else if (fbid < 1.8f)
			{
				if (AI_shouldBidOneFifty() == true)
				{
					myBidType = Player.MyBidTypes.BIDTYPE_ONE_FOR_FIFTY;
					iBid = 1;
					
				}
				else if (AI_shouldBidTwoForty() == true)
				{
					myBidType = Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY;
					
					Debug.Log("AI was going to bid 1F");
					iBid = 2;
				}
				else
				{
					Debug.Log("AI was going to bid 1F");

					myBidType = Player.MyBidTypes.BIDTYPE_FACE_VALUE;

					iBid = 3;
				}
			}
			else if (fbid < 2.8)
			{
				//bid 2
				if (AI_shouldBidTwoForty() == true)
				{
					myBidType = Player.MyBidTypes.BIDTYPE_TWO_FOR_FORTY;
					iBid = 2;
				}
				else
				{
					Debug.Log("AI was going to bid 2F");
					myBidType = Player.MyBidTypes.BIDTYPE_FACE_VALUE;
					iBid = 3;
				}
			}
			else if (iBidSet >= Dealer.SHOOT_MOON_BID)
			{
				myBidType = Player.MyBidTypes.BIDTYPE_SHOOT_MOON;
				iBid = Dealer.SHOOT_MOON_BID;
			}
			else
			{
				myBidType = Player.MyBidTypes.BIDTYPE_FACE_VALUE;
				iBid = iBidSet;
			}
		}
		else
		{
			//specific strategies will keep to their specific strategies
			if ( (int)myStrategy >= (int)Player.Strategy.STRATEGY_TAKE_ALL )
			{
				// Strategies at or above STRATEGY_TAKE_ALL in the enum order keep a bid of at
				// least 3.
				iBid = (int)Mathf.Round(fbid);
				//minimum bid 3 for any specialty strategy
				iBid = Math.Max(3, iBid);
				
				setMyBidType(iBid, false);

			}
			else
			{
				iBid = (int)Mathf.Round(fbid);
				
				setMyBidType(iBid, false);
				
				if (iBid == 0)
				{
					//removing bag values
					RemoveAllBidValues();
				}
			}
		}
		
		
		if (myBidType == Player.MyBidTypes.BIDTYPE_NOBID)
		{
			Debug.LogError("myBidType > MyBidTypes.BIDTYPE_NOBID");
		}
		
		// Announces the final bid. The table total is not changed here; AI_setMyBid adds it
		// afterward.
		AI_speakBidComment(iBid);
	}

	public PlayerCard getCardPlayedThisTurn()
	{
		return pCardPlayed;
	}

	private bool CheckTutorialSkipNeed()
	{
		// True only in single player, at table level 1 or below, with the tutorial on and not past
		// the winner stage.
		if (PlayerProperties.SINGLE_PLAYER == false)
		{
			return false;
		}
		if (PlayerProperties.PlayerProp.currentTableLevel > 1)
		{
			return false;
		}

		if (PlayerProperties.TAKE_TUTORIAL && PlayerProperties.TUTORIAL_STAGE <= Tutorial.TutorialStage.TUTORIALSTAGE_WINNER )
		{
			return true;
		}
		return false;
	}
	
	private bool isLastPlayerToBid()
	{
		// The dealer's seat bids last.
		return (Game.CardGame.DealerID == ID);
	}

	private bool isFirstPlayerToBid()
	{
		return (Game.CardGame.PlayersToBid == Dealer.MAXPLAYERS);
	}

	public bool hasBidThisTurn()
	{
		if (iBid == -1)
			return false;
		
		if (myBidType == Player.MyBidTypes.BIDTYPE_NOBID)
			return false;
		
		return true;
	}

	//for the list of DQueries and viewhumanpopup
	public void SetHumanPlayerBid(int iSet, bool viewpopup)
	{
		
		setMyBidType( iSet, false);
		
		iBid = getMyBidFaceValue(iSet);

		// Only the local human's own hand is revealed on bidding. Every other player's bid is
		// announced aloud instead.
		bool isMyPlayer = ishuman && Dealer.CardDealer.DEALER_LOCALPLAYERID == ID;
		if (isMyPlayer)
		{
			if ( isHandRevealed == false)
			{
				revealCards();
			}
		}
		else
		{
			Game.CardGame.AI_speakBid(iBid, GuiPos, -1, myBidType);
		}

		// The table total grows only when viewpopup is set. Other callers must add the bid
		// themselves, or it is not counted.
		if (viewpopup)
		{
			Game.CardGame.TOTAL_BID += iBid;
		}
		
		//need to determine autotricks
		setupAutoTricks();
		
		Debug.Log("********************Player setBid: " + GetCutthroatName() + " bid is:" + iBid + " Total Bids: " + Game.CardGame.TOTAL_BID);
	}
	//for the AI player
	public void AI_setMyBid()
	{
		// Adds the bid chosen by AI_getSetBidValue to the table total. It must run only once per
		// bid, or the total counts the bid twice.
		Game.CardGame.TOTAL_BID += iBid;
	}
	
	
	public void changeAutoTricks(PlayerCard card, int iChange, bool reEvaluate)
	{
		if (card != null)
		{
			// The count never drops below 0. The card is flagged as an auto trick when the change
			// is positive and unflagged otherwise.
			iNumAutoTricks += iChange;
			iNumAutoTricks = System.Math.Max(0, iNumAutoTricks);
			card.setAutoTrick((iChange > 0) ? true : false);
		}
		
		
		if (reEvaluate)
		{
			PlayerCard currentCard = card;
			int debugTest = 1;
			
			// Extends a chain from the given card through unplayed trumps exactly one rank lower,
			// flagging each one. The chain grows only while the hand lists them from high to low.
			// card must be non-null here because its rank is read.
			foreach (PlayerCard newCard in hand)
			{
				if (newCard.isPlayed() == false && newCard.isTrump() && (newCard != currentCard))
				{
					int iDiff = currentCard.getRank() - newCard.getRank();
					if (iDiff == 1)
					{
						debugTest++;
						newCard.setAutoTrick(true);
						
						currentCard = newCard;
					}
				}
			}
			
			// The chain length, starting at 1 for the given card, is expected to equal the running
			// auto-trick count.
			if (debugTest != iNumAutoTricks)
			{
				Debug.LogError("debugTest != iNumAutoTricks");
			}
		}
		
	}

	public bool IsHuman
	{
		get { return ishuman; }
		set { ishuman = value; }
	}
	
	public void setID(int id)
	{
		ID = id;
	}
	
	public int getID()
	{
		return ID;
	}
	
	public int GetID
	{
		get { return ID; }
		set { ID = value; }
	}
	
	public bool isLastPlayer()
	{
		return bLastPlayer;
	}
	
	public void setLastPlayer(bool bSet)
	{
		bLastPlayer = bSet;
	}	
	
	public void setPosition(Vector3 vector)
	{
		playerPos = vector;
	}
	
	public bool isMidPlayer()
	{
		if (Game.CardGame.MidPlayer != null && Game.CardGame.MidPlayer.ID == ID)
		{
			return true;
		}
		return false;
	}
	
	public Vector3 getPosition()
	{
		return playerPos;
	}
	
	private Player getOtherOpponent(Player checkPlayer)
	{
		// Returns the first game player that is neither this player nor checkPlayer, or null after
		// logging if there is none.
		foreach (Player otherPlayer in Dealer.dealer.gamePlayers)
		{
			if (getID() != otherPlayer.getID() && checkPlayer.getID() != otherPlayer.getID() )
			{
				return otherPlayer;
			}
		}
		Debug.LogError ("getOtherOpponent = null");
		return null;
	}

	private Player getOtherOpponent(int checkPlayerID)
	{
        // Searches tourneyOpponents instead and returns the first one whose ID differs from the
        // given one.
        foreach (Player otherPlayer in tourneyOpponents)
		{
            if (checkPlayerID != otherPlayer.getID())
			{
				return otherPlayer;
			}
		}
		
		Debug.LogError ("getOtherOpponent = null");
		return null;
	}

	public void addCard(int deal, PlayerCard playercard)
	{
		// deal is the slot index. Only the slot just past the end is rejected; other out-of-range
		// values are not checked.
		if (deal == Dealer.MAXCARDS_INHAND)
		{
			Debug.LogError("No room for card!!");
			return;
		}
		
		hand[deal] = playercard;
		// Suit counts are kept here as cards arrive and reduced in setCardPlayed.
		// setCardPlayedOnLoad and setPlayerSuitCount bypass this bookkeeping.
		mySuitCount[playercard.getSuit()]++;	
		playercard.setOwnerID(ID);
	}

	


	public int getMySuitCount(int iSuit)
	{
		return mySuitCount[iSuit];
	}
	public bool hasSuitCount(int iSuit)
	{
		return (mySuitCount[iSuit] > 0) ? true : false;
	}

	public bool isLastCard()
	{
		int iCountUp = 0;
		
		for (int i = 0; i < Dealer.NUM_SUITS; i++)
		{
			iCountUp += mySuitCount[i];
		}

		// True when exactly one card remains across all suits.
		return (iCountUp == 1) ? true : false;
	}

	private bool getTakeTrick(PlayType playType)
	{
		bool backValue = false;
		
		switch (playType)
		{
		// These five play types aim to win the trick. Any other type returns false.
		case Player.PlayType.PLAYTYPE_TAKE_LOW_SLUFF_HIGH:
		case Player.PlayType.PLAYTYPE_TAKE_LOW_SLUFF_LOW:
		case Player.PlayType.PLAYTYPE_HIGH_BID_CARDS:
		case Player.PlayType.PLAYTYPE_HIGH_NON_BID_CARDS:
		case Player.PlayType.PLAYTYPE_HIGH_CARDS:
			backValue = true;
			break;
		default:
			break;
		}
		return backValue;
	}

	public bool isLastSuitPlayable(int iSuit)
	{
		bool backValue = false;

		// Returns true only when spades are the sole other suit held and are not yet broken. Any
		// other held suit gives false. Holding nothing outside iSuit also gives false.
		for (int i = 0; i < mySuitCount.Length; i++)
		{
			if (iSuit != i && mySuitCount[i] != 0)
			{
				if (i == SPADES && !Game.CardGame.isSpadesBroke())
				{
					backValue = true;
				}
				else 
				{
					return false;
				}
			}
		}

		return backValue;
	}


	public void changePlayerSuitCount(int iSuit, int iChange)
	{		
		//this must be a +- number
		mySuitCount[iSuit] = mySuitCount[iSuit] + iChange;

		// A negative count is only logged, not clamped.
		if (mySuitCount[iSuit] < 0)
		{
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!mySuitCount[iSuit] < 0!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!)");
		}
	}
	public void setPlayerSuitCount(int iSuit, int iValue)
	{
		mySuitCount[iSuit] = iValue;
	}
	public int getCheapyChance(int iSuit)
	{
		return aiCheapyChance[iSuit];
	}

	public bool hasCheapyChance(int iSuit)
	{
		return (aiCheapyChance[iSuit] > 0) ? true : false;
	}

	public void changeCheapyChance(int iSuit, int iChange)
	{
		aiCheapyChance[iSuit] += iChange;
	}
	public void setCheapyChance(int iSuit, int iValue)
	{
		aiCheapyChance[iSuit] = iValue;
	}

	public PlayerCard getBeatCard(PlayerCard pCard)
	{
		return null;
	}

	public bool HasPlayedCard()
	{
		return (pCardPlayed != null);
	}

	public PlayerCard getCardPlayed()
	{
		return pCardPlayed;
	}

	public void setCardPlayed(PlayerCard pCard)
	{
		pCardPlayed = pCard;
		if (pCardPlayed != null)
		{
				// Playing a card reduces its suit count. The on-load setter below leaves counts
				// unchanged, so restored state is not reduced a second time.
				changePlayerSuitCount(pCard.getSuit(), -1);
		}
	}

	public void setCardPlayedOnLoad(PlayerCard pCard)
	{
		pCardPlayed = pCard;
	}
	public PlayerCard getPlayerCard(int iCard)
	{
		return hand[iCard];
	}

	public List<PlayerCard> GetSortedCards(bool sort)
	{
		// Collects every active object tagged "Card" in the scene, from all players. With none
		// found, it logs and returns an empty list.
		GameObject[] cardObjects = GameObject.FindGameObjectsWithTag("Card");
		
		if (cardObjects.Length <= 0)
		{
			Debug.LogError("GetSortedCards lenth 0");
		}
		
		List<PlayerCard> sortedCards = new List<PlayerCard>();
		
		for (int i = 0; i < cardObjects.Length; i++)
		{
			sortedCards.Add(cardObjects[i].GetComponent<PlayerCard>());
		}
		
		if (sort)
		{
			// Sorts ascending by DeckID.
			sortedCards.Sort(delegate(PlayerCard card1, PlayerCard card2)
			                 { return card1.DeckID.CompareTo(card2.DeckID); } );
		}
		return sortedCards;
	}

	public void onLoadHandSortByIDs()
	{
		//this is so we can load 
		List<PlayerCard> hand = GetHandSortedByIDs(true);
		
		// Requires GetHandSortedByIDs to return a full hand; a shorter list would run past its
		// end.
		for (int i = 0; i < Dealer.MAXCARDS_INHAND; i++)
		{
			this.hand[i] = hand[i];
			
			// In debug mode, AI cards are shrunk by the debug vector.
			if (Game.DebugMe == true && ishuman == false)
			{
				this.hand[i].transform.localScale -= Game.DebugCardVector;
			}
			
		}
	}

	public List<PlayerCard> GetHandSortedByIDs(bool sort)
	{
		//grab all card objects
		List<PlayerCard> sortedCards = (GetSortedCards(true));
		List<PlayerCard> hand = new List<PlayerCard>();
		
		for (int i = 0; i < sortedCards.Count; i++)
		{
			if (sortedCards[i].getOwnerID() == ID)
			{
				hand.Add(sortedCards[i].GetComponent<PlayerCard>());
			}
		}
		
		// A full hand is sorted by card ID from highest to lowest, since card2 is compared with
		// card1. A partial hand stays in DeckID order.
		if (sort && hand.Count == Dealer.MAXCARDS_INHAND)
		{
			hand.Sort(delegate(PlayerCard card1, PlayerCard card2) 
			          { return card2.getID().CompareTo(card1.getID()); } );
		}
		
		return hand;
	}
}
