/*
 * Sign-in details saved inside playerInfo; logInType defaults to -1 and avatarID to "Default".
 */
using UnityEngine;

[System.Serializable]
public class StoredLogInInfo
{
  public bool hasCloudSave ;
  public string userName = string.Empty;
  public int logInType = -1;
	public string avatarID = "Default";
  //chosen avatarID if any
}
