/*
 * Positive morale factor for a player whose friend, given as the associated player id, has
 * arrived, with code 101 for InstancierFacteurMoral. Both game-data constructors compute the value
 * from the affinity between the two players. They differ only in the end date: one takes it
 * explicitly, the other puts it 15 days after the start. The value never changes through
 * iterations, because this class keeps the base mapping.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs.Morals.Positifs
{
    public class FacteurMoralArriveeAmi : FacteurMoralPositif
    {

        #region constructor
        public FacteurMoralArriveeAmi(int id_joueur, DateTime date_debut, byte iteration, int id_joueur_associe, DateTime date_fin, Affinite affinite)
            : base(id_joueur, 101, 0, date_debut, date_fin, iteration, 0, 0, id_joueur_associe, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromAffinite(affinite);
        }

        /// <summary>
        /// The 10 passed to the base is replaced at once by the affinity value; affinite must not
        /// be null.
        /// </summary>
        public FacteurMoralArriveeAmi(int id_joueur, DateTime date_debut, byte iteration, int id_joueur_associe, Affinite affinite)
            : base(id_joueur, 101, 10, date_debut, date_debut.AddDays(15), iteration, 0, 0, id_joueur_associe, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromAffinite(affinite);
        }

        public FacteurMoralArriveeAmi(SQLiteDataReader r) : base(r) { }
        #endregion

        /// <summary>
        /// Under 60 gives 0, under 70 gives 3, under 80 gives 5, under 90 gives 8, and anything
        /// higher gives 11; for example, an affinity of 65 gives 3, and one of 95 gives 11.
        /// </summary>
        private byte RechercherValeurFromAffinite(Affinite affinite)
        {
            if (affinite.ValeurAffinite < 60)
                return 0;
            else if (affinite.ValeurAffinite < 70)
                return 3;
            else if (affinite.ValeurAffinite < 80)
                return 5;
            else if (affinite.ValeurAffinite < 90)
                return 8;
            else
                return 11;
        }

        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_ARRIVEE_AMI"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_ARRIVEE_AMI_TITRE"; }
        }


    }
}
