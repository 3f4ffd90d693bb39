using UnityEngine;

/// <summary>
/// Stored on its own so custom table rules persist between sessions apart from the profile.
/// </summary>
[System.Serializable]
public class CustomGameSave
{
  /// <summary>
  /// Lets a loader tell which field layout a stored copy was written with.
  /// </summary>
  public int versionFlag;

  public bool atDealerPicker;
  public int WINNING_SCORE;
  public int WINNING_HANDS;
  public  int BLIND_SIX_MIN;
  public  int DOUBLIN_WINS;
  public  int MAX_BAGS; //max allowed to carry 
  public  int MAX_JACKS;  //max num allowed to carry
  public  int BAGOUT_PENALTY; //amount to fine when you reach MAX BAGS
  public  int CATCH_BAG_PENALTY; //amount to fine when you CATCH another

  public int CATCH_AWARD_MAX;
  public  string CATCH_AWARD_NAME0;
  public  string CATCH_AWARD_NAME1;
  public string LOSE_BAG_NAME0;
  public  int LOSE_BAG_AWARD;  
  public int MAX_BLIND6; 

  public bool BAGS_ADD_NEGATIVE_SCORE;
  public int TABLE_TOP_TYPE;
  /// <summary>
  /// Null until assigned; check before reading names.
  /// </summary>
  public string[] HumanPlayerNames;
}
