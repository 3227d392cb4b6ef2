/*
 * Builds the morale penalty for a run of defeats, type 9, optionally tied to a competition. The
 * iteration count sizes it, and the competition id picks which text is shown. The default end is
 * 15 days after the start.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralSerieDefaites : FacteurMoralNegatif
    {
        #region Constructeurs

        public FacteurMoralSerieDefaites(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, int id_competition_associee, Joueur joueur)
            : base(id_joueur, 9, 0, date_debut, date_fin, iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieDefaites(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, Joueur joueur)
            : base(id_joueur, 9, 0, date_debut, date_debut.AddDays(15), iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieDefaites(SQLiteDataReader r)
            : base(r)
        { }

        #endregion

        #region Méthodes
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte valeur = 0;

            // Iterations 0 and 1 give 0, and 2 and 3 give 5. Iterations 4 to 10 give 7, 10, 13,
            // 16, 20, 25 and 30, and anything later gives 35. The Joueur argument is not read.
            switch (_iteration)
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

            return valeur;
        }

        #endregion

        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                // A positive competition id selects the competition text; 0 or a negative id
                // selects the _0 variant.
                if (IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES";
                else
                    return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES_0";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                // The title key follows the same rule as the description key.
                if (IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES_TITRE";
                else
                    return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES_0_TITRE";
            }
        }
        /// <summary>
        /// Nine days is the period reported for removing one iteration.
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 9;
            }
        }
        #endregion
    }
}
