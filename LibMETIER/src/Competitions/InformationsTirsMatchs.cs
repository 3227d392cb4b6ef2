/*
 * Holds per-competition match settings: minutes per match and minimum and maximum counts for total
 * shots and three-point shots. The parameterless constructor supplies fixed defaults, and the
 * SQLite constructor reads every value from one row instead.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Contient les informations des tirs des matchs d'un championnat
    /// </summary>
    public class InformationsTirsMatchs
    {
        #region Attributs
        private int _idCompetition;
        private byte _minutesMatchs;
        private byte _tirsMinimum;
        private byte _tirsMaximum;
        private byte _3ptsMinimum;
        private byte _troisPtsMaximum;
        #endregion


        #region Accesseurs

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public byte MinutesMatchs
        {
            get { return _minutesMatchs; }
            set { _minutesMatchs = value; }
        }

        public byte TirsMinimum
        {
            get { return _tirsMinimum; }
            set { _tirsMinimum = value; }
        }

        public byte TirsMaximum
        {
            get { return _tirsMaximum; }
            set { _tirsMaximum = value; }
        }

        public byte TroisPtsMinimum
        {
            get { return _3ptsMinimum; }
            set { _3ptsMinimum = value; }
        }

        public byte TroisPtsMaximum
        {
            get { return _troisPtsMaximum; }
            set { _troisPtsMaximum = value; }
        }
        #endregion

        #region Constructeur(s)

        /// <summary>
        /// The defaults are 40 minutes, 50 to 75 shots and 15 to 30 three-point shots, so in both
        /// pairs the minimum is below the maximum.
        /// </summary>
        public InformationsTirsMatchs()
        {
            _idCompetition = 0;
            _minutesMatchs = 40;
            _tirsMaximum = 75;
            _tirsMinimum = 50;
            _3ptsMinimum = 15;
            _troisPtsMaximum = 30;
        }

        /// <summary>
        /// Constructeur se basant sur le résultat d'une requête sqlite
        /// </summary>
        /// <param name="r">résultat de la recherche</param>
        public InformationsTirsMatchs(SQLiteDataReader r)
        {
            // This constructor does not chain to the parameterless one. If a column is null or
            // outside the byte range 0 to 255, the exception is logged and that field and the
            // later ones stay 0 rather than taking the defaults. For example, a tirs_maximum of
            // 300 leaves both shot bounds and both three-point bounds at 0.
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _minutesMatchs = Convert.ToByte(r["minutes_par_match"]);
                _tirsMaximum = Convert.ToByte(r["tirs_maximum"]);
                _tirsMinimum = Convert.ToByte(r["tirs_minimum"]);
                _3ptsMinimum = Convert.ToByte(r["trois_pts_minimum"]);
                _troisPtsMaximum = Convert.ToByte(r["trois_pts_maximum"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

    }
}
