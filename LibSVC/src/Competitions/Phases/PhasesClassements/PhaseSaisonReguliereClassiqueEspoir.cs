/*
 * Regular season for a youth league: it reuses the classic regular-season phase and only changes
 * how the phase starts. No team gets an automatic place, and the inherited lookup and ranking
 * setup are run with the phase start date.
 */
namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Classements;
    using LibMETIER.Calendrier;
    using System;
    using System.Collections.Generic;
    using LibMETIER.Equipes;
    using LibMETIER.Competitions;
    using LibLOCA;
    using LibMEMOIRE.Partie;
    using LibTRANSVERSE.Helper;
    using LibSVC.Evenements;
    using System.Data.SQLite;
    using LibMETIER.Competitions.Clubs;
    using LibDAO.Competitions.Nationales;
    using System.Xml.XPath;
    using LibSVC.Competitions.Nationales;
    using LibSVC.Calendriers;
    using LibMETIER.IHM;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Equipes;
    using LibDAO.Classements;
    using LibSVC.Competitions.Clubs;

    public class PhaseSaisonReguliereClassiqueEspoir : PhaseSaisonReguliereClassique
    {
        #region Constructor
        public PhaseSaisonReguliereClassiqueEspoir(SQLiteDataReader r)
            : base(r)
        {
            try
            {
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region Create Calendar
        public override void CreerCalendrierPhase(Competition competition)
        {
            // Empty automatic-qualifier list and current season year. There is no try/catch here,
            // so lookup or setup errors reach the caller.
            List<int> equipes = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut());
            // Only the standings are initialised here, from the phase start date.
            InitialiserLesClassements(competition, equipes, RechercherDateDebutPhase(competition));
        }
        #endregion
    }
}
