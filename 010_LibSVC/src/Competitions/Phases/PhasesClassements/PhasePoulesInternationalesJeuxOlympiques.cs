namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Classements;
    using LibMETIER.Calendrier;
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

    /// <summary>
    /// Olympic group stage; it uses all of the international group-stage behaviour unchanged.
    /// </summary>
    public class PhasePoulesInternationalesJeuxOlympiques : PhasePoulesInternationales
    {

        #region Constructor
        public PhasePoulesInternationalesJeuxOlympiques(SQLiteDataReader r)
            : base(r)
        {

        }
        #endregion
    }
}
