using System;
using LibTRANSVERSE;


namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Cette classe décrit une confrontation liée à un bracket
    /// </summary>
    public class CompetitionBracket
    {
        /// <summary>
        /// Declared but never read anywhere in this class.
        /// </summary>
        private const string nomClasse = "CompetitionBracket";

        #region attributs
        /// <summary>
        /// Per its own note, the id combines competition, phase, round and team position, so two
        /// rows for the same slot collide on it.
        /// </summary>
        int _id; // id_competition + id_phase + tour + position equipe
        int _idPhase; // id de la phase associée
        byte _tour; // tour de la confrontation
        private short _positionEquipePhasePrecedente; // position de l'équipe dans la phase précédente
        private byte _typePositionPhasePrecedente; // type position (classement/groupe) de l'équipe dans la phase précédente
        private byte _groupeEquipePhasePrecedente; // groupe dans lequel se trouve l'équipe dans la phase précédente
        private int _idCompetitionPhasePrecedente; // id de la competition dans la phase précedente
        private byte _ordrePhasePrecedente; // ordre de la phase du tournoi précédente

        /// <summary>
        /// Held as a short here, but the note limits it to 0 or 1, i.e. which side of its
        /// qualification the team takes.
        /// </summary>
        private short _indexMatch; // la position de l'équipe dans ses qualifications (0 ou 1)
        private byte _indexPrecedent; // l'index du match dans la journee
        private byte _tourPrecedent; // le tour du match precedent
        private byte _typeProvenanceEquipes; // le type du placement de l'équipe (advversaire du gagnant ou gagant du match)
        private byte _typeNouveauTour; // type du nouveau tour (du meme tour, on repart a 1, ou nouveau tour)

        private int _idConference; // la conférence de l'équipe
        private byte _idGroupe; // le groupe 

        private int _idCompetitionEquipeQualifiee;

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="id">L'id de la confrontation</param>
        /// <param name="id_phase">l'id de la phase</param>
        /// <param name="tour">le tour</param>
        /// <param name="positionEquipePhasePrecedente">la position de l'équipe</param>
        /// <param name="type_position_phase_precedente">le type de la position (groupe/classement/tournoi general)</param>
        /// <param name="groupeEquipePhasePrecedente">le groupe si c'est une position de classement</param>
        /// <param name="idCompetitionPhasePrecedente">l'id de la competition de la phase précédente</param>
        public CompetitionBracket(int id, int id_phase, byte tour, short positionEquipePhasePrecedente, byte type_position_phase_precedente, byte groupeEquipePhasePrecedente, int idCompetitionPhasePrecedente, byte ordrePhasePrecedente, byte type_provenance_equipes, byte index_precedent, byte tour_precedent, short indexMatch, byte typeNouveauTour, int id_conference, byte id_groupe, int id_competition_equipe_qualifiee)
        {
            this._id = id;
            this._idPhase = id_phase;
            this._tour = tour;

            this._positionEquipePhasePrecedente = positionEquipePhasePrecedente;
            this._typePositionPhasePrecedente = type_position_phase_precedente;
            this._groupeEquipePhasePrecedente = groupeEquipePhasePrecedente;
            this._idCompetitionPhasePrecedente = idCompetitionPhasePrecedente;
            this._ordrePhasePrecedente = ordrePhasePrecedente;
            this._indexMatch = indexMatch;
            this._typeProvenanceEquipes = type_provenance_equipes;
            this._indexPrecedent = index_precedent;
            this._tourPrecedent = tour_precedent;
            this._typeNouveauTour = typeNouveauTour;
            this._idConference = id_conference;
            this._idGroupe = id_groupe;
            // Unlike the other fields, this one goes through the public setter; it is the only
            // member of the class that stays writable after construction.
            this.IdCompetitionEquipeQualifiee = id_competition_equipe_qualifiee;
        }

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="r"></param>
        public CompetitionBracket(System.Data.SQLite.SQLiteDataReader r)
        {
            // If any column is missing or fails to convert, the exception is logged and not
            // rethrown, so the object keeps the fields set so far and every later one stays at
            // zero.
            try
            {
                this._id = Convert.ToInt32(r["id"]);
                this._idPhase = Convert.ToInt32(r["id_phase"]);
                this._tour = Convert.ToByte(r["tour"]);

                // The column name is singular ("type_provenance_equipe") while the field is
                // plural; a schema rename has to follow this exact string.
                this._typeProvenanceEquipes = Convert.ToByte(r["type_provenance_equipe"]);
                this._indexPrecedent = Convert.ToByte(r["index_precedent"]);
                this._typePositionPhasePrecedente = Convert.ToByte(r["type_position_phase_precedente"]);
                this._positionEquipePhasePrecedente = Convert.ToInt16(r["position_equipe_phase_precedente"]);
                this._groupeEquipePhasePrecedente = Convert.ToByte(r["groupe_equipe_phase_precedente"]);
                this._idCompetitionPhasePrecedente = Convert.ToInt32(r["id_competition_phase_precedente"]);
                this._ordrePhasePrecedente = Convert.ToByte(r["ordre_phase_precedente"]);
                this._indexMatch = Convert.ToInt16(r["index_match"]);
                this._tourPrecedent = Convert.ToByte(r["tour_precedent"]);
                this._typeNouveauTour = Convert.ToByte(r["type_nouveau_tour"]);

                this._idConference = Convert.ToInt32(r["id_conference"]);
                this._idGroupe = Convert.ToByte(r["id_groupe"]);
                this._idCompetitionEquipeQualifiee = Convert.ToInt32(r["id_competition_equipe_qualifiee"]);
            }
            catch (Exception ex)
            {
                // The message is the runtime type name plus the constructor name, which is the
                // only way to tell which of the data classes failed to load.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region proprietes
        public int IdPhase
        {
            get { return _idPhase; }
        }
        public byte Tour
        {
            get { return _tour; }
        }
        public short PositionEquipePhasePrecedente
        {
            get { return _positionEquipePhasePrecedente; }
        }
        public byte TypePositionPhasePrecedente
        {
            get { return _typePositionPhasePrecedente; }
        }
        public byte GroupeEquipePhasePrecedente
        {
            get { return _groupeEquipePhasePrecedente; }
        }
        public short IndexMatch
        {
            get { return _indexMatch; }
        }
        public int IdCompetitionPhasePrecedente
        {
            get { return _idCompetitionPhasePrecedente; }
        }
        public byte OrdrePhasePrecedente
        {
            get { return _ordrePhasePrecedente; }
        }
        public int IdConference
        {
            get { return _idConference; }
        }
        public byte IdGroupe
        {
            get { return _idGroupe; }
        }
        public int Id
        {
            get { return _id; }
        }
        public byte TypeNouveauTour
        {
            get { return _typeNouveauTour; }
        }
        public byte TypeProvenanceEquipes
        {
            get { return _typeProvenanceEquipes; }
        }
        public byte IndexPrecedent
        {
            get { return _indexPrecedent; }
        }
        public byte TourPrecedent
        {
            get { return _tourPrecedent; }
        }
        /// <summary>
        /// Settable after loading, so a caller can record the qualified team's competition once the
        /// bracket is resolved.
        /// </summary>
        public int IdCompetitionEquipeQualifiee
        {
            get { return _idCompetitionEquipeQualifiee; }
            set { _idCompetitionEquipeQualifiee = value; }
        }
        #endregion
    }
}
