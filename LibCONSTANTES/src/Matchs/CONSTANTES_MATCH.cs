namespace LibCONSTANTES.Matchs
{
    public static class CONSTANTES_MATCH
    {
        //valeurs de MatchJoue.EtatDuMatch (0 : MatchJoue.CONSTANTE_AUCUN_EVT, le jeu continue)
        public enum ETAT_DU_MATCH
        {
            EN_COURS = 0
        }
    }
}
