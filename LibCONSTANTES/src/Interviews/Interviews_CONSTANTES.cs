/*
 * Sizes the pools of interview and press-headline texts. It says how many questions each match
 * interview type asks and how many answers each question has. It also says which interview types a
 * match article draws from and how many headlines exist for each score-gap band.
 */
using System.Collections.Generic;

namespace LibCONSTANTES
{
    //les textes sont les ressources INTERVIEW_<type>_QUESTION<i>[_REPONSE<n>]<sexe> et PRESSE_TITRE_MATCH_<écart><n>
    public static class Interviews_CONSTANTES
    {
        /// <summary>
        /// The four match interview types; the dictionary keys below repeat these strings, so a new
        /// type has to be added to every dictionary.
        /// </summary>
        private static readonly string[] TYPES_INTERVIEW_MATCH = { "JOUEUR_VICTOIRE", "JOUEUR_DEFAITE", "COACH_VICTOIRE", "COACH_DEFAITE" };

        //questions posées par interview
        public static readonly Dictionary<string, int> NB_QUESTION_INTERVIEW = new Dictionary<string, int>
        {
            { "JOUEUR_VICTOIRE", 2 }, { "JOUEUR_DEFAITE", 2 }, { "COACH_VICTOIRE", 2 }, { "COACH_DEFAITE", 2 }
        };

        //une case par question possible : son nombre de réponses
        public static readonly Dictionary<string, int[]> NB_REPONSE_QUESTION_TYPE_INTERVIEW = new Dictionary<string, int[]>
        {
            { "JOUEUR_VICTOIRE", new[] { 2, 2, 2 } }, { "JOUEUR_DEFAITE", new[] { 2, 2, 2 } },
            { "COACH_VICTOIRE", new[] { 2, 2, 2 } }, { "COACH_DEFAITE", new[] { 2, 2, 2 } }
        };

        /// <summary>
        /// Built as a new List copied from the array, so changing this list leaves
        /// TYPES_INTERVIEW_MATCH untouched.
        /// </summary>
        public static readonly Dictionary<string, List<string>> TYPE_ARTICLE_INTERVIEW = new Dictionary<string, List<string>>
        {
            { "MATCH", new List<string>(TYPES_INTERVIEW_MATCH) }
        };

        public static readonly Dictionary<string, Dictionary<string, int>> NB_TITRE_TYPE_ARTICLE = new Dictionary<string, Dictionary<string, int>>
        {
            { "MATCH", new Dictionary<string, int> { { "PETIT_ECART", 2 }, { "MOYEN_ECART", 2 }, { "GRAND_ECART", 2 } } }
        };
    }
}
