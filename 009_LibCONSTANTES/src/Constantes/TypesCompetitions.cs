using LibCONSTANTES.Competitions;

namespace LibCONSTANTES.Constantes
{
    public enum TypeCompetition : byte
    {
        COMPETITION_JOURNEE = Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE
    }

    //TypeDeSimulation d'une compétition : 0 non jouée (CPU), 1 jouée en direct, 2 simulée automatiquement
    public enum TypeSimulations : byte
    {
        SIMULATION_AUTO_CHAQUE_MOIS = 2
    }
}
