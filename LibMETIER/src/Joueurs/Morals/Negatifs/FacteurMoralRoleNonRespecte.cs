/*
 * Builds the morale penalty for a role not respected, type 4, sized only by the iteration count.
 * The default end is 15 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralRoleNonRespecte : FacteurMoralNegatif
    {
        #region Constructeurs

        public FacteurMoralRoleNonRespecte(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 4, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralRoleNonRespecte(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 4, 0, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralRoleNonRespecte(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 to 3 give 0, 4 gives 3, 5 gives 7, 6 gives 11, 7 gives 15, and any
            // later one gives 18. No mental attribute scales the result, so the Joueur argument is
            // not read.
            switch (_iteration)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    valeur = 0;
                    break;
                case 4:
                    valeur = 3;
                    break;
                case 5:
                    valeur = 7;
                    break;
                case 6:
                    valeur = 11;
                    break;
                case 7:
                    valeur = 15;
                    break;
                default:
                    valeur = 18;
                    break;
            }

            return valeur;
        }

        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ROLE_NON_RESPECTE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ROLE_NON_RESPECTE_TITRE";
            }
        }
        #endregion
    }
}
