/// <summary>
/// The level of a log message
/// </summary>
public enum LogLevel
{
    /// <summary>
    /// UNKNOWN is zero, so an unset level is UNKNOWN, not ALL.
    /// </summary>
    UNKNOWN,
    ALL,
    LOG,
    ASSERT,
    WARNING,
    ERROR,
    EXCEPTION,
    NONE
}
