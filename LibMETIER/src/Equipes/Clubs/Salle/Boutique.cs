/*
 * Holds eight sales amounts for a venue: four shop goods (balls, shirts, caps, scarves) and four
 * refreshment items (sodas, fries, sandwiches, beers). They are filled by the constructors or from
 * the boutique_*_recettes columns of a row. BoutiquesRecettes and BuvettesRecettes each sum one
 * group, and Recettes adds the two groups.
 */
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibMETIER.Equipes.Clubs.Salle
{
    public class Boutique
    {
        private double ballons;
        private double maillots;
        private double casquettes;
        private double sodas;
        private double frites;
        private double sandwichs;
        private double bieres;
        private double echarpes;

        #region Public Property
        public double Ballons
        {
            get
            {
                return ballons;
            }

            set
            {
                ballons = value;
            }
        }

        public double Maillots
        {
            get
            {
                return maillots;
            }

            set
            {
                maillots = value;
            }
        }

        public double Casquettes
        {
            get
            {
                return casquettes;
            }

            set
            {
                casquettes = value;
            }
        }

        public double Sodas
        {
            get
            {
                return sodas;
            }

            set
            {
                sodas = value;
            }
        }

        public double Frites
        {
            get
            {
                return frites;
            }

            set
            {
                frites = value;
            }
        }

        public double Sandwichs
        {
            get
            {
                return sandwichs;
            }

            set
            {
                sandwichs = value;
            }
        }

        public double Bieres
        {
            get
            {
                return bieres;
            }

            set
            {
                bieres = value;
            }
        }

        public double Echarpes
        {
            get
            {
                return echarpes;
            }

            set
            {
                echarpes = value;
            }
        }
        #endregion
        public Boutique()
        {

        }

        /// <summary>
        /// Arguments are taken in the order balls, shirts, caps, sodas, fries, sandwiches, beers,
        /// scarves; that order differs from the two groups used by the totals below, so callers
        /// must follow the parameter order.
        /// </summary>
        public Boutique(double ballons, double maillots, double casquette, double sodas, double frites, double sandwichs, double biere, double echarpes)
        {
            this.ballons = ballons;
            this.maillots = maillots;
            casquettes = casquette;
            this.sodas = sodas;
            this.frites = frites;
            this.sandwichs = sandwichs;
            bieres = biere;
            this.echarpes = echarpes;
        }

        /// <summary>
        /// Columns are read in order; if one fails, earlier amounts keep their values, later ones
        /// stay 0, and the exception is reported to Monitoring instead of being rethrown.
        /// </summary>
        public Boutique(SQLiteDataReader r)
        {
            try
            {
                ballons = Convert.ToDouble(r["boutique_ballons_recettes"]);
                maillots = Convert.ToDouble(r["boutique_maillots_recettes"]);
                casquettes = Convert.ToDouble(r["boutique_casquettes_recettes"]);
                sodas = Convert.ToDouble(r["boutique_sodas_recettes"]);
                frites = Convert.ToDouble(r["boutique_frites_recettes"]);
                sandwichs = Convert.ToDouble(r["boutique_sandwichs_recettes"]);
                bieres = Convert.ToDouble(r["boutique_bieres_recettes"]);
                echarpes = Convert.ToDouble(r["boutique_echarpes_recettes"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public double Recettes
        {
            get
            {
                // Covers all eight amounts, each counted once; for example shop 300 and
                // refreshments 120 give 420.
                return BoutiquesRecettes + BuvettesRecettes;
            }
        }

        /// <summary>
        /// calul montant boutique (maillot, casquette, ...)
        /// </summary>
        public double BoutiquesRecettes
        {
            // Sums the four goods amounts; for example balls 10, shirts 200, caps 30 and scarves
            // 60 give 300.
            get { return ballons + maillots + casquettes + echarpes; }
        }

        /// <summary>
        /// calcul montant buvette (sanwich, bière)
        /// </summary>
        public double BuvettesRecettes
        {
            // Sums the four food and drink amounts, sodas included even though the summary does
            // not list them.
            get { return frites + sandwichs + bieres + sodas; }
        }
    }
}
