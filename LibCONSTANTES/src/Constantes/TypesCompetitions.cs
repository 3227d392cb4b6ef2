using LibCONSTANTES.Competitions;

namespace LibCONSTANTES.Constantes
{
    //valeurs de type_competition (Competitions_CONSTANTES.TYPE_COMPETITION_*) : les amicaux et challenges sont écartés des statistiques
    public static class TypeCompetition
    {
        public const byte ChampionnatCoupeEst = Competitions_CONSTANTES.TYPE_COMPETITION_NORMALE;
        public const byte Amical = Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE;
        public const byte COMPETITION_JOURNEE = Amical;
        public const byte Challenge = Amical;
        public const byte Association = Amical;
    }

    //TypeDeSimulation d'une compétition : 0 non jouée (CPU), 1 jouée en direct, 2 simulée automatiquement
    public enum TypeSimulations : byte
    {
        SIMULATION_AUTO_CHAQUE_MOIS = 2
    }
}
