/*
 * Aggregates a player's totals for one competition, phase and team over a date period. The totals
 * come from one of three sources: explicit values passed to the long constructor, a database row
 * read through an SQLite reader, or an all-zero instance from the short constructor that is then
 * fed one game at a time through AjouterStatistiques, which also widens the period dates. The
 * per-game averages and shooting percentages are not stored. Each read recomputes them from the
 * current totals, so they stay consistent after every addition. ToString and GetHeaders produce
 * matching semicolon-separated lines for export.
 */
using LibBDD;

using LibLOCA;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibMETIER.Statistiques
{
    /// <summary>
    /// Every stored counter is a period total. The ...ParMatchs and Pourcentage... properties
    /// derive from those totals on each read and have no setters, so callers change results only by
    /// changing the totals or NbMatchsJoues.
    /// </summary>
    public class StatistiquesArchivesJoueur
    {
        #region PROPERTIES PUBLICS
        public int IdJoueur
        {
            get { return _idJoueur; }
            set { _idJoueur = value; }
        }
        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }
        /// <summary>
        /// Read from column id_competition; StatistiqueComplementaireEquipe exposes its
        /// id_championnat under the same property name.
        /// </summary>
        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }
        /// <summary>
        /// Filled from idPays in the long constructor and from column pays_id by the reader
        /// constructor; the short constructor leaves it at 0.
        /// </summary>
        public int PaydId
        {
            get { return _paydId; }
            set { _paydId = value; }
        }
        /// <summary>
        /// The long constructor always sets this to 0; only the short constructor and the reader
        /// constructor take it from their input.
        /// </summary>
        public byte TypeCompetition
        {
            get { return _typeCompetition; }
            set { _typeCompetition = value; }
        }
        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
            set
            {
                _idPhase = value;
            }
        }
        /// <summary>
        /// Set through the property by all three constructors; AjouterStatistiques only moves it
        /// earlier, or sets it while it still equals default(DateTime).
        /// </summary>
        public DateTime DateDebutPeriode
        {
            get
            {
                return _dateDebutPeriode;
            }
            set
            {
                _dateDebutPeriode = value;
            }
        }
        /// <summary>
        /// AjouterStatistiques only ever moves this later, comparing against the backing field.
        /// </summary>
        public DateTime DateFinPeriode
        {
            get
            {
                return _dateFinPeriode;
            }
            set
            {
                _dateFinPeriode = value;
            }
        }
        /// <summary>
        /// Divisor of every per-game property below; when it is 0 or negative those properties
        /// return the raw total instead of dividing.
        /// </summary>
        public int NbMatchsJoues
        {
            get
            {
                return _NbMatchsJoues;
            }
            set
            {
                _NbMatchsJoues = value;
            }
        }
        public int PointsTotalPeriode
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
            }
        }
        public int TirsReussisPeriode
        {
            get
            {
                return _tirsReussis;
            }
            set
            {
                _tirsReussis = value;
            }
        }
        public int TirsTentesPeriode
        {
            get
            {
                return _tirsTentes;
            }
            set
            {
                _tirsTentes = value;
            }
        }
        public int TirsA3ptsReussisPeriode
        {
            get
            {
                return _tirsA3ptsReussis;
            }
            set
            {
                _tirsA3ptsReussis = value;
            }
        }
        public int TirsA3ptsTentesPeriode
        {
            get
            {
                return _tirsA3ptsTentes;
            }
            set
            {
                _tirsA3ptsTentes = value;
            }
        }
        public int LFReussisPeriode
        {
            get
            {
                return _lfReussis;
            }
            set
            {
                _lfReussis = value;
            }
        }
        public int LFTentesPeriode
        {
            get
            {
                return _lfTentes;
            }
            set
            {
                _lfTentes = value;
            }
        }
        public int RebondsDefensifsPeriode
        {
            get
            {
                return _rebondsDefensifs;
            }
            set
            {
                _rebondsDefensifs = value;
            }
        }
        public int RebondsOffensifsPeriode
        {
            get
            {
                return _rebondsOffensifs;
            }
            set
            {
                _rebondsOffensifs = value;
            }
        }
        public int InterceptionsPeriode
        {
            get
            {
                return _interceptions;
            }
            set
            {
                _interceptions = value;
            }
        }
        public int BallesPerduesPeriode
        {
            get
            {
                return _ballesPerdues;
            }
            set
            {
                _ballesPerdues = value;
            }
        }
        /// <summary>
        /// Sum of playing time in seconds: AjouterStatistiques adds each game's TempsDeJeu divided
        /// by 1000, and the reader constructor fills it from column minutes.
        /// </summary>
        public int SecondesPeriode
        {
            get
            {
                return _secondes;
            }
            set
            {
                _secondes = value;
            }
        }
        public int EvaluationPeriode
        {
            get
            {
                return _evaluation;
            }
            set
            {
                _evaluation = value;
            }
        }
        public int FautesPeriode
        {
            get
            {
                return _fautes;
            }
            set
            {
                _fautes = value;
            }
        }
        public int FautesProvoqueesPeriode
        {
            get
            {
                return _fautesProvoquees;
            }
            set
            {
                _fautesProvoquees = value;
            }
        }
        public int ContresPeriode
        {
            get
            {
                return _contres;
            }
            set
            {
                _contres = value;
            }
        }
        public int PassesDecisivesPeriode
        {
            get
            {
                return _passesDecisives;
            }
            set
            {
                _passesDecisives = value;
            }
        }
        /// <summary>
        /// Computed only, with no field or setter: offensive plus defensive rebounds, e.g. 12 + 30
        /// gives 42.
        /// </summary>
        public int RebondsPeriodes
        {
            get
            {
                return _rebondsDefensifs + _rebondsOffensifs;
            }
        }
        /// <summary>
        /// Divides the total by the match count and rounds to one decimal with Math.Round's default
        /// midpoint-to-even rule, e.g. 45 points over 4 matches is 11.25, which becomes 11.2. With
        /// no match the total itself is returned, so 45 points and 0 matches reads as 45. Every
        /// ...ParMatchs property below follows the same pattern with its own total.
        /// </summary>
        public double PointsParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_points / (double)_NbMatchsJoues, 1);
                else
                    return _points;
            }
        }
        /// <summary>
        /// As with every ...ParMatchs property, the no-match branch returns the total rather than
        /// 0, so the value alone does not show whether it is an average or a raw sum.
        /// </summary>
        public double TirsReussisParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_tirsReussis / (double)_NbMatchsJoues, 1);
                else
                    return _tirsReussis;
            }
        }
        public double TirsTentesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_tirsTentes / (double)_NbMatchsJoues, 1);
                else
                    return _tirsTentes;
            }
        }
        /// <summary>
        /// Uses the attempts as divisor, not the match count, and returns 0 rather than a total
        /// when nothing was attempted; e.g. 7 made of 9 attempted gives 700 / 9.0 = 77.77...,
        /// rounded to 77.8. PourcentageA3Pts and PourcentageAuxLF below apply the same rule to
        /// three-pointers and free throws.
        /// </summary>
        public double PourcentageTirs
        {
            get
            {
                if (_tirsTentes > 0)
                    return Math.Round(_tirsReussis * 100 / (double)_tirsTentes, 1);
                else
                    return 0;
            }
        }
        public double TirsA3ptsReussisParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_tirsA3ptsReussis / (double)_NbMatchsJoues, 1);
                else
                    return _tirsA3ptsReussis;
            }
        }
        public double TirsA3ptsTentesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_tirsA3ptsTentes / (double)_NbMatchsJoues, 1);
                else
                    return _tirsA3ptsTentes;
            }
        }
        public double PourcentageA3Pts
        {
            get
            {
                if (_tirsA3ptsTentes > 0)
                    return Math.Round(_tirsA3ptsReussis * 100 / (double)_tirsA3ptsTentes, 1);
                else
                    return 0;
            }
        }
        public double LFReussisParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_lfReussis / (double)_NbMatchsJoues, 1);
                else
                    return _lfReussis;
            }
        }
        public double LFTentesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_lfTentes / (double)_NbMatchsJoues, 1);
                else
                    return _lfTentes;
            }
        }
        /// <summary>
        /// E.g. 3 free throws made of 4 attempted gives 75.0; no attempts gives 0.
        /// </summary>
        public double PourcentageAuxLF
        {
            get
            {
                if (_lfTentes > 0)
                    return Math.Round(_lfReussis * 100 / (double)_lfTentes, 1);
                else
                    return 0;
            }
        }
        public double RebondsDefensifsParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_rebondsDefensifs / (double)_NbMatchsJoues, 1);
                else
                    return _rebondsDefensifs;
            }
        }
        public double RebondsOffensifsParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_rebondsOffensifs / (double)_NbMatchsJoues, 1);
                else
                    return _rebondsOffensifs;
            }
        }
        /// <summary>
        /// Divides the combined rebound total from RebondsPeriodes; the no-match branch sums the
        /// two fields directly, which gives the same value as RebondsPeriodes.
        /// </summary>
        public double RebondsParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(RebondsPeriodes / (double)_NbMatchsJoues, 1);
                else
                    return _rebondsOffensifs + _rebondsDefensifs;
            }
        }
        public double InterceptionsParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_interceptions / (double)_NbMatchsJoues, 1);
                else
                    return _interceptions;
            }
        }
        public double BallesPerduesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_ballesPerdues / (double)_NbMatchsJoues, 1);
                else
                    return _ballesPerdues;
            }
        }
        /// <summary>
        /// Average playing time per match in seconds, not minutes: 1500 seconds over 4 matches
        /// gives 375.
        /// </summary>
        public double SecondesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_secondes / (double)_NbMatchsJoues, 1);
                else
                    return _secondes;
            }
        }
        public double EvaluationParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_evaluation / (double)_NbMatchsJoues, 1);
                else
                    return _evaluation;
            }
        }
        public double FautesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_fautes / (double)_NbMatchsJoues, 1);
                else
                    return _fautes;
            }
        }
        public double FautesProvoqueesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_fautesProvoquees / (double)_NbMatchsJoues, 1);
                else
                    return _fautesProvoquees;
            }
        }
        public double ContresParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_contres / (double)_NbMatchsJoues, 1);
                else
                    return _contres;
            }
        }
        public double PassesDecisivesParMatchs
        {
            get
            {
                if (_NbMatchsJoues > 0)
                    return Math.Round(_passesDecisives / (double)_NbMatchsJoues, 1);
                else
                    return _passesDecisives;
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Backing fields for the properties above. AjouterStatistiques changes the counters in
        /// place, so every holder of the same instance sees each addition.
        /// </summary>
        private int _idJoueur;
        private int _idEquipe;
        private int _idCompetition;
        private int _paydId;
        private byte _typeCompetition;
        private int _idPhase;
        private DateTime _dateDebutPeriode;
        private DateTime _dateFinPeriode;
        private int _NbMatchsJoues;
        private int _points;
        private int _tirsReussis;
        private int _tirsTentes;
        private int _tirsA3ptsReussis;
        private int _tirsA3ptsTentes;
        private int _lfReussis;
        private int _lfTentes;
        private int _rebondsDefensifs;
        private int _rebondsOffensifs;
        private int _interceptions;
        private int _ballesPerdues;
        private int _secondes;
        private int _evaluation;
        private int _fautes;
        private int _fautesProvoquees;
        private int _contres;
        private int _passesDecisives;
        #endregion



        /// <summary>
        /// Builds a period record from totals already computed elsewhere. The parameters run in a
        /// different order from the fields and from the ToString columns, so callers must match
        /// them carefully. _typeCompetition is forced to 0. _fautesProvoquees has no parameter and
        /// keeps its default of 0.
        /// </summary>
        public StatistiquesArchivesJoueur(
            int idCompetition,
            int id_phase,
            int idJoueur,
            int idEquipe,
            int idPays,
            DateTime dateDebutPeriode,
            DateTime dateFinPeriode,
            int nombreMatchJoues,
            int nombreSecondes,
            int tirsReussis,
            int tirsTentes,
            int troisPointsReussis,
            int troisPointsTentes,
            int lancersFrancsReussis,
            int lancersFrancsTentes,
            int rebondsOffensifs,
            int rebondsDefensifs,
            int passesDecisives,
            int interceptions,
            int contres,
            int points,
            int fautes,
            int ballesPerdues,
            int evaluation
            )
        {
            _idCompetition = idCompetition;
            _idPhase = id_phase;
            _idJoueur = idJoueur;
            _idEquipe = idEquipe;
            _paydId = idPays;
            _secondes = nombreSecondes;
            _tirsReussis = tirsReussis;
            _tirsTentes = tirsTentes;
            _tirsA3ptsReussis = troisPointsReussis;
            _tirsA3ptsTentes = troisPointsTentes;
            _lfReussis = lancersFrancsReussis;
            _lfTentes = lancersFrancsTentes;
            _rebondsOffensifs = rebondsOffensifs;
            _rebondsDefensifs = rebondsDefensifs;
            _passesDecisives = passesDecisives;
            _interceptions = interceptions;
            _contres = contres;
            _points = points;
            _fautes = fautes;
            _ballesPerdues = ballesPerdues;
            _evaluation = evaluation;
            _typeCompetition = 0;
            this.DateDebutPeriode = dateDebutPeriode;
            this.DateFinPeriode = dateFinPeriode;
            _NbMatchsJoues = nombreMatchJoues;
        }
        /// <summary>
        /// Starts an empty accumulator for one player, team, competition, type and phase, ready for
        /// repeated AjouterStatistiques calls. The country id is not set here and stays 0.
        /// </summary>
        public StatistiquesArchivesJoueur(int id_joueur, int id_equipe, int id_competition, byte type_competition, int id_phase)
        {
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _idPhase = id_phase;
            _idCompetition = id_competition;
            _typeCompetition = type_competition;

            // These default dates are the marker AjouterStatistiques relies on: the first added
            // date replaces the start, and any real date is later than the default end.
            this.DateDebutPeriode = new DateTime();
            this.DateFinPeriode = new DateTime();
            _NbMatchsJoues = 0;
            _points = 0;
            _tirsReussis = 0;
            _tirsTentes = 0;
            _tirsA3ptsReussis = 0;
            _tirsA3ptsTentes = 0;
            _lfReussis = 0;
            _lfTentes = 0;
            _rebondsDefensifs = 0;
            _rebondsOffensifs = 0;
            _interceptions = 0;
            _ballesPerdues = 0;
            _secondes = 0;
            _evaluation = 0;
            _fautes = 0;
            _fautesProvoquees = 0;
            _contres = 0;
            _passesDecisives = 0;
        }

        /// <summary>
        /// Reads the current row of the reader, converting each column with Convert. If any read or
        /// conversion throws, the exception goes to Monitoring.Exception and the object is still
        /// created. That field and every field after it stay at 0 or default(DateTime).
        /// </summary>
        public StatistiquesArchivesJoueur(SQLiteDataReader r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _paydId = Convert.ToInt32(r["pays_id"]);
                _typeCompetition = Convert.ToByte(r["type_competition"]);
                // saison_debut and saison_fin are read as ints and passed to
                // DateMetier.RechercherDateDepuisSecondes, whose results become the period bounds.
                this.DateDebutPeriode = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["saison_debut"]));
                this.DateFinPeriode = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["saison_fin"]));
                _NbMatchsJoues = Convert.ToInt32(r["match_joue"]);
                _points = Convert.ToInt32(r["points"]);
                _tirsReussis = Convert.ToInt32(r["tirs_reussis"]);
                _tirsTentes = Convert.ToInt32(r["tirs_tentes"]);
                _tirsA3ptsReussis = Convert.ToInt32(r["troispts_reussis"]);
                _tirsA3ptsTentes = Convert.ToInt32(r["troispts_tentes"]);
                _lfReussis = Convert.ToInt32(r["lf_reussis"]);
                _lfTentes = Convert.ToInt32(r["lf_tentes"]);
                _rebondsDefensifs = Convert.ToInt32(r["reb_def"]);
                _rebondsOffensifs = Convert.ToInt32(r["reb_off"]);
                _interceptions = Convert.ToInt32(r["interceptions"]);
                _ballesPerdues = Convert.ToInt32(r["balles_perdues"]);
                // The column named minutes fills the seconds total, which SecondesPeriode and
                // SecondesParMatchs expose.
                _secondes = Convert.ToInt32(r["minutes"]);
                _evaluation = Convert.ToInt32(r["evaluation"]);
                _fautes = Convert.ToInt32(r["fautes"]);
                _fautesProvoquees = Convert.ToInt32(r["fautes_provoquees"]);
                _contres = Convert.ToInt32(r["contres"]);
                _passesDecisives = Convert.ToInt32(r["passes"]);
            }
            catch (Exception e)
            {
                // The type name and the method returned by MethodInfoHelper.GetCurrentMethod are
                // joined with " > " to label the report; the exception is not rethrown.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Adds one game's line to the running totals. It widens the period to include date, counts
        /// one more match and adds each counter from stats. An exception, for example from a null
        /// stats, is passed to Monitoring.Exception and not rethrown. Steps done before it, such as
        /// the date update and the match increment, stay applied.
        /// </summary>
        public void AjouterStatistiques(StatistiquesJoueur stats, DateTime date)
        {
            try
            {
                // The default start date from the empty constructor is replaced by the first game
                // date added.
                if (date < DateDebutPeriode || DateDebutPeriode == default(DateTime))
                    DateDebutPeriode = date;
                // Trace: on a fresh instance, a first game on day D sets both start and end to D.
                // A later call with an earlier day E moves only the start to E, and one with a
                // later day F moves only the end.
                if (date > _dateFinPeriode)
                    DateFinPeriode = date;
                // Each call counts as exactly one match, so calling it twice for the same game
                // doubles both the match count and every total.
                this._NbMatchsJoues++;
                this._points += stats.Points;
                this._tirsReussis += stats.TirsReussis;
                this._tirsTentes += stats.TirsTentes;
                this._tirsA3ptsReussis += stats.TroisPtsReussi;
                this._tirsA3ptsTentes += stats.TroisPtsTente;
                this._lfReussis += stats.LfReussis;
                this._lfTentes += stats.LfTentes;
                this._rebondsDefensifs += stats.RebondsDef;
                this._rebondsOffensifs += stats.RebondsOff;
                this._interceptions += stats.Interceptions;
                this._ballesPerdues += stats.BallesPerdues;
                // Integer division drops each game's remainder before summing: a TempsDeJeu of
                // 59999 adds 59, and these losses accumulate over many games.
                this._secondes += stats.TempsDeJeu/1000;
                this._evaluation += stats.Evaluation;
                this._fautes += stats.Fautes;
                this._fautesProvoquees += stats.FautesProvoquees;
                this._contres += stats.Contres;
                this._passesDecisives += stats.PassesDecisives;
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Produces one semicolon-separated line whose 25 fields follow the GetHeaders column order
        /// exactly. The two dates use DateTime.ToString, so their text depends on the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return  _idJoueur.ToString() + ";" +
                    _idEquipe.ToString() + ";" +
                    _idCompetition.ToString() + ";" +
                    _paydId.ToString() + ";" +
                    _idPhase.ToString() + ";" +
                    _typeCompetition.ToString() + ";" +
                    _dateDebutPeriode.ToString() + ";" +
                    _dateFinPeriode.ToString() + ";" +
                    _NbMatchsJoues.ToString() + ";" +
                    _points.ToString() + ";" +
                    _tirsReussis + ";" + 
                    _tirsA3ptsReussis + ";" +
                    _lfReussis.ToString() + ";" +
                    _tirsTentes.ToString() + ";" +
                    _tirsA3ptsTentes.ToString() + ";" +
                    _lfTentes.ToString() + ";" +
                    _rebondsDefensifs.ToString() + ";" +
                    _rebondsOffensifs.ToString() + ";" +
                    _interceptions.ToString() + ";" +
                    _ballesPerdues.ToString() + ";" +
                    _secondes.ToString() + ";" +
                    _evaluation.ToString() + ";" +
                    _fautesProvoquees.ToString() + ";" +
                    _contres.ToString() + ";" +
                    _passesDecisives.ToString();
        }
        /// <summary>
        /// Header line for the export produced by ToString. Both must be changed together, since a
        /// field added to one side only shifts every later column.
        /// </summary>
        public static string GetHeaders()
        {
            return "IDJoueur;IDEquipe;IDCompetition;IDPays;Phase;TypeCompetition;DateDebutPeriode;DateFinPeriode;NBMatchsJouers;Points;TirsReussis;3PointsReussis;LFReussis;TirsTentes;" +
                "3PointsTentes;LFTentes;RebondsDefensifs;RebondsOffensifs;Interceptions;BallesPerdues;Secondes;Evaluation;FautesProvoquees;Contres;PassesDecisives";
            
        }
    }
}
