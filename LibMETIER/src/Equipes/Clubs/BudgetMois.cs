/*
 * Stores one team's budget figure for one month of one year, read from code or from a SQLite row.
 * All properties are read-only, so a value cannot change after construction. The reader
 * constructor has no try/catch, so a bad or missing column throws to the caller.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    public class BudgetMois
    {
        #region Donnees Membres

        private int _idEquipe;
        private int _budget;
        private byte _mois;
        private short _annee;

        #endregion

        #region Constructeurs
        /// <summary>
        /// No range check is made, so a month outside 1 to 12 is stored and only fails when Date is
        /// read.
        /// </summary>
        public BudgetMois(int id_equipe, int budget, byte mois, short annee)
        {
            _idEquipe = id_equipe;
            _budget = budget;
            _mois = mois;
            _annee = annee;
        }

        public BudgetMois(SQLiteDataReader r)
        {

            _idEquipe = Convert.ToInt32(r["id_equipe"]);
            _budget = Convert.ToInt32(r["budget"]);
            _mois = Convert.ToByte(r["mois"]);
            _annee = Convert.ToInt16(r["annee"]);
        }

        #endregion

        #region "Proprietes"

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int Budget
        {
            get { return _budget; }
        }

        public byte Mois
        {
            get { return _mois; }
        }

        public short Annee
        {
            get { return _annee; }
        }

        /// <summary>
        /// Always the first day of the stored month; for example, mois 3 and annee 2021 give 1
        /// March 2021. A month of 0 or 13 makes the DateTime constructor throw.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return new DateTime(_annee, _mois, 1);
            }
        }

        #endregion
    }
}
