/*
 * Holds one match result with team ids, scores, short team names and a date, and formats it as
 * three strings.
 */
namespace LibMETIER.Journal
{
    public class JournalResultat
    {
        public int id_match;
        public int id_equipe_domicile;
        public int id_equipe_exterieure;
        public int score_equipe_domicile;
        public int score_equipe_exterieure;
        public string nom_court_equipe_domicile;
        public string nom_court_equipe_exterieure;
        public System.DateTime date;

        public JournalResultat()
        {
        }

        /// <summary>
        /// Parameter order differs from field order: id_match and date come last, after the two
        /// short names.
        /// </summary>
        public JournalResultat(int id_equipe_domicile, int id_equipe_exterieure, int score_equipe_domicile
            , int score_equipe_exterieure, string nom_court_equipe_domicile, string nom_court_equipe_exterieure
            , int id_match, System.DateTime date)
        {
            this.id_equipe_domicile = id_equipe_domicile;
            this.id_equipe_exterieure = id_equipe_exterieure;
            this.score_equipe_domicile = score_equipe_domicile;
            this.score_equipe_exterieure = score_equipe_exterieure;
            this.nom_court_equipe_domicile = nom_court_equipe_domicile;
            this.nom_court_equipe_exterieure = nom_court_equipe_exterieure;
            this.id_match = id_match;
            this.date = date;
        }

        public string[] getStringResultat()
        {
            // Returns the home name, the score and the away name in that order; a 2 to 1 home win
            // gives the middle entry "2 - 1". Null names pass through as null entries.
            string[] resultat = new string[3];
            resultat[0] = nom_court_equipe_domicile;
            resultat[1] = string.Format("{0} - {1}", score_equipe_domicile, score_equipe_exterieure);
            resultat[2] = nom_court_equipe_exterieure;

            return resultat;
        }
    }
}
