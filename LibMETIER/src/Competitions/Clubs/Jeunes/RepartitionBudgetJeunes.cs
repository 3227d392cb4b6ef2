/*
 * Holds a competition's youth budget split for one reputation level: the budget per grant, the
 * staff budget and the number of players per team. It is built either from explicit values or from
 * a SQLite row, and its values are read-only afterwards.
 */
using System;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Jeunes
{
    public class RepartitionBudgetJeunes
    {
        private int _idCompetition;
        private byte _reputation;
        private int _budgetParBourse;
        private int _budgetStaff;
        private byte _nombreDeJoueursParEquipe;

        public RepartitionBudgetJeunes(int id_competition, byte reputation, int budget_par_bourse, int budget_staff, byte nombre_joueurs_par_equipe)
        {
            _idCompetition = id_competition;
            _reputation = reputation;
            _budgetParBourse = budget_par_bourse;
            _budgetStaff = budget_staff;
            _nombreDeJoueursParEquipe = nombre_joueurs_par_equipe;
        }

        /// <summary>
        /// Reputation and player count go through Convert.ToByte, so stored values above 255 throw.
        /// The exception is logged, and the fields after the failing one stay zero.
        /// </summary>
        public RepartitionBudgetJeunes(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _reputation = Convert.ToByte(r["reputation"]);
                _budgetParBourse = Convert.ToInt32(r["budget_par_bourse"]);
                _budgetStaff = Convert.ToInt32(r["budget_staff"]);
                _nombreDeJoueursParEquipe = Convert.ToByte(r["nombre_joueurs_equipe"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        public byte Reputation
        {
            get { return _reputation; }
        }

        public int BudgetParBourse
        {
            get { return _budgetParBourse; }
        }

        public int BudgetStaff
        {
            get { return _budgetStaff; }
        }

        public byte NombreDeJoueursParEquipe
        {
            get { return _nombreDeJoueursParEquipe; }
        }
    }
}
