namespace LibCONSTANTES.Matchs
{
    public static class Physique_Constantes
    {
    }
}
