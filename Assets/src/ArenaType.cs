/// <summary>
/// Arena kinds for the game: a default arena and an NBA arena.
/// </summary>
public enum ArenaType { Default, NBA }
