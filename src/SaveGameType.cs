/// <summary>
/// Why a game was saved; stored as an int in saveGameData.saveGameType. The lobby reads 9
/// (SAVEGAME_TODEALER) as a story save made at the dealer picker.
/// </summary>
public enum SaveGameType
{
    SAVEGAME_NOTYPE = 0,
    SAVEGAME = 1,
    SAVEGAME_GAMESTART = 2,
    SAVEGAME_BID = 3,
    SAVEGAME_AFTERBID = 4,
    SAVEGAME_HUMANPLAYED = 5,
    SAVEGAME_SUMMARY = 6,
    SAVEGAME_ENDSUMMARY = 7,
    SAVEGAME_PAUSED = 8,
    SAVEGAME_TODEALER = 9,
    SAVEGAME_QUITTOMAIN = 10,
    SAVEGAME_MULTI_AUTOSAVE = 11,
}
