/*
 * Holds one player's five position aptitudes, two hand values, an average and a value, filled
 * either field by field or from a SQLite row. Raw aptitudes are stored as floats. The public
 * aptitude properties and Poste return them cut down to 20-point bands by EvaluerNiveau, while
 * GetAptitude returns the raw float. Position codes 1 meneur, 2 arrière, 3 ailier, 4 intérieur and
 * 5 pivot are shared by every lookup, and any other code reads as 0 or changes nothing. Estimated
 * salaries are derived from Valeur through Joueur.
 */
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibMETIER.Joueurs
{
    public class JoueurAptitudes
    {
        private Int32 _joueur_id;
        private Single aptitude_meneur;
        private Single aptitude_arriere;
        private Single aptitude_ailier;
        private Single aptitude_interieur;
        private Single aptitude_pivot;
        private Byte main_droite;
        private Byte main_gauche;

        private Double _moyenne;

        private Int32 _valeur;

        public Int32 Joueur_id
        {
            get { return _joueur_id; }
            set { _joueur_id = value; }
        }

        /// <summary>
        /// The setter stores the byte as the raw float, but the getter returns its band. Setting 75
        /// therefore reads back as 60, and the same holds for the four properties below.
        /// </summary>
        public Byte Aptitude_meneur
        {
            get { return GetAptitudeAffichage(1); }
            set { aptitude_meneur = value; }
        }
        public Byte Aptitude_arriere
        {
            get { return GetAptitudeAffichage(2); }
            set { aptitude_arriere = value; }
        }
        public Byte Aptitude_ailier
        {
            get { return GetAptitudeAffichage(3); }
            set { aptitude_ailier = value; }
        }
        public Byte Aptitude_interieur
        {
            get { return GetAptitudeAffichage(4); }
            set { aptitude_interieur = value; }
        }
        public Byte Aptitude_pivot
        {
            get { return GetAptitudeAffichage(5); }
            set { aptitude_pivot = value; }
        }
        /// <summary>
        /// Aptitude principale d'un joueur
        /// 1 - Meneur | 2 - Arrière | 3 - Ailier | 4 - Intérieur | 5 - Pivot
        /// </summary>
        public Byte AptitudePrincipale
        {
            // Checks the banded values in order from meneur to pivot, and the first one equal to
            // 100 wins. A band reaches 100 only when the raw score is at least 100, so a player
            // with no such score falls through to 1. GetAptitudePrincipale checks raw values in a
            // different order and falls back to 5, so the two can disagree.
            get {
                if (Aptitude_meneur == 100)
                    return 1;
                else if (Aptitude_arriere == 100)
                    return 2;
                else if (Aptitude_ailier == 100)
                    return 3;
                else if (Aptitude_interieur == 100)
                    return 4;
                else if (Aptitude_pivot == 100)
                    return 5;
                else
                    return 1;
            }
        }
        /// <summary>
        /// Positions du joueur, avec ses valeurs
        /// </summary>
        public Int32[] Poste { 
            get {
                // Six slots are used so that each index matches its position code. Slot 0 is
                // unused and always 0, and each other slot holds a banded value, not the raw one.
                Int32[] postes = new Int32[6];
                postes[0] = 0;
                postes[1] = this.Aptitude_meneur;
                postes[2] = this.Aptitude_arriere;
                postes[3] = this.Aptitude_ailier;
                postes[4] = this.Aptitude_interieur;
                postes[5] = this.Aptitude_pivot;
                return postes;
            }
        }

        public Byte Main_droite
        {
            get { return main_droite; }
            set { main_droite = value; }
        }

        public Byte Main_gauche
        {
            get { return main_gauche; }
            set { main_gauche = value; }
        }

        public Double Moyenne
        {
            get { return _moyenne; }
            set { _moyenne = value; }
        }

        public int Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        // Salaire
        /// <summary>
        /// Salaire mensuel estimé
        /// </summary>
        public double SalaireMensuelEstime
        {
            // Divides the annual estimate for the same Valeur by 12. For example, an annual
            // estimate of 60000 gives 5000 per month.
            get { return (LibMETIER.Joueurs.Joueur.RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(Valeur) / 12d); }
        }
        /// <summary>
        /// Salaire annuel estimé
        /// </summary>
        public double SalaireAnnuelEstime
        {
            get { return LibMETIER.Joueurs.Joueur.RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(Valeur); }
        }

        /// <summary>
        /// Zeroes every aptitude, both hands and the id. Moyenne and Valeur keep their default of
        /// 0.
        /// </summary>
        public JoueurAptitudes()
        {
            aptitude_ailier = 0;
            aptitude_arriere = 0;
            aptitude_interieur = 0;
            aptitude_meneur = 0;
            aptitude_pivot = 0;
            main_droite = 0;
            main_gauche = 0;
            Joueur_id = 0;
        }

        /// <summary>
        /// Reads columns by name in the order listed. If a column is missing, null or not
        /// convertible, the exception is passed to Monitoring and is not rethrown. The object keeps
        /// the fields already read, and the remaining ones stay at 0.
        /// </summary>
        public JoueurAptitudes(SQLiteDataReader r)
        {
            try
            {
                Joueur_id = Convert.ToInt32(r["joueur_id"]);
                aptitude_meneur = Convert.ToSingle(r["aptitude_meneur"]);
                aptitude_arriere = Convert.ToSingle(r["aptitude_arriere"]);
                aptitude_ailier = Convert.ToSingle(r["aptitude_ailier"]);
                aptitude_interieur = Convert.ToSingle(r["aptitude_interieur"]);
                aptitude_pivot = Convert.ToSingle(r["aptitude_pivot"]);
                Main_droite = Convert.ToByte(r["main_droite"]);
                Main_gauche = Convert.ToByte(r["main_gauche"]);
                Moyenne = Convert.ToDouble(r["moyenne"]);
                Valeur = Convert.ToInt32(r["joueur_valeur"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Returns the banded level of one position, chosen by the same codes as GetAptitude. An
        /// unknown code returns 0.
        /// </summary>
        public Byte GetAptitudeAffichage(Int32 typeAptitude)
        {
            switch (typeAptitude)
            {
                case 1:
                    return EvaluerNiveau(aptitude_meneur);
                case 3:
                    return EvaluerNiveau(aptitude_ailier);
                case 4:
                    return EvaluerNiveau(aptitude_interieur);
                case 5:
                    return EvaluerNiveau(aptitude_pivot);
                case 2:
                    return EvaluerNiveau(aptitude_arriere);
            }
            return 0;
        }

        public Single GetAptitude(Int32 typeAptitude)
        {
            switch (typeAptitude)
            {
                case 1:
                    return aptitude_meneur;
                case 3:
                    return aptitude_ailier;
                case 4:
                    return aptitude_interieur;
                case 5:
                    return aptitude_pivot;
                case 2:
                    return aptitude_arriere;
            }
            return 0;
        }

        /// <summary>
        /// Compares raw floats for exact equality with 100, in the order ailier, arrière,
        /// intérieur, meneur. A score of 99.5 or 101 therefore does not count, and when nothing
        /// matches, pivot (5) is returned.
        /// </summary>
        public Byte GetAptitudePrincipale()
        {
            // On renvoit aptitude principale
            if(aptitude_ailier == 100)
            {
                return 3;
            }
            else if(aptitude_arriere == 100)
            {
                return 2;
            }
            else if(aptitude_interieur == 100)
            {
                return 4;
            }
            else if (aptitude_meneur == 100)
            {
                return 1;
            }
            else
            {
                return 5;
            }
        }

        /// <summary>
        /// Rounds a raw score down to a multiple of 20, clamped to the range 0 to 100. For example,
        /// 59.9 gives 40, 60 gives 60, -5 gives 0 and 130 gives 100.
        /// </summary>
        private Byte EvaluerNiveau(Single valeurAptitude)
        {
            if (valeurAptitude < 20) return 0;
            else if (valeurAptitude >= 20 && valeurAptitude < 40) return 20;
            else if (valeurAptitude >= 40 && valeurAptitude < 60) return 40;
            else if (valeurAptitude >= 60 && valeurAptitude < 80) return 60;
            else if (valeurAptitude >= 80 && valeurAptitude < 100) return 80;
            else return 100;
        }

        /// <summary>
        /// Replaces the stored raw value rather than adding to it, so callers must pass the new
        /// total. A code outside 1 to 5 leaves every aptitude unchanged.
        /// </summary>
        public void UpdateAptitude(Byte typeAptitude, Single valeurEvolution)
        {
            switch (typeAptitude)
            {
                case 1:
                    aptitude_meneur = valeurEvolution;
                    break;
                case 3:
                    aptitude_ailier = valeurEvolution;
                    break;
                case 4:
                    aptitude_interieur = valeurEvolution;
                    break;
                case 5:
                    aptitude_pivot = valeurEvolution;
                    break;
                case 2:
                    aptitude_arriere = valeurEvolution;
                    break;
            }
        }
    }
}
