/*
 * Holds three upkeep amounts for a venue's refreshment bar, shops and hall. They can be set
 * directly or loaded from the entretien_*_recettes columns of a row, and CoutEntretien returns
 * their sum.
 */
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibMETIER.Equipes.Clubs.Salle
{
    public class Entretien
    {
        private double buvette;
        private double boutiques;
        private double salle;
        #region Public Properties

        /// <summary>
        /// montant budgété pour l'entretien de la buvette
        /// </summary>
        public double Buvettes
        {
            get
            {
                return buvette;
            }

            set
            {
                buvette = value;
            }
        }

        public double Boutiques
        {
            get
            {
                return boutiques;
            }

            set
            {
                boutiques = value;
            }
        }

        public double Salle
        {
            get
            {
                return salle;
            }

            set
            {
                salle = value;
            }
        }


        /// <summary>
        /// montant des différents entretiens du club
        /// </summary>
        public double CoutEntretien
        {
            get
            {
                // For example, bar 500, shops 300 and hall 1200 give 2000.
                return buvette + boutiques + salle;
            }
        }

        #endregion
        #region Constructor
        public Entretien()
        {

        }

        public Entretien(double buvette, double boutiques, double salle)
        {
            this.buvette = buvette;
            this.boutiques = boutiques;
            this.salle = salle;
        }

        /// <summary>
        /// The hall amount comes from the entretien_tribunes_recettes column. As in the other
        /// readers, a failed column leaves it and the later amounts at 0 and is reported to
        /// Monitoring.
        /// </summary>
        public Entretien(SQLiteDataReader r)
        {
            try
            {
                buvette = Convert.ToDouble(r["entretien_buvette_recettes"]);
                boutiques = Convert.ToDouble(r["entretien_boutiques_recettes"]);
                salle = Convert.ToDouble(r["entretien_tribunes_recettes"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
    }
}
