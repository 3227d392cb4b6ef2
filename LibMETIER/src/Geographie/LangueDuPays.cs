using LibTRANSVERSE.Helper;
using LibLOCA;
using System;
using System.Data.SQLite;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe LanguePays pour la représentation de la langue parlée dans un pays
    /// </summary>
    public class LangueDuPays
    {
        //Definition des variables
        private int _id;
        private int _idPays;
        private int _idLangue;
        private Langue _langueAssociee;
        private int _ordre;
        private double _pourcentage;

        /// <summary>
        /// accesseur en lecture et en écriture ID de la langue
        /// </summary>
        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// accesseur en lecture et en écriture IDPays
        /// </summary>
        public int IdPays
        {
            get { return this._idPays; }
            set { this._idPays = value; }
        }
        /// <summary>
        /// accesseur en lecture et en écriture IdLangue
        /// </summary>
        public int IdLangue
        {
            get { return this._idLangue; }
            set { this._idLangue = value; }
        }

        /// <summary>
        /// accesseur en lecture et en écriture LangueAssocié
        /// </summary>
        public Langue LangueAssociee
        {
            get { return this._langueAssociee; }
            set { this._langueAssociee = value; }
        }

        /// <summary>
        /// accesseur en lecture et en écriture Ordre
        /// </summary>
        public int Ordre
        {
            get { return this._ordre; }
            set { this._ordre = value; }
        }

        /// <summary>
        /// accesseur en lecture et en écriture Pourcentage
        /// </summary>
        public double Pourcentage
        {
            get { return this._pourcentage; }
            set { this._pourcentage = value; }
        }

        /// <summary>
        /// Constructeur principal de la classe LanguePays
        /// </summary>
        /// <param name="r"></param>
        /// <param name="connev"></param>
        public LangueDuPays(System.Data.SQLite.SQLiteDataReader r, System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._idLangue = System.Convert.ToInt32(r["id_langue"]);
                this._ordre = System.Convert.ToInt32(r["ordre"]);
                this._pourcentage = System.Convert.ToDouble(r["pourcentage"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }

        }

    }
}
