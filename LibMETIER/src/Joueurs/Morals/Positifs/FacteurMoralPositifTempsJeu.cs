/*
 * Positive morale factor for satisfying playing time, stored with code 106. It grows with repeated
 * occurrences: the value comes only from the iteration counter, through the table below. The
 * constructors apply that table right after the base call, and each iteration change applies it
 * again. The counter caps at 9, and one iteration is removed per 12 days.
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
    public class FacteurMoralPositifTempsJeu : FacteurMoralPositif
    {



        #region constructor

        public FacteurMoralPositifTempsJeu(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 106, 10, date_debut, date_fin, iteration, 0, 0,0, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// With no end date given, the factor ends 10 days after it starts; the 10 passed as the
        /// value is replaced by the table result.
        /// </summary>
        public FacteurMoralPositifTempsJeu(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 106, 10, date_debut, date_debut.AddDays(10), iteration, 0, 0,0, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralPositifTempsJeu(SQLiteDataReader r)  : base(r) { }
        #endregion



        /// <summary>
        /// Iterations 0 to 3 give 0, then 4 gives 3, 5 gives 5, 6 gives 9, 7 gives 12, and 8 gives
        /// 14; 9 and above give 16. With the cap of 9, AugmenterIteration can reach the top value
        /// of 16.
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
                    valeur = 0;
                    break;
                case 4:
                    valeur = 3;
                    break;
                case 5:
                    valeur = 5;
                    break;
                case 6:
                    valeur = 9;
                    break;
                case 7:
                    valeur = 12;
                    break;
                case 8:
                    valeur = 14;
                    break;
                default:
                    valeur = 16;
                    break;
            }

            return valeur;
        }

        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_TEMPS_JEU"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_TEMPS_JEU_TITRE"; }
        }

        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// A cap of 9 matches the table's first top-value iteration.
        /// </summary>
        public override byte NombreIterationMax
        {
            get { return 9; }
        }

    }
}
