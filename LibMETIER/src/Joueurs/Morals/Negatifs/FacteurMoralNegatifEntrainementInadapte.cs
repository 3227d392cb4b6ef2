/*
 * Builds the morale penalty for training unsuited to the player, type 14, sized only by how many
 * times it has repeated. The end is given, or set 7 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralNegatifEntrainementInadapte : FacteurMoralNegatif
    {
        #region Constructeurs

        public FacteurMoralNegatifEntrainementInadapte(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 14, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralNegatifEntrainementInadapte(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 14, 0, date_debut, date_debut.AddDays(7), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralNegatifEntrainementInadapte(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 and 1 give 0, 2 gives 3, 3 gives 7, 4 gives 9, and any later one gives
            // 12. Unlike the too-hard training factor, no mental attribute scales the result, so
            // the Joueur argument is not read.
            switch (_iteration)
            {
                case 0:
                case 1:
                    valeur = 0;
                    break;
                case 2:
                    valeur = 3;
                    break;
                case 3:
                    valeur = 7;
                    break;
                case 4:
                    valeur = 9;
                    break;
                default:
                    valeur = 12;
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
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_INADAPTE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_INADAPTE_TITRE";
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
