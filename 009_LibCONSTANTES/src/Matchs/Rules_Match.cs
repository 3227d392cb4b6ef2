namespace LibCONSTANTES
{
    public static class Rules_Match
    {
    }
}
