public enum DisplayMatch
{
    HomeFirst,
    AwayFirst
}
