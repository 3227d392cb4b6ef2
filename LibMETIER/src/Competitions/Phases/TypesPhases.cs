/*
 * Phase cutoff, match-day and weekday kinds numbered from 0; Lundi is 0, unlike System.DayOfWeek.
 */
namespace LibMETIER.Competitions.Phases
{
    public enum ePHAS_COUPURE : byte { DATE, JOUR, TOUR }

    public enum ePHAS_TYPEJOURDEMATCH : byte { JOURNEE, INDEX }

    public enum eUSR_JourDeLaSemaine : byte { Lundi, Mardi, Mercredi, Jeudi, Vendredi, Samedi, Dimanche }
}
