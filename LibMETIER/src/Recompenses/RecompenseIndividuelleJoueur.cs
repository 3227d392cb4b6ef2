using System;
using System.Data.SQLite;

namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Récompense individuelle du joueur.
    /// </summary>
    public class RecompenseIndividuelleJoueur : RecompenseIndividuelle
    {
        #region Attributs

        /// <summary>
        /// Player receiving the award.
        /// </summary>
        int id_joueur;

        #endregion

        #region Constructeurs


        /// <summary>
        /// Parameter order is competition then team, unlike the coach constructor which takes team
        /// then competition.
        /// </summary>
        public RecompenseIndividuelleJoueur(int id, int id_joueur, int id_competition, int id_equipe, short annee, byte mois, byte journee, byte type_recompense, byte periodicite, int id_conference, int groupe, int id_phase)
            : base(id, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_conference, groupe, id_phase)
        {
            this.id_joueur = id_joueur;
        }

        /// <summary>
        /// The id_joueur column is read outside the base try block, so a missing column throws
        /// here.
        /// </summary>
        public RecompenseIndividuelleJoueur(SQLiteDataReader r)
            : base(r)
        {
            this.id_joueur = Convert.ToInt32(r["id_joueur"]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecompenseIndividuelleJoueur"/> class.
        /// </summary>
        /// <param name="t">The t.</param>
        /// <param name="id_competition">The id_competition.</param>
        /// <param name="id_equipe">The id_equipe.</param>
        /// <param name="annee">The annee.</param>
        /// <param name="mois">The mois.</param>
        /// <param name="journee">The journee.</param>
        /// <param name="periodicite">The periodicite.</param>
        /// <param name="id_phase">The id_phase.</param>
        public RecompenseIndividuelleJoueur(TupleIndivAwardPlayer t, int id_competition, int id_equipe, int annee, int mois, byte journee, byte periodicite, int id_phase)
            : base(0, id_equipe, id_competition, (short)annee, (byte)mois, journee, t.Item2, periodicite, t.Item3, t.Item4, id_phase)
        {
            this.id_joueur = t.Item1;
        }

        #endregion

        #region Accesseurs

        public int Id_joueur
        {
            get { return this.id_joueur; }
            set { this.id_joueur = value; }
        }




        #endregion
    }
}
