namespace LibCONSTANTES.Matchs
{
    public static class Match_CONSTANTES
    {
    }
}
