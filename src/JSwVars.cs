/// <summary>
/// Shared values; Suit has the order of Dealer.SuitTypes.
/// </summary>
public static class JSwVars
{
    public enum Suit
    {
        SPADES = 0,
        HEARTS = 1,
        CLUBS = 2,
        DIAMONDS = 3,
    }
}
