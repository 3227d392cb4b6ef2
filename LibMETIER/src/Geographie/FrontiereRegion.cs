/*
 * Holds one point of a region's border within a country, read from the database or built from
 * explicit values: coordinates, the border line index, the point's order on that line and a
 * display type byte. Unlike FrontierePays it exposes the country, region, order and display type,
 * and its Id can be reassigned after creation.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Geographie
{
    public class FrontiereRegion
    {

        private int _id;
        private int _idPays;
        private int _idRegion;
        private double _latitude;
        private double _longitude;
        private short _indexLigne;
        private int _ordrePoint;
        private byte _typeAffichage;

        /// <summary>
        /// Sets every field, so unlike the reader constructor it cannot leave any field at its
        /// default.
        /// </summary>
        public FrontiereRegion(int id, int id_pays, int id_region, double latitude, double longitude, short index_ligne, int ordrePoint, byte typeAffichage)
        {
            this._id = id;
            this._idPays = id_pays;
            this._idRegion = id_region;
            this._latitude = latitude;
            this._longitude = longitude;
            this._indexLigne = index_ligne;
            this._ordrePoint = ordrePoint;
            this._typeAffichage = typeAffichage;
        }

        /// <summary>
        /// If a column fails to convert, the exception is logged and the fields read after it keep
        /// their defaults, so TypeAffichage can end up 0.
        /// </summary>
        public FrontiereRegion(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._idRegion = System.Convert.ToInt32(r["id_region"]);
                this._latitude = System.Convert.ToDouble(r["latitude"]);
                this._longitude = System.Convert.ToDouble(r["longitude"]);
                // A value outside the short range throws here, so ordre_point and type_affichage
                // stay 0.
                this._indexLigne = System.Convert.ToInt16(r["index_ligne"]);
                this._ordrePoint = System.Convert.ToInt32(r["ordre_point"]);
                // type_affichage must fit in a byte, 0 to 255, or the conversion throws and is
                // logged.
                this._typeAffichage = System.Convert.ToByte(r["type_affichage"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public double Latitude
        {
            get { return _latitude; }
        }

        public double Longitude
        {
            get { return _longitude; }
        }

        public int IndexLigne
        {
            get { return _indexLigne; }
        }

        public int IdPays
        {
            get { return _idPays; }
        }
        public int IdRegion
        {
            get { return _idRegion; }
        }
        /// <summary>
        /// Id is the only property with a setter; the other fields change only through the
        /// constructors.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int OrdrePoint
        {
            get { return _ordrePoint; }
        }

        /// <summary>
        /// Comment corriger l'affichage de l'île 
        /// 0 = Normal
        /// 1 = déplacer , changement de scale
        /// 2 = déplacer, taille en plus
        /// </summary>
        public byte TypeAffichage
        {
            get { return _typeAffichage; }
        }
    }
}
