/*
 * Describes one kind of cohesion information: its id, two byte codes and a float coefficient. Only
 * a SQLite row can build it, and all four fields can be changed later through setters. Any failure
 * while reading the row is passed to Monitoring, and the fields not yet reached keep their initial
 * values.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Cohesion
{
    public class TypeInformationCohesion
    {
        #region fields
        private int _IDInformation;

        /// <summary>
        /// The explicit 0 initialisers are what remains if the read stops before these columns.
        /// </summary>
        private byte _typeAffection = 0;
        private byte _typeCohesion = 0;

        private float _coefficientAffection;
        #endregion

        public TypeInformationCohesion(SQLiteDataReader r)
        {
            try
            {
                _IDInformation = Convert.ToInt32(r["id_information"]);
                // The column is named "type_affectation" but feeds _typeAffection; the names
                // differ, so renaming either side breaks the mapping.
                _typeAffection = Convert.ToByte(r["type_affectation"]);
                _typeCohesion = Convert.ToByte(r["type_cohesion"]);
                // Convert.ToSingle narrows a double column value to float, so very precise
                // coefficients lose digits.
                _coefficientAffection = Convert.ToSingle(r["coefficient_affection"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #region Proprietes

        public int IDInformation
        {
            get { return _IDInformation; }
            set { _IDInformation = value; }
        }

        public byte TypeAffection
        {
            get { return _typeAffection; }
            set { _typeAffection = value; }
        }

        public byte TypeCohesion
        {
            get { return _typeCohesion; }
            set { _typeCohesion = value; }
        }

        public float CoefficientAffection
        {
            get { return _coefficientAffection; }
            set { _coefficientAffection = value; }
        }
        #endregion
    }
}
