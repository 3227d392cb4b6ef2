/*
 * Builds the morale penalty for training that is too hard, type 14's neighbour type 7. It grows
 * with the iteration count and is scaled by the player's Travail, where a lower Travail gives a
 * larger penalty. One constructor takes an explicit end, and the other ends 7 days after the
 * start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralEntrainementTropDur : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The value is computed after the base call because the table reads _iteration, which the
        /// base constructor receives.
        /// </summary>
        public FacteurMoralEntrainementTropDur(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 7, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralEntrainementTropDur(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 7, 0, date_debut, date_debut.AddDays(7), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralEntrainementTropDur(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 to 5 give no penalty. Iterations 6 to 14 give 1, 2, 3, 4, 5, 7, 9, 12
            // and 15, and anything above 14 gives 18.
            switch (_iteration)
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
                    valeur = 7;
                    break;
                case 12:
                    valeur = 9;
                    break;
                case 13:
                    valeur = 12;
                    break;
                case 14:
                    valeur = 15;
                    break;
                default:
                    valeur = 18;
                    break;
            }

            // Ajustement en fonction du travail du joueur
            valeur = Convert.ToByte(Math.Floor(valeur * (((20f - joueur.Mental.Travail) * 0.0199) + 0.8073)));
        
            // The table value has been multiplied by (20 − Travail) × 0.0199 + 0.8073 and floored.
            // For example, iteration 12 with Travail 15 gives 9 × 0.9068 = 8.16, so 8; with
            // Travail 20 a value of 1 drops to 0.
            return valeur;
        }

        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_TROP_DUR";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_TROP_DUR_TITRE";
            }
        }
        /// <summary>
        /// The iteration ceiling reported for this factor is 15.
        /// </summary>
        public override byte NombreIterationMax
        {
            get
            {
                return 15;
            }
        }
        /// <summary>
        /// Seven days is the period reported for removing one iteration.
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 7;
            }
        }
        #endregion
    }
}
