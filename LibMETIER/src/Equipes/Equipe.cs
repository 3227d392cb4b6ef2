/*
 * Models a team and its link records to other teams. Equipe holds identity and display data, two
 * rival team ids, coach and country ids, player id lists, per-competition statistics, three
 * cohesion ratings, a staff object and a list of EquipeAssociee records. The parameterless
 * constructor creates every list and sets the defaults, with cohesions at 50;
 * InitialisationCohesion then overwrites the cohesions from a database row. The streak update
 * finds its statistics entry through RechercherStatParIdCompetition, so that entry must already be
 * in StatsComplementaires for the competition concerned.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Statistiques;


namespace LibMETIER.Equipes
{
    /// <summary>
    /// Read-only record linking a team to its parent team. The association type is kept as a raw
    /// byte matching TypeEquipeAssociee values, and the age bounds are stored as given, with no
    /// check that AgeMin is at most AgeMax.
    /// </summary>
    public class EquipeAssociee
    {
        // TypeAssociation : 1 équipe de jeunes (AgeMax), 2 équipe réserve.
        public enum TypeEquipeAssociee : byte { AGE = 1, R1 = 2 }

        private int _idEquipe;
        private int _idEquipeParente;
        private byte _typeAssociation;
        private byte _ageMin;
        private byte _ageMax;


        public EquipeAssociee(int id_equipe, int id_equipe_parente, byte type_association, byte age_min, byte age_max)
        {
            _idEquipe = id_equipe;
            _idEquipeParente = id_equipe_parente;
            _typeAssociation = type_association;
            _ageMin = age_min;
            _ageMax = age_max;
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int IdEquipeParente
        {
            get { return _idEquipeParente; }
        }

        public byte TypeAssociation
        {
            get { return _typeAssociation; }
        }

        public byte AgeMin
        {
            get { return _ageMin; }
        }

        public byte AgeMax
        {
            get { return _ageMax; }
        }
    }
    public class Equipe
    {
        protected int id_equipe;
        protected string nom_equipe;
        protected string nom_court_equipe;
        private string _abrevLogo;
        private int _couleurHome;
        private int _couleurAway;
        private int _ennemie1;
        private int _ennemie2;
        protected Byte _sexe;
        private int _coach;
        private int _paysId;
        private string _abrevNom;
        private Boolean isEquipeActive;
        /// <summary>
        /// Holds one entry per competition, looked up by IdCompetition; each entry carries the
        /// signed streak updated by ajouterVictoireSerie.
        /// </summary>
        private List<StatistiqueComplementaireEquipe> _statsComplementaires;
        private List<int> _ListeJoueurs;
        /// <summary>
        /// Exposed only through a getter, so callers can change its contents but cannot replace the
        /// list.
        /// </summary>
        private List<int> _ListeJoueursADisposition;

        // Cohesions :
        private float _cohesionAttaque;
        private float _cohesionDefenseIndividuelle;
        private float _cohesionDefenseZone;

        //Objets :
        private float renommee;
        private LibMETIER.Equipes.Staffs.Staff _staffObjet;
        protected List<EquipeAssociee> _equipesAssociees;

        public Equipe() 
        {
            _coach = 0;
            nom_court_equipe = "";
            nom_equipe = "";
            _sexe = 0;
            _abrevNom = "";
            _abrevLogo = "";
            // Goes through the ListeJoueurs setter, which only assigns the backing field.
            ListeJoueurs = new List<int>();
            _ListeJoueursADisposition = new List<int>();
            IsEquipeActive = false;
            _statsComplementaires = new List<StatistiqueComplementaireEquipe>();
            // The cohesions stay at 50 unless InitialisationCohesion reads a row successfully.
            _cohesionAttaque = 50;
            _cohesionDefenseIndividuelle = 50;
            _cohesionDefenseZone = 50;
            _equipesAssociees = new List<EquipeAssociee>();
        }

        public Equipe(SQLiteDataReader r, SQLiteConnection connev)
            : this()
        {
           
        }

        /// <summary>
        /// Columns are assigned one by one, so if a later column fails, the earlier cohesions are
        /// already overwritten and the rest keep their previous values. The exception is logged,
        /// not rethrown, and the connection parameter is not used.
        /// </summary>
        public void InitialisationCohesion(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                _cohesionAttaque = Convert.ToSingle(r["cohesion_attaque"]);
                _cohesionDefenseIndividuelle = Convert.ToSingle(r["cohesion_defense_individuelle"]);
                _cohesionDefenseZone = Convert.ToSingle(r["cohesion_defense_zone"]);
            }
            catch(Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialisationCohesion")); }
        }

        /// <summary>
        /// Scans the whole list without stopping, so the last matching position wins: for [7, 3, 7]
        /// and idj 7 it returns 2, and it returns -1 when the id is absent.
        /// </summary>
        public int indexOfIdj(int idj) // Renvoi l'index du joueur
        {
            int index = -1;
            for (int i = 0; i < _ListeJoueurs.Count; i++)
            {
                if (_ListeJoueurs[i] == idj)
                {
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the index of the first entry whose IdCompetition matches, or -1 when none does.
        /// </summary>
        public int RechercherStatParIdCompetition(int id_competition)
        {
            int index = -1;
            for(int i = 0; i < _statsComplementaires.Count; i++)
            {
                if(_statsComplementaires[i].IdCompetition == id_competition)
                    return i;
            }
            return index;
        }

        /// <summary>
        /// Serie is a signed streak: positive counts consecutive wins, negative counts consecutive
        /// losses. A win extends a streak of 0 or more and resets a losing streak to 1; a loss
        /// extends a streak of 0 or less and resets a winning streak to -1. For example, Serie 3
        /// then a loss gives -1, and Serie -2 then a loss gives -3. If no entry matches the
        /// competition, the -1 index makes the list access throw ArgumentOutOfRangeException.
        /// </summary>
        public void ajouterVictoireSerie(Boolean vict, int id_competition)
        {
            int index = RechercherStatParIdCompetition(id_competition);
            if (vict)
            {
                if (_statsComplementaires[index].Serie >= 0)
                    _statsComplementaires[index].Serie = (short)(_statsComplementaires[index].Serie + 1);
                else
                    _statsComplementaires[index].Serie = 1;
            }
            else
            {
                if (_statsComplementaires[index].Serie <= 0)
                    _statsComplementaires[index].Serie = (short)(_statsComplementaires[index].Serie - 1);
                else
                    _statsComplementaires[index].Serie = -1;
            }
        }

        /// <summary>
        /// Virtual so derived types can supply the behaviour; in this class it does nothing.
        /// </summary>
        public virtual void AjouterAssociation(Equipe equipe) { }


        /// <summary>
        /// Compares the given team's id with both stored rival ids; a match in either slot is
        /// enough.
        /// </summary>
        public Boolean IsRivalTeam(Equipe equipe)
        {
            return this._ennemie1 == equipe.IdEquipe || this._ennemie2 == equipe.IdEquipe;
        }

        public override string ToString()
        {
            return id_equipe + " - " + nom_court_equipe;
        }

        /// <summary>
        /// For this class the getter always returns false and the setter discards the value, so
        /// only an override can change it.
        /// </summary>
        public virtual Boolean EstEnVacances
        {
            get { return false; }
            set { }
        }

        public LibMETIER.Equipes.Staffs.Staff StaffObjet
        {
            get { return _staffObjet; }
            set { _staffObjet = value; }
        }
            public int IdEquipe
            {
                get { return this.id_equipe; }
                set { this.id_equipe = value; }
            }
            
            public string NomEquipe
            {
                get { return this.nom_equipe; }
                set { this.nom_equipe = value; }
            }

            public string NomCourtEquipe
            {
                get { return this.nom_court_equipe; }
                set { this.nom_court_equipe = value; }
            }
            public string AbrevLogo
            {
                get { return this._abrevLogo; }
                set { this._abrevLogo = value; }
            }
            public int CouleurHome
            {
                get { return _couleurHome; }
                set { _couleurHome = value; }
            }
            public int CouleurAway
            {
                get { return _couleurAway; }
                set { _couleurAway = value; }
            }
            public int Ennemie1
            {
                get { return _ennemie1; }
                set { _ennemie1 = value; }
            }
            public int Ennemie2
            {
                get { return _ennemie2; }
                set { _ennemie2 = value; }
            }
            /// <summary>
            /// Has no setter: the value comes from the protected field, which derived types can
            /// assign, and the constructor sets it to 0.
            /// </summary>
            public Byte Sexe
            {
                get { return _sexe; }
            }
            public int CoachId
            {
                get { return _coach; }
                set { _coach = value; }
            }
            public int PaysId
            {
                get { return _paysId; }
                set { _paysId = value; }
            }
            public string AbrevNom
            {
                get { return _abrevNom; }
                set { _abrevNom = value; }
            }
            public Boolean IsEquipeActive
            {
                get { return isEquipeActive; }
                set { isEquipeActive = value; }
            }
            public List<StatistiqueComplementaireEquipe> StatsComplementaires
            {
                get { return _statsComplementaires; }
                set { _statsComplementaires = value; }
            }
            public List<int> ListeJoueurs
            {
                get { return _ListeJoueurs; }
                set { _ListeJoueurs = value; }
            }
            public List<int> ListeJoueursADisposition
            {
                get { return _ListeJoueursADisposition; }
            }
            public float CohesionAttaque
            {
                get { return _cohesionAttaque; }
                set { _cohesionAttaque = value; }
            }
            public float CohesionDefenseIndividuelle
            {
                get { return _cohesionDefenseIndividuelle; }
                set { _cohesionDefenseIndividuelle = value; }
            }
            public float CohesionDefenseZone
            {
                get { return _cohesionDefenseZone; }
                set { _cohesionDefenseZone = value; }
            }

            public float Renomee
            {
                get { return renommee; }
                set { renommee = value; }
            }
            /// <summary>
            /// Getter only; the constructor creates the list empty, and it is filled through its
            /// reference.
            /// </summary>
            public List<EquipeAssociee> EquipesAssociees
            {
                get { return _equipesAssociees; }
            }
    }
}
