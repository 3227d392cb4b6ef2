namespace LibCONSTANTES.Possession
{
    //durée de possession d'une équipe (curseur de la tactique offensive : 0 à 2)
    public static class Possession_CONSTANTES
    {
        public const byte POSSESSION_COURTE = 0;
        public const byte POSSESSION_MOYENNE = 1;
        public const byte POSSESSION_LONGUE = 2;
    }
}
