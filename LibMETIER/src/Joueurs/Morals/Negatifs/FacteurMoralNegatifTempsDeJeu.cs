/*
 * Builds the morale penalty for lack of playing time, type 2. It grows with the iteration count
 * and is scaled twice, first by the player's Patience and then by Comprehension, where a lower
 * value of each gives a larger penalty. The default end is 15 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralNegatifTempsDeJeu : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The 10 given to the base is replaced at once by the computed value.
        /// </summary>
        public FacteurMoralNegatifTempsDeJeu(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 2, 10, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralNegatifTempsDeJeu(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 2, 10, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralNegatifTempsDeJeu(SQLiteDataReader r)
            : base(r)
        { }
        #endregion
        #region Méthodes
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 to 2 give 0. Iterations 3 to 10 give 3, 5, 8, 12, 16, 20, 25 and 30,
            // and anything later gives 35.
            switch (_iteration)
            {
                case 0:
                case 1:
                case 2:
                    valeur = 0;
                    break;
                case 3:
                    valeur = 3;
                    break;
                case 4:
                    valeur = 5;
                    break;
                case 5:
                    valeur = 8;
                    break;
                case 6:
                    valeur = 12;
                    break;
                case 7:
                    valeur = 16;
                    break;
                case 8:
                    valeur = 20;
                    break;
                case 9:
                    valeur = 25;
                    break;
                case 10:
                    valeur = 30;
                    break;
                default:
                    valeur = 35;
                    break;
            }

            // Ajustement en fonction de la patience du joueur
            valeur = Convert.ToByte(Math.Floor(valeur * ((20f - joueur.Mental.Patience) * 0.0199 + 0.8073)));

            // Ajustement en fonction de la compréhension du joueur
            valeur = Convert.ToByte(Math.Floor(valeur * ((20f - joueur.Mental.Comprehension) * 0.0199 + 0.8073)));

            // Each adjustment multiplies by (20 − attribute) × 0.0199 + 0.8073 and floors, so
            // rounding happens twice. For example, iteration 6 with Patience 4 gives 12 × 1.1257 =
            // 13.5, so 13; then Comprehension 16 gives 13 × 0.8869 = 11.5, so 11.
            return valeur;
        }
        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_TEMPS_JEU";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_TEMPS_JEU_TITRE";
            }
        }
        /// <summary>
        /// Twelve days is the period reported for removing one iteration.
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 12;
            }
        }
        /// <summary>
        /// The iteration ceiling reported for this factor is 9.
        /// </summary>
        public override byte NombreIterationMax
        {
            get
            {
                return 9;
            }
        }
        #endregion
    }
}
