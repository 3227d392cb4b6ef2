/*
 * Represents one row linking a player to a competition with a count of completed years. It is
 * built either from a SQLite reader row or from the two ids, and afterwards only the year count
 * can be changed.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    public class JoueurCursus
    {
        private int _idJoueur;
        private int _idCompetition;
        private byte _anneesEffectuees;


        public JoueurCursus()
        {
            _idJoueur = 0;
            _idCompetition = 0;
            _anneesEffectuees = 0;
        }

        /// <summary>
        /// Reads id_joueur, id_competition and annees_effectuees in that order. If one read fails,
        /// for example a year count of 300 overflowing Convert.ToByte, the error is logged and the
        /// fields not yet read keep their zero defaults.
        /// </summary>
        public JoueurCursus(SQLiteDataReader r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _anneesEffectuees = Convert.ToByte(r["annees_effectuees"]);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// The year count is not assigned here, so it stays at 0.
        /// </summary>
        public JoueurCursus(int id_joueur, int id_competition)
        {
            _idJoueur = id_joueur;
            _idCompetition = id_competition;
        }


        public byte AnneesEffectuees
        {
            get { return _anneesEffectuees; }
            set { _anneesEffectuees = value; }
        }

        public int IdJoueur
        {
            get { return _idJoueur; }
        }

        public int IdCompetition
        {
            get { return _idCompetition; }
        }
    }
}
