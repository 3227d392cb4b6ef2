/*
 * Builds the morale penalty for a run of bad matches, type 8, sized only by the iteration count.
 * The default end is 10 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralSerieMauvaisMatchs : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// The 10 given to the base is replaced by the computed value as soon as the base returns.
        /// </summary>
        public FacteurMoralSerieMauvaisMatchs(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 8, 10, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieMauvaisMatchs(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 8, 10, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieMauvaisMatchs(SQLiteDataReader r)
            : base(r)
        { }

        #endregion
        #region Méthodes

        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 and 1 give 0, 2 and 3 give 3, 4 and 5 give 5, 6 gives 9, 7 gives 13, 8
            // gives 16, and any later one gives 20. The Joueur argument is not read.
            switch (_iteration)
            {
                case 0:
                case 1:
                    valeur = 0;
                    break;
                case 2:
                case 3:
                    valeur = 3;
                    break;
                case 4:
                case 5:
                    valeur = 5;
                    break;
                case 6:
                    valeur = 9;
                    break;
                case 7:
                    valeur = 13;
                    break;
                case 8:
                    valeur = 16;
                    break;
                default:
                    valeur = 20;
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
                return "JOUEUR_MORAL_NEGATIF_SERIE_MAUVAIS_MATCHS";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_SERIE_MAUVAIS_MATCHS_TITRE";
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
        #endregion
    }
}
