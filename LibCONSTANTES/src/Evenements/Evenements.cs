namespace LibCONSTANTES
{
    public static class Evenements
    {
        //jour de juillet où le calendrier de la saison est créé
        public const int CODE_DATE_CALENDRIER_DEBUT = 1;
    }
}
