/*
 * Wraps one database row telling how a country's island outline is displayed: the country id, the
 * line index, whether the country appears in a multi-country view, and an image scale. Only the
 * reader constructor fills the fields; IdPays, IndexLigne and EstAffiche can be changed
 * afterwards, while ScaleImage stays read-only.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;

namespace LibMETIER.Geographie
{
    public class AffichageIle
    {
        private int _idPays;
        private int _indexLigne;
        private bool _estAffiche;
        //calcul des mesures de l'image
        private float _scaleImage;

        /// <summary>
        /// Each column is converted in turn; if one is missing or fails to convert, the exception
        /// is logged and the fields after it keep their defaults (0, false or 0f).
        /// </summary>
        public AffichageIle(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._indexLigne = System.Convert.ToInt32(r["index_ligne"]);
                // Convert.ToBoolean accepts numeric values, so a stored 0 gives false and any
                // other number gives true.
                this._estAffiche = System.Convert.ToBoolean(r["affichage_multipays"]);
                this._scaleImage = System.Convert.ToSingle(r["scale_image"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le pays
        /// </summary>
        public int IdPays
        {
            get { return _idPays; }
            set { _idPays = value; }
        }

        /// <summary>
        /// Index pour charger le SVG
        /// </summary>
        public int IndexLigne
        {
            get { return _indexLigne; }
            set { _indexLigne = value; }
        }

        /// <summary>
        /// Le pays admet un affichage multipays
        /// Exemple France inclue la Corse
        /// </summary>
        public bool EstAffiche
        {
            get { return _estAffiche; }
            set { _estAffiche = value; }
        }

        public float ScaleImage
        {
            get
            {
                return _scaleImage;
            }
        }
    }
}
