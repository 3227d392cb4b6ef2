/*
 * Holds one point of a country's border as read from the database: its id, country, latitude and
 * longitude, the index of the border line it belongs to and its order on that line. Only the
 * coordinates and the line index are exposed for reading.
 */
using LibTRANSVERSE.Helper;
using System;


namespace LibMETIER.Geographie
{
    public class FrontierePays
    {

        private int _id;
        private int _idPays;
        private double _latitude;
        private double _longitude;
        private short _indexLigne;
        private int _ordrePoint;

        public FrontierePays(int id, int id_pays, double latitude, double longitude)
        {
            this._id = id;
            this._idPays = id_pays;
            this._latitude = latitude;
            this._longitude = longitude;
        }

        public FrontierePays(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = System.Convert.ToInt32(r["id"]);
                this._idPays = System.Convert.ToInt32(r["id_pays"]);
                this._latitude = System.Convert.ToDouble(r["latitude"]);
                this._longitude = System.Convert.ToDouble(r["longitude"]);
                // index_ligne is stored as a short; a value outside -32768 to 32767 throws, is
                // logged, and leaves ordre_point at 0.
                this._indexLigne = System.Convert.ToInt16(r["index_ligne"]);
                this._ordrePoint = System.Convert.ToInt32(r["ordre_point"]);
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

        /// <summary>
        /// The stored short is widened to int on read.
        /// </summary>
        public int IndexLigne
        {
            get { return _indexLigne; }
        }
    }
}
