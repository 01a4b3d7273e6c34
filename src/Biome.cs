/// <summary>
/// The worlds, in the order of ManagerScript's mission tables and GamePrefsManager's saved keys: the three
/// episodes, then the four difficulty worlds.
/// </summary>
public enum Biome
{
    EpisodeI,
    EpisodeII,
    EpisodeIII,
    Easy,
    Normal,
    Hard,
    Extreme
}
