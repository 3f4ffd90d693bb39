/*
 * Leaderboard progress record, nested in playerInfo as lbsave, starting at level zero.
 */
using UnityEngine;
#pragma warning disable 414  //remove warning from public variable assigned inline

[System.Serializable]
public class LeaderBoardSave
{
  public bool atDealerPicker;
  public int leaderBoardlevel = 0;

}
#pragma warning restore 414
