/*
 * Negative morale factor for a player whose appreciated coach, given as the associated coach id,
 * has left. One constructor takes the value directly (10 by default) and an explicit end date. The
 * other derives the value from the affinity with the coach and ends the factor 15 days after it
 * starts. Code 12 is the one InstancierFacteurMoral maps back to this class.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralDepartCoachApprecie : FacteurMoralNegatif
    {
        #region constructor

        public FacteurMoralDepartCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, DateTime date_fin, byte valeur = 10)
            : base(id_joueur, 12, valeur, date_debut, date_fin, iteration, 0, 0, 0, id_coach_associe,  byte.MaxValue, "")
        {
        }

        /// <summary>
        /// The coach id fills the coach slot after three zero links; the value starts at 0 and the
        /// affinity table then overwrites it, so affinite must not be null.
        /// </summary>
        public FacteurMoralDepartCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, Affinite affinite)
            : base(id_joueur, 12, 0, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, id_coach_associe, byte.MaxValue, "")
        {
           this._valeur = this.RechercherValeurFromAffinite(affinite);
        }

        public FacteurMoralDepartCoachApprecie(SQLiteDataReader r) : base(r) { }
        #endregion

        /// <summary>
        /// Under 60 gives 0, under 70 gives 3, under 80 gives 5, under 90 gives 8, and anything
        /// higher gives 11; for example, an affinity of 72 gives 5.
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
            get { return "JOUEUR_MORAL_DEPART_COACH_APPRECIE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_DEPART_COACH_APPRECIE_TITRE"; }
        }

    } 
}
