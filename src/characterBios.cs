/*
 * XmlSerializer models for character dialogue lines and character bios, each with a static Load
 * that reads a TextAsset from Resources and deserializes it. Load throws if the asset is missing,
 * since Resources.Load then returns null.
 */
using UnityEngine;

[System.Xml.Serialization.XmlRootAttribute("CharacterDialogueXML")]
public class CharacterDialogueXML
{
    [System.Xml.Serialization.XmlArrayAttribute("CharacterDialogue")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Character")]

    public CharatersDialogue[] CharatersDialogueArray;

    public static CharacterDialogueXML Load(string fileLocation)
    {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CharacterDialogueXML));
        TextAsset theTextAsset = (TextAsset)Resources.Load(fileLocation, typeof(TextAsset));

        System.IO.StringReader reader = new System.IO.StringReader(theTextAsset.text);
        System.Xml.XmlTextReader myReader = new System.Xml.XmlTextReader(reader);
        // A null XmlResolver keeps the reader from resolving external resources named in the XML.
        myReader.XmlResolver = null;
        return serializer.Deserialize(myReader) as CharacterDialogueXML;

    }
}

public class CharatersDialogue
{
    [System.Xml.Serialization.XmlAttributeAttribute("Name")]
    public string Name;

    /// <summary>
    /// Without an attribute, the serializer reads this from a child element of the same name.
    /// </summary>
    public string CTName;

    [System.Xml.Serialization.XmlArrayAttribute("Dialogues")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Dialogue")]
    public string[] Dialogue;

}

[System.Xml.Serialization.XmlRootAttribute("XMLCharacterBios")]
public class characterBios
{
    [System.Xml.Serialization.XmlArrayAttribute("CharacterBios")]
    [System.Xml.Serialization.XmlArrayItemAttribute("CharacterBio")]

    public characterBio[] CharacterBios;

    public static characterBios Load(string fileLocation)
    {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(characterBios));
        TextAsset theTextAsset = (TextAsset)Resources.Load(fileLocation, typeof(TextAsset));

        System.IO.StringReader reader = new System.IO.StringReader(theTextAsset.text);
        System.Xml.XmlTextReader myReader = new System.Xml.XmlTextReader(reader);
        myReader.XmlResolver = null;
        return serializer.Deserialize(myReader) as characterBios;

    }

}

/// <summary>
/// Every field maps to a child element of the same name, since none has an attribute.
/// </summary>
public class characterBio
{
    public string IDName;
    public string NickName;
    public string FullName;
    public string Title;
    public string Bio;
}
