using System;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit le nom d'un tour dans certaines détaillées pour une phase donnée
    /// </summary>
    public class CompetitionNomTour
    {
        /// <summary>
        /// Plain data holder: maps a round of a phase to a localisation key for its display name.
        /// </summary>
        private int _id;
        private int _idPhase;
        private byte _tour;
        private string _cleLoca;

        /// <summary>
        /// constructeur
        /// </summary>
        public CompetitionNomTour(int id, int id_phase, byte tour, string cle_loca)
        {
            this._id = id;
            this._idPhase = id_phase;
            this._tour = tour;
            this._cleLoca = cle_loca;
        }

        /// <summary>
        /// Constructeur a partir d'une requete de lecture SQLLite
        /// </summary>
        /// <param name="r"></param>
        public CompetitionNomTour(System.Data.SQLite.SQLiteDataReader r)
        {
            // On a read failure the key may stay null and the round 0, and the error is only
            // logged.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                this._tour = Convert.ToByte(r["tour"]);
                this._cleLoca = Convert.ToString(r["cle_loca"]);
            }
            catch(Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region proprietes
        /// <summary>
        /// The round is writable, so a caller can renumber it after loading without touching the
        /// phase.
        /// </summary>
        public byte Tour
        {
            get { return _tour; }
            set { _tour = value; }
        }
        public string CleLocalisation
        {
            get { return _cleLoca; }
        }
        #endregion
    }
}
