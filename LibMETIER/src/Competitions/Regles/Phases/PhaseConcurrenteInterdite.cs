/*
 * Records that a phase may not run at the same time as another phase. It reads both ids from a
 * SQLite row with no error handling, so a missing or unconvertible column throws to the caller.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;

namespace LibMETIER.Competitions.Regles.Phases
{
    public class PhaseConcurrenteInterdite
    {
        int _idPhase;
        int _idPhaseConcurrente;

        public PhaseConcurrenteInterdite(SQLiteDataReader r)
        {
            _idPhase = Convert.ToInt32(r["id_phase"]);
            _idPhaseConcurrente = Convert.ToInt32(r["id_phase_interdite"]);
        }

        public int IdPhaseConcurrente
        {
            get
            {
                return _idPhaseConcurrente;
            }
        }
    }
}
