using System;
using System.Data.SQLite;

namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Récompense individuelle du coach.
    /// </summary>
    public class RecompenseIndividuelleCoach : RecompenseIndividuelle
    {
        #region Attributes

        /// <summary>
        /// Coach receiving the award; the team id comes from the base class.
        /// </summary>
        int id_coach;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id_ coach.
        /// </summary>
        /// <value>
        /// The id_ coach.
        /// </value>
        public int Id_Coach
        {
            get { return this.id_coach; }
            set { this.id_coach = value; }
        }
        #endregion

        #region Constructors

        public RecompenseIndividuelleCoach(int id, int id_coach, int id_equipe, int id_competition, short annee, byte mois, byte journee, byte type_recompense, byte periodicite, int id_conference, int groupe, int id_phase)
            : base(id, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_conference, groupe, id_phase)
        {
            this.id_coach = id_coach;
        }

        /// <summary>
        /// The id_coach column is read outside the base try block, so a missing column throws here.
        /// </summary>
        public RecompenseIndividuelleCoach(SQLiteDataReader r)
            : base(r)
        {
            this.id_coach = Convert.ToInt32(r["id_coach"]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecompenseIndividuelleCoach"/> class.
        /// </summary>
        /// <param name="t">The t.</param>
        /// <param name="id_competition">The id_competition.</param>
        /// <param name="id_equipe">The id_equipe.</param>
        /// <param name="annee">The annee.</param>
        /// <param name="mois">The mois.</param>
        /// <param name="journee">The journee.</param>
        /// <param name="id_phase">The id_phase.</param>
        public RecompenseIndividuelleCoach(TupleIndivAwardCoach t, int id_competition, int id_equipe, int annee, int mois, byte journee, byte periodicite, int id_phase)
            : base(0, id_equipe, id_competition, (short)annee, (byte)mois, journee, t.Item2, periodicite, t.Item3, t.Item4, id_phase)
        {
            this.id_coach = t.Item1;
        }


        #endregion
    }
}
