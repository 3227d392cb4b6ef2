/*
 * Decides whether a phase pauses and when the pause ends, from one stored rule read from a
 * database row or built directly. The rule kind in _typeCoupure picks which fields count: a
 * day-and-month window for DATE, a matchday plus an optional round for JOUR, a round for TOUR.
 * EstCeQuOnDoitAppliquerLaCoupure tests the current date, matchday and round against the rule, and
 * RechercherDateDeFinCoupure then gives the date the pause ends. Both methods place months before
 * July in the calendar year after the season start year.
 */
using System;
using LibTRANSVERSE;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit la coupure d'une phase par rapport à une autre.
    /// </summary>
    public class CompetitionCoupure
    {
        #region attributs
        protected int _id;
        // id de la phase associée
        protected int _idPhase;
        // id de la competition associée
        protected int _idCompetition;

        /// <summary>
        /// Held as an int but filled from a byte. It is compared with ePHAS_COUPURE values cast to
        /// int, and any other value means the pause never applies.
        /// </summary>
        protected int _typeCoupure;
        /// <summary>
        /// These day and month pairs are used only by DATE rules. A month below 7 falls in the year
        /// after the season start: with start year Y, month 12 day 20 gives Y-12-20, and month 1
        /// day 5 gives Y+1-01-05.
        /// </summary>
        protected byte _dateMinJour;
        protected byte _dateMinMois;
        protected byte _dateMaxJour;
        protected byte _dateMaxMois;
        protected byte _journeeAvantCoupure;
        protected byte _tourAvantCoupure;
        /// <summary>
        /// Number of days the pause lasts for JOUR and TOUR rules; DATE rules ignore it and end on
        /// the max date.
        /// </summary>
        protected byte _dureeCoupure;
        #endregion

        #region constructeurs
        public CompetitionCoupure(int id, int id_phase, int id_competition, byte type_coupure, byte date_min_jour,
            byte date_min_mois, byte date_max_jour, byte date_max_mois, byte journee_avant_break, byte tour_avant_break, int id_phase_avant_coupure, byte duree_break)
        {
            this._id = id;
            this._idPhase = id_phase;
            this._idCompetition = id_competition;
            this._typeCoupure = type_coupure;
            this._dateMinJour = date_min_jour;
            this._dateMaxJour = date_max_jour;
            this._dateMinMois = date_min_mois;
            this._dateMaxMois = date_max_mois;
            this._journeeAvantCoupure = journee_avant_break;
            this._dureeCoupure = duree_break;
            this._tourAvantCoupure = tour_avant_break;
        }

        public CompetitionCoupure(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                this._idCompetition = Convert.ToInt32(r["id_competition"]);
                this._typeCoupure = Convert.ToByte(r["type_break"]);
                this._dateMinJour = Convert.ToByte(r["date_min_jour"]);
                this._dateMinMois = Convert.ToByte(r["date_min_mois"]);
                this._dateMaxJour = Convert.ToByte(r["date_max_jour"]);
                this._dateMaxMois = Convert.ToByte(r["date_max_mois"]);
                this._journeeAvantCoupure = Convert.ToByte(r["journee_avant_break"]);
                this._dureeCoupure = Convert.ToByte(r["duree_break"]);
                this._tourAvantCoupure = Convert.ToByte(r["tour_avant_break"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region operations
        /// <summary>
        /// Est ce qu'on applique la coupure
        /// </summary>
        /// <param name="date_actuelle"></param>
        /// <param name="journee"></param>
        /// <param name="tour"></param>
        /// <param name="annee_debut_saison"></param>
        /// <returns></returns>
        public bool EstCeQuOnDoitAppliquerLaCoupure(DateTime date_actuelle, int journee, int tour, short annee_debut_saison)
        {
            bool r = false;

            switch (_typeCoupure)
            {
                case (int)ePHAS_COUPURE.DATE:
                    // Both bounds are inclusive. A zero or out-of-range stored day or month makes
                    // the DateTime constructor throw, and nothing here catches it.
                    DateTime date_min = new DateTime(_dateMinMois < 7 ? annee_debut_saison + 1 : annee_debut_saison, _dateMinMois, _dateMinJour);
                    DateTime date_max = new DateTime(_dateMaxMois < 7 ? annee_debut_saison + 1 : annee_debut_saison, _dateMaxMois, _dateMaxJour);
                    r = date_actuelle >= date_min && date_actuelle <= date_max;
                    break;
                case (int)ePHAS_COUPURE.JOUR:
                    // A tour of 0 means the caller gives no round, so the matchday alone decides;
                    // otherwise the stored round must match too.
                    r = journee == _journeeAvantCoupure && (tour == 0 || _tourAvantCoupure == tour);
                    break;
                case (int)ePHAS_COUPURE.TOUR:
                    r = tour == _tourAvantCoupure;
                    break;
            }

            return r;
        }

        /// <summary>
        /// Recherche de la date de fin de coupure complete
        /// </summary>
        /// <param name="date_actuelle"></param>
        /// <param name="annee_debut_saison"></param>
        /// <returns></returns>
        public DateTime RechercherDateDeFinCoupure(DateTime date_actuelle, short annee_debut_saison)
        {
            // Drops the time of day, so the result is at midnight. For unknown rule kinds this
            // bare date is returned unchanged.
            DateTime dateFinCoupure = new DateTime(date_actuelle.Year, date_actuelle.Month, date_actuelle.Day);

            switch(_typeCoupure)
            {
                case (int)ePHAS_COUPURE.DATE:
                    // annee_debut_saison is a copy, so this increment changes only the year used
                    // here; for example, max month 2 with start year Y ends in Y+1.
                    if (_dateMaxMois < 7)
                        annee_debut_saison++;
                    dateFinCoupure = new DateTime(annee_debut_saison, _dateMaxMois, _dateMaxJour);
                    break;
                case (int)ePHAS_COUPURE.JOUR:
                case (int)ePHAS_COUPURE.TOUR:
                    // Counts from today: a duree of 3 on day D gives D+3 at midnight.
                    dateFinCoupure = dateFinCoupure.AddDays(_dureeCoupure);
                    break;
            }

            return dateFinCoupure;
        }
        #endregion
    }
}
