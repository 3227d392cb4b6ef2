using System;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit une attente d'une competition pour commencer une phase de tournoi.
    /// </summary>
    public class CompetitionAAttendre
    {
        // id de l'attente
        int _id;
        // id de la phase associée
        int _idPhase;
        // id de la competition à attendre
        int _idCompetitionAAttendre;
        // type de l'attente (de fin, de multiple journées ou multiple phases, de début)
        byte _typeAttente;
        // la journee de la competition a attendre
        byte _journeeAAttendre;
        // l'ordre de la phase a attendre
        byte _phaseAAttendre;
        // le type d'année de la competition a attendre
        byte _typeAnnee;

        /// <summary>
        /// Constructeur de la competition a attendre, mode touche à tout
        /// </summary>
        /// <param name="id"></param>
        /// <param name="id_phase"></param>
        /// <param name="id_competition"></param>
        /// <param name="type_attente"></param>
        /// <param name="journee_a_attendre"></param>
        /// <param name="phase_a_attendre"></param>
        /// <param name="type_annee"></param>
        public CompetitionAAttendre(int id, int id_phase, int id_competition, byte type_attente, byte journee_a_attendre, byte phase_a_attendre, byte type_annee)
        {
            // Same fields as the reader constructor, assigned in a different order; none depends
            // on another.
            this._id = id;
            this._idCompetitionAAttendre = id_competition;
            this._typeAttente = type_attente;
            this._journeeAAttendre = journee_a_attendre;
            this._phaseAAttendre = phase_a_attendre;
            this._typeAnnee = type_annee;
            this._idPhase = id_phase;
        }

        /// <summary>
        /// Constructeur de l'attente pour la génération de compétition
        /// </summary>
        /// <param name="r"></param>
        public CompetitionAAttendre(System.Data.SQLite.SQLiteDataReader r)
        {
            // Any failed column leaves the fields read after it at 0 and is only logged, so an
            // incomplete wait can still be returned.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                // This is the competition that must be awaited, not the competition that owns the
                // phase.
                this._idCompetitionAAttendre = Convert.ToInt32(r["id_competition_a_attendre"]);
                this._typeAttente = Convert.ToByte(r["type_attente"]);
                this._journeeAAttendre = Convert.ToByte(r["journee_a_attendre"]);
                // The column is "ordre_phase_a_attendre" while the field is named _phaseAAttendre;
                // the property exposes it as OrdrePhaseAAttendre.
                this._phaseAAttendre = Convert.ToByte(r["ordre_phase_a_attendre"]);
                this._typeAnnee = Convert.ToByte(r["type_annee"]);
            }
            catch(Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #region proprietes
        public int Id
        {
            get { return _id; }
        }
        public int IdPhase
        {
            get { return _idPhase; }
        }
        public int IdCompetitionAAttendre
        {
            get { return _idCompetitionAAttendre; }
        }
        public byte TypeAttente
        {
            get { return _typeAttente; }
        }
        public byte JourneeAAttendre
        {
            get { return _journeeAAttendre; }
        }
        public byte OrdrePhaseAAttendre
        {
            get { return _phaseAAttendre; }
        }
        public byte TypeAnnee
        {
            get { return _typeAnnee; }
        }
        #endregion
    }
}
