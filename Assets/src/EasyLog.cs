// Journal : niveau de trace choisi (EasyLogTestToggle).
public class EasyLog
{
    public static readonly EasyLog Instance = new EasyLog();

    public LogLevel LogLevelConfigured;
}
