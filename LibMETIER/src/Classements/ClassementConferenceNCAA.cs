/*
 * Extends a conference standing with three winning percentages, a weighted Rpi built from them,
 * and a list of game results. CalculerRPI only combines the stored percentages, so they must be
 * set before it is called. The default and reader constructors leave the results list null.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Calendrier;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Classements
{
    public class ClassementConferenceNCAA : ClassementConference
    {
        private Double _rpi;
        private Double _winningPercentage;
        private Double _opponentsWinningPercentage;
        private Double _opponentsOpponentsWinningPercentage;

        private List<TupleGameAndResult> _listeResultats;

        public ClassementConferenceNCAA()
        {
            _rpi = 0;
            _winningPercentage = 0;
            _opponentsOpponentsWinningPercentage = 0;
            _opponentsWinningPercentage = 0;
        }

        public ClassementConferenceNCAA(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        {

        }

        /// <summary>
        /// The base copy drops the history and conference counts. The results list reference is
        /// kept as given, not duplicated.
        /// </summary>
        public ClassementConferenceNCAA(ClassementConference classement, List<TupleGameAndResult> resultats) : base(classement)
        {
            _listeResultats = resultats;
        }

        public void CalculerRPI()
        {
            // Weights of 0.25, 0.5 and 0.25 add up to 1. For example, 0.6, 0.5 and 0.4 give 0.15 +
            // 0.25 + 0.1 = 0.5.
            _rpi = _winningPercentage * 0.25 + _opponentsWinningPercentage * 0.5 + _opponentsOpponentsWinningPercentage * 0.25;

        }

        public Double Rpi
        {
            // Reads are rounded to three decimals, but the setter stores the exact value: 0.51249
            // is read back as 0.512.
            get { return Math.Round(_rpi, 3); }
            set { _rpi = value; }
        }
        public Double WinningPercentage
        {
            get { return _winningPercentage; }
            set { _winningPercentage = value; }
        }

        public Double OpponentsWinningPercentage
        {
            get { return _opponentsWinningPercentage; }
            set { _opponentsWinningPercentage = value; }
        }

        public Double OpponentsOpponentsWinningPercentage
        {
            get { return _opponentsOpponentsWinningPercentage; }
            set { _opponentsOpponentsWinningPercentage = value; }
        }

        public List<TupleGameAndResult> ListeResultats
        {
            get { return _listeResultats; }
            set { _listeResultats = value; }
        }
    }
}
