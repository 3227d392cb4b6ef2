namespace LibCONSTANTES.Contrats
{
    public static class LettreFinContratCoach
    {
        //motif du licenciement passé à Contrats_SVC.LicencierCoach (0 : motif général)
        public static class IntituleLettre
        {
            public const int MAUVAIS_BILAN = 0;
        }
    }
}
