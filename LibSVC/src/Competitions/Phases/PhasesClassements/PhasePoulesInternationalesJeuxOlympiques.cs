/*
 * Declares an Olympic group-stage phase that adds nothing of its own: qualification with the host
 * nation, the random group draw, the calendar, the cross-group pairing of qualified teams and the
 * descriptions all come unchanged from the international group-stage class it extends.
 */
namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Classements;
    using LibMETIER.Calendrier;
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

    /// <summary>
    /// Olympic group stage; it uses all of the international group-stage behaviour unchanged.
    /// </summary>
    public class PhasePoulesInternationalesJeuxOlympiques : PhasePoulesInternationales
    {

        #region Constructor
        /// <summary>
        /// Builds the phase from a database row; all reading of the row is done by the base
        /// constructors.
        /// </summary>
        public PhasePoulesInternationalesJeuxOlympiques(SQLiteDataReader r)
            : base(r)
        {

        }
        #endregion
    }
}
