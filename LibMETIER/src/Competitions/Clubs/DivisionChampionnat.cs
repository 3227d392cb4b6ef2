/*
 * Mutable record for one division or conference of a competition. It is either filled from a
 * SQLite row or created empty and set through its properties.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// cette classe represente une conférence ou une division
    /// </summary>
    public class DivisionChampionnat
    {
        int _id;
        /// <summary>
        /// Conference number, limited to the byte range.
        /// </summary>
        byte _conference;
        int _idCompetition;
        string _nom;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public byte Conference
        {
            get
            {
                return _conference;
            }
            set
            {
                _conference = value;
            }
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
            set
            {
                _idCompetition = value;
            }
        }

        public string Nom
        {
            get
            {
                return _nom;
            }
            set
            {
                _nom = value;
            }
        }


        public DivisionChampionnat()
        {

        }

        /// <summary>
        /// The owning competition id comes from the idl column. A conference above 255 fails the
        /// byte conversion, and any failure is logged with the remaining fields left at their
        /// defaults.
        /// </summary>
        public DivisionChampionnat(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _conference = Convert.ToByte(r["conference"]);
                _idCompetition = Convert.ToInt32(r["idl"]);
                _nom = Convert.ToString(r["nom"]);
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

    }
}
