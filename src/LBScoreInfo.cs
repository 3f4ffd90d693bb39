/*
 * Records which leaderboard bonus conditions a game met, starting from defaults that mean no
 * bonus.
 */
using UnityEngine;
#pragma warning disable 414  //remove warning from public variable assigned inline

[System.Serializable]
public class LBScoreInfo
{
  public int swashSpree = 0;
  public float timerBonus = 0.0f;
  public bool winGame = false;
  public bool winTourney = false;
  public string handString = string.Empty;
  public bool oneBagLeftBonus = false;
  public bool fourBagLeftBonus = false;
  public bool CatchJack = false;
  public bool TwoCatchJacks = false;
  /// <summary>
  /// Starts at -1, unlike the other counters, which start at 0.
  /// </summary>
  public int CutItClose = -1;
}
#pragma warning restore 414
