using System;
using System.Data.SQLite;
using System.Data.Common;
using LibMETIER.Competitions.Phases;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Regles.Phases
{
    /// <summary>
    /// Competition qui attends le déroulement d'une autre pour démarrer.
    /// Associé à une série de wait_id.
    /// Ex : saison régulière attends master-and-lord
    /// </summary>
    public class CompetitionEnAttente
    {
        int _id;
        int _idCompetition;
        int _idPhase;
        int _idAttente;

        /// <summary>
        /// If any column read throws, the error is logged and the remaining ids stay 0.
        /// </summary>
        public CompetitionEnAttente(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);
                _idAttente = Convert.ToInt32(r["id_attente"]);
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Constructeur permettant de créer une nouvelle ligne en BDD
        /// </summary>
        /// <param name="phase_qui_attend"></param>
        /// <param name="competitionAAttendre"></param>
        public CompetitionEnAttente(PhaseCompetition phase_qui_attend, CompetitionAAttendre competitionAAttendre)
        {
            _id = 0;
            _idCompetition = phase_qui_attend.IdCompetition;
            _idPhase = phase_qui_attend.Id;
            _idAttente = competitionAAttendre.Id;
        }

        public int Id
        {
            get { return _id; }
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
        }

        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
        }

        public int IdAttente
        {
            get
            {
                return _idAttente;
            }
        }
    }
}
