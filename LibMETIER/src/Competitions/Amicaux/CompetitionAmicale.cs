/*
 * Builds a competition whose name and abbreviation both come from the "AMICAL" localized resource
 * and whose type and simulation mode are fixed as COMPETITION_JOURNEE and
 * SIMULATION_AUTO_CHAQUE_MOIS.
 */
using System;
using LibLOCA;

namespace LibMETIER.Competitions.Amicaux
{
    public class CompetitionAmicale : Competition
    {
        public CompetitionAmicale()
        {
            NomCompetition = Localisation.GetStringFromResources("AMICAL");
            AbrevChamp = Localisation.GetStringFromResources("AMICAL");
        }
        /// <summary>
        /// Only the rules are taken from the given competition; every other member keeps what the
        /// default construction gives it.
        /// </summary>
        public CompetitionAmicale(Competition competition)
        {
            NomCompetition = Localisation.GetStringFromResources("AMICAL");
            AbrevChamp = Localisation.GetStringFromResources("AMICAL");
            this.Regles = competition.Regles;
        }

        public override Byte TypeCompetition
        {
            get
            {
                return (byte)LibCONSTANTES.Constantes.TypeCompetition.COMPETITION_JOURNEE;
            }
        }

        public override Byte TypeDeSimulation
        {
            get
            {
                return (byte)LibCONSTANTES.Constantes.TypeSimulations.SIMULATION_AUTO_CHAQUE_MOIS;
            }
        }
    }
}
