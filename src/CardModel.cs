using UnityEngine;

// This class is attached to the container card objects on the table scene which contains the card front, back, and edge border.
public class CardModel : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;

	public Sprite cardBack;

	// Note: cardFront is swapped in for all cards.
	public Sprite cardFront;

	/// <summary>
	/// Holds one border sprite per index, copied entry by entry from the chosen deck prefab.
	/// </summary>
	public Sprite[] SuitBorder;
}
