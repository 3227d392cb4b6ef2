/*
 * Named ranking types equal to the CompetitionConstantes codes, so casting a stored byte gives the
 * matching member.
 */
using LibCONSTANTES.Competitions;

namespace LibMETIER.Classements
{
    // PhaseCompetition.TypeClassement.
    public enum TypeClassementEnum : byte
    {
        Championnat = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CLASSIQUE,
        Poules = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_POULES,
        Conferences = CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CONFERENCES
    }
}
