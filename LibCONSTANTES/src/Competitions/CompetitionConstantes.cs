/*
 * Phase ranking-type codes and the finished-competition progress code, which is taken from
 * Phases_CONSTANTES. Also a Competitions enum whose single member reuses the NBA competition id.
 */
namespace LibCONSTANTES.Competitions
{
    public static class CompetitionConstantes
    {
        //type_classement d'une phase (0 classique, 1 poules, 2 conférences)
        public const byte PHASE_COMPETITION_TYPE_CLASSEMENT_CLASSIQUE = 0;
        public const byte PHASE_COMPETITION_TYPE_CLASSEMENT_POULES = 1;
        public const byte PHASE_COMPETITION_TYPE_CLASSEMENT_CONFERENCES = 2;

        //avancement d'une compétition terminée
        public const byte COMPETITION_TERMINEE = Phases_CONSTANTES.TYPE_AVANCEMENT_PHASE_TERMINEE;
    }

    public enum Competitions
    {
        LIGUE_NBA = Competitions_CONSTANTES.ID_NBA
    }
}
