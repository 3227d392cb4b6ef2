namespace LibCONSTANTES.IHM
{
    public static class Links_CONSTANTES
    {
        //ce que désigne un lien hypertexte d'une colonne de tableau
        public enum TYPE_HYPERLINK
        {
            JOUEUR, JOUEURS, EQUIPE, CLUB, LIGUE, DIVISION, MASSE, POULE, PERIODE, JOURNEE
        }
    }
}
