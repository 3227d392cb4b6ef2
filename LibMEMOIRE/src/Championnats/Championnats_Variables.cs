/*
 * Copies the phase ranking types and the finished-competition progress code from
 * CompetitionConstantes.
 */
using LibCONSTANTES.Competitions;

namespace LibMEMOIRE.Championnats
{
    // Types de classement d'une phase (0 classique, 1 poules, 2 conférences) ; 255 marque la fin de la compétition.
    public static class Championnats_Variables
    {
        public const byte C_TYPE_CLASSEMENT_CLASSIQUE = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CLASSIQUE;
        public const byte C_TYPE_CLASSEMENT_POULES = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_POULES;
        public const byte C_TYPE_CLASSEMENT_CONFERENCES = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CONFERENCES;
        /// <summary>
        /// This and C_ORDRE_PHASE_GENERER_RECOMPENSES_ANNUELLES_FIN_COMPETITION are both 255, so a
        /// phase order equal to one equals the other.
        /// </summary>
        public const byte C_ORDRE_PHASE_FIN_COMPETITION = 255;
        public const byte AVANCEMENT_FIN_COMPETITION = CompetitionConstantes.COMPETITION_TERMINEE;
        public const byte C_ORDRE_PHASE_GENERER_RECOMPENSES_ANNUELLES_FIN_COMPETITION = 255;
    }
}
