namespace LibCONSTANTES.Equipes
{
    public static class IA_CONSTANTES
    {
    }
}
