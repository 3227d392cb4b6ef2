/*
 * Holds a team's objective in a competition: the objectif_dirigeant and objectif_coach targets, a
 * satisfaction note, a competition weight, and phase and competition ids for each target. Three
 * chained constructors fill it from values, each later one calling the previous and adding a
 * field, and a fourth reads a SQLite row. The Note_satisfaction setter clamps to 0..20 through
 * BornerUnParametre, but the constructors, the reader and UpdateSatisfactionNonBornee write the
 * field directly.
 */
using System;
using System.Data.SQLite;
using System.Runtime.CompilerServices;

namespace LibMETIER.Objectifs
{
    public class Objectif
    {
        /// <summary>
        /// The coach target starts equal to objectif_dirigeant and satisfaction starts at 0.
        /// poid_competition keeps its default of 0 unless a chained constructor sets it.
        /// </summary>
        public Objectif(int id_equipe, int id_championnat, byte objectif_dirigeant, byte phase_objectif, int id_competition_objectif = 0
            , byte phase_objectif_coach = 0, int id_competition_objectif_coach = 0)
        {
            this.id_equipe = id_equipe;
            this.id_championnat = id_championnat;
            this.objectif_dirigeant = objectif_dirigeant;
            this.objectif_coach = this.objectif_dirigeant;
            this._phaseObjectif = phase_objectif;
            this.note_satisfaction = 0;
            this._idCompetitionObjectif = id_competition_objectif;
            this._idCompetitionObjectifCoach = id_competition_objectif_coach;
            this._phaseObjectifCoach = phase_objectif_coach;
        }
        /// <summary>
        /// Passes the optional competition and coach phase values as 0, then sets the weight; poid
        /// 3, for example, changes only poid_competition from what the first constructor set.
        /// </summary>
        public Objectif(int id_equipe, int id_championnat, byte objectif_dirigeant, byte poid, byte phase_objectif)
            : this(id_equipe, id_championnat, objectif_dirigeant, phase_objectif)
        {
            this.poid_competition = poid;
        }
        /// <summary>
        /// Runs the weighted constructor first, so objectif_coach is copied from objectif_dirigeant
        /// and then overwritten here.
        /// </summary>
        public Objectif(int id_equipe, int id_championnat, byte objectif_dirigeant, byte poid, byte phase_objectif, byte objectif_coach)
            : this(id_equipe, id_championnat, objectif_dirigeant, poid, phase_objectif)
        {
            this.objectif_coach = objectif_coach;
        }

        public Objectif(SQLiteDataReader r)
        {
            // Columns are read in order; if one throws, the error is logged and later fields keep
            // their defaults. Note_satisfaction comes from the row unclamped, so a stored 25 stays
            // 25.
            try
            {
                this.id_equipe = Convert.ToInt32(r["id_equipe"]);
                this.id_championnat = Convert.ToInt32(r["id_championnat"]);
                this.objectif_dirigeant = Convert.ToByte(r["objectif_dirigeant"]);
                this.objectif_coach = Convert.ToByte(r["objectif_coach"]);
                this.note_satisfaction = Convert.ToByte(r["note_satisfaction"]);
                this.poid_competition = Convert.ToByte(r["poid_competition"]);
                this._phaseObjectif = Convert.ToByte(r["phase_objectif"]);
                this._idCompetitionObjectif = Convert.ToInt32(r["id_competition_objectif"]);
                _idCompetitionObjectifCoach = Convert.ToInt32(r["id_competition_objectif_coach"]);
                _phaseObjectifCoach = Convert.ToByte(r["phase_objectif_coach"]);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Clamps a into min..max, testing max first; with max 20 and min 0, an input of 25 yields
        /// 20 and 7 yields 7. Since a byte is never below 0, the min branch matters only when min
        /// is above 0.
        /// </summary>
        private static byte BornerUnParametre(byte a, byte max, byte min)
        {
            byte b = a;
            if (a > max)
                b = max;
            else if (a < min)
                b = min;
            return b;
        }

        /// <summary>
        /// Bypasses the 0..20 clamp, so any byte value from 0 to 255 is kept as given.
        /// </summary>
        public void UpdateSatisfactionNonBornee(byte satisfaction)
        {
            note_satisfaction = satisfaction;
        }

        public override string ToString()
        {
            // Joins six fields with dashes: championnat 3, objectif 2, note 10, poid 1, phase 0
            // and competition 5 give "3-2-10-1-0-5". id_equipe and the coach values are left out.
            return id_championnat + "-" + objectif_dirigeant + "-" + note_satisfaction + "-" + poid_competition
                + "-" + _phaseObjectif + "-" + _idCompetitionObjectif;
        }

        private int id_equipe;
        private int id_championnat;
        private byte objectif_dirigeant;
        private byte objectif_coach;
        private byte note_satisfaction;
        private byte poid_competition;

        public int Id_equipe
        {
            get
            {
                return id_equipe;
            }
            set
            {
                id_equipe = value;
            }
        }

        /// <summary>
        /// Exposes id_championnat under a different name; the reader fills it from the
        /// id_championnat column.
        /// </summary>
        public int IdCompetition
        {
            get
            {
                return id_championnat;
            }
            set
            {
                id_championnat = value;
            }
        }

        public byte Objectif_dirigeant
        {
            get
            {
                return objectif_dirigeant;
            }
            set
            {
                objectif_dirigeant = value;
            }
        }

        public byte Objectif_coach
        {
            get
            {
                return objectif_coach;
            }
            set
            {
                objectif_coach = value;
            }
        }

        public byte Note_satisfaction
        {
            get
            {
                return note_satisfaction;
            }
            set
            {
                // Values above 20 are stored as 20.
                note_satisfaction = BornerUnParametre(value, 20, 0);
            }
        }

        public byte Poid_competition
        {
            get
            {
                return poid_competition;
            }
            set
            {
                poid_competition = value;
            }
        }

        byte _phaseObjectif;
        public byte OrdrePhaseObjectif
        {
            get
            {
                return _phaseObjectif;
            }
            set
            {
                _phaseObjectif = value;
            }
        }

        int _idCompetitionObjectif;
        public int IdCompetitionObjectif
        {
            get
            {
                return _idCompetitionObjectif;
            }
            set
            {
                _idCompetitionObjectif = value;
            }
        }

        int _idCompetitionObjectifCoach;
        public int IdCompetitionObjectifCoach
        {
            get
            {
                return _idCompetitionObjectifCoach;
            }
            set
            {
                _idCompetitionObjectifCoach = value;
            }
        }

        byte _phaseObjectifCoach;
        public byte OrdrePhaseObjectifCoach
        {
            get
            {
                return _phaseObjectifCoach;
            }
            set
            {
                _phaseObjectifCoach = value;
            }
        }
    }
}
