// Stand-in for the Lexic name generator asset: a small replacement, not the asset's code.
// A name is two or three syllables (onset + vowel) with an optional closing consonant, capitalised,
// drawn with UnityEngine.Random.
using UnityEngine;

namespace Lexic
{
    public class NameGenerator : MonoBehaviour
    {
        static readonly string[] Onsets = { "b", "br", "c", "d", "dr", "f", "g", "gr", "h", "j", "k", "l", "m", "n", "p", "r", "s", "st", "t", "th", "v", "w", "z" };
        static readonly string[] Vowels = { "a", "e", "i", "o", "u", "ai", "ea", "ou", "y" };
        static readonly string[] Codas = { "", "", "", "n", "r", "l", "s", "th", "x", "m", "k" };

        public string GetNextRandomName()
        {
            int syllables = Random.Range(2, 4);
            string name = string.Empty;
            for (int i = 0; i < syllables; i++)
                name += Onsets[Random.Range(0, Onsets.Length)] + Vowels[Random.Range(0, Vowels.Length)];
            name += Codas[Random.Range(0, Codas.Length)];
            return char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
