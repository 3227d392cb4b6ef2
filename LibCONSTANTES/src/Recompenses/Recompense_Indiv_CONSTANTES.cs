namespace LibCONSTANTES.Recompenses
{
    //types des récompenses individuelles : ceux des joueurs précèdent ceux des entraîneurs
    public static class Recompense_Indiv_CONSTANTES
    {
        public const byte PREMIER_TYPE_RECOMPENSE_COACH = 150;

        public static bool IsRecompenseJoueur(byte type_recompense)
        {
            return type_recompense < PREMIER_TYPE_RECOMPENSE_COACH;
        }

        public static bool IsRecompenseCoach(byte type_recompense)
        {
            return type_recompense >= PREMIER_TYPE_RECOMPENSE_COACH;
        }
    }
}
