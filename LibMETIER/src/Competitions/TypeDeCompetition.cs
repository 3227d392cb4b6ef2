using LibCONSTANTES.Competitions;

namespace LibMETIER.Competitions
{
    // Competition.TypeCompetition / CalendrierMatch.Type_competition (Competitions_CONSTANTES.TYPE_COMPETITION_*); DEJAVIDE marks a calendar slot with no real match.
    public enum TypeDeCompetition : byte { COUPE = Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE, DEJAVIDE = 255 }
}
