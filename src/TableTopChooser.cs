/*
 * Picks and sizes the table-top sprite for the current scene. Start runs the setup only when not
 * on the start screen: for a fresh single-player game, or for a resumed single-player game that is
 * neither a leaderboard nor a custom game. After that it always stretches the table to the
 * screen's aspect ratio. SetUpTableTop chooses the table index from a random pick, the network
 * room properties or the player's current level, loads the sprite, adds scene effects in the
 * card-game scene and sets up the music. TTC holds the latest instance.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TableTopChooser : MonoBehaviour {

	public static TableTopChooser TTC;
	private int debugTableTop = 0;
	void Awake () {
		TTC = this;
	}
	void Start ()
	{
		Debug.Log ("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ Start TableTopChooser");
		if (!LevelManager.LM.IsAtStartScreen) {
			if (!PlayerProperties.PlayerProp.RECONNECTING
			   && !PlayerProperties.PlayerProp.LOAD_MULTI_SAVED
			   && !PlayerProperties.PlayerProp.LOAD_SAVED) {
				if (PlayerProperties.SINGLE_PLAYER) {
					SetUpTableTop ();
				}
			} else if (!PlayerProperties.PlayerProp.LOAD_SAVED
			          && PlayerProperties.SINGLE_PLAYER
			          && !PlayerProperties.PlayerProp.isLeaderBoardGame
			          && !PlayerProperties.PlayerProp.isCustomGame) {
				SetUpTableTop ();
			}
			ConfigTableTopSize ();
		}
	}

	/// <summary>
	/// In single player the argument is ignored and the player's current table level is used
	/// instead. Tables 1 and 6 turn on the cloud shadow, table 4 turns on the fire, and the rest
	/// add nothing.
	/// </summary>
	void ConfigTableTopEffects (int table)
	{
		Debug.Log ("Setting up Table effects for: " + PlayerProperties.PlayerProp.currentTableLevel);
		if (PlayerProperties.SINGLE_PLAYER) {
			table = PlayerProperties.PlayerProp.currentTableLevel;
		}
		switch (table) {
		case 0:
			break;
		case 1:
			transform.Find ("CloudShadow").gameObject.SetActive (true);
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			transform.Find ("FlickeringFire").gameObject.SetActive (true);
			break;
		case 5:
			break;
		case 6:
			transform.Find ("CloudShadow").gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The x scale becomes the aspect ratio times the y scale; for example, 1920x1080 gives about
	/// 1.78, and with a y scale of 2 the x scale becomes about 3.56. The y and z scales stay
	/// unchanged.
	/// </summary>
	void ConfigTableTopSize ()
	{
		float tableX = (float)Screen.width / (float)Screen.height;
		Debug.Log ("Screed Width to Height ratio: " + tableX);
		tableX *= this.gameObject.transform.localScale.y;
		Debug.Log ("Table top X Scale: " + tableX);
		Vector3 tempScale = new Vector3 (tableX, 
			                    this.gameObject.transform.localScale.y, 
			                    this.gameObject.transform.localScale.z);
		this.gameObject.transform.localScale = tempScale;
	}

	/// <summary>
	/// Multiplayer, leaderboard and custom games pick a random table on the dealer-choosing scene.
	/// In other scenes, networked games read the deck and table from the room's "DC" and "TT"
	/// properties, while leaderboard and custom games keep the current TABLE_TOP_TYPE.
	/// </summary>
	public void SetUpTableTop ()
	{

		Debug.Log ("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Dealer.TABLE_TOP_TYPE: " + Dealer.TABLE_TOP_TYPE);
		if (!LevelManager.LM.IsAtStartScreen) {//no table needed
			if (!PlayerProperties.SINGLE_PLAYER ||
			   PlayerProperties.PlayerProp.isLeaderBoardGame ||
			   PlayerProperties.PlayerProp.isCustomGame) { //multiplayer

				if ((SceneManager.GetActiveScene().name == "ChooseDealer")) {
					Dealer.TABLE_TOP_TYPE = getRandomTable();
					Debug.Log ("Dealer.TABLE_TOP_TYPE: " + Dealer.TABLE_TOP_TYPE);
					SetTableSpriteAlpha (Dealer.TABLE_TOP_TYPE);
				} else {
					//load opponents cards here
					if (!PlayerProperties.SINGLE_PLAYER) {
						// A failure to load the opponent's card deck is only logged, so the table
						// type is still read afterwards.
						try
						{
							CardDeckChooser.CDC.LoadCardDeckMultiplayer((string)PhotonNetwork.room.CustomProperties["DC"]);
						}
						catch(Exception exc)
						{
							Debug.LogError("Failed to setup multiplayer cards: " + exc.Message);
						}
						Dealer.TABLE_TOP_TYPE = (int)PhotonNetwork.room.CustomProperties ["TT"];
						Debug.Log ("<<<<<<<<<<< Multiplayer <<<<<<<<<<<<<Dealer.TABLE_TOP_TYPE: " + Dealer.TABLE_TOP_TYPE);
					} 
					SetTableSpriteAlpha (Dealer.TABLE_TOP_TYPE);
				}
			} else { //single player
				if (LevelManager.LM.IsAtCutthroat) {
					CardDeckChooser.CDC.LoadCardDeck ();
				}
							
				SetTableSpriteAlpha (PlayerProperties.PlayerProp.currentTableLevel);
			}
		}
		//setup table effects
		if (LevelManager.LM.IsAtCutthroat) { //no effets if not in actual game
			ConfigTableTopEffects (Dealer.TABLE_TOP_TYPE);
		}
		// Runs on every call, including on the start screen where no table is set.
		MusicPlayer.musicPlayer.SetUpSounds ();
	}

	public void SetTableSpriteAlpha (int table)
	{
		Debug.Log ("SetTableSpriteAlpha: " + table);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (GetTableTopNameByLevel (table));
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the result is 0 to 6, which
	/// matches the levels GetTableTopNameByLevel knows.
	/// </summary>
	int getRandomTable(){
		
		int numberOfTables = 7;
		int pickedTable = UnityEngine.Random.Range (0, numberOfTables);
		return pickedTable;
	}

	/// <summary>
	/// Levels 1 to 6 map to named boards; 0 and any unknown level fall back to the default board
	/// path.
	/// </summary>
	private string GetTableTopNameByLevel(int level){
		string loadTable = "TableTops/default_board";
		if (level == 1) {
			loadTable = "TableTops/viking_board";
		} else if (level == 2) {
			loadTable = "TableTops/arabian_board";
		} else if (level == 3) {
			loadTable = "TableTops/mongol_board";
		} else if (level == 4) {
			loadTable = "TableTops/aztec_board";
		} else if (level == 5) {
			loadTable = "TableTops/ninja_board";
		} else if (level == 6) {
			loadTable = "TableTops/pirate_board";
		}
		return loadTable;
	}

}
