/*
 * XmlSerializer model for the side quest book. Load deserializes it from a Resources TextAsset,
 * and each sideQuestPages entry holds one quest's texts, media paths, event flags, prerequisites
 * and numeric triggers.
 */
using UnityEngine;

[System.Xml.Serialization.XmlRootAttribute("SideQuestBook")]
public class sideQuestBook
{
    [System.Xml.Serialization.XmlArrayAttribute("SideQuests")]
    [System.Xml.Serialization.XmlArrayItemAttribute("SideQuest")]
    public sideQuestPages[] SideQuestPages;

    /// <summary>
    /// Constants are not serialized, so these two values never come from the XML.
    /// </summary>
    public const string INTRO = "INTRO";
    public const string NONE = "NONE";


    /// <summary>
    /// Throws if the asset at fileLocation is missing, since Resources.Load then returns null.
    /// </summary>
    public static sideQuestBook Load(string fileLocation)
    {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(sideQuestBook));
        TextAsset theTextAsset = (TextAsset)Resources.Load(fileLocation, typeof(TextAsset));

        System.IO.StringReader reader = new System.IO.StringReader(theTextAsset.text);
        System.Xml.XmlTextReader myReader = new System.Xml.XmlTextReader(reader);
        myReader.XmlResolver = null;

        return serializer.Deserialize(myReader) as sideQuestBook;

    }
}

public class sideQuestPages
{
    [System.Xml.Serialization.XmlAttributeAttribute("Name")]
    public string Name;

    public string StoryLevel;


    /// <summary>
    /// Initializers keep empty strings and false flags when the XML leaves an element out.
    /// </summary>
    public string WinIntroText = string.Empty;
    public string LoseIntroText = string.Empty;

    [System.Xml.Serialization.XmlArrayAttribute("ImagePaths")]
    [System.Xml.Serialization.XmlArrayItemAttribute("imagePath")]
    public string[] ImagePaths = null;

    //Background Music
    public string winMusicPath;
    public string loseMusicPath;


    [System.Xml.Serialization.XmlArrayAttribute("CompleteStoryTexts")]
    [System.Xml.Serialization.XmlArrayItemAttribute("CompleteText")]
    public string[] CompleteStoryTexts = null;

    [System.Xml.Serialization.XmlArrayAttribute("FailedStoryTexts")]
    [System.Xml.Serialization.XmlArrayItemAttribute("FailedText")]
    public string[] FailedStoryTexts = null;

    public string LosingPlayerName;
    public string WinningPlayerName;

    //tourney
    public string TourneyWinnerName;
    public string TourneyLoserName;

    //Events Triggers
    //if complete tourament, anything
    public string EventID;
    public bool bCompleteTourney = false;

    //if continue to next scene
    public bool bContinueStory = false;

    //if can't be replayed
    public bool bOneShot = false;

    //if win level, update achievements
    public bool bAchievement = false;

    /// <summary>
    /// Quest names kept as plain strings; nothing in this type checks them.
    /// </summary>
    public string PrereqQuest;
    public string PrereqOrQuest;
    public string QuestMakesInvalid;

    //hidden quests
    public int iRequiredWins;
    /// <summary>
    /// Missing elements leave these at 0.
    /// </summary>
    public int iRequiredLoses;
    public int iRequiredGames;
    public int iTriggerPercent;
    public int iMinDeficit;
    public int iVictoryCount;
}
