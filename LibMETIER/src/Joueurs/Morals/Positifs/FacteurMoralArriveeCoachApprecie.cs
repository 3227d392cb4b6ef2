/*
 * Positive morale factor for a player when an appreciated coach arrives, stored with code 108 and
 * the coach id in the coach slot. Both game-data constructors compute the value from the affinity
 * with the coach, so the affinity object is required even when an end date is supplied. The
 * constructor without an end date sets it 15 days after the start. Iterations leave the value
 * unchanged, because this class does not override the iteration table.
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
    public class FacteurMoralArriveeCoachApprecie : FacteurMoralPositif
    {

        #region constructor
        /// <summary>
        /// Init facteur moral when we need to connect a date end
        /// </summary>
        public FacteurMoralArriveeCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, DateTime date_fin, Affinite affinite)
            : base(id_joueur, 108, 0, date_debut, date_fin, iteration, 0, 0, 0,id_coach_associe, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromAffinite(affinite);
        }

        /// <summary>
        /// Init when we are not on the game, then date end is calculated like this
        /// </summary>
        public FacteurMoralArriveeCoachApprecie(int id_joueur, DateTime date_debut, byte iteration,int id_coach_associe, Affinite affinite)
            : base(id_joueur, 108, 10, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, id_coach_associe, byte.MaxValue, "")
        {
            // The 10 given to the base is overwritten here by the affinity value.
            this._valeur = this.RechercherValeurFromAffinite(affinite);
        }

        public FacteurMoralArriveeCoachApprecie(SQLiteDataReader r) : base(r) { }
        #endregion

        /// <summary>
        /// Under 60 gives 0, under 70 gives 3, under 80 gives 5, under 90 gives 8, and anything
        /// higher gives 11; for example, an affinity of 59 gives 0, and one of 80 gives 8.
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
            get { return "JOUEUR_MORAL_POSITIF_ARRIVEE_COACH_APPRECIE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_ARRIVEE_COACH_APPRECIE_TITRE"; }
        }


    }
}
