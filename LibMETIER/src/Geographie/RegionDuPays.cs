using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// A region within a country.
    /// </summary>
    public class RegionDuPays
    {
        private int _id;
        private int _idPays;
        private string _nom;
        private string _abreviation;

        /// <summary>
        /// Empty region with id and country at 0 and empty strings. This keeps ToString usable.
        /// </summary>
        public RegionDuPays()
        {
            this._id = 0;
            this._idPays = 0;
            this._nom = System.String.Empty;
            this._abreviation = System.String.Empty;
        }

        /// <summary>
        /// The id stays 0 until it is assigned through IdRegion.
        /// </summary>
        public RegionDuPays(int id_pays, string nom, string abreviation)
        {
            this._id = 0;
            this._idPays = id_pays;
            this._nom = nom;
            this._abreviation = abreviation;
        }

        /// <summary>
        /// Constructeur d'un objet Région à partir d'une connexion à la conn_ext
        /// </summary>
        /// <param name="r"></param>
        public RegionDuPays(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._nom = System.Convert.ToString(r["nom"]);
                this._abreviation = System.Convert.ToString(r["abreviation"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }


        /// <summary>
        /// Example: "Bretagne" with abbreviation "BR" gives "Bretagne(BR)". With no abbreviation,
        /// only the name is returned.
        /// </summary>
        public override string ToString()
        {
            return this._nom + (this._abreviation.Length > 0 ? "(" + this._abreviation + ")" : "");
        }

        #region Geters et Seters
        /// <summary>
        /// Recupere le nom de la région
        /// </summary>
        public string Nom
        {
            get { return _nom; }
            set { _nom = value; }
        }
        /// <summary>
        /// Abréviation de la région utile pour vérifier si l'on connait pas le nom de la ville
        /// </summary>
        public string Abreviation
        {
            get { return _abreviation; }
        }

        /// <summary>
        /// Id unique de la région
        /// </summary>
        public int IdRegion
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// Identifiant du pays
        /// </summary>
        public int IdPays
        {
            get { return this._idPays; }
        }

        #endregion
    }
}
