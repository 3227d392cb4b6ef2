/*
 * Positive morale factor for a winning streak, stored with code 105 and an optional competition
 * id. The value comes from the iteration counter through the table below, applied at construction
 * and on each iteration change. The localisation keys switch to a separate variant when no
 * competition is linked. The inherited cap of 6 applies, and one iteration is removed per 9 days.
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
    public class FacteurMoralSerieVictoires : FacteurMoralPositif
    {
        #region constructor

        public FacteurMoralSerieVictoires(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 105, 0, date_debut, date_fin, iteration, id_competition_associee, 0, 0,0,  byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Without an end date, the factor ends 10 days after it starts.
        /// </summary>
        public FacteurMoralSerieVictoires(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, Joueur joueur)
            : base(id_joueur, 105, 0, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0, 0, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieVictoires(SQLiteDataReader r) : base(r) { }
        #endregion



        /// <summary>
        /// Iterations 0 and 1 give 0, 2 and 3 give 5, 4 gives 7, 5 gives 10, 6 gives 13, 7 gives
        /// 16, and 8 gives 20; 9 and above give 25. Through AugmenterIteration the counter stops at
        /// the inherited cap of 6, so the value reaches 13. Higher entries apply only to iterations
        /// supplied by a constructor or a loaded row.
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {

            byte valeur = 0;
            switch (this._iteration)
            {
                case 0:
                case 1:
                    valeur = 0;
                    break;
                case 2:
                case 3:
                    valeur = 5;
                    break;
                case 4:
                    valeur = 7;
                    break;
                case 5:
                    valeur = 10;
                    break;
                case 6:
                    valeur = 13;
                    break;
                case 7:
                    valeur = 16;
                    break;
                case 8:
                    valeur = 20;
                    break;
                default:
                    valeur = 25;
                    break;
            }

            return valeur;
        }

        public override string CleLocalisationDescription
        {
            get {
                // A competition id of 0 or below selects the key ending in _0.
                if(this.IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES";
                else
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_0";
            }
        }

        public override string CleLocalisationNomFacteur
        {
            get {
                // This uses the same test as the description key, so the title and the description
                // always come from the same variant.
                if(this.IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_TITRE";
                else
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_0_TITRE";
            }
        }
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 9;
            }
        }



    }
}
