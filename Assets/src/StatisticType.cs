/// <summary>
/// A statistic shown as a per-game average or an overall total.
/// </summary>
public enum StatisticType
{
    Average,
    Overall
}
