/*
 * Positive morale factor for qualifying into a later phase of a competition, stored with code 110.
 * It records the competition id and the phase index. Its value depends on how close that phase is
 * to the end of the competition's phase list, and it ends 15 days after it starts. The value stays
 * fixed through iterations.
 */
using LibMETIER.Contrats;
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
    /// <summary>
    /// Class contenant le facteur moral de la qualification en phase finale de la compétition
    /// </summary>
    public class FacteurMoralPositifQualificationPhase : FacteurMoralPositif
    {



        #region constructor
        /// <summary>
        /// competition is dereferenced in the base call for its Id, so it must not be null.
        /// </summary>
        public FacteurMoralPositifQualificationPhase(int id_joueur, DateTime date_debut, byte iteration, Competition competition, byte phase_associee)
            : base(id_joueur, 110, 0, date_debut, date_debut.AddDays(15), iteration, competition.Id,0, 0,0,  phase_associee, "")
        {
            this.CalculerValeurEnFonctionDeLaPhase(competition, phase_associee);
        }

        public FacteurMoralPositifQualificationPhase(SQLiteDataReader r) : base(r) { }
        #endregion

        private void CalculerValeurEnFonctionDeLaPhase(Competition competition, byte phase_associee)
        {

            // The last phase gives 15; the second-to-last gives 10, but only when there are more
            // than two phases; anything else gives 5. With four phases, index 3 gives 15, index 2
            // gives 10, and indexes 0 and 1 give 5. With two phases, index 0 gives 5.
            if (phase_associee == competition.Regles.ListePhases.Count - 1)
            {
                this._valeur = 15;

            }
            else if (phase_associee  == competition.Regles.ListePhases.Count - 2 && competition.Regles.ListePhases.Count > 2 )
            {
                this._valeur = 10;

            }
            else
            {
                this._valeur = 5;
            }

        }

        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_QUALIFICATION_PHASE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_QUALIFICATION_PHASE_TITRE"; }
        }


    }
}
