/*
 * Pool phase whose total number of match days comes from its brackets: the count of brackets at
 * match index 1, minus one, times the matches per pairing.
 */
using System.Data.SQLite;
using System.Linq;
using LibLOCA;
using LibSVC.Calendriers;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class Phase2N1France : PhasePoules
    {
        private int _nombreConference = 2;
        public Phase2N1France(SQLiteDataReader r) : base(r)
        {
        
        }

        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            return (_listeBrackets.Where(u => u.IndexMatch == 1).Count() - 1) * _nombreMatchs;
        }
    }
}
