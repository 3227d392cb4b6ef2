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
    using LibMETIER.Equipes.Organisateurs;
    using LibTRANSVERSE.Helper;
    using LibSVC.Evenements;
    using LibMETIER.Nations;
    using LibMETIER.PlanningMatchs;
    using LibMETIER.Competitions.Phases.PhasesClassements;
    using LibMETIER.Evenements.Offres;
    using System.Data.SQLite;
    using LibMETIER.Competitions.Communautaires;
    using LibMETIER.Competitions.Clubs;
    using LibTRANSVERSE.Tuple;
    using LibDAO.Competitions.Nationales;
    using LibSVC.Evenements.NationaliteJoueurs;
    using LibSVC.Evenements.Chasses;
    using LibSVC.Evenements.ImpactNationalites;
    using System.Xml.XPath;
    using LibTRANSVERSE.Constantes;
    using LibSVC.Competitions.Nationales;
    using LibSVC.Calendriers;
    using LibMETIER.IHM;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Equipes;
    using LibSVC.Evenements.Organisateurs;
    using LibTRANSVERSE.Enumerations;
    using LibDAO.Competitions.Phases.Saisons;
    using LibDAO.Classements;
    using LibSVC.Competitions.Clubs;
    using LibSVC.Nations;
    using LibSVC.Historique;
    using LibMETIER.Competitions.Clubs.HistoriqueNationaux;
    using LibSVC.Equipes.Clubs.GestionEffectif;
    using LibSVC.Sauvegardes;

    /// <summary>
    /// The youth season only sets up classifications; its matches and phase end are driven by the
    /// senior season's calendar.
    /// </summary>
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
            List<int> equipes = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut());
            // No matches or events are created here; the senior phase adds the end-of-phase event
            // for this competition.
            InitialiserLesClassements(competition, equipes, RechercherDateDebutPhase(competition));
        }
        #endregion
    }
}
