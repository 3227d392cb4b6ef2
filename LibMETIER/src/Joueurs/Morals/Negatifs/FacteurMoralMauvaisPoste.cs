/*
 * Builds the morale penalty for a player used in the wrong position, type 1. It starts only from
 * iteration 3 and shrinks as the player's Patience grows; without an explicit end, it lasts 15
 * days.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralMauvaisPoste : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The valeur argument reaches the base constructor, but _valeur is reassigned from the
        /// iteration table right after, so that argument does not change the result.
        /// </summary>
        public FacteurMoralMauvaisPoste(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur, byte valeur = 20)
            : base(id_joueur, 1, valeur, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralMauvaisPoste(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur, byte valeur = 20)
            : base(id_joueur, 1, valeur, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralMauvaisPoste(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            Byte valeur = 0;

            // Iterations 0 to 2 give 0, 3 gives 6, 4 gives 8, and later ones give 10.
            switch (_iteration)
            {
                case 0:
                case 1:
                case 2:
                    valeur = 0;
                    break;
                case 3:
                    valeur = 6;
                    break;
                case 4:
                    valeur = 8;
                    break;
                default:
                    valeur = 10;
                    break;
            }

            // Ajustement en fonction de la patience du joueur
            valeur = Convert.ToByte(Math.Floor(valeur * ((20f - joueur.Mental.Patience) * 0.0199 + 0.8073)));

            // The result has been scaled by (20 − Patience) × 0.0199 + 0.8073 and floored. For
            // example, iteration 4 with Patience 5 gives 8 × 1.1058 = 8.85, so 8.
            return valeur;
        }
        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_MAUVAIS_POSTE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_MAUVAIS_POSTE_TITRE";
            }
        }
        #endregion
    }
}
