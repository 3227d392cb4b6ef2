/*
 * One row of a player's career grid, built in one of three ways: from per-season figures and a
 * player id, from a date span and a team id as a club stint with no figures, or from an archived
 * statistics record for one competition. The constructors fill the fields and turn each shooting
 * percentage into text, using "-" and a zero value when there were no attempts or the value is not
 * positive. The *Str properties return formatted figures only while _afficherStats is true, and an
 * empty string otherwise; only the archive constructor sets that flag. The second and third
 * constructors catch any exception and report it through Monitoring, which can leave the row
 * partly filled.
 */
using LibMETIER.Joueurs;
using System;
using DataEditor.SVC.Equipes;
using DataEditor.SVC.Joueurs;
using System.Globalization;
using LibMETIER.Geographie;
using DataEditor.SVC.Geographie;
using LibMETIER.Statistiques;

namespace DataEditor.Classes
{
    public class CarriereJoueur
    {
        private int _id_equipe;
        public int _id_joueur;
        private LibMETIER.Equipes.Equipe _equipe;
        /// <summary>
        /// Gate for every *Str property; it is true only in rows built from an archive record and
        /// stays at its default false in the other two kinds.
        /// </summary>
        private bool _afficherStats;
        private Joueur _joueur;

        private string _saison;
        private string _nomClub;
        private int _mj;
        private double _pts;
        /// <summary>
        /// Each percentage is kept as a pair of a number and its display text (likewise for 3pts
        /// and lf); the text is the number followed by "%", or "-" when the number was forced to 0.
        /// </summary>
        private double _2pts;
        private string _2ptsStr;
        private double _3pts;
        private string _3ptsStr;
        private double _lf;
        private string _lfStr;
        private double _rebondsDef;
        private double _rebondsOff;
        private double _int;
        private double _pd;
        private double _contre;
        private double _bp;
        /// <summary>
        /// Holds seconds per match, not minutes; MinStr splits it into minutes and seconds.
        /// </summary>
        private double _min;
        private double _ev;
        /// <summary>
        /// Span of the club stint, stored only by the date-span constructor.
        /// </summary>
        private DateTime debut;
        private DateTime fin;

        /// <summary>
        /// Archive record the row was built from; left null by the other two constructors.
        /// </summary>
        public StatistiquesArchivesJoueur _stats;

        /// <summary>
        /// Builds a row from explicit per-season figures for player id_joueur; _reb fills only the
        /// defensive rebounds, so RebondsOff stays 0, and _afficherStats is left false.
        /// </summary>
        public CarriereJoueur(int _id_equipe, string _saison, string _nomClub, int _mj,
                double _pts, double _2pts, double _3pts, double _lf, double _reb,
                double _int, double _pd, double _contre, double _bp, double _min, double _ev, int id_joueur)
        {
            this._ev = _ev;
            this._min = _min;
            this._bp = _bp;
            this._contre = _contre;
            this._pd = _pd;
            this._int = _int;
            this._rebondsDef = _reb;
            this._lf = _lf;
            this._3pts = _3pts;
            this._2pts = _2pts;
            this._pts = _pts;
            this._mj = _mj;
            this._nomClub = _nomClub;
            this._saison = _saison;
            this._id_equipe = _id_equipe;

            // The _id_equipe argument stored above is replaced by the team in the looked-up
            // player's civil status, which must be a JoueurEtatCivil for the cast to succeed;
            // there is no try block here, so a null player or another EtatCivil type throws to the
            // caller.
            this._id_joueur = id_joueur;
            this._joueur = Joueurs_SVC.RechercherJoueurParId(this._id_joueur);
            this._id_equipe = ((JoueurEtatCivil)this._joueur.EtatCivil).IdEquipe;

            // A non-positive percentage becomes 0 and "-"; a positive one is joined to "%" using
            // the current culture, so 45.5 shows as "45,5%" under a French culture and "45.5%"
            // under an English one.
            if (_2pts > 0)
            {
                this._2ptsStr = _2pts + "%";
            }
            else
            {
                this._2pts = 0;
                this._2ptsStr = "-";
            }

            if (this._3pts > 0)
            {
                this._3ptsStr = this._3pts + "%";
            }
            else
            {
                this._3pts = 0;
                this._3ptsStr = "-";
            }

            if (this._lf > 0)
            {
                this._lfStr = this._lf + "%";
            }
            else
            {
                this._lf = 0;
                this._lfStr = "-";
            }
        }

        /// <summary>
        /// Builds a club-stint row with no statistics: _saison reads as start and end month/year
        /// joined by " - ", and the club's short name comes from the team found by id.
        /// </summary>
        public CarriereJoueur(DateTime debut, DateTime fin, int id_equipe)
        {
            try
            {
                this.debut = debut;
                this.fin = fin;
                this._saison = debut.ToString("MM/yyyy", CultureInfo.CurrentCulture) + " - " + fin.ToString("MM/yyyy", CultureInfo.CurrentCulture);
                this._id_equipe = id_equipe;
                // If the lookup throws, or returns null so the next line throws, the catch below
                // reports it and Nom stays null.
                this._equipe = Equipes_SVC.RechercherEquipeParId(this._id_equipe);
                this._nomClub = this._equipe.NomCourtEquipe;
                this._afficherStats = false;
            }
            catch (Exception e)
            {
               LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds a row for one competition from an archive record; this is the only constructor
        /// that turns the figures on for display.
        /// </summary>
        public CarriereJoueur(StatistiquesArchivesJoueur statistiquesArchivesJoueur)
        {
            try
            {
                this._stats = statistiquesArchivesJoueur;
                this._saison = "";
                string numJournee = String.Empty;
                // The competition is found from the record's IdCompetition, TypeCompetition and
                // PaydId, and its name becomes the row's Nom.
                LibMETIER.Competitions.Competition comp = DataEditor.SVC.Championnats.Championnats_SVC.RechercherCompetitionDepuisLesParametres(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.TypeCompetition, statistiquesArchivesJoueur.PaydId);
                // A friendly competition played more than once is labelled with the plural
                // resource string; the name is written onto the returned competition object before
                // it is copied to Nom.
                if ((comp is LibMETIER.Competitions.Amicaux.CompetitionAmicale) && (statistiquesArchivesJoueur.NbMatchsJoues > 1))
                    comp.NomCompetition = MainWindow.RM.GetString("AMICAL_PLURIEL");
                this._nomClub = comp.NomCompetition;
                if (numJournee.Length > 0)
                    this._nomClub += " (" + numJournee + ")";
                this._afficherStats = true;
                this._mj = statistiquesArchivesJoueur.NbMatchsJoues;
                this._pts = statistiquesArchivesJoueur.PointsParMatchs;
                // Each percentage is taken only when the matching attempt count is positive; with
                // zero attempts it is 0 and shown as "-", so the record's percentage for an
                // unattempted shot type is never displayed.
                if (statistiquesArchivesJoueur.TirsTentesPeriode > 0)
                {
                    this._2pts = statistiquesArchivesJoueur.PourcentageTirs;
                    this._2ptsStr = _2pts + "%";
                }
                else
                {
                    this._2pts = 0;
                    this._2ptsStr = "-";
                }
                if (statistiquesArchivesJoueur.TirsA3ptsTentesPeriode > 0)
                {
                    this._3pts = statistiquesArchivesJoueur.PourcentageA3Pts;
                    this._3ptsStr = _3pts + "%";
                }
                else
                {
                    this._3pts = 0;
                    this._3ptsStr = "-";
                }
                if (statistiquesArchivesJoueur.LFTentesPeriode > 0)
                {
                    this._lf = statistiquesArchivesJoueur.PourcentageAuxLF;
                    this._lfStr = _lf + "%";
                }
                else
                {
                    this._lf = 0;
                    this._lfStr = "-";
                }
                this._rebondsDef = statistiquesArchivesJoueur.RebondsDefensifsParMatchs;
                this._rebondsOff = statistiquesArchivesJoueur.RebondsOffensifsParMatchs;
                this._int = statistiquesArchivesJoueur.InterceptionsParMatchs;
                this._pd = statistiquesArchivesJoueur.PassesDecisivesParMatchs;
                this._contre = statistiquesArchivesJoueur.ContresParMatchs;
                this._bp = statistiquesArchivesJoueur.BallesPerduesParMatchs;
                this._min = statistiquesArchivesJoueur.SecondesParMatchs;
                this._ev = statistiquesArchivesJoueur.EvaluationParMatchs;
                // Rows from archive records carry an inactive placeholder team instead of a
                // looked-up one.
                this._equipe = new LibMETIER.Equipes.Equipe() { IsEquipeActive = false };
            }
            catch (Exception e)
            {
               LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        public string Saison { get { return _saison; } set { _saison = value; } }

        /// <summary>
        /// Always the text "0", whatever the row.
        /// </summary>
        public string TagHyperlinkEquipe
        {
            get { return 0.ToString(); }
        }

        public string Nom { get { return _nomClub; } set { _nomClub = value; } }
        public int MJ { get { return _mj; } set { _mj = value; } }
        /// <summary>
        /// Every *Str property follows this pattern: the value as text while _afficherStats is
        /// true, otherwise an empty string, so stint rows show blank cells.
        /// </summary>
        public string MJStr {
            get
            {
                if (_afficherStats)
                    return _mj.ToString();

                return "";
            }
        }
        public double Points { get { return _pts; } set { _pts = value; } }
        public string PointsStr {
            get
            {
                if (_afficherStats)
                    return Points.ToString();

                return "";
            }
        }
        /// <summary>
        /// Returns the prepared text such as "45.5%" or "-", not the numeric percentage, and
        /// DeuxPts and Lf do the same; TroisPtsStr only applies the display gate.
        /// </summary>
        public string TroisPts { get { return _3ptsStr; } set { _3ptsStr = value; } }
        public string TroisPtsStr
        {
            get
            {
                if (_afficherStats)
                    return TroisPts.ToString();

                return "";
            }
        }

        public string DeuxPts { get { return _2ptsStr; } set { _2ptsStr = value; } }
        public string DeuxPtsStr
        {
            get
            {
                if (_afficherStats)
                    return DeuxPts.ToString();

                return "";
            }
        }
        public string Lf { get { return _lfStr; } set { _lfStr = value; } }
        public string LfStr
        {
            get
            {
                if (_afficherStats)
                    return Lf.ToString();

                return "";
            }
        }
        public double RebondsDef { get { return _rebondsDef; } set { _rebondsDef = value; } }
        public string RebondsDefStr
        {
            get
            {
                if (_afficherStats)
                    return RebondsDef.ToString();

                return "";
            }
        }
        public double RebondsOff { get { return _rebondsOff; } set { _rebondsOff = value; } }
        public string RebondsOffStr
        {
            get
            {
                if (_afficherStats)
                    return RebondsOff.ToString();

                return "";
            }
        }
        public double Interception { get { return _int; } set { _int = value; } }
        public string InterceptionStr
        {
            get
            {
                if (_afficherStats)
                    return Interception.ToString();

                return "";
            }
        }

        public double Pd { get { return _pd; } set { _pd = value; } }
        public string PdStr
        {
            get
            {
                if (_afficherStats)
                    return Pd.ToString();

                return "";
            }
        }
        public double Contre { get { return _contre; } set { _contre = value; } }
        public string ContreStr
        {
            get
            {
                if (_afficherStats)
                    return Contre.ToString();

                return "";
            }
        }
        public double Bp { get { return _bp; } set { _bp = value; } }
        public string BpStr
        {
            get
            {
                if (_afficherStats)
                    return Bp.ToString();

                return "";
            }
        }
        public double Min { get { return _min; } set { _min = value; } }
        public string MinStr
        {
            get
            {
                string minute = "";
                if (_afficherStats)
                {
                    // With Min = 754 seconds, minTmp is 12 and the remainder is 34; the remainder
                    // is the number of seconds shown.
                    int minTmp = Convert.ToInt32(Math.Floor(Min / 60));
                    int secTmp = Convert.ToInt32(Math.Round(Min - (minTmp * 60d), 0));//sec

                    // Seconds below ten are zero-padded with spaces around the colon, so 725
                    // seconds gives "12 : 05", while 754 gives "12:34".
                    if (secTmp < 10)
                    {
                        minute = minTmp.ToString() + " : 0" + secTmp.ToString();
                    }
                    else
                    {
                        minute = minTmp.ToString() + ":" + secTmp.ToString();
                    }
                }
                return minute;
            }
        }
        public double Evaluation { get { return _ev; } set { _ev = value; } }
        public string EvaluationStr
        {
            get
            {
                if (_afficherStats)
                    return Evaluation.ToString();

                return "";
            }
        }

        /// <summary>
        /// Set only by the per-season constructor and null in the other rows.
        /// </summary>
        public Joueur Joueur { get { return this._joueur; } }
        /// <summary>
        /// An inactive placeholder for archive rows, the looked-up team for stint rows, and null
        /// for per-season rows unless set afterwards.
        /// </summary>
        public LibMETIER.Equipes.Equipe EquipeObjet { get { return _equipe; } set { _equipe = value; } }
    }
}
