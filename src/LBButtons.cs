/*
 * Unlocks a level button when it is enabled, and also holds the character name constants, two for
 * each level.
 */
using UnityEngine;
using UnityEngine.UI;

public  class LBButtons : MonoBehaviour
{
    [SerializeField]
    int myLevel;

    [SerializeField]
    Image lockedImage;

    public void OnEnable()
    {
        // Unlocks when myLevel is at or below the single-player level, or when custom games were
        // purchased. For example, myLevel 2 unlocks at level 3. Nothing here locks a button again.
        if (myLevel <= (int)PlayerProperties.SINGLE_PLAYER_LEVEL || PlayerProperties.CUSTOMGAMEPURCHASED == true)
        {
            lockedImage.enabled = false;
            gameObject.GetComponent<Button>().interactable = true;
        
        }
    }

    

}


/// <summary>
/// Two name constants for each level from 0 to 6. Name1Level0 is "Mico", the same name CTInventory
/// leaves out of the base avatar folder.
/// </summary>
public class CharacterNames {
    public const string Name1Level0 = "Mico";
    public const string Name2Level0 = "Grandfather";

    public const string Name1Level1 = "Gunder";
    public const string Name2Level1 = "Ragnus";
    
	public const string Name1Level2 = "Akil";
	public const string Name2Level2 = "Humayra";

    public const string Name1Level3 = "Ganbataar";
    public const string Name2Level3 = "Bat-Erdene";
    
	public const string Name1Level4 = "Zolin";
    public const string Name2Level4 = "Icnoyotl";


    public const string Name1Level5 = "Ami";
    public const string Name2Level5 = "Soke Rin";


    public const string Name1Level6 = "Mortimer";
    public const string Name2Level6 = "Constantos";

}
