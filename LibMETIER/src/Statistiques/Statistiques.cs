/*
 * Holds one game's box-score counters for a player or a team as short fields. Each counter is
 * exposed through a property whose setter raises a change notice only when the value actually
 * changes. Derived members (the made/attempted strings, the shooting percentages, total rebounds
 * and the minutes-and-seconds playing time) are recomputed from the counters on every read.
 * Setters therefore also raise notices under those derived names. Notices go through a virtual
 * hook that does nothing in this class, so a subclass decides how they are published. AddStats
 * sums another record into this one field by field, bypassing the setters, so a running total can
 * be built from several records.
 */
using System;
using LibLOCA;
using LibMETIER.Evenements;
using LibMETIER.Competitions;

namespace LibMETIER.Statistiques
{
    /// <summary>
    /// Per-game counters for a player or a team, with derived shooting percentages and
    /// "made/attempted" strings for display.
    /// </summary>
    public class Statistiques
    {


        /// <summary>
        /// All counters are short and start at zero. Each one is read and written through the
        /// property of matching name below, and subclasses can reach the fields directly because
        /// they are protected.
        /// </summary>
        protected short _points = 0;
        protected short _tirsTentes = 0;
        protected short _tirsReussis = 0;
        protected short _troisPtsTentes = 0;
        protected short _troisPtsReussis = 0;
        protected short _lfTentes = 0;
        protected short _lfReussis = 0;
        protected short _rebondsDef = 0;
        protected short _rebondsOff = 0;
        protected short _contres = 0;
        protected short _passesDecisives = 0;
        protected short _interceptions = 0;
        protected short _fautes = 0;
        protected short _fautesProvoquees = 0;
        protected short _ballesPerdues = 0;
        protected short _evaluation = 0;
        /// <summary>
        /// Playing time is kept in milliseconds as an int, unlike the short counters; _MinuteStr
        /// turns it into minutes and seconds for display.
        /// </summary>
        protected int _tempsDeJeuEnMs = 0;

        public short Points
        {
            get
            {
                return _points;
            }
            set
            {
                // Writing an equal value does nothing, so no notice is raised; every setter in
                // this class guards the same way before assigning.
                if (_points != value)
                {
                    _points = value;
                    // Each string passed to OnPropertyChanged is the name of a property of this
                    // class, including the underscore-prefixed derived ones.
                    OnPropertyChanged("Points");
                }
            }
        }
        public short TirsTentes
        {
            get
            {
                return _tirsTentes;
            }
            set
            {
                if (_tirsTentes != value)
                {
                    _tirsTentes = value;
                    OnPropertyChanged("TirsTentes");
                    // Both derived values read these counters, so their change notices are raised
                    // here; they carry no setter of their own.
                    OnPropertyChanged("_Pourcentage2pts");
                    OnPropertyChanged("_2pts");
                }
            }
        }
        public short TirsReussis
        {
            get
            {
                return _tirsReussis;
            }
            set
            {
                if (_tirsReussis != value)
                {
                    _tirsReussis = value;
                    OnPropertyChanged("TirsReussis");
                    OnPropertyChanged("_Pourcentage2pts");
                    OnPropertyChanged("_2pts");
                }
            }
        }
        public short TroisPtsTente
        {
            get
            {
                return _troisPtsTentes;
            }
            set
            {
                if (_troisPtsTentes != value)
                {
                    _troisPtsTentes = value;
                    OnPropertyChanged("TroisPtsTente");
                    OnPropertyChanged("_Pourcentage3pts");
                    OnPropertyChanged("_Pourcentage2pts");
                    OnPropertyChanged("_2pts");
                    OnPropertyChanged("_3pts");
                }
            }
        }
        public short TroisPtsReussi
        {
            get
            {
                return _troisPtsReussis;
            }
            set
            {
                if (_troisPtsReussis != value)
                {
                    _troisPtsReussis = value;
                    OnPropertyChanged("TroisPtsReussi");
                    OnPropertyChanged("_Pourcentage3pts");
                    OnPropertyChanged("_Pourcentage2pts");
                    OnPropertyChanged("_2pts");
                    OnPropertyChanged("_3pts");
                }
            }
        }
        public string _2pts
        {
            get
            {
                // Both parts are the raw counts, e.g. 5 made of 8 attempted gives "5/8", and a new
                // record gives "0/0".
                return TirsReussis + "/" + TirsTentes;
            }
        }
        public string _3pts
        {
            get
            {
                return TroisPtsReussi + "/" + TroisPtsTente;
            }
        }
        /// <summary>
        /// Has no field of its own; it is computed from the two counters on each read, so it always
        /// reflects the latest counts.
        /// </summary>
        public double _Pourcentage2pts
        {
            get
            {
                double r = 0;
                // With no attempts the percentage is 0 rather than a division by zero.
                if (_tirsTentes > 0)
                {
                    // The counters are short, so the casts to double are needed; without them
                    // integer division gives 0 for any miss, e.g. 5/8 would give 0 instead of
                    // 62.5.
                    double p = (double)TirsReussis / (double)TirsTentes;
                    r = 100 * p;
                    // Two-point percentage keeps one decimal while the three-point and free-throw
                    // ones round to whole numbers, e.g. 5/8 gives 62.5 here but 63 at 224.
                    r = Math.Round(r, 1);
                }
                return r;
            }
        }
        public double _Pourcentage3pts
        {
            get
            {
                double r = 0;
                // As with the two-point percentage, no attempt gives 0. The value is on a 0 to 100
                // scale, e.g. 3 made of 7 gives 42.857, rounded to 43.
                if (TroisPtsTente > 0)
                {
                    double p = (double)TroisPtsReussi / (double)TroisPtsTente;
                    r = 100 * p;
                    // Math.Round without a mode rounds a value lying exactly halfway to the even
                    // whole number, so 1 of 8 (12.5) gives 12 while 3 of 8 (37.5) gives 38.
                    r = Math.Round(r, 0);
                }
                return r;
            }
        }
        public short LfTentes
        {
            get
            {
                return _lfTentes;
            }
            set
            {
                if (_lfTentes != value)
                {
                    _lfTentes = value;
                    OnPropertyChanged("LfTentes");
                    OnPropertyChanged("_PourcentageLf");
                    OnPropertyChanged("_Lf");
                }
            }
        }
        public short LfReussis
        {
            get
            {
                return _lfReussis;
            }
            set
            {
                if (_lfReussis != value)
                {
                    _lfReussis = value;
                    OnPropertyChanged("LfReussis");
                    OnPropertyChanged("_PourcentageLf");
                    OnPropertyChanged("_Lf");
                }
            }
        }
        public string _Lf
        {
            get
            {
                // Reads the made count from the field and the attempts through the property, which
                // return the same stored values, e.g. 7 made of 9 shows "7/9".
                return _lfReussis + "/" + LfTentes;
            }
        }
        public double _PourcentageLf
        {
            get
            {
                double r = 0;
                // With no free throw attempted the result is 0 instead of a division by zero; 7 of
                // 9 gives 77.78, rounded to 78.
                if (LfTentes > 0)
                {
                    double p = (double)_lfReussis / (double)LfTentes;
                    r = 100 * p;
                    r = Math.Round(r, 0);
                }
                return r;
            }
        }
        public short RebondsDef
        {
            get
            {
                return _rebondsDef;
            }
            set
            {
                if (_rebondsDef != value)
                {
                    _rebondsDef = value;
                    OnPropertyChanged("RebondsDef");
                }
            }
        }
        public short RebondsOff
        {
            get
            {
                return _rebondsOff;
            }
            set
            {
                if (_rebondsOff != value)
                {
                    _rebondsOff = value;
                    OnPropertyChanged("RebondsOff");
                }
            }
        }
        /// <summary>
        /// Read-only total of the two rebound counters, e.g. 6 defensive plus 3 offensive gives 9;
        /// it has no setter and no field.
        /// </summary>
        public short Rebonds
        {
            get
            {
                // The sum is computed as int and cast back to short, so totals above 32767 wrap to
                // negative values.
                return (short)(_rebondsDef + _rebondsOff);
            }
        }
        public short Contres
        {
            get
            {
                return _contres;
            }
            set
            {
                if (_contres != value)
                {
                    _contres = value;
                    OnPropertyChanged("Contres");
                }
            }
        }
        public short PassesDecisives
        {
            get
            {
                return _passesDecisives;
            }
            set
            {
                if (_passesDecisives != value)
                {
                    _passesDecisives = value;
                    OnPropertyChanged("PassesDecisives");
                }
            }
        }
        public short Interceptions
        {
            get
            {
                return _interceptions;
            }
            set
            {
                if (_interceptions != value)
                {
                    _interceptions = value;
                    OnPropertyChanged("Interceptions");
                }
            }
        }
        public short Fautes
        {
            get
            {
                return _fautes;
            }
            set
            {
                if (_fautes != value)
                {
                    _fautes = value;
                    OnPropertyChanged("Fautes");
                }
            }
        }
        public short FautesProvoquees
        {
            get
            {
                return _fautesProvoquees;
            }
            set
            {
                // Compares through the property getter, which returns the same field, so this
                // guard behaves like the ones in the other setters.
                if (FautesProvoquees != value)
                {
                    _fautesProvoquees = value;
                    OnPropertyChanged("FautesProvoquees");
                }
            }
        }
        public short BallesPerdues
        {
            get
            {
                return _ballesPerdues;
            }
            set
            {
                if (_ballesPerdues != value)
                {
                    _ballesPerdues = value;
                    OnPropertyChanged("BallesPerdues");
                }
            }
        }
        public short Evaluation
        {
            get
            {
                return _evaluation;
            }
            set
            {
                if (_evaluation != value)
                {
                    _evaluation = value;
                    OnPropertyChanged("Evaluation");
                }
            }
        }
        public int TempsDeJeu
        {
            get { return _tempsDeJeuEnMs; }
            set
            {
                if (_tempsDeJeuEnMs != value)
                {
                    _tempsDeJeuEnMs = value;                    
                    // Notices go to "TempsDeJeu" and "_MinuteStr".
                    OnPropertyChanged("TempsDeJeu");
                    OnPropertyChanged("_MinuteStr");
                }
            }
        }

        /// <summary>
        /// Formats milliseconds as minutes and seconds, e.g. 754000 ms gives 12 minutes and 34
        /// seconds.
        /// </summary>
        public string _MinuteStr
        {
            get
            {
                string s = "";
                // The cast to decimal keeps the division exact before Math.Floor, e.g. 754000 /
                // 60000 = 12.566... floors to 12 minutes.
                int m = Convert.ToInt32(Math.Floor((decimal)TempsDeJeu / 60000));
                // Leftover milliseconds under one second are dropped by integer division.
                int secondes = (TempsDeJeu - (m * 60000)) / 1000;
                // Continuing the example, 754000 - 720000 = 34000 ms gives 34 seconds and takes
                // the else branch. 65000 ms gives 1 minute and 5 seconds and takes this branch,
                // showing "1 : 05".
                if (secondes < 10)
                {
                    // Seconds below 10 are padded with a leading zero using a fixed " : "
                    // separator; other values use the localised colon instead.
                    s = m.ToString() + " : 0" + secondes.ToString();
                }
                else
                {
                    s = m.ToString() + Localisation.GetColon() + secondes.ToString();
                }
                return s;
            }
        }
        /// <summary>
        /// Sets every counter and the playing time to zero, the same values the field initializers
        /// already give. A new record therefore shows "0/0" strings, 0 percentages and "0 : 00"
        /// playing time.
        /// </summary>
        public Statistiques() 
        {
            _ballesPerdues = 0;
            _contres = 0;
            _evaluation = 0;
            _fautes = 0;
            _fautesProvoquees = 0;
            _interceptions = 0;
            _lfReussis = 0;
            _lfTentes = 0;
            _tempsDeJeuEnMs = 0;
            _passesDecisives = 0;
            _points = 0;
            _rebondsDef = 0;
            _rebondsOff = 0;
            _tirsReussis = 0;
            _tirsTentes = 0;
            _troisPtsReussis = 0;
            _troisPtsTentes = 0;
        }        

        /// <summary>
        /// Empty hook; subclasses override it to publish change notices, and the base class raises
        /// none.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {

        }
        /// <summary>
        /// Adds every counter of the given statistics into this one; a null argument leaves this
        /// object unchanged.
        /// </summary>
        public void AddStats(Statistiques _stats, bool ajouter_minutes = false)
        {
            if (_stats != null)
            {

                // Fields are written directly, so no change notices are raised during
                // accumulation.
                this._ballesPerdues += _stats._ballesPerdues;
                this._contres += _stats._contres;
                // Evaluation is summed like any other counter rather than derived from the summed
                // values.
                this._evaluation += _stats._evaluation;
                this._fautes += _stats._fautes;
                this._fautesProvoquees += _stats._fautesProvoquees;
                this._interceptions += _stats._interceptions;
                this._lfReussis += _stats._lfReussis;
                this._lfTentes += _stats._lfTentes;
                this._passesDecisives += _stats._passesDecisives;
                // Compound assignment on a short field narrows the int sum back to short; in an
                // unchecked context, totals above 32767 wrap to negative values the same way
                // Rebonds does.
                this._points += _stats._points;
                this._rebondsDef += _stats._rebondsDef;
                this._rebondsOff += _stats._rebondsOff;
                // Percentages are not stored, so after summing they follow from the new totals.
                // For example, 3 of 4 added to 1 of 4 gives 4 of 8, i.e. 50, not an average of
                // per-game percentages.
                this._tirsReussis += _stats._tirsReussis;
                this._tirsTentes += _stats._tirsTentes;
                this._troisPtsReussis += _stats._troisPtsReussis;
                this._troisPtsTentes += _stats._troisPtsTentes;
                // Playing time is added only on request, so callers summing partial records can
                // keep the time of this object unchanged.
                if (ajouter_minutes)
                    this._tempsDeJeuEnMs += _stats._tempsDeJeuEnMs;
            }
        }
    }
}
