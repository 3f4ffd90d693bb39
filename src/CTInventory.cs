/*
 * Builds a lookup from inventory IDs to sprites in Awake and publishes the component through the
 * static GameInventory reference. Card deck IDs are the names of prefabs under
 * Resources/CardDecks, each mapped to its CardModel cardBack sprite. Avatar IDs are sprite names
 * from four avatar folders, with the suffixes _1, _2 and _3 marking the three numbered folders.
 * Missed lookups fall back to the serialized DefaultInventorySprite, and so do the two default
 * loaders when their fixed resource path is missing. Callers must run after this Awake, because
 * the dictionary is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTInventory:MonoBehaviour{

    Dictionary<string, Sprite> InventorySprites;
    [SerializeField]
    Sprite DefaultInventorySprite;
    public Sprite HiddenStoreItem;
    public List<string> CardDecks;
    public List<string> Avatars;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one every caller reaches.
    /// </summary>
    public static CTInventory GameInventory;

    void Awake()
    {
        GameInventory = this;

        SetUpInventorySprites();
    }


    public Sprite GetDefaultCardBack()
    {
        // Loaded from a fixed Resources path on each call, not cached; a missing asset logs an
        // error and falls back to DefaultInventorySprite.
        Sprite thisSpite = Resources.Load<Sprite>("InventoryItems/CardBacks/Default_Card_back");
        if (thisSpite == null)
        {
            Debug.LogError("GetDefaultCardBack == null");
            return DefaultInventorySprite;
        }

        return thisSpite;

    }

    public Sprite GetDefaultAvatar()
    {

        Sprite thisSpite = Resources.Load<Sprite>("OpponentPanels/Multi_0");
        if (thisSpite == null)
        {
            Debug.LogError("GetDefaultAvatar == null");
            return DefaultInventorySprite;
        }

        return thisSpite;
    }

    /// <summary>
    /// Unknown IDs are logged and answered with DefaultInventorySprite, so callers never get null
    /// from a miss; use IsAnInventorySprite to tell a real hit from the fallback.
    /// </summary>
    public Sprite GetInventorySprite(string inventoryID)
    {
        if (InventorySprites.ContainsKey(inventoryID))
        {
            return InventorySprites[inventoryID];
        }

        Debug.Log("Did not find sprite for: " + inventoryID);

        return DefaultInventorySprite;
    }


    public bool IsAnInventorySprite(string inventoryID)
    {
        return InventorySprites.ContainsKey(inventoryID);
    }


    void SetUpInventorySprites()
    {
        // Dictionary.Add throws on a repeated key, so names must be unique within each folder, and
        // suffixed names must not clash with base names.
        InventorySprites = new Dictionary<string, Sprite>();
        
        //Card Back sprites from Prefabs
        GameObject[] thisGame = Resources.LoadAll<GameObject>("CardDecks");
        
        for (int i = 0; i < thisGame.Length; i++)
        {
            // Every prefab in CardDecks needs a CardModel component, because its cardBack is read
            // directly.
            InventorySprites.Add(thisGame[i].name, thisGame[i].GetComponent<CardModel>().cardBack);
            // The CardDecks and Avatars lists are appended to, not cleared, so anything already in
            // them from the Inspector stays ahead of the loaded names.
            CardDecks.Add(thisGame[i].name);

        }

        //Avatars
        Sprite[] thisSpites = Resources.LoadAll<Sprite>("OpponentPanels/Avatars/");
        for (int i = 0; i < thisSpites.Length; i++)
        {
            // "Mico" is left out of the base avatar folder only; the numbered folders have no such
            // filter.
            if (thisSpites[i].name != "Mico")
            {
                InventorySprites.Add(thisSpites[i].name, thisSpites[i]);
                Avatars.Add(thisSpites[i].name);
            }
        }
        //Avatars1
        thisSpites = Resources.LoadAll<Sprite>("OpponentPanels/Avatars1/");
        for (int i = 0; i < thisSpites.Length; i++)
        {
            // For example, a sprite named Ragnus in Avatars1 is stored and listed as "Ragnus_1".
            InventorySprites.Add(thisSpites[i].name + "_1", thisSpites[i]);
            Avatars.Add(thisSpites[i].name + "_1");
        }
        //Avatars2
        thisSpites = Resources.LoadAll<Sprite>("OpponentPanels/Avatars2/");
        for (int i = 0; i < thisSpites.Length; i++)
        {
            InventorySprites.Add(thisSpites[i].name + "_2", thisSpites[i]);
            Avatars.Add(thisSpites[i].name + "_2");
        }
        //Avatars3
        thisSpites = Resources.LoadAll<Sprite>("OpponentPanels/Avatars3/");
        for (int i = 0; i < thisSpites.Length; i++)
        {
            InventorySprites.Add(thisSpites[i].name + "_3", thisSpites[i]);
            Avatars.Add(thisSpites[i].name + "_3");
        }
    }



}
