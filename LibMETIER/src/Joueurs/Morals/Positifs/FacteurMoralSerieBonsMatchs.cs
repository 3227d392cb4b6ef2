/*
 * Positive morale factor for a series of good matches, stored with code 104. The value comes only
 * from the iteration counter, through the table below, which the constructors and each iteration
 * change apply. There is no cap override, so AugmenterIteration stops at the base cap of 6. One
 * iteration is removed per 12 days.
 */
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs.Morals.Positifs
{
    public class FacteurMoralSerieBonsMatchs : FacteurMoralPositif
    {

        #region constructor

        public FacteurMoralSerieBonsMatchs(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 104, 10, date_debut, date_fin, iteration,0,0,0,0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Without an end date, the factor ends 10 days after it starts; the 10 given as the value
        /// is replaced by the table.
        /// </summary>
        public FacteurMoralSerieBonsMatchs(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 104, 10, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, byte.MaxValue, "")
        {
            this._valeur = this.RechercherValeurFromIteration(joueur);
        }
        public FacteurMoralSerieBonsMatchs(SQLiteDataReader r) : base(r) { }
        #endregion



        /// <summary>
        /// Iterations 0 to 3 give 0, then 4 gives 3, 5 gives 5, 6 gives 9, 7 gives 12, and 8 gives
        /// 14; 9 and above give 16. With the inherited cap of 6, AugmenterIteration tops out at 9.
        /// The higher entries apply only when a constructor or a loaded row supplies a larger
        /// iteration.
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
            get { return "JOUEUR_MORAL_POSITIF_SERIE_BONS_MATCHS"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_SERIE_BONS_MATCHS_TITRE"; }
        }

        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 12;
            }
        }

    

    }
}
