/*
 * Positive morale factor that grows with repeated satisfying training, stored with code 107. The
 * value depends only on the iteration counter, through the table in RechercherValeurFromIteration.
 * The constructors apply that table right after the base call, and AugmenterIteration and
 * BaisserIteration apply it again on each change. The counter can climb to 15 here, and one
 * iteration is removed per 7 days.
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
    public class FacteurMoralEntrainementSatisfaisant : FacteurMoralPositif
    {

        #region constructor
        public FacteurMoralEntrainementSatisfaisant(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 107, 0, date_debut, date_fin, iteration, 0, 0,0, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// When no end date is given, the factor ends 7 days after it starts.
        /// </summary>
        public FacteurMoralEntrainementSatisfaisant(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 107, 0, date_debut, date_debut.AddDays(7), iteration, 0, 0, 0,0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        public FacteurMoralEntrainementSatisfaisant(SQLiteDataReader r) : base(r) { }
        #endregion



        /// <summary>
        /// Iterations 0 to 5 give nothing, then 6 to 12 give 1 to 7, one more point each time; 13
        /// and 14 both give 9, and 15 or above gives 10. For example, iteration 9 gives 4.
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {

            byte valeur = 0;
            switch (this._iteration)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    valeur = 0;
                    break;
                case 6:
                    valeur = 1;
                    break;
                case 7:
                    valeur = 2;
                    break;
                case 8:
                    valeur = 3;
                    break;
                case 9:
                    valeur = 4;
                    break;
                case 10:
                    valeur = 5;
                    break;
                case 11:
                    valeur = 6;
                    break;
                case 12:
                    valeur = 7;
                    break;
                case 13:
                    valeur = 9;
                    break;
                case 14:
                    valeur = 9;
                    break;
                default:
                    valeur = 10;
                    break;
            }

            return valeur;
        }

        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_ENTRAINEMENT_SATISFAISANT"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_ENTRAINEMENT_SATISFAISANT_TITRE"; }
        }


        /// <summary>
        /// The highest iteration AugmenterIteration can reach here is 15, which is the first count
        /// that gives the top value of 10.
        /// </summary>
        public override byte NombreIterationMax
        {
            get
            {
                return 15;
            }
        }

        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 7;
            }
        }

    }
}
