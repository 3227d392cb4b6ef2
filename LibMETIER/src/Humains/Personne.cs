/*
 * Holds a person's identity, birth date, nationalities and appearance codes. It is built from
 * fixed defaults, from explicit values, or from a database row whose age is computed against a
 * supplied current date. Appearance can be randomised from a list of Coiffure objects, taking
 * hairstyle, hair colour and skin colour from the chosen style's allowed lists. The affinity list
 * is excluded from serialization, and rows leave it empty for the concrete person type to fill.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains
{
    /// <summary>
    /// Cette classe gere une personne(joueur,coach,supporter) et la deriver par l'intermediaire d'objet concret(joueur, coach,supporter...)
    /// </summary>
    [Serializable]
    public class Personne
    {
        //coiffure
        private byte _typeCoiffure;
        private byte _couleurCheveux;
        private byte _couleurDePeau;
        private byte _typeBarbe;

        /// <summary>
        /// Sets fixed birth fields, nationality 1, no second nationality (0), sex 0, beard 0, hair
        /// colour 0, skin colour 40 and an empty affinity list; the names stay null and hairstyle
        /// and age stay 0.
        /// </summary>
        public Personne()
        {
            this.jour_naissance = 1;
            this.mois_naissance = 2;
            this.annee_naissance = 1977;
            this.nationalite_id = 1;
            this.nationalite_bis_id = 0;
            _sexe = 0;

            _typeBarbe = 0;
            _couleurCheveux = 0;
            _couleurDePeau = 40;

            _listeDAffinites = new List<Humains.Affinites.Affinite>();
        }

        /// <summary>
        /// Constructeur rapide, employé lors du process d'initialisation de la DB(population).
        /// </summary>
        public Personne(string nom, string prenom, byte jour_naissance, byte mois_naissance, Int16 annee_naissance, byte age, int nationalite_id, int nationalite_bis, byte sexe, byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
        {
            // This constructor does not create the affinity list, so ListeDAffinites stays null
            // until it is assigned. The age is taken as passed, not derived from the birth fields.
            _nom = nom;
            _prenom = prenom;
            this.jour_naissance = jour_naissance;
            this.mois_naissance = mois_naissance;
            this.annee_naissance = annee_naissance;
            _age = age;
            this.nationalite_id = nationalite_id;
            this.nationalite_bis_id = nationalite_bis;
            _sexe = sexe;

            _typeCoiffure = type_coiffure;
            _couleurCheveux = couleur_cheveux;
            _couleurDePeau = couleur_peau;
            _typeBarbe = type_barbe;
        }

        /// <summary>
        /// Chains to the default constructor, then overrides only the nationality.
        /// </summary>
        public Personne(int nationalite)
            : this()
        {
            this.nationalite_id = nationalite;
        }

        /// <summary>
        /// If a column is missing or fails conversion, the exception is logged and the later
        /// fields, including the affinity list, keep their defaults (null or 0).
        /// </summary>
        public Personne(SQLiteDataReader r, DateTime date_actuelle)
        {
            try
            {
                this._nom = Convert.ToString(r["nom"]);
                this._prenom = Convert.ToString(r["prenom"]);
                this.jour_naissance = Convert.ToByte(r["jour_naissance"]);
                this.mois_naissance = Convert.ToByte(r["mois_naissance"]);
                this.annee_naissance = Convert.ToInt16(r["annee_naissance"]);

                this._typeCoiffure = Convert.ToByte(r["type_coiffure"]);
                this._typeBarbe = Convert.ToByte(r["type_barbe"]);
                this._couleurCheveux = Convert.ToByte(r["couleur_cheveux"]);
                this._couleurDePeau = Convert.ToByte(r["couleur_peau"]);

                this._sexe = Convert.ToByte(r["sexe"]);
                // The age is derived from the birth fields read just above, so this line must stay
                // after them.
                this._age = Utils.CalculAge(jour_naissance, mois_naissance, annee_naissance, date_actuelle);

                this.nationalite_id = Convert.ToInt32(r["nationalite_id"]);

                this.nationalite_bis_id = Convert.ToInt32(r["nationalite_bis"]);

                //Remplir les affinites dans la classe responsable des humains. Ici Joueur / Manager / Supporter... 
                _listeDAffinites = new List<Humains.Affinites.Affinite>();
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Recalculer l'age de la personne.
        /// </summary>
        public void CalculAge(DateTime date_actuelle)
        {

            // The age is stored, not computed on read; call this when the current date changes so
            // that Age stays current.
            this._age = Utils.CalculAge(jour_naissance, mois_naissance, annee_naissance, date_actuelle);
        }

        /// <summary>
        /// Retourne le nom complet (prenom puis nom).
        /// </summary>
        public override string ToString()
        {
            return NomComplet;
        }

        public void GenererPersonneAleatoire(Random r, byte sexe, List<Coiffure> _coiffures)
        {
            try
            {
                this._sexe = sexe;

                // Only sex 0 gets a random beard; any other value gets beard 0.
                if (sexe == 0) _typeBarbe = LibCONSTANTES.Humains.Coiffures_CONSTANTES.RechercherBarbeAuHasard(r);
                else _typeBarbe = 0;

                // An empty _coiffures list, or a chosen style with an empty colour list, makes the
                // indexing throw. The exception is logged, and the fields assigned before it keep
                // their new values.
                Coiffure coiffure_generee = _coiffures[r.Next(0, _coiffures.Count)];
                this._typeCoiffure = coiffure_generee.TypeCoiffure;
                this._couleurCheveux = coiffure_generee.ListeCouleursCheveuxPossibles[r.Next(0, coiffure_generee.ListeCouleursCheveuxPossibles.Count)];
                this._couleurDePeau = coiffure_generee.ListeCouleursPeauPossibles[r.Next(0, coiffure_generee.ListeCouleursPeauPossibles.Count)];
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GenererPersonneAleatoire"));
            }
        }

        /// <summary>
        /// The appearance setters accept any byte and do not check it against the Coiffure lists.
        /// </summary>
        public byte TypeCoiffure { get { return _typeCoiffure; } set { _typeCoiffure = value; } }

        public byte TypeBarbe { get { return _typeBarbe; } set { _typeBarbe = value; } }

        public byte CouleurCheveux { get { return _couleurCheveux; } set { _couleurCheveux = value; } }

        public byte CouleurDePeau { get { return _couleurDePeau; } set { _couleurDePeau = value; } }
               

        private string _prenom;
        /// <summary>
        /// Prenom du joueur
        /// </summary>
        public string Prenom { get { return _prenom; } set { _prenom = value; } }

        private string _nom;
        /// <summary>
        /// Nom du joueur.
        /// </summary>
        public string Nom { get { return _nom; } set { _nom = value; } }

        /// <summary>
        /// Sexe du joueur
        /// </summary>
        private byte _sexe;
        /// <summary>
        /// Sexe du joueur
        /// </summary>
        public byte Sexe { get { return _sexe; } set { _sexe = value; } }

        #region proprietes en lecture seule

        /// <summary>
        /// Nom complet du joueur
        /// </summary>
        public string NomComplet { get { return _prenom + " " + _nom; } }

        /// <summary>
        /// Nom court : commence par la première initiale suivie de son nom.
        /// </summary>
        public string NomCourt { get { return _prenom.Substring(0, 1) + ". " + _nom; } }

        #endregion

        #region proprietes lecture ecriture

        #region proprietes privees
        private byte jour_naissance;
        private byte mois_naissance;
        private Int16 annee_naissance;

        /// <summary>
        /// Age du joueur, calculé à partir de la date de naissance renseignée.
        /// </summary>
        private byte _age;

        private int nationalite_id;

        private int nationalite_bis_id;
        #endregion

        public byte JourNaissance { get { return jour_naissance; } set { jour_naissance = value; } }

        public byte MoisNaissance { get { return mois_naissance; } set { mois_naissance = value; } }

        public Int16 AnneeNaissance { get { return annee_naissance; } set { annee_naissance = value; } }

        public DateTime DateNaissance
        {
            get
            {
                // Throws ArgumentOutOfRangeException when the stored day, month and year do not
                // form a valid date, e.g. month 0 or day 31 with month 2.
                return new DateTime(annee_naissance, mois_naissance, jour_naissance);
            }
        }

        /// <summary>
        /// Setting Age leaves the birth fields unchanged, and a later call to CalculAge overwrites
        /// it.
        /// </summary>
        public byte Age { get { return _age; } set { _age = value; } }

        public int NationaliteId { get { return nationalite_id; } set { nationalite_id = value; } }

        public int NationaliteBisId { get { return nationalite_bis_id; } set { nationalite_bis_id = value; } }

        #endregion

        /// <summary>
        /// Liste des affinites d'exclusion sociale.
        /// </summary>
        [NonSerialized]
        private List<Humains.Affinites.Affinite> _listeDAffinites;

        /// <summary>
        /// The backing field is NonSerialized, so after binary deserialization this returns null
        /// until it is reassigned.
        /// </summary>
        public List<Humains.Affinites.Affinite> ListeDAffinites { get { return _listeDAffinites; } set { _listeDAffinites = value; } }
    }
}
