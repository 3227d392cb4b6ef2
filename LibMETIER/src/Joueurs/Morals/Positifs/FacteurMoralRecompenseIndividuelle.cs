/*
 * Positive morale factor for an individual reward in a competition, stored with code 102. It keeps
 * the competition id and the reward id, the latter turned into a string in the complement field
 * that ComplementFacteur exposes. The value is 10 unless a caller passes another one, and
 * iterations do not change it. Without an explicit end date, the factor ends 10 days after it
 * starts.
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
    public class FacteurMoralRecompenseIndividuelle : FacteurMoralPositif
    {

        #region constructor

        public FacteurMoralRecompenseIndividuelle(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, int id_recompense, DateTime date_fin,byte valeur=10)
            : base(id_joueur, 102, valeur, date_debut, date_fin, iteration, id_competition_associee, 0, 0,0, byte.MaxValue, id_recompense.ToString())
        {
           
        }

        /// <summary>
        /// Same as above, except the end date is start plus 10 days.
        /// </summary>
        public FacteurMoralRecompenseIndividuelle(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, int id_recompense, byte valeur = 10)
            : base(id_joueur, 102, valeur, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0,  0,0, byte.MaxValue, id_recompense.ToString())
        {
            
        }
        public FacteurMoralRecompenseIndividuelle(SQLiteDataReader r) : base(r) { }
        #endregion


        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_RECOMPENSE_INDIVIDUELLE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_RECOMPENSE_INDIVIDUELLE_TITRE"; }
        }

    }
}
