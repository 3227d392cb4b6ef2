/*
 * Builds the morale penalty for a player not yet integrated, type 3. It rises with the iteration
 * count and is scaled up by the player's BesoinSociabilite. Without an explicit end, it lasts 40
 * days from the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralIntegration : FacteurMoralNegatif
    {
     public FacteurMoralIntegration(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
         : base(id_joueur, 3, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralIntegration(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 3, 0, date_debut, date_debut.AddDays(40), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralIntegration(SQLiteDataReader r)
            : base(r)
        { }

        #region Méthodes
        /// <summary>
        /// Iteration 0 gives 12, 1 gives 15, 2 gives 20, 3 gives 25, and any later one gives 30.
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            switch (_iteration)
            {
                case 0:
                    valeur = 12;
                    break;
                case 1:
                    valeur = 15;
                    break;
                case 2:
                    valeur = 20;
                    break;
                case 3:
                    valeur = 25;
                    break;
                default:
                    valeur = 30;
                    break;
            }

            // Ajustement en fonction du besoin de sociabilité
            valeur = Convert.ToByte(Math.Floor(valeur * ((joueur.Mental.BesoinSociabilite * 0.0199) + 0.8073)));
         
            // The table value has been multiplied by BesoinSociabilite × 0.0199 + 0.8073 and
            // floored. For example, iteration 2 with BesoinSociabilite 15 gives 20 × 1.1058 =
            // 22.1, so 22.
            return valeur;
        }
        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_INTEGRATION";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_INTEGRATION_TITRE";
            }
        }
        #endregion
    }
}
