/*
 * Holds the player-level bands of a competition, read from a SQLite row. These are a reputation, a
 * minimum player count, and min/max ranges for the star, bon, remplacant and mauvais tiers, plus
 * an average size. The Espoir subclass adds an age and the Pro subclass adds an annual salary for
 * each tier. Subclass constructors run the base row reader first and then read their own columns
 * outside any try. A missing extra column therefore throws to the caller, while a failure in the
 * base columns is only logged.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Youth variant that adds the age read from the same row.
    /// </summary>
    public class CompetitionNiveauMoyenEspoir:CompetitionNiveauMoyen
    {

        byte _age;

        public CompetitionNiveauMoyenEspoir(SQLiteDataReader r):base(r)
        {
            _age = Convert.ToByte(r["age"]);
        }

        public byte Age
        {
            get { return _age; }
        }
    }


    public class CompetitionNiveauMoyenPro:CompetitionNiveauMoyen
    {

        int _salaireStar;
        int _salaireBon;
        int _salaireRemplacant;
        int _salaireMauvais;

        /// <summary>
        /// The salaire_merde column feeds the Mauvais salary, matching the base mapping of
        /// min_merde/max_merde to the mauvais fields.
        /// </summary>
        public CompetitionNiveauMoyenPro(SQLiteDataReader r):base(r)
        {
                _salaireBon = Convert.ToInt32(r["salaire_bon"]);
                _salaireMauvais = Convert.ToInt32(r["salaire_merde"]);
                _salaireStar = Convert.ToInt32(r["salaire_star"]);
                _salaireRemplacant = Convert.ToInt32(r["salaire_remplacant"]);
        }

        public int SalaireAnnuelStar
        {
            get
            {
                return _salaireStar;
            }
        }

        public int SalaireAnnuelBon
        {
            get
            {
                return _salaireBon;
            }
        }

        public int SalaireAnnuelRemplacant
        {
            get
            {
                return _salaireRemplacant;
            }
        }

        public int SalaireAnnuelMauvais
        {
            get
            {
                return _salaireMauvais;
            }
        }
    }


    public class CompetitionNiveauMoyen
    {

        /// <summary>
        /// Stored as a double, although the row reader converts it with ToInt32 and the value
        /// constructor takes a byte.
        /// </summary>
        double reputation;
        int nbJoueur;
        double min_star;
        double max_star;
        double min_bon;
        double max_bon;
        double min_remplacant;
        double max_remplacant;
        double min_mauvais;
        double max_mauvais;

        /// <summary>
        /// Set only by the row constructor and has no setter, so it stays 0 for the other
        /// constructors.
        /// </summary>
        byte _tailleMoyenne;


        public CompetitionNiveauMoyen()
        {
            
        }

        /// <summary>
        /// The parameters take bon before star, and the merde arguments fill the mauvais fields.
        /// All range values are doubles, so swapped arguments still compile.
        /// </summary>
        public CompetitionNiveauMoyen(byte reputation, byte nbjoueur, double min_bon, double max_bon, double min_star, double max_star, double min_remplacant, double max_remplacant, double min_merde, double max_merde)
        {
            this.reputation = reputation;
            this.nbJoueur = nbjoueur;
            this.min_bon = min_bon;
            this.max_bon = max_bon;
            this.min_mauvais = min_merde;
            this.max_mauvais = max_merde;
            this.min_remplacant = min_remplacant;
            this.max_remplacant = max_remplacant;
            this.min_star = min_star;
            this.max_star = max_star;
        }

        // API pour recupérer les données
        public CompetitionNiveauMoyen(SQLiteDataReader r)
        {
            // If any column fails, the error is logged and that field and the later ones keep
            // their default of 0. The nb_joueur_min column feeds NbJoueur.
            try
            {
                reputation = Convert.ToInt32(r["reputation"]);
                nbJoueur = Convert.ToInt32(r["nb_joueur_min"]);
                min_bon = Convert.ToDouble(r["min_bon"]);
                max_bon = Convert.ToDouble(r["max_bon"]);
                min_remplacant = Convert.ToDouble(r["min_remplacant"]);
                max_remplacant = Convert.ToDouble(r["max_remplacant"]);
                min_star = Convert.ToDouble(r["min_star"]);
                max_star = Convert.ToDouble(r["max_star"]);
                min_mauvais = Convert.ToDouble(r["min_merde"]);
                max_mauvais = Convert.ToDouble(r["max_merde"]);
                _tailleMoyenne = Convert.ToByte(r["taille_moyenne"]);
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        #region api

        public double Reputation
        {
            get { return reputation; }
            set { reputation = value; }
        }

        public int NbJoueur
        {
            get { return nbJoueur; }
            set { nbJoueur = value; }
        }

        public double Min_star
        {
            get { return min_star; }
            set { min_star = value; }
        }

        public double Max_star
        {
            get { return max_star; }
            set { max_star = value; }
        }

        public double Min_bon
        {
            get { return min_bon; }
            set { min_bon = value; }
        }

        public double Max_bon
        {
            get { return max_bon; }
            set { max_bon = value; }
        }

        public double Min_remplacant
        {
            get { return min_remplacant; }
            set { min_remplacant = value; }
        }

        public double Max_remplacant
        {
            get { return max_remplacant; }
            set { max_remplacant = value; }
        }

        public double Min_Mauvais
        {
            get { return min_mauvais; }
            set { min_mauvais = value; }
        }

        public double Max_mauvais
        {
            get { return max_mauvais; }
            set { max_mauvais = value; }
        }

        public byte TailleMoyenne
        {
            get
            {
                return _tailleMoyenne;
            }
        }
        #endregion
    }
}
