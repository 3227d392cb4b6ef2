/*
 * Links a team to a division within a competition, together with the division's id, name and
 * conference number. It is filled either through setters after the empty constructor or from one
 * SQLite row. The reader constructor catches any conversion failure and reports it to Monitoring.
 * In that case, fields after the failing column keep their defaults: 0, or null for Nom.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    public class EquipeDivision
    {
        #region Donnees Membres

        private int _idCompetition;
        private int _id;
        private String _nom;
        private int _conference;
        private int _idEquipe;
        private int _division;

        #endregion

        #region "Proprietes"

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Nom
        {
            get { return _nom; }
            set { _nom = value; }
        }

        public int Conference
        {
            get { return _conference; }
            set { _conference = value; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }

        public int Division
        {
            get { return _division; }
            set { _division = value; }
        }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Leaves every number at 0 and Nom null, so the caller must set the properties before
        /// using the object.
        /// </summary>
        public EquipeDivision() { }

        public EquipeDivision(SQLiteDataReader r)
        {
            try
            {
                _idCompetition =Convert.ToInt32(r["id_competition"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _conference = Convert.ToInt32(r["conference"]);
                _division = Convert.ToInt32(r["division"]);
                _id = Convert.ToInt32(r["id"]);
                // Convert.ToString turns a DBNull name into an empty string rather than throwing,
                // so Nom is never null when this line runs.
                _nom = Convert.ToString(r["nom"]);

            }
            catch(Exception lException)
            {
                // The label combines the runtime type name with ".ctor" so the monitoring entry
                // points at this constructor.
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion
    }
}
