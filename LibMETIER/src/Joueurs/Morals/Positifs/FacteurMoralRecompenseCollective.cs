/*
 * Positive morale factor for a collective reward in a competition, stored with code 103 and the
 * competition id. The value is 20 unless the caller passes another one. It does not change with
 * iterations, because the base mapping returns the stored value. Without an explicit end date, the
 * factor ends 15 days after it starts.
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
    public class FacteurMoralRecompenseCollective : FacteurMoralPositif
    {

        #region constructor

        public FacteurMoralRecompenseCollective(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, DateTime date_fin, byte valeur = 20)
            : base(id_joueur, 103, valeur, date_debut, date_fin, iteration, id_competition_associee, 0, 0,0, byte.MaxValue, "")
        {
        }

        /// <summary>
        /// Same as the constructor above, except the end date is set 15 days after the start.
        /// </summary>
        public FacteurMoralRecompenseCollective(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, byte valeur = 20)
            : base(id_joueur, 103, valeur, date_debut, date_debut.AddDays(15), iteration, id_competition_associee, 0, 0,0, byte.MaxValue, "")
        {
        }
        public FacteurMoralRecompenseCollective(SQLiteDataReader r) : base(r) { }
        #endregion


        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_RECOMPENSE_COLLECTIVE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_RECOMPENSE_COLLECTIVE_TITRE"; }
        }

    }
}
