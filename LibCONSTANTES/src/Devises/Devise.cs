/*
 * Holds one currency as a plain record: its full name, short name, abbreviation, value for one
 * euro and a type byte. The constructor fills all five fields at once, and the properties read
 * them back.
 */
namespace LibCONSTANTES.Devises
    {
    public class Devise
        {

        #region Attributs
        /// <summary>Le nom de la devise</summary>
        private string _nomDevise;
        /// <summary>le nom court de la devise</summary>
        private string _nomCourtDevise;
        /// <summary>L'abréviation de la devise</summary>
        private string _abreviationDevise;
        /// <summary>La valeur de la devise pour 1 euros</summary>
        private double _valeurPourUnEuro;
        /// <summary>Le type de devise</summary>
        private byte _typeDevise;
        #endregion

        #region Accesseurs
        public string NomDevise
            {
            get { return _nomDevise; }
            set { _nomDevise = value; }
            }
        public string NomCourtDevise
            {
            get { return _nomCourtDevise; }
            set { _nomCourtDevise = value; }
            }
        public string AbreviationDevise
            {
            get { return _abreviationDevise; }
            set { _abreviationDevise = value; }
            }
        /// <summary>
        /// The value is stored exactly as given: nothing here checks it, so zero or negative values
        /// are kept.
        /// </summary>
        public double ValeurPourUnEuro
            {
            get { return _valeurPourUnEuro; }
            set { _valeurPourUnEuro = value; }
            }
        /// <summary>
        /// There is only a getter, so the constructor is the one place the type can be set. The
        /// other four values can still be changed later through their setters.
        /// </summary>
        public byte TypeDevise
            {
            get { return _typeDevise; }
            }
        #endregion

        #region Constructeur
        /// <summary>
        /// The arguments map one to one onto the fields, in the order name, short name,
        /// abbreviation, value, type.
        /// </summary>
        public Devise(string nom,string nom_court, string abrev,double valeur,byte type_devise)
            {
            this._nomDevise = nom;
            this._nomCourtDevise = nom_court;
            this._abreviationDevise = abrev;
            this._valeurPourUnEuro = valeur;
            this._typeDevise = type_devise;
            }
        #endregion

        }
    }
