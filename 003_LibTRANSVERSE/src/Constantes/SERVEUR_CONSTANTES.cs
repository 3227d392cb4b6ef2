namespace LibTRANSVERSE.CONSTANTES.SERVEUR
{
    public static class SERVEUR_CONSTANTES
    {
    }
}
