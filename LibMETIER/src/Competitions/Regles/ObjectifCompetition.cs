/*
 * Holds one competition objective: the phase it is judged at, its type, a budget-or-renown
 * position, and a second competition id. It is built either from explicit values or from a SQLite
 * row, and after that it is read-only.
 */
using LibLOCA;
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles
{
    public class ObjectifCompetition
    {
        private int _idCompetition;

        private Byte _phaseObjectif;
        private Byte _typeObjectif;
        private Int16 _positionBudgetOuRenomee;
        private Int32 _idCompetitionObjectif;


        public ObjectifCompetition(Int32 id_competition, Byte phase_objectif, Byte type_objectif, Int16 positionBudgetOuRenomee, Int32 id_competition_objectif)
        {
            _idCompetition = id_competition;
            _phaseObjectif = phase_objectif;
            _typeObjectif = type_objectif;
            _positionBudgetOuRenomee = positionBudgetOuRenomee;
            _idCompetitionObjectif = id_competition_objectif;
        }
        /// <summary>
        /// Reads the position from the position_budget_renomee column. If any conversion throws,
        /// the exception is logged and the fields not yet read stay at 0.
        /// </summary>
        public ObjectifCompetition(SQLiteDataReader r)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _phaseObjectif = Convert.ToByte(r["phase_objectif"]);
                _positionBudgetOuRenomee = Convert.ToInt16(r["position_budget_renomee"]);
                _typeObjectif = Convert.ToByte(r["type_objectif"]);
                _idCompetitionObjectif = Convert.ToInt32(r["id_competition_objectif"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public Int32 IdCompetition { get { return _idCompetition; } }

        /// <summary>
        /// Returns the value read from phase_objectif or passed as phase_objectif; the property
        /// name differs from the field and column names.
        /// </summary>
        public Byte OrdrePhaseObjectif { get { return _phaseObjectif; } }
        public Byte TypeObjectif { get { return _typeObjectif; } }
        public Int16 PositionBudgetOuRenomee { get { return _positionBudgetOuRenomee; } }
        public Int32 IdCompetitionObjectif { get { return _idCompetitionObjectif; } }
    }
}
