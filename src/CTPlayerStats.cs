/*
 * Serializable plain container of per-player counters: achievement and award tallies, timer
 * achievements, and versus-mode XP, win streak and currencies. It holds no logic, so any counting
 * or saving happens in the code that owns an instance.
 */
using UnityEngine;

[System.Serializable]
public class CTPlayerStats {
	
	//StartUp Achievements
	public int bagOutCount;
	public int swashbucklingCount;
	public int gameWins;
	public int tourneyWins;
	
	//Good Stuff
	public int twoFor40;
	public int oneFor50;
	public int nilBid;
	public int blindNil;
	public int blind6;
	public int shootMoon;
	
	//Awards
	public int seaHag;
	public int jacksCaptured;
	
	// Help Me Achievements
	public int recallsUsed;
	public int cutItClose;
	public int jollyRoger;
	public int oleNessysHelp;
	public int allBonesMate;
	
	//Time Achievements
	public int timerFreebooter;
	public int timerRover;
	public int timerLegendary;

	//VS. Stats
	public long multiPlayerXP;
	public int streakWins;
	public long playCurrency;
	public long vanityCurrency;
	public int adsTickets;
}
