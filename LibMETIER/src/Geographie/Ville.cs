/*
 * Represents a city with its ids, coordinates and one name in each of nine languages, read from a
 * database row or built from values. Names read from the row are passed through
 * String_Utils.DecompressString when the caller sets isDatabaseCrypted. RechercherNomDeLaVille
 * picks a name for the current game language and falls back to GetOneNameOfTheCity, while
 * GetNameOfTheCityGoogleAPI and SetNomVilleGoogleAPI read and write a name by two-letter language
 * code.
 */
using System;
using LibLOCA;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe ville pour la représentation et l'utilisation des villes dans le jeux
    /// </summary>
    public class Ville
    {
        //Definition des variables de classe
        //Attributs de la table villes
        private int _id;
        private int _idPays;
        private int _idRegion;
        private double _latitude;
        private double _longitude;
        /// <summary>
        /// Nine name fields, one per language; the suffixes Hn and Tu are matched to the codes "hu"
        /// and "tr" in the code-based methods.
        /// </summary>
        private string _nomVilleFr;
        private string _nomVilleEn;
        private string _nomVilleDa;
        private string _nomVilleDe;
        private string _nomVilleEs;
        private string _nomVilleHn;
        private string _nomVilleIt;
        private string _nomVilleNo;
        private string _nomVilleTu;

        /// <summary>
        /// Constructeur de la classe ville sans paramètre
        /// </summary>
        public Ville() : this(0, 0, 0, 0, 0)
        {
        }
        /// <summary>
        /// Constructeur de la classe ville avec paramètres
        /// </summary>
        /// <param name="id"></param>
        /// <param name="id_pays"></param>
        /// <param name="id_region"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        public Ville(int id, int id_pays, int id_region, double latitude, double longitude)
        {
            // This constructor leaves the nine names null; they must be set through the properties
            // or SetNomVilleGoogleAPI before any method that reads their Length.
            this._id = id;
            this._idPays = id_pays;
            this._idRegion = id_region;
            this._latitude = latitude;
            this._longitude = longitude;
        }


        /// <summary>
        /// isDatabaseCrypted tells whether the name columns must go through
        /// String_Utils.DecompressString. If any column fails, the exception is logged and the
        /// remaining fields keep their defaults, so names can stay null.
        /// </summary>
        public Ville(System.Data.SQLite.SQLiteDataReader r, bool isDatabaseCrypted)
        {
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._idRegion = System.Convert.ToInt32(r["id_region"]);
                this._latitude = System.Convert.ToDouble(r["latitude"]);
                this._longitude = System.Convert.ToDouble(r["longitude"]);

                // Convert.ToString turns a DBNull column into an empty string, so a missing name
                // becomes "" rather than null.
                this._nomVilleFr = System.Convert.ToString(r["nom_ville_fr"]);
                this._nomVilleEn = System.Convert.ToString(r["nom_ville_en"]);
                this._nomVilleDa = System.Convert.ToString(r["nom_ville_da"]);
                this._nomVilleDe = System.Convert.ToString(r["nom_ville_de"]);
                this._nomVilleEs = System.Convert.ToString(r["nom_ville_es"]);
                this._nomVilleHn = System.Convert.ToString(r["nom_ville_hn"]);
                this._nomVilleIt = System.Convert.ToString(r["nom_ville_it"]);
                this._nomVilleNo = System.Convert.ToString(r["nom_ville_no"]);
                this._nomVilleTu = System.Convert.ToString(r["nom_ville_tu"]);

                // All nine raw values are read before this step, and each field is replaced in
                // place by its processed value.
                if (isDatabaseCrypted)
                {
                    this._nomVilleFr = String_Utils.DecompressString(_nomVilleFr);
                    this._nomVilleEn = String_Utils.DecompressString(_nomVilleEn);
                    this._nomVilleDa = String_Utils.DecompressString(_nomVilleDa);
                    this._nomVilleDe = String_Utils.DecompressString(_nomVilleDe);
                    this._nomVilleEs = String_Utils.DecompressString(_nomVilleEs);
                    this._nomVilleHn = String_Utils.DecompressString(_nomVilleHn);
                    this._nomVilleIt = String_Utils.DecompressString(_nomVilleIt);
                    this._nomVilleNo = String_Utils.DecompressString(_nomVilleNo);
                    this._nomVilleTu = String_Utils.DecompressString(_nomVilleTu);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public string RechercherNomDeLaVille()
        {
            //Déterminer la langue du jeu
            string cityName = string.Empty;
            // Only English selects a specific field; every other language takes the default
            // branch, so the name comes from GetOneNameOfTheCity. Example: with German active, En
            // "Florence" and De "Florenz", the result is "Florence".
            switch (Localisation.CurrentLanguage)
            {
                case GameLanguage.English:
                    cityName = this._nomVilleEn;
                    break;
                default:
                    break;
            }
            // An empty English name also lands here, so the first non-empty name in the fallback
            // order is used.
            if (cityName.Length == 0)
                cityName = GetOneNameOfTheCity();
            return cityName;
        }

        /// <summary>
        /// Checks the names in the fixed order En, Fr, De, Es, It, Da, Hn, No, Tu and returns the
        /// first non-empty one, or an empty string when all nine are empty. Example: En "" and Fr
        /// "Lyon" returns "Lyon".
        /// </summary>
        public string GetOneNameOfTheCity()
        {
            if (this._nomVilleEn.Length > 0)
                return this._nomVilleEn;
            else if (this._nomVilleFr.Length > 0)
                return this._nomVilleFr;
            else if (this._nomVilleDe.Length > 0)
                return this._nomVilleDe;
            else if (this._nomVilleEs.Length > 0)
                return this._nomVilleEs;
            else if (this._nomVilleIt.Length > 0)
                return this._nomVilleIt;
            else if (this._nomVilleDa.Length > 0)
                return this._nomVilleDa;
            else if (this._nomVilleHn.Length > 0)
                return this._nomVilleHn;
            else if (this._nomVilleNo.Length > 0)
                return this._nomVilleNo;
            else if (this._nomVilleTu.Length > 0)
                return this._nomVilleTu;
            else
                return "";
        }
        /// <summary>
        /// Maps a two-letter language code to a name through the properties; "tr" gives NomVilleTu
        /// and "hu" gives NomVilleHn. An unknown code, or one in another case such as "EN", returns
        /// an empty string.
        /// </summary>
        public string GetNameOfTheCityGoogleAPI(string langue)
        {
            string results = string.Empty;
            switch (langue)
            {
                case "en":
                    results = this.NomVilleEn;
                    break;
                case "fr":
                    results = this.NomVilleFr;
                    break;
                case "es":
                    results = this.NomVilleEs;
                    break;
                case "de":
                    results = this.NomVilleDe;
                    break;
                case "da":
                    results = this.NomVilleDa;
                    break;
                case "no":
                    results = this.NomVilleNo;
                    break;
                case "tr":
                    results = this.NomVilleTu;
                    break;
                case "hu":
                    results = this.NomVilleHn;
                    break;
                case "it":
                    results = this.NomVilleIt;
                    break;
            }
            return results;
        }
        /// <summary>
        /// Uses the same codes as GetNameOfTheCityGoogleAPI; an unknown code leaves every name
        /// unchanged without any error.
        /// </summary>
        public void SetNomVilleGoogleAPI(string nouveau_nom, string langue)
        {
            switch (langue)
            {
                case "en":
                    this._nomVilleEn = nouveau_nom;
                    break;
                case "fr":
                    this._nomVilleFr = nouveau_nom;
                    break;
                case "es":
                    this._nomVilleEs = nouveau_nom;
                    break;
                case "de":
                    this._nomVilleDe = nouveau_nom;
                    break;
                case "da":
                    this._nomVilleDa = nouveau_nom;
                    break;
                case "no":
                    this._nomVilleNo = nouveau_nom;
                    break;
                case "tr":
                    this._nomVilleTu = nouveau_nom;
                    break;
                case "hu":
                    this._nomVilleHn = nouveau_nom;
                    break;
                case "it":
                    this._nomVilleIt = nouveau_nom;
                    break;
            }
        }
        /// <summary>
        /// Returns the French name whatever the current game language, and null if it was never
        /// set.
        /// </summary>
        public override string ToString()
        {
            return this.NomVilleFr;
        }

        #region Gets et Sets

        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public int IdPays
        {
            get { return this._idPays; }
            set { this._idPays = value; }
        }

        public int IdRegion
        {
            get { return this._idRegion; }
            set { this._idRegion = value; }
        }

        public double Latitude
        {
            get { return this._latitude; }
            set { this._latitude = value; }
        }

        public double Longitude
        {
            get { return this._longitude; }
            set { this._longitude = value; }
        }

        public string NomVilleEn
        {
            get { return this._nomVilleEn; }
            set { this._nomVilleEn = value; }
        }

        public string NomVilleFr
        {
            get { return this._nomVilleFr; }
            set { this._nomVilleFr = value; }
        }

        public string NomVilleDa
        {
            get { return this._nomVilleDa; }
            set { this._nomVilleDa = value; }
        }
        public string NomVilleDe
        {
            get { return this._nomVilleDe; }
            set { this._nomVilleDe = value; }
        }
        public string NomVilleEs
        {
            get { return this._nomVilleEs; }
            set { this._nomVilleEs = value; }
        }
        public string NomVilleHn
        {
            get { return this._nomVilleHn; }
            set { this._nomVilleHn = value; }
        }
        public string NomVilleIt
        {
            get { return this._nomVilleIt; }
            set { this._nomVilleIt = value; }
        }
        public string NomVilleNo
        {
            get { return this._nomVilleNo; }
            set { this._nomVilleNo = value; }
        }
        public string NomVilleTu
        {
            get { return this._nomVilleTu; }
            set { this._nomVilleTu = value; }
        }
        #endregion
    }
}
