using UnityEngine;

/// <summary>
/// All windows in game
/// </summary>
public enum WindowGame
{
    /// <summary>
    /// The stats of the currently selected player
    /// </summary>
    StatsUser,

    /// <summary>
    /// The stats of the other team
    /// </summary>
    StatsOtherTeam,

    /// <summary>
    /// The energy of the players
    /// </summary>
    Energy,

    /// <summary>
    /// Compare the stats between two players
    /// </summary>
    CompareStats,

    /// <summary>
    /// Diagramm of the score
    /// </summary>
    ScoreEvolution,

    /// <summary>
    /// Tops
    /// </summary>
    Tops,

    /// <summary>
    /// Logs
    /// </summary>
    LogActions,

    /// <summary>
    /// The table tab
    /// </summary>
    LiveResults,

    /// <summary>
    /// The tables of the other matches
    /// </summary>
    LiveStandings,

    /// <summary>
    /// Comments
    /// </summary>
    Comments,

    /// <summary>
    /// Summary of the match
    /// </summary>
    Summary,

    /// <summary>
    /// The substitutions of the game
    /// </summary>
    Substitutions,

    /// <summary>
    /// Panel to choose a timeout
    /// </summary>
    Timeout,

    /// <summary>
    /// Panel to choose a player
    /// </summary>
    Players,

    /// <summary>
    /// Panel to choose the next play
    /// </summary>
    NextPlay
}
