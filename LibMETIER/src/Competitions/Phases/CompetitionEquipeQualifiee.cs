using System;
using LibTRANSVERSE;


namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit la qualification d'une équipe pour une phase de tournoi.
    /// </summary>
    public class CompetitionEquipeQualifiee
    {
        #region attributs
        // id de la qualification
        int _id;
        // id de la phase inscrite
        int _idPhase;

        // type de la qualification (classement + coupe, triés/non triés, meta na ?)
        byte _typeQualification;

        // position du classement d'origine
        short _positionOrigine;
        // type de la position d'origine (classement/groupe)
        byte _typePositionOrigine;
        // numéro de la phase du tournoi d'origine
        byte _phaseOrigine;
        // id de la competition d'origine
        int _idCompetitionOrigine;
        // id de l'équipe d'origine
        int _idEquipeOrigine;
        // l'anteriorité de la competition d'origine
        byte _typeAnteriorite;

        // id de la conférence d'origine
        int _idConferenceOrigine;
        // le groupe d'ou provient l'équipe
        byte _groupeOrigine;

        // est ce que la qualification est optionnelle ?
        byte _estCeOptionnel;

        #region pour test
        // id de l'équipe correspondante à cette qualification
        int _idEquipeCorrespondante;
        #endregion
        #endregion

        #region constructeurs
        /// <summary>
        /// MMethode instanciant la competition equipe qualifiee dans un but de test
        /// </summary>
        /// <param name="id"></param>
        /// <param name="id_equipe_correspondante"></param>
        public CompetitionEquipeQualifiee(int id, int id_equipe_correspondante)
        {
            this._id = id;
            this._idEquipeCorrespondante = id_equipe_correspondante;
        }

        /// <summary>
        /// Constructeur de la competition equipe qualifiée
        /// </summary>
        /// <param name="r"></param>
        public CompetitionEquipeQualifiee(System.Data.SQLite.SQLiteDataReader r)
        {
            // A failed conversion is only logged; the remaining fields, including the optional
            // flag, stay at 0.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                this._typeQualification = Convert.ToByte(r["type_qualification"]);
                this._typePositionOrigine = Convert.ToByte(r["type_position_origine"]);
                this._positionOrigine = Convert.ToInt16(r["position_origine"]);
                this._phaseOrigine = Convert.ToByte(r["phase_origine"]);
                this._idCompetitionOrigine = Convert.ToInt32(r["id_competition_origine"]);
                this._idEquipeOrigine = Convert.ToInt32(r["id_equipe_origine"]);
                this._typeAnteriorite = Convert.ToByte(r["type_anteriorite"]);
                // The id is converted through Int16 before widening to int, so a stored conference
                // id above 32767 throws here and the constructor stops at this field.
                this._idConferenceOrigine = Convert.ToInt16(r["id_conference_origine"]);
                this._groupeOrigine = Convert.ToByte(r["groupe_origine"]);
                this._estCeOptionnel = Convert.ToByte(r["est_ce_optionnel"]);

                // A database row never carries a matching team; it stays 0 until something assigns
                // IdEquipeCorrespondante.
                this._idEquipeCorrespondante = 0;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region operations
        /// <summary>
        /// recherche de l'année de la competition origine
        /// </summary>
        /// <param name="annee_actuelle"></param>
        /// <returns></returns>
        public short RechercherLAnneeDepuisLeType(short annee_actuelle)
        {
            return RechercherAnnee(annee_actuelle, _typeAnteriorite);
        }

        /// <summary>
        /// Only flag value 1 makes the qualification optional, and then only when the competition's
        /// continent equals the organiser's; any other flag value returns false.
        /// </summary>
        public bool EstCeQueCetteQualificationEstOptionnelle(int id_continent_organisateur, int id_continent_competition)
        {
            bool r = false;

            switch(_estCeOptionnel)
            {
                case 1:
                    r = id_continent_competition == id_continent_organisateur;
                    break;
            }

            return r;
        }

        /// <summary>
        /// Turns an anteriority code into a season year: 1 to 4 go back that many years, so 2024
        /// with code 2 gives 2022; 0 or any other code returns the year unchanged.
        /// </summary>
        public static short RechercherAnnee(short annee_actuelle, byte anteriorite)
        {
            switch(anteriorite)
            {
                case 1:
                    annee_actuelle--;
                    break;
                case 2:
                    annee_actuelle -= 2;
                    break;
                case 3:
                    annee_actuelle -= 3;
                    break;
                case 4:
                    annee_actuelle -= 4;
                    break;
            }
            return annee_actuelle;
        }
        #endregion

        #region proprietes
        public int IdEquipeCorrespondante
        {
            get { return _idEquipeCorrespondante; }
            set { _idEquipeCorrespondante = value; }
        }

        public byte TypeQualification
        {
            get { return _typeQualification; }
            set { _typeQualification = value; }
        }
        public short PositionOrigine
        {
            get { return _positionOrigine; }
            set { _positionOrigine = value; }
        }
        public byte TypePositionOrigine
        {
            get { return _typePositionOrigine; }
            set { _typePositionOrigine = value; }
        }
        public byte PhaseOrigine
        {
            get { return _phaseOrigine; }
            set { _phaseOrigine = value; }
        }
        public int IdCompetitionOrigine
        {
            get { return _idCompetitionOrigine; }
            set { _idCompetitionOrigine = value; }
        }
        public int IdEquipeOrigine
        {
            get { return _idEquipeOrigine; }
            set { _idEquipeOrigine = value; }
        }
        public int IdConferenceOrigine
        {
            get { return _idConferenceOrigine; }
            set { _idConferenceOrigine = value; }
        }
        public byte GroupeOrigine
        {
            get { return _groupeOrigine; }
            set { _groupeOrigine = value; }
        }
        public int Id
        {
            get { return _id; }
        }
        public byte TypeAnteriorite
        {
            get { return _typeAnteriorite; }
            set { _typeAnteriorite = value; }
        }
        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
        }
        #endregion
    }
}
