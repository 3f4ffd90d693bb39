/*
 * Saves and restores a card game's table state as a fixed-order binary record: turn and bidding
 * scalars, the last card of each seat, every card in the deck, then every player with per-suit and
 * per-opponent AI arrays. GetSaveGameBase64String builds that record and Base64-encodes it, and
 * SaveGameBase64ToFile wraps the string with BinaryFormatter in a file under
 * Application.persistentDataPath. LoadSavedGame resolves a path, unwraps the string through a
 * binder that refuses every type lookup, and passes it to LoadSavedGameFrom64BaseString. That
 * method reads the fields back in the same order, then rebuilds references, counts, UI and turn
 * flow. SerializeSaveGameData returns raw bytes in a related layout that has its own leading and
 * trailing fields.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public partial class Game : MonoBehaviour
{ 
	/// <summary>
	/// Binder for loading save files: any record that asks it to resolve a type makes Deserialize
	/// throw, so the load can only succeed on data that needs no binding, such as the single string
	/// that SaveGameBase64ToFile writes.
	/// </summary>
	private sealed class SaveStringBinder : SerializationBinder
	{
		/// <summary>
		/// Ignores both arguments and always throws, naming the rejected type in the message.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	//11/2/19 sortinglayer saved
	public byte[] SerializeSaveGameData()
	{
		// Both streams are disposed when the method returns, so ToArray is taken inside the using
		// blocks, before the stream is closed.
		using (MemoryStream m = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(m))
			{
				// Loop counters shared by the deck loop and the nested player loops below.
				int i = 0 , j =0;

				// This layout starts with the local player ID and has no tutorial stage, table
				// level or save type, so it does not match what LoadSavedGameFrom64BaseString
				// reads.
				writer.Write(Dealer.dealer.DEALER_LOCALPLAYERID);
				writer.Write(DealerID);
				writer.Write(GameWinnerID);
				writer.Write(CardsPlayedThisTurn);
				writer.Write(NextPlayer);
				writer.Write(Num_Cards_Played);
				writer.Write(NextPlayerToBid);
				writer.Write(PlayersToBid);
				writer.Write(HandWinnerPos);
				writer.Write(M_PlayersReady);
				writer.Write(M_ReadyForReset);
				writer.Write(GameTurn);
				writer.Write(HandsPlayed);
				writer.Write(Dealer.CardDealer.GAMESPLAYED);

				writer.Write(Dealer.TABLE_TOP_TYPE);
				
				writer.Write(NextPlayerReady);
				writer.Write(bHandTrumped);
				writer.Write(bResetCardSprites);
				writer.Write(bSpadesBroke);
				writer.Write(GameFinished);

				// A missing card or player is written as -1 so that every record keeps the same
				// length; on load, -1 means "leave the reference unset".
				if (LeadCard != null)
				{
					writer.Write(LeadCard.getDeckID);
				}
				else
				{
					writer.Write(-1);
				}
			
				if (HighCardPlayed != null)
				{
					writer.Write(HighCardPlayed.getDeckID);
				}
				else
				{
					writer.Write(-1);
				}


				if (WinningPlayer != null)
				{
					writer.Write(WinningPlayer.getID());
				}
				else
				{
					writer.Write(-1);
				}
			
				i = 0;
				// Writes one pair per seat, Dealer.MAXPLAYERS pairs in all, whatever the length of
				// gamePlayers.
				for (i = 0; i < Dealer.MAXPLAYERS; i++)
				{
					writer.Write(iLastCardIDs[i]);
					writer.Write(iLastCardPlayerIDs[i]);
				}

				i = 0;
				// Each BinaryWriter.Write call picks its overload from the static type of the
				// value, so these fields set the byte widths that the reader must match one for
				// one.
				for (i = 0; i < dealer.Deck.Length; i++)
				{
					writer.Write(dealer.Deck[i].OwnerID);
					writer.Write(dealer.Deck[i].captorID);
					writer.Write(dealer.Deck[i].DeckID);
					writer.Write(dealer.Deck[i].getSuit());
					writer.Write(dealer.Deck[i].getID());
					writer.Write(dealer.Deck[i].iRank);
					writer.Write(dealer.Deck[i].CatchAward);
					writer.Write(dealer.Deck[i].looseBagAward);
					writer.Write(dealer.Deck[i].HighLow[0]);
					writer.Write(dealer.Deck[i].HighLow[1]);
					writer.Write(dealer.Deck[i].fPlayerBid);
					writer.Write(dealer.Deck[i].fBidValue);
					writer.Write(dealer.Deck[i].bPlayed);
					writer.Write(dealer.Deck[i].isBid());
					writer.Write(dealer.Deck[i].bCheapy);
					writer.Write(dealer.Deck[i].bOutlast);
					writer.Write(dealer.Deck[i].bAutoTrick);
					writer.Write(dealer.Deck[i].Placed);
					writer.Write(dealer.Deck[i].Animate);
					writer.Write(dealer.Deck[i].TrickTaken);
					writer.Write(dealer.Deck[i].AnimateRandom);	
					writer.Write(dealer.Deck[i].LowCardSkipped);
					// The sorting layer name is written as a length-prefixed string and needs a
					// SpriteRenderer on every card object.
					writer.Write(dealer.Deck[i].gameObject.GetComponent<SpriteRenderer>().sortingLayerName);
				}

				i = 0;
				// Per-player block; its field order must match the player loop in the loader.
				for (i = 0; i < dealer.gamePlayers.Length; i++)
				{	
					writer.Write(dealer.gamePlayers[i].GetNumTrumpTricks);
					writer.Write(dealer.gamePlayers[i].GetPotentialBagsTaken);
					writer.Write(dealer.gamePlayers[i].iNumNoTrickSpades);
					writer.Write(dealer.gamePlayers[i].catchAward);
					writer.Write(dealer.gamePlayers[i].looseBagAward);
					writer.Write(dealer.gamePlayers[i].iBid);
					writer.Write(dealer.gamePlayers[i].getTricks());
					writer.Write(dealer.gamePlayers[i].GetBagsThisHand);
					writer.Write(dealer.gamePlayers[i].GetNumBlind6);
					writer.Write(dealer.gamePlayers[i].NumSwashbucklingSpree);
					writer.Write(dealer.gamePlayers[i].iBags);
					writer.Write(dealer.gamePlayers[i].PlayerScore);
					writer.Write(dealer.gamePlayers[i].PlayerHealth);
					writer.Write(dealer.gamePlayers[i].getDoublins());
					writer.Write(dealer.gamePlayers[i].ID);
					// The strategy enum is cast to int so that it is stored as four bytes, and it
					// is cast back on load.
					int value = (int)dealer.gamePlayers[i].myStrategy;	
					writer.Write(value);
					writer.Write(dealer.gamePlayers[i].FBid);
					writer.Write(dealer.gamePlayers[i].getTrumpChances());
					writer.Write(dealer.gamePlayers[i].isHandRevealed);
					writer.Write(dealer.gamePlayers[i].IsHuman);
					writer.Write(dealer.gamePlayers[i].GetCutthroatName());
				
					//  11-29-18 save awardCardName so card can be retreived from Resources during load
					writer.Write(dealer.gamePlayers[i].awardCardName);   


					// The card in front of the player is stored as its DeckID, or -1 when there is
					// none.
					if (dealer.gamePlayers[i].getCardPlayed() != null)
					{
						writer.Write(dealer.gamePlayers[i].getCardPlayed().DeckID);
						Debug.Log("Serialize: "+dealer.gamePlayers[i].name 
							+ " has Played the "+ dealer.gamePlayers[i].getCardPlayed().name + "");
					}
					else
					{
						writer.Write(-1);
					}
				

					// Per-suit AI data, Dealer.NUM_SUITS entries of each array.
					for (j = 0; j < Dealer.NUM_SUITS; j++)	
					{
						writer.Write(dealer.gamePlayers[i].getCheapyChance(j));
						writer.Write(dealer.gamePlayers[i].GetTrashSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_SkipTimes[j]);
						writer.Write(dealer.gamePlayers[i].GetTrashSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].AI_gameSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].AI_OutOfSuit[j]);
					}
	
					j = 0;
					// Per-seat AI flags, one set for each of Dealer.MAXPLAYERS seats.
					for (j = 0; j < Dealer.MAXPLAYERS; j++)	
					{
						writer.Write(dealer.gamePlayers[i].AI_isPlayerAllSpades(j));
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldFeedPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldBagPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldCoverPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldSetPlayer[j]);
					}
					// Written once inside each player iteration, so the timer value repeats once
					// per player.
					writer.Write(PlayerProperties.LB_BOMB_TIMER);
				}

				return m.ToArray();
			}
		}
	}

	//11/2/19 sortinglayer saved
	public string GetSaveGameBase64String(SaveGameType saveType)
	{
		// Produces the payload that LoadSavedGameFrom64BaseString expects; any field added,
		// removed or moved here must be mirrored there at the same position.
		using (MemoryStream m = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(m))
			{
				int i = 0 , j =0;
				writer.Write(DealerID);
				writer.Write(GameWinnerID);
				writer.Write(CardsPlayedThisTurn);
				writer.Write(NextPlayer);
				writer.Write(Num_Cards_Played);
				writer.Write(NextPlayerToBid);
				writer.Write(PlayersToBid);
				writer.Write(HandWinnerPos);
				writer.Write(M_PlayersReady);
				writer.Write(M_ReadyForReset);
				writer.Write(GameTurn);
				writer.Write(HandsPlayed);
				writer.Write(Dealer.CardDealer.GAMESPLAYED);

				writer.Write(Dealer.TABLE_TOP_TYPE);
				
				writer.Write(NextPlayerReady);
				writer.Write(bHandTrumped);
				writer.Write(bResetCardSprites);
				writer.Write(bSpadesBroke);
				writer.Write(GameFinished);

				// The tutorial stage enum is stored as an int; the loader casts it back to
				// Tutorial.TutorialStage.
				writer.Write((int)PlayerProperties.TUTORIAL_STAGE);

				if (LeadCard != null)
				{
					writer.Write(LeadCard.getDeckID);
				}
				else
				{
					writer.Write(-1);
				}
			
				if (HighCardPlayed != null)
				{
					writer.Write(HighCardPlayed.getDeckID);
				}
				else
				{
					writer.Write(-1);
				}


				if (WinningPlayer != null)
				{
					writer.Write(WinningPlayer.getID());
				}
				else
				{
					writer.Write(-1);
				}
				// The table level and save type come after the three reference IDs and before the
				// last-card pairs, which is where the loader reads them.
				writer.Write(PP.currentTableLevel);

				// Stored so that FinishLoadGame receives the kind of save this was.
				writer.Write((int)saveType);
				
				
				i = 0;
				for (i = 0; i < Dealer.MAXPLAYERS; i++)
				{
					writer.Write(iLastCardIDs[i]);
					writer.Write(iLastCardPlayerIDs[i]);
				}

				i = 0;
				for (i = 0; i < dealer.Deck.Length; i++)
				{
					writer.Write(dealer.Deck[i].OwnerID);
					writer.Write(dealer.Deck[i].captorID);
					writer.Write(dealer.Deck[i].DeckID);
					writer.Write(dealer.Deck[i].getSuit());
					writer.Write(dealer.Deck[i].getID());
					writer.Write(dealer.Deck[i].iRank);
					writer.Write(dealer.Deck[i].CatchAward);
					writer.Write(dealer.Deck[i].looseBagAward);
					writer.Write(dealer.Deck[i].HighLow[0]);
					writer.Write(dealer.Deck[i].HighLow[1]);
					writer.Write(dealer.Deck[i].fPlayerBid);
					writer.Write(dealer.Deck[i].fBidValue);
					writer.Write(dealer.Deck[i].bPlayed);
					writer.Write(dealer.Deck[i].isBid());
					writer.Write(dealer.Deck[i].bCheapy);
					writer.Write(dealer.Deck[i].bOutlast);
					writer.Write(dealer.Deck[i].bAutoTrick);
					writer.Write(dealer.Deck[i].Placed);
					writer.Write(dealer.Deck[i].Animate);
					writer.Write(dealer.Deck[i].TrickTaken);
					writer.Write(dealer.Deck[i].AnimateRandom);	
					writer.Write(dealer.Deck[i].LowCardSkipped);
					writer.Write(dealer.Deck[i].gameObject.GetComponent<SpriteRenderer>().sortingLayerName);
				}

				i = 0;
				// Player block in the same order as SerializeSaveGameData, without the trailing
				// timer.
				for (i = 0; i < dealer.gamePlayers.Length; i++)
				{	
					writer.Write(dealer.gamePlayers[i].GetNumTrumpTricks);
					writer.Write(dealer.gamePlayers[i].GetPotentialBagsTaken);
					writer.Write(dealer.gamePlayers[i].iNumNoTrickSpades);
					writer.Write(dealer.gamePlayers[i].catchAward);
					writer.Write(dealer.gamePlayers[i].looseBagAward);
					writer.Write(dealer.gamePlayers[i].iBid);
					writer.Write(dealer.gamePlayers[i].getTricks());
					writer.Write(dealer.gamePlayers[i].GetBagsThisHand);
					writer.Write(dealer.gamePlayers[i].GetNumBlind6);
					writer.Write(dealer.gamePlayers[i].NumSwashbucklingSpree);
					writer.Write(dealer.gamePlayers[i].iBags);
					writer.Write(dealer.gamePlayers[i].PlayerScore);
					writer.Write(dealer.gamePlayers[i].PlayerHealth);
					writer.Write(dealer.gamePlayers[i].getDoublins());
					writer.Write(dealer.gamePlayers[i].ID);
					int value = (int)dealer.gamePlayers[i].myStrategy;	
					writer.Write(value);
					writer.Write(dealer.gamePlayers[i].FBid);
					writer.Write(dealer.gamePlayers[i].getTrumpChances());
					writer.Write(dealer.gamePlayers[i].isHandRevealed);
					writer.Write(dealer.gamePlayers[i].IsHuman);
					writer.Write(dealer.gamePlayers[i].GetCutthroatName());
				
					//  11-29-18 save awardCardName so card can be retreived from Resources during load
					writer.Write(dealer.gamePlayers[i].awardCardName);   


					if (dealer.gamePlayers[i].getCardPlayed() != null)
					{
						writer.Write(dealer.gamePlayers[i].getCardPlayed().DeckID);
						Debug.Log("Serialize: "+dealer.gamePlayers[i].name 
							+ " has Played the "+ dealer.gamePlayers[i].getCardPlayed().name + "");
					}
					else
					{
						writer.Write(-1);
					}

					for (j = 0; j < Dealer.NUM_SUITS; j++)	
					{
						writer.Write(dealer.gamePlayers[i].getCheapyChance(j));
						writer.Write(dealer.gamePlayers[i].GetTrashSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_SkipTimes[j]);
						writer.Write(dealer.gamePlayers[i].GetTrashSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].AI_gameSuitCount[j]);
						writer.Write(dealer.gamePlayers[i].AI_OutOfSuit[j]);
					}

					j = 0;
					for (j = 0; j < Dealer.MAXPLAYERS; j++)	
					{
						writer.Write(dealer.gamePlayers[i].AI_isPlayerAllSpades(j));
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldFeedPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldBagPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldCoverPlayer[j]);
						writer.Write(dealer.gamePlayers[i].Get_AI_ShouldSetPlayer[j]);
					}

				}

				// Base64 turns every 3 bytes into 4 characters, for example a 300-byte record into
				// a 400-character string.
				byte[] bytes = m.ToArray();
				return Convert.ToBase64String(bytes);
			}
		}
	}

	/// <summary>
	/// Writes a save through the same path as a normal save, tagged with no particular save type.
	/// </summary>
	public void DebugSaveGame64Base ()
	{
		SaveGameBase64ToFile(SaveGameType.SAVEGAME_NOTYPE);
	}

	/// <summary>
	/// Builds a file path, creates the file, and stores the Base64 state string in it as one
	/// BinaryFormatter string record.
	/// </summary>
	public void SaveGameBase64ToFile (SaveGameType saveType)
	{
	
		// Base name used when no other path is chosen; ".dat" is appended below.
		string saveName = "bytesave0";
		bool multiPlayerFolderUsed = false;
		bool autoSave = false;
		// Raises the SAVING flag before any file work.
		SAVING = true;
		if (multiPlayerFolderUsed)
		{
			if ( !Directory.Exists(Application.persistentDataPath + "/Multiplayer"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Multiplayer");
			}
		}

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file;
		//Set path
		if (autoSave)
		{
			// Auto-save names are relative and begin with "/" because they are added to
			// persistentDataPath when the file is created.
			if (!DebugMe) 
			{ 
				if ( PlayerProperties.PlayerProp.isLeaderBoardGame )
				{
					saveName = "/stateinfo.dat";
				}
				else if (multiPlayerFolderUsed)
				{
					saveName = "/Multiplayer/MultiPlayer_AutoSave.dat"; 
					if (saveType == SaveGameType.SAVEGAME_NOTYPE)
					{
						// A save with no type is tagged as a multiplayer auto-save in this branch.
						saveType = SaveGameType.SAVEGAME_MULTI_AUTOSAVE;
					}
				}
				else  
				{
					saveName = "/game.dat"; 
				}
			}
			else 
			{ 
					if ( PlayerProperties.PlayerProp.isLeaderBoardGame )
					{
						saveName = "/stateinfo.dat";
					}
					else if ( !PlayerProperties.SINGLE_PLAYER )
					{
						saveName = "/MultiPlayer_AutoSave.dat"; 
					}
					else  
					{
						saveName = "/game.dat"; 
					}
			}

			file = File.Create(Application.persistentDataPath + saveName);
			Debug.Log("Autosaved at: " + Application.persistentDataPath + saveName);
		}
		else if (saveName != string.Empty)
		{
			// With both flags false as set above, the path is chosen here. In debug multiplayer
			// the master client writes test_M.dat and other clients write test.dat, so two debug
			// clients on one device do not share a file.
			if (DebugMe) 
			{ 
				if ( !PlayerProperties.SINGLE_PLAYER )
				{
					if (PhotonNetwork.isMasterClient)
					{
						saveName = Application.persistentDataPath + "/Multiplayer/test_M.dat";
					}
					else
					{
						saveName = Application.persistentDataPath + "/Multiplayer/test.dat";
					}
				}
				else
				{
					saveName = Application.persistentDataPath + "/" +saveName + ".dat";
				}
			}
			else if (multiPlayerFolderUsed)
			{
				saveName = Application.persistentDataPath + "/Multiplayer/" + saveName ;
			}
			else
			{
				// For example, "bytesave0" becomes persistentDataPath + "/bytesave0.dat".
				saveName = Application.persistentDataPath + "/" +saveName + ".dat";
			}
		}
		else
		{
			Debug.LogError("saveName == Nothing");
		}
		// File.Create replaces any existing file at this path.
		file = File.Create(saveName);

		string gameDataString = GetSaveGameBase64String(saveType);

		// The string, not the raw bytes, is the root object, which is what lets the loader's
		// binder refuse every type and still succeed.
		bf.Serialize(file, gameDataString);
		//Close File.

		file.Close();
	}

	/// <summary>
	/// Resolves a save path, reads the wrapped Base64 string and restores the game from it; if the
	/// file does not exist, nothing happens.
	/// </summary>
	public void LoadSavedGame (string fileName, bool Multi , bool reconnecting)
	{
		Debug.Log ("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~LoadSavedGame~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		string saveName = fileName;
		Debug.Log ("fileName: " + fileName);
		// An empty name picks the default auto-save file: leaderboard first, then multiplayer,
		// then single player, for example persistentDataPath + "/game.dat".
		if (fileName == string.Empty) {
			if (PlayerProperties.PlayerProp.isLeaderBoardGame) {
				saveName = "/stateinfo.dat";
			}  else if (Multi) {
				saveName = "/Multiplayer/MultiPlayer_AutoSave.dat";
			} else {
				saveName = "/game.dat";
			}
			saveName = Application.persistentDataPath + saveName;
		} else {
			// Given names are used as they are, with no ".dat" added, so the caller passes the
			// extension.
			if (PlayerProperties.SINGLE_PLAYER) {
				saveName = Application.persistentDataPath + "/" +saveName;
			} else if (DebugMe) {
				// Debug multiplayer loads ignore fileName and use the same master or client test
				// files that the debug save writes.
				if (PhotonNetwork.isMasterClient) {
					saveName = Application.persistentDataPath + "/Multiplayer/test_M.dat";
				} else {
					saveName = Application.persistentDataPath + "/Multiplayer/test.dat";
				}
			} else {
				saveName = Application.persistentDataPath + "/Multiplayer/" + saveName;
			}
			Debug.Log ("File LoadGame Path: " + saveName);
		}

		if (File.Exists (saveName)) {
			// Read the entire file and save the data.
			BinaryFormatter bf = new BinaryFormatter ();
			// Refuses every type binding, so the cast below can only see data that needs none.
			bf.Binder = new SaveStringBinder ();
			FileStream file = File.Open (saveName, FileMode.Open);
			string baseString = (string)bf.Deserialize (file);
			file.Close ();
			Debug.Log ("Start LoadSavedGameFrom64BaseString");
			LoadSavedGameFrom64BaseString (baseString);
			Debug.Log ("Finish LoadSavedGameFrom64BaseString");
		}
	}

	/// <summary>
	/// Restores the whole table from a Base64 string in the layout of GetSaveGameBase64String. A
	/// malformed string makes FromBase64String throw, and a short record makes a read throw partway
	/// through restoring state.
	/// </summary>
	public void LoadSavedGameFrom64BaseString(string baseString)
	{
		byte[] bytes = Convert.FromBase64String(baseString);
		int i = 0 , j = 0;

		Debug.Log("LoadSavedGameFrom64BaseString");
		// Cleared here and again at the end.
		PlayerProperties.PlayerProp.isCustomGame = false;
		using (MemoryStream m = new MemoryStream(bytes))
		{
			using (BinaryReader reader = new BinaryReader(m))
			{
				// Card and player references are kept as indexes until the deck and players are
				// filled in, because they point into dealer.Deck and dealer.gamePlayers.
				int iTempLeadID = -1;
				int iTempHighCard = -1;
				int iTempWnner = -1;
				// Called before any field is read.
				dealer.LoadGame();

				DealerID = reader.ReadInt32();
				GameWinnerID = reader.ReadInt32();
				CardsPlayedThisTurn = reader.ReadInt32();
				NextPlayer = reader.ReadInt32();
				Num_Cards_Played = reader.ReadInt32();
				NextPlayerToBid = reader.ReadInt32();
				PlayersToBid = reader.ReadInt32();
				HandWinnerPos = reader.ReadInt32();
				M_PlayersReady = reader.ReadInt32();
				M_ReadyForReset=reader.ReadInt32();
				GameTurn = reader.ReadInt32();
				HandsPlayed = reader.ReadInt32();
				Dealer.CardDealer.GAMESPLAYED = reader.ReadInt32();
				Dealer.TABLE_TOP_TYPE = reader.ReadInt32();
				NextPlayerReady = reader.ReadBoolean();
				bHandTrumped = reader.ReadBoolean();
				bResetCardSprites = reader.ReadBoolean();
				bSpadesBroke = reader.ReadBoolean();
				GameFinished = reader.ReadBoolean();
				// Read as an int and cast to the enum, matching the int written by the saver.
				int buffer = reader.ReadInt32();
				PlayerProperties.TUTORIAL_STAGE = (Tutorial.TutorialStage)buffer;
				iTempLeadID = reader.ReadInt32();
				iTempHighCard = reader.ReadInt32();
				iTempWnner = reader.ReadInt32();
				PP.currentTableLevel = reader.ReadInt32();
				// Kept until the end and passed to FinishLoadGame as a SaveGameType.
				int iAutoSaveType = reader.ReadInt32();

				j = 0;
				for (j = 0; j < Dealer.MAXPLAYERS; j++)
				{
					iLastCardIDs[j] = reader.ReadInt32();
					iLastCardPlayerIDs[j] = reader.ReadInt32();
				}

				// The animation count starts at the number of cards already on the table this
				// turn.
				CardPlayedAnimationCount = CardsPlayedThisTurn;

				i = 0;
				for (i = 0; i < dealer.Deck.Length; i++)
				{
					dealer.Deck[i].OwnerID = reader.ReadInt32();
					dealer.Deck[i].captorID = reader.ReadInt32();
					// Each card's fields are overwritten in array order, so the card at position i
					// takes the saved state of the card saved at position i.
					dealer.Deck[i].DeckID = reader.ReadInt32();
					dealer.Deck[i].setSuit(reader.ReadInt32());
					dealer.Deck[i].setID(reader.ReadInt32());
					dealer.Deck[i].iRank = reader.ReadInt32();
					dealer.Deck[i].CatchAward = reader.ReadInt32();
					dealer.Deck[i].looseBagAward = reader.ReadInt32();
					dealer.Deck[i].HighLow[0] = reader.ReadInt32();
					dealer.Deck[i].HighLow[1] = reader.ReadInt32();

					dealer.Deck[i].fPlayerBid = reader.ReadSingle();
					dealer.Deck[i].fBidValue = reader.ReadSingle();
					dealer.Deck[i].bPlayed = reader.ReadBoolean();
					dealer.Deck[i].setisBid ( reader.ReadBoolean());
					dealer.Deck[i].bCheapy = reader.ReadBoolean();
					dealer.Deck[i].bOutlast = reader.ReadBoolean();
					dealer.Deck[i].bAutoTrick = reader.ReadBoolean();
					dealer.Deck[i].Placed = reader.ReadBoolean();
					dealer.Deck[i].Animate = reader.ReadBoolean();
					dealer.Deck[i].TrickTaken = reader.ReadBoolean();
					dealer.Deck[i].AnimateRandom = reader.ReadBoolean();
					// Read as one byte; this matches the saver only while LowCardSkipped stays a
					// byte.
					dealer.Deck[i].LowCardSkipped = reader.ReadByte();
					dealer.Deck[i].gameObject.GetComponent<SpriteRenderer>().sortingLayerName = reader.ReadString();

					bool bAwardCard = false;
					// A card that was placed but whose trick was not taken is set up as an award
					// card.
					if (dealer.Deck[i].Placed && !dealer.Deck[i].TrickTaken)
					{
						bAwardCard = true;
					}
					dealer.Deck[i].FinishSetup(bAwardCard, dealer.Deck[i].gameObject.GetComponent<SpriteRenderer>().sortingLayerName , true);		
					if (dealer.Deck[i].GetSuit == Dealer.TRUMP_SUIT)
					{
						dealer.Deck[i].IsTrump = true;
					}
					if (dealer.Deck[i].IsPlayed)
					{
						// Every played card is reported again to the AI's tracking of played
						// cards, rebuilding what it knows about the table.
						SetCardPlayedForAI(dealer.Deck[i].iRank, dealer.Deck[i].GetSuit, dealer.Deck[i].OwnerID, true , true);
					}
				}

				dealer.setResolution();
				int[] cIDS= new int[dealer.gamePlayers.Length];

				i = 0;
				for (i = 0; i < dealer.gamePlayers.Length; i++)
				{	

					// Read as 16-bit values, so these two properties must be written as shorts for
					// the stream to stay aligned.
					dealer.gamePlayers[i].GetNumTrumpTricks = reader.ReadInt16();
					dealer.gamePlayers[i].GetPotentialBagsTaken = reader.ReadInt16();
					dealer.gamePlayers[i].iNumNoTrickSpades = reader.ReadInt32();
					dealer.gamePlayers[i].catchAward = reader.ReadInt32();
					dealer.gamePlayers[i].looseBagAward = reader.ReadInt32();
					dealer.gamePlayers[i].iBid = reader.ReadInt32();
					dealer.gamePlayers[i].setTricks (reader.ReadInt32());
					dealer.gamePlayers[i].GetBagsThisHand = reader.ReadInt32();
					dealer.gamePlayers[i].GetNumBlind6 = reader.ReadInt32();
					dealer.gamePlayers[i].NumSwashbucklingSpree = reader.ReadInt32();
					dealer.gamePlayers[i].iBags = reader.ReadInt32();
					dealer.gamePlayers[i].PlayerScore = reader.ReadInt32();
					dealer.gamePlayers[i].PlayerHealth = reader.ReadInt32();
					dealer.gamePlayers[i].changeDoublins(reader.ReadInt32());
					dealer.gamePlayers[i].ID = reader.ReadInt32();
					int value = reader.ReadInt32();
					dealer.gamePlayers[i].myStrategy = (Player.Strategy) value;
					dealer.gamePlayers[i].FBid = reader.ReadSingle();
					dealer.gamePlayers[i].setTrumpChances( reader.ReadSingle());
					dealer.gamePlayers[i].isHandRevealed = reader.ReadBoolean();
					dealer.gamePlayers[i].IsHuman = reader.ReadBoolean();
					dealer.gamePlayers[i].setName ( reader.ReadString());

				//  11-29-18 save awardCardName so card can be retreived from Resources during load
					dealer.gamePlayers[i].awardCardName = reader.ReadString();

					// A saved ID other than -1 is used directly as an index into dealer.Deck,
					// which assumes each card's DeckID equals its position in the array.
					cIDS[i] = reader.ReadInt32();
					if (cIDS[i] != -1)
					{
						dealer.gamePlayers[i].setCardPlayedOnLoad( dealer.Deck[cIDS[i]]);
						Debug.Log(dealer.gamePlayers[i].name 
							+ " has Played the "+ dealer.Deck[cIDS[i]].name +" With ID: "+cIDS[i]);
					}


					j = 0;
					for (j = 0; j < Dealer.NUM_SUITS; j++)	
					{
						dealer.gamePlayers[i].setCheapyChance( j,reader.ReadInt32());
						dealer.gamePlayers[i].GetTrashSuitCount[j] = reader.ReadInt32();
						dealer.gamePlayers[i].Get_AI_SkipTimes[j] = reader.ReadInt32();
						// The same array slot is read twice, in the same order as it is written,
						// so the second value is the one kept.
						dealer.gamePlayers[i].GetTrashSuitCount[j] = reader.ReadInt32();
						dealer.gamePlayers[i].AI_gameSuitCount[j] = reader.ReadInt32();
						dealer.gamePlayers[i].AI_OutOfSuit[j] = reader.ReadBoolean();
					}

					j = 0;
					for (j = 0; j < Dealer.MAXPLAYERS; j++)	
					{
						dealer.gamePlayers[i].AI_isAllSpades[j] = reader.ReadBoolean();
						dealer.gamePlayers[i].Get_AI_ShouldFeedPlayer[j] = reader.ReadBoolean();
						dealer.gamePlayers[i].Get_AI_ShouldBagPlayer[j] = reader.ReadBoolean();
						dealer.gamePlayers[i].Get_AI_ShouldCoverPlayer[j] = reader.ReadBoolean();
						dealer.gamePlayers[i].Get_AI_ShouldSetPlayer[j] = reader.ReadBoolean();
					}

					// The bid type is derived from the restored bid before the hand is sorted and
					// the suit bids are set up.
					dealer.gamePlayers[i].setMyBidType (dealer.gamePlayers[i].iBid, true);

					dealer.gamePlayers[i].onLoadHandSortByIDs();
					dealer.gamePlayers[i].setupBidsInSuits();
					dealer.gamePlayers[i].onLoad = true;
					if (dealer.gamePlayers[i].IsHuman)
					{
						// The last human player in array order becomes the local player.
						dealer.DEALER_LOCALPLAYERID = dealer.gamePlayers[i].GetID;
					}
					if (IsUsingPlayerHealth())
					{
						// Health is scaled to a fraction, for example 75 becomes 0.75.
						float playerHealth = (float)dealer.gamePlayers[i].PlayerHealth/100f;
						playerComments.ChangePlayerHealth(dealer.gamePlayers[i].GuiPos,playerHealth,true,false);
					}
				}

				// The saved indexes are turned back into references now that players and deck
				// exist; -1 leaves the current value.
				if (iTempWnner>-1)
				{
					WinningPlayer = dealer.gamePlayers[iTempWnner];
				}

				if (iTempLeadID > -1)
				{
					LeadCard = dealer.Deck [iTempLeadID];
					// The lead suit is not stored and is taken from the lead card.
					LEAD_SUIT = LeadCard.getSuit();
					Debug.Log ("lead Card: " + LeadCard.name);
				}
				if (iTempHighCard > -1)
				{
					HighCardPlayed = dealer.Deck [iTempHighCard];
				}
					
				int iHumanPlayers = 0;
				// PlayersToBid and TOTAL_BID are rebuilt from the players instead of being taken
				// from the file. For example, with four players where two bid 3 and 4 and two have
				// not bid, PlayersToBid is 2 and TOTAL_BID is 7.
				dealer.SetUpPlayersAndSuffle(true, true);
				PlayersToBid = 0;
				TOTAL_BID = 0;
				i = 0;
				for (i = 0; i < dealer.gamePlayers.Length; i++)
				{
					if (dealer.gamePlayers[i].getCardPlayed() != null)
					{
						SetLoadCardPosition(dealer.gamePlayers[i].GuiPos , dealer.gamePlayers[i].getCardPlayed() );
					}

					dealer.gamePlayers[i].SetPlayerInfos();
					if (dealer.gamePlayers[i].myBidType == Player.MyBidTypes.BIDTYPE_NOBID)
					{	
						PlayersToBid++;
					}
					else
					{
						// TOTAL_BID is reset before this loop and rebuilt from each player's bid.
						TOTAL_BID += dealer.gamePlayers[i].getBid(); 
					}
					dealer.gamePlayers[i].setupAutoTricks();
					dealer.gamePlayers[i].setupOpponents();
					dealer.gamePlayers[i].setupGuiPosName();
					if( dealer.gamePlayers[i].IsHuman == true )
					{
							// The bid menu opens when the human has not bid, or when no one at the
							// table has bid.
							if (dealer.gamePlayers[i].getMyBidType() == Player.MyBidTypes.BIDTYPE_NOBID || PlayersToBid == Dealer.MAXPLAYERS)
						{
							ShowPlayerBidMenu (true);
						}
						iHumanPlayers++;
					}


					// Sets the object name to name(GuiPos)[ID], for example "Name(2)[1]".
					dealer.gamePlayers[i].name = dealer.gamePlayers[i].GetCutthroatName()+"(" + dealer.gamePlayers[i].GuiPos
						+ ")[" + dealer.gamePlayers[i].getID() + "]";
					j = 0;
					// Each unplayed card in hand adds one to its suit's count for that player.
					for (j = 0; j < Dealer.MAXCARDS_INHAND; j++)
					{
						if (!dealer.gamePlayers[i].hand[j].IsPlayed)
						{

							dealer.gamePlayers[i].changePlayerSuitCount( dealer.gamePlayers[i].hand[j].getSuit(),1 );
						}

					}
				}

				PlayerProperties.PlayerProp.MAX_ALL_PLAYERS = dealer.gamePlayers.Length;
				InitialManager.MAX_HUMAN_PLAYERS = iHumanPlayers;
				// For example, four players with one human gives 3 AI players.
				InitialManager.NUM_AI = PlayerProperties.PlayerProp.MAX_ALL_PLAYERS - InitialManager.MAX_HUMAN_PLAYERS;
				scorekeeper.DisplayValues(true, -1);
				playerComments.SetUpSinglePlayerDialoque();

				// If bids are still pending or the game is over, play waits for readiness.
				// Otherwise, when there is no winner, the last play is restored from the lead
				// card's owner and unplayable cards are darkened.
				if (PlayersToBid > 0 || GameFinished)
				{
					NextPlayerReady = true;
				}
				else if (GameWinnerID == -1)
				{
					if (LeadCard != null)
					{
						setLastPlay (LeadCard.getOwnerID());
					}
					DarkenUnPlayableCards ();

				}
				// Images of the last cards are sent only after the first turn.
				if(GameTurn > 1)
				{
					SendLoadLastCardImages();
				}
				// The next turn animation runs only while cards remain. When every card has been
				// played, a summary or the end-game summary is shown instead, chosen by
				// CheckForWinner.
				if( GameFinished == false && Num_Cards_Played != Dealer.MAX_NUM_CARDS)
				{
					
					SetNextPlayersTurnAnimation (true);

				}

				if ( GameFinished == false && Num_Cards_Played == Dealer.MAX_NUM_CARDS)
				{
					if (CheckForWinner (false, null) == false)
					{
						showSummaryPanel();	
					}
					else
					{
						showEndGameSummary();
					}
				}

				if (PlayerProperties.SINGLE_PLAYER && !PP.isCustomGame && ! PP.isLeaderBoardGame && Dealer.MAXPLAYERS ==3)
				{	
					PP.setupTableSinglePlayer(false);
					TableTopChooser.TTC.SetUpTableTop();
				}
				scorekeeper.updateWinningScore();
				// Load-mode flags are cleared before FinishLoadGame runs with the saved type.
				PlayerProperties.PlayerProp.isCustomGame = false;
				PlayerProperties.PlayerProp.isLeaderBoardGame = false;
				PlayerProperties.PlayerProp.RECONNECTING = false;
				PlayerProperties.PlayerProp.ResetLoadType();
				PlayerProperties.PlayerProp.LOAD_MULTI_SAVED = false;
				FinishLoadGame((SaveGameType)iAutoSaveType);
				Debug.Log ("FinishLoadGame");
	        }
		}
	}
}
