/*
 * A final-standing entry: a team's position in a competition for a starting year, plus a byte
 * giving the order of its elimination phase. It adds these to the fields inherited from
 * Classement. It can be built empty, from an SQLite row, or from values with Id set to 0.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Classements
{
    public class ClassementFinal : Classement
    {
        private byte _ordrePhaseElimination;

        public ClassementFinal()
        {
        }

        public ClassementFinal(System.Data.SQLite.SQLiteDataReader r)
        {
            // The column names here are id_champ and annee_debut_championnat. A failed read is
            // passed to Monitoring.Exception, and later fields stay at their defaults.
            try
            {
                Id = System.Convert.ToInt32(r["id"]);
                IdCompetition = System.Convert.ToInt32(r["id_champ"]);
                IdEquipe = System.Convert.ToInt32(r["id_equipe"]);
                Position = System.Convert.ToInt16(r["position"]);
                Annee = System.Convert.ToInt16(r["annee_debut_championnat"]);
                _ordrePhaseElimination = System.Convert.ToByte(r["phase_elimination"]);
            }
            catch (Exception exc) { Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        public ClassementFinal(int id_competition,int id_equipe, short position, short annee_debut_competition,byte phase_elimination)
        {
            try
            {
                // Id is 0 for entries built from values, whereas the reader constructor takes it
                // from the id column.
                Id = 0;
                IdCompetition = id_competition;
                IdEquipe = id_equipe;
                Position = position;
                Annee = annee_debut_competition;
                _ordrePhaseElimination = phase_elimination;
            }
            catch (Exception exc) { Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Sert pour le fomattage des tableaux des phases eliminatoires
        /// </summary>
        public byte PhaseElimination
        {
            get { return _ordrePhaseElimination; }
            set { this._ordrePhaseElimination = value; }
        }
    }
}
