/*
 * Builds a coach's post-match interview and saves it. creerInterviewCoach picks which generic
 * questions to use, and traitementQuestionReponses turns each one into a QuestionReponse with a
 * randomly chosen answer. recupererIdentifiantVariableInterview is passed as a callback so the
 * placeholders in the question, answer and title texts resolve to team, coach or championship ids.
 * Those ids come from the coach id and match id given to creerInterviewCoach. Each failure is
 * logged or reported as false and the interview is not persisted.
 */
using System;

using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Journal;
using LibMETIER.Matchs;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Calendriers;
using LibSVC.Journals;
using LibMEMOIRE.Partie;
using LibCONSTANTES;
namespace LibDOMAINES.Interviews
{
    class InterviewApresMatchCoach_SVC
    {
        /// <summary>
        /// Resource key of the interview title; it is both looked up for its text and stored as is
        /// on the saved interview.
        /// </summary>
        private static string id_titre_interview = "INTERVIEW_COACH_TITRE";

        /// <summary>
        /// Resolves one text variable, a letter plus a number, to an id from parametres, which
        /// holds the coach id then the match id: t1 is the coach's team, t2 the opposing team, k1
        /// the coach, k2 the opposing team's coach, c1 the coach's championship.
        /// </summary>
        private static int recupererIdentifiantVariableInterview(string lettre, int numero, int[] parametres)
        {

            try
            {
                // Stays 0 for any letter or number not handled below, and 0 is also what an
                // exception yields.
                int id = 0;
                int id_coach = parametres[0];
                int id_match = parametres[1];
                if (lettre == "t")
                {
                    if (numero == 1)
                    {
                        id = Coachs_SVC.RechercherEquipeIdCoach(id_coach, false);
                    }
                    else if (numero == 2)
                    {
                        // The opponent is whichever side of the match is not the coach's team,
                        // e.g. coach team 4 in a match with home 4 and away 9 gives 9.
                        int equipe_coach = Coachs_SVC.RechercherEquipeIdCoach(id_coach, false);
                        CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);
                        int equipeAwayId = match.EquipeAway;
                        int equipeHomeId = match.EquipeHome;
                        if (equipeAwayId == equipe_coach)
                        {
                            id = equipeHomeId;
                        }
                        else
                        {
                            id = equipeAwayId;
                        }
                    }
                }
                else
                    if (lettre == "k")
                    {
                        if (numero == 1)
                        {
                            id = id_coach;
                        }
                        else if (numero == 2)
                        {
                            // récuperer l'équipe adverse
                            int equipe_coach = Coachs_SVC.RechercherEquipeIdCoach(id_coach, false);
                            // Despite its name, this holds the opposing team's id, which may be
                            // the away side.
                            int id_equipe_home;
                            CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);
                            int equipeAwayId = match.EquipeAway;
                            int equipeHomeId = match.EquipeHome;
                            if (equipeAwayId == equipe_coach)
                            {
                                id_equipe_home = equipeHomeId;
                            }
                            else
                            {
                                id_equipe_home = equipeAwayId;
                            }
                            // récuperer coach id 
                            int id_coach_home = Coachs_SVC.RechercherCoachIdEquipe(id_equipe_home);
                            id = id_coach_home;
                        }
                    }
                    else
                        if (lettre == "c")
                        {
                            if (numero == 1)
                            {
                                // récuperer championnat id
                                int id_championnat;
                                id_championnat = Coachs_SVC.RechercherChampionnatCoach(id_coach, false);
                                id = id_championnat;
                            }
                        }
                return id;
            }
            catch
            {
                // Any lookup failure, such as a missing match, is reported as id 0 rather than
                // stopping the interview.
                return 0;
            }
        }

        /// <summary>
        /// Builds one question and its answer for the given question index, or returns null if a
        /// resource or the answer count is missing or any step throws.
        /// </summary>
        private static QuestionReponse traitementQuestionReponses(string typeInterview, int indiceQuestion, string sexeCoach, int id_coach, int id_match)
        {
            string currentMethod = MethodInfoHelper.GetCurrentMethod("traitementQuestionReponses").ToString();
            try
            {
                // For example, index 2 of type X gives INTERVIEW_X_QUESTION2, and a female coach's
                // question id is then INTERVIEW_X_QUESTION2F.
                string id_question_generique = string.Format("INTERVIEW_{0}_QUESTION{1}", typeInterview, indiceQuestion);
                string id_question = string.Format("{0}{1}", id_question_generique, sexeCoach);

                // On cree la question reponse
                QuestionReponse questionReponse = new QuestionReponse();
                questionReponse.id_question = id_question;

                // On récupère la chaine de la question 
                // voire null
                string texteQuestion = Localisation.GetStringFromResources(id_question_generique + sexeCoach);
                // A missing localized question is reported through erreurVariable and makes the
                // caller drop the whole interview.
                if (texteQuestion == null)
                {
                    InterviewUtils_SVC.erreurVariable(id_question_generique + sexeCoach, currentMethod);
                    return null;
                }
                // On récuppere le nb de reponse possible à cette question précise
                int nb_reponse = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[typeInterview][indiceQuestion];
                // -1 in the answer-count table marks a question with no known answer count.
                if (nb_reponse == -1)
                {
                    Monitoring.Error(string.Format("Le nombre de réponse n'a pas été trouvé pour l'interview de type {0} et pour la question numéro {1}", typeInterview, indiceQuestion), currentMethod);
                    return null;
                }
                // Answer keys share the generic question prefix plus _REPONSE; Item1 is the answer
                // text and Item2 the answer id stored on the result.
                Tuple<string, string> tuple = InterviewUtils_SVC.recupererRandomLibelleIdentifiant(id_question_generique + "_REPONSE", nb_reponse, sexeCoach);
                // On recupere la reponse
                questionReponse.id_reponse = tuple.Item2;

                // Question and answer texts are joined with a dot so a single pass resolves the
                // variables of both against the coach and match ids.
                int[] parametres = InterviewUtils_SVC.recupererIdentifiantVariableTexte(string.Format("{0}.{1}", texteQuestion, tuple.Item1), new int[] { id_coach, id_match },
                                         recupererIdentifiantVariableInterview);


                // The four resolved values are read by position, so the helper's result must hold
                // at least four entries.
                questionReponse.info1 = parametres[0];
                questionReponse.info2 = parametres[1];
                questionReponse.info3 = parametres[2];
                questionReponse.info4 = parametres[3];


                return questionReponse;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, currentMethod);
                return null;
            }




        }
        /// <summary>
        /// Returns true only when every question was built and the interview was persisted; any
        /// failure returns false and logs an error for some of the causes.
        /// </summary>
        public static bool creerInterviewCoach(string type_interview, DateTime date, int id_coach, int id_match)
        {

            string currentMethod = MethodInfoHelper.GetCurrentMethod("creerInterviewCoach").ToString();
            try
            {

                #region variables

                //// On recupere le sexe du coach 
                string sexeCoach = "M";

                // Sex code 1 selects the female question variants; any other value keeps the male
                // ones.
                if (Coachs_SVC.RechercherSexeCoach(id_coach, false) == 1)// Femme
                {
                    sexeCoach = "F";
                }

                // On recupere le nombre de question à répondre dans cette interview
                int nb_question = Interviews_CONSTANTES.NB_QUESTION_INTERVIEW[type_interview];
                // -1 marks an interview type with no configured question count.
                if (nb_question == -1)
                {
                    return false;
                }
                // Le nb de question generic pour cette interview est egal au nb de reponse possible
                int nb_question_generic = Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[type_interview].Length;
                if (nb_question_generic == -1)
                {
                    return false;
                }

                Interview interview = new Interview();
                interview.date = date;
                interview.id_match = id_match;
                interview.id_coach = id_coach;
                interview.type_interview = type_interview;
                #endregion
                #region traitement pour les questions
                // With fewer questions wanted than are available, the helper picks the subset,
                // e.g. 3 indices among 5 generic questions.
                if (nb_question < nb_question_generic)
                {

                    // On genere un tableau d'indice unique
                    int[] tab = InterviewUtils_SVC.getTabIntRandomInterview(nb_question_generic, nb_question);

                    for (int i = 0; i < tab.Length; i++)
                    {
                        // One unbuilt question aborts the whole interview, so a partial interview
                        // is never saved.
                        QuestionReponse questionReponse = traitementQuestionReponses(type_interview, tab[i], sexeCoach, id_coach, id_match);

                        // On ajoute la question
                        if (questionReponse != null)
                        {
                            interview.questions.Add(questionReponse);
                        }
                        else
                        {
                            // si la question est null ce n'est pas censé arrivé
                            return false;
                        }
                    }
                }
                else if (nb_question == nb_question_generic)
                {
                    // On fait toutes les combinaisons possible  
                    for (int i = 0; i < nb_question_generic; i++)
                    {
                        // When the counts match, every generic question is used once, in index
                        // order.
                        QuestionReponse questionReponse = traitementQuestionReponses(type_interview, i, sexeCoach, id_coach, id_match);
                        // On ajoute la question
                        if (questionReponse != null)
                        {
                            interview.questions.Add(questionReponse);
                        }
                        else
                        {
                            // si la question est null ce n'est pas censé arrivé
                            return false;
                        }


                    }

                }
                else
                {
                    // nb de question > nb de question possible
                    Monitoring.Error(string.Format("Il n'y a pas assez de question pour remplir l'interview de type {0}.", type_interview), currentMethod);
                    // Asking for more questions than the type defines is an error and nothing is
                    // saved.
                    return false;
                }

                #endregion
                #region titre 
                // The title is resolved only after all questions succeed, using the same variable
                // callback as the questions.
                string titre_interview = Localisation.GetStringFromResources(id_titre_interview);
                if (titre_interview == null)
                {
                    InterviewUtils_SVC.erreurVariable(id_titre_interview, currentMethod);
                    return false;
                }
                int[] titre_interview_parametre = InterviewUtils_SVC.recupererIdentifiantVariableTexte(titre_interview, new int[] { id_coach, id_match },
                                                      recupererIdentifiantVariableInterview);
                #endregion

                #region Sauvegarde
                // The title parameters go in the same four info slots used by each question.
                interview.id_titre_interview = id_titre_interview;
                interview.info1 = titre_interview_parametre[0];
                interview.info2 = titre_interview_parametre[1];
                interview.info3 = titre_interview_parametre[2];
                interview.info4 = titre_interview_parametre[3];

                // The result reflects only what persisterInterview reports.
                if (Interview_SVC.persisterInterview(interview))
                {
                    return true;
                }
                return false;
                #endregion


            }
            catch (Exception e)
            {
                // Exceptions from the lookups or from persistence are logged and turned into false
                // for the caller.
                Monitoring.Exception(e, currentMethod);
                return false;
            }




        }
    }
}
