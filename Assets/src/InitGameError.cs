/// <summary>
/// The reason why a game could not be initialized
/// </summary>
public enum InitGameError
{
    /// <summary>
    /// None is zero and means initialization found no error.
    /// </summary>
    None,
    ForfeitTeam,
    AlreadyAResult
}
