/*
 * Assembles and stores a championship newspaper for a given date. creerJournal collects that
 * championship's interviews from the seven days before the date and keeps those whose type belongs
 * to the MATCH article types. It groups them by match and turns each group into one article, whose
 * title and importance depend on the score gap. Title placeholders are resolved through
 * recupererIdentifiantVariable, which receives the winner first. The remaining public methods pass
 * straight through to the data access layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMETIER.Journal;
using LibDAO.Journals;
using LibCONSTANTES;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;

namespace LibSVC.Journals
{
    public class Journal_SVC
    {
        #region CONSTANTES DE CLASSE
        /// <summary>
        /// Class name used as the context prefix in monitoring messages.
        /// </summary>
        private const string nomClasse = nameof(Journal_SVC);
        #endregion

        /// <summary>
        /// Fonction de persistance.
        /// </summary>
        /// <param name="journal"></param>
        /// <returns></returns>
        public static bool persisterJournal(Journal journal)
        {
            // Delegates to the data access layer and returns its result unchanged.
            return Journal_DAO.persisterJournal(journal);
        }

        /// <summary>
        /// Fonction qui permet de récupérer le journal d'une date et d'un championnat.
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public static Journal recupererJournal(int id_championnat, DateTime date)
        {
            return Journal_DAO.recupererJournal(id_championnat, date);
        }

        public static List<DateTime> recupererDatesJournal(int id_championnat)
        {
            return Journal_DAO.recupererDatesJournal(id_championnat);
        }
        /// <summary>
        /// #t1# --> Id équipe home
        /// #t2# --> Id équipe away
        /// #s1# --> score home
        /// #s2# --> score away
        /// </summary>
        /// <param name="lettre"></param>
        /// <param name="numero"></param>
        /// <param name="parametres"></param>
        /// <returns></returns>
        private static int recupererIdentifiantVariable(string lettre, int numero, int[] parametres)
        {
            // creerJournal builds parametres as { winning team, losing team, winning score, losing
            // score }, with the away side first on a tie. So #t1# and #s1# name the winner, or the
            // away side of a draw. Any other letter or number, or an array shorter than four,
            // yields 0.
            try
            {
                int valeurRetour = 0;

                int id_equipe1 = parametres[0];
                int id_equipe2 = parametres[1];
                int score1 = parametres[2];
                int score2 = parametres[3];

                if (lettre.Equals("t"))
                {
                    if (numero == 1)
                    {
                        int team = id_equipe1;
                        valeurRetour = team;
                    }
                    else if (numero == 2)
                    {
                        int team = id_equipe2;
                        valeurRetour = team;
                    }

                }
                else if (lettre.Equals("s"))
                {
                    if (numero == 1)
                    {
                        int score = score1;
                        valeurRetour = score;
                    }
                    else if (numero == 2)
                    {
                        int score = score2;
                        valeurRetour = score;
                    }

                }

                return valeurRetour;
            }
            catch
            {
                return 0;
            }

        }

        public static bool creerJournal(DateTime date,int id_championnat)
        {
            String nomMethode = MethodInfoHelper.GetCurrentMethod("creerJournal").ToString();

            try
            {
                Journal journal = new Journal();

                journal.id_championnat = id_championnat;
                journal.date = date;

                DateTime date_min = date.AddDays(-7);

                List<Interview> listInterview = Interview_SVC.recupererInterviewChampionnatEntreDeuxDates(date_min, date, id_championnat);

                // Only interview types listed for MATCH articles are kept. Grouping by id_match
                // gives one article per match.
                Dictionary<int, List<Interview>> matchInterview = listInterview.Where(i => Interviews_CONSTANTES.TYPE_ARTICLE_INTERVIEW["MATCH"].Contains(i.type_interview)).GroupBy(i => i.id_match).ToDictionary(g => g.Key, g => g.ToList());

                foreach (KeyValuePair<int,List<Interview>> valeurMatch in matchInterview)
                {
                    Article article = new Article();
                    int importance = 0;

                    article.type_article = "MATCH";
                    int[] tabInfo = new int[4];

                    CalendrierMatch calendrierMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(valeurMatch.Value[0].id_interview);

                    ResultatMatch resultatMatch = null;

                    // On construit le titre de l'article. en fonction de l'écart de score.
                    if (valeurMatch.Value.Count > 0 && ((calendrierMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(valeurMatch.Value[0].id_match)) != null) 
                        && ((resultatMatch = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(valeurMatch.Value[0].id_match)) != null))
                    {
                        int ecart = 0;
                        try
                        {
                            // Any exception while computing the gap abandons the whole journal:
                            // the method returns false and nothing is persisted.
                            ecart = Math.Abs(resultatMatch.ScoreAway - resultatMatch.ScoreHome);
                        }
                        catch(Exception ex)
                        {
                            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("creerJournal"));
                            return false;
                        }
                        

                        string keyTitreMatch = string.Empty;
                        string[] tabEquipeEcart = new string[4];

                        // Gap bands: below 10 is small (importance 2), 10 to 24 is medium (3), and
                        // 25 or more is large (4). Example: home 80 and away 95 give a gap of 15,
                        // so medium with importance 3.
                        if (ecart < 10)
                        {
                            keyTitreMatch = "PETIT_ECART";
                            importance = 2;
                        }
                        else if (ecart >= 10 && ecart < 25)
                        {
                            keyTitreMatch = "MOYEN_ECART";
                            importance = 3;
                        }
                        else
                        {
                            keyTitreMatch = "GRAND_ECART";
                            importance = 4;
                        }

                        // This is the number of title variants for the band. The helper draws one
                        // and returns its text and key, a key starting with
                        // PRESSE_TITRE_MATCH_MOYEN_ECART for example, followed by the drawn index
                        // and no sex suffix. A null return throws on Item2 and ends in the outer
                        // catch.
                        int nbTitreMatch = Interviews_CONSTANTES.NB_TITRE_TYPE_ARTICLE["MATCH"][keyTitreMatch];

                        Tuple<string, string> titreMatch = InterviewUtils_SVC.recupererRandomLibelleIdentifiant("PRESSE_TITRE_MATCH_" + keyTitreMatch, nbTitreMatch);

                        article.id_titre = titreMatch.Item2;
                        article.importance = importance;

                        // The winner goes first in the parameters, and a draw counts for the away
                        // side. With home 80 and away 95 the array is { away, home, 95, 80 }, so
                        // #t1# resolves to the away team and #s1# to 95.
                        if (resultatMatch.ScoreAway >= resultatMatch.ScoreHome)
                        {
                            tabInfo = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titreMatch.Item1, new int[] { calendrierMatch.EquipeAway, calendrierMatch.EquipeHome, resultatMatch.ScoreAway, resultatMatch.ScoreHome }, recupererIdentifiantVariable);
                        }
                        else
                        {
                            tabInfo = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titreMatch.Item1, new int[] { calendrierMatch.EquipeHome, calendrierMatch.EquipeAway, resultatMatch.ScoreHome, resultatMatch.ScoreAway }, recupererIdentifiantVariable);
                        }

                        // A null from the placeholder scan throws here, and the outer catch
                        // returns false for the whole journal.
                        article.info1 = tabInfo[0];
                        article.info2 = tabInfo[1];
                        article.info3 = tabInfo[2];
                        article.info4 = tabInfo[3];


                    }


                    // Every interview of the match is attached, whether or not a title was built.
                    foreach (Interview i in valeurMatch.Value)
                    {
                        article.interviews.Add(i);

                    }

                    journal.articles.Add(article);
                   
                }

                // A journal with no articles is not saved and returns false, the same result as a
                // persistence failure.
                if (journal.articles.Count > 0)
                {
                    if (persisterJournal(journal))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                
            }
            catch(Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);
                return false;
            }
           
        }







    }

}
