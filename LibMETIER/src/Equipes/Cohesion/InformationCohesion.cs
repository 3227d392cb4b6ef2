/*
 * Holds one cohesion record for a team: its id, a duration and a start value, both kept as
 * doubles, plus a link to a TypeInformationCohesion. The reader constructor fills the numeric
 * fields from a SQLite row and reports any conversion error to Monitoring instead of throwing.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Cohesion
{
    public class InformationCohesion
    {
        private int _id;
        private int _idEquipe;
        /// <summary>
        /// This field is not read from the row. It stays null until a caller assigns it through
        /// TypeInformation.
        /// </summary>
        private TypeInformationCohesion _typeInformation;
        private double _duree;
        private double _dateDebut;

        /// <summary>
        /// If a column is missing or cannot be converted, the fields read before it keep their
        /// values and the rest stay at 0.
        /// </summary>
        public InformationCohesion(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                // Both time values are converted to double, so integer columns are accepted as
                // well as real ones.
                _duree = Convert.ToDouble(r["duree"]);
                _dateDebut = Convert.ToDouble(r["date_debut"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id
        {
            set { _id = value; }
            get { return _id; }
        }

        public int IdEquipe
        {
            set { _idEquipe = value; }
            get { return _idEquipe; }
        }

        public TypeInformationCohesion TypeInformation
        {
            set { _typeInformation = value; }
            get { return _typeInformation; }
        }

        public double Duree
        {
            set { _duree = value; }
            get { return _duree; }
        }

        public double DateDebut
        {
            set { _dateDebut = value; }
            get { return _dateDebut; }
        }
        
    }
}
