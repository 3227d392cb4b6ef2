/*
 * Builds and stores a post-match interview for one player. creerInterviewJoueur picks the player's
 * sex suffix, chooses which question indices to ask, and calls traitementQuestionReponses for each
 * of them. That method resolves the localized question key, draws a random answer variant and
 * scans both texts for #xN# placeholders. Each placeholder is passed to
 * recupererIdentifiantVariableInterview, which turns it into a team, player, coach or championship
 * id from the player id and the match id. Only keys and ids are stored on the interview, never the
 * resolved text, and the interview is persisted only after every question and the title have
 * succeeded.
 */
using System;

namespace LibSVC.Journals
{
    class InterviewApresMatchJoueur_SVC
    {
        /// <summary>
        /// Localization key of the title; the key itself, not its text, is saved on the interview
        /// together with the ids found in that text.
        /// </summary>
        static string id_titre_interview = "INTERVIEW_JOUEUR_TITRE";
        
        /// <summary>
        /// #t1# --> Id équipe du joueur
        /// #t2# --> Id équipe de l'adversaire
        /// #j1# --> Id du joueur
        /// #k1# --> Id du coach du joueur
        /// #k2# --> Id du coach de l'adversaire
        /// #c1# --> Id du championnat du joueur
        /// </summary>
        /// <param name="lettre"></param>
        /// <param name="numero"></param>
        /// <param name="parametres"></param>
        /// <returns></returns>
        private static int recupererIdentifiantVariableInterview(string lettre, int numero, int[] parametres)
        {
            // Any exception, for example when the match cannot be read, is logged and yields 0.
            // That is the same value returned for a letter and number pair not handled below, so
            // an unsupported placeholder maps silently to id 0.
            try
            {
                // Both callers in this file pass parametres as { player id, match id }, and the
                // reads of index 0 and 1 below rely on that order.
                int valeurRetour = 0;

                // Le joueur concerné par l'interview
                int id_joueur = parametres[0];
                // Le match concerné par l'interview
                int id_match = parametres[1];

                if (lettre.Equals("t"))
                {
                    if (numero == 1)
                    {
                        valeurRetour = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
                    }
                    else if(numero == 2)
                    {
                        int id_equipe_joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
                        LibMETIER.Calendrier.CalendrierMatch match = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(id_match);

                        int equipeAway = match.EquipeAway;
                        int equipeHome = match.EquipeHome;


                        // Opponent rule: if the player's team is the away side, the home team is
                        // returned, otherwise the away team. Example: with home 5 and away 8,
                        // player's team 8 gives 5 and player's team 5 gives 8. A team matching
                        // neither side also gets the away team.
                        if (equipeAway == id_equipe_joueur)
                        {
                            valeurRetour = equipeHome;
                        }
                        else
                        {
                            valeurRetour = equipeAway;
                        }
                    }
                    
                }
                else if (lettre.Equals("j"))
                {
                    if (numero == 1)
                    {
                        valeurRetour = id_joueur;
                    }
                }
                else if (lettre.Equals("k"))
                {
                    if (numero == 1)
                    {
                        int id_coach = LibSVC.Coachs.Coachs_SVC.RechercherIdCoachJoueur(id_joueur);
                        valeurRetour = id_coach;
                    }
                    else if(numero == 2)
                    {
                        int id_equipe_joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
                        int id_equipe_adversaire;
                        LibMETIER.Calendrier.CalendrierMatch match = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(id_match);

                        int equipeAway = match.EquipeAway;
                        int equipeHome = match.EquipeHome;

                        // Same opponent rule as for #t2#; the opponent team's coach is then looked
                        // up.
                        if (equipeAway == id_equipe_joueur)
                        {
                            id_equipe_adversaire = equipeHome;
                        }
                        else
                        {
                            id_equipe_adversaire = equipeAway;
                        }

                        int id_coach_adversaire = LibSVC.Coachs.Coachs_SVC.RechercherCoachIdEquipe(id_equipe_adversaire);
                        valeurRetour = id_coach_adversaire;

                    }
                }
                else if (lettre.Equals("c"))
                {
                    if (numero == 1)
                    {
                        int id_championnat = LibSVC.Joueurs.Joueurs_SVC.RechercherChampionnatJoueur(id_joueur);
                        valeurRetour = id_championnat;
                    }
                }

                return valeurRetour;
            }
            catch(Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "InterviewApresMatchJoueur_DOMAINE > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("recupererIdentifiantVariableInterview"));
                return 0;
            }
            
        }

        /// <summary>
        /// Builds one question/answer entry. The question key is INTERVIEW_{type}_QUESTION{index}
        /// plus the sex suffix: type JOUEUR_VICTOIRE, index 2 and a female player give
        /// INTERVIEW_JOUEUR_VICTOIRE_QUESTION2F. It returns null on a missing text, an unknown
        /// answer count or any exception, and the caller then drops the whole interview.
        /// </summary>
        private static LibMETIER.Journal.QuestionReponse traitementQuestionReponses(string typeInterview, int indiceQuestion, string sexeJoueur, int id_joueur, int id_match)
        {
            string nomMethode = LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("traitementQuestionReponses").ToString();

            try
            {
                string nomIdentifiantQuestion = string.Format("INTERVIEW_{0}_QUESTION{1}", typeInterview, indiceQuestion);
                string idQuestionSex = string.Format("{0}{1}", nomIdentifiantQuestion, sexeJoueur);

                LibMETIER.Journal.QuestionReponse questionReponse = new LibMETIER.Journal.QuestionReponse();

                questionReponse.id_question = idQuestionSex;

                string texteQuestion = LibLOCA.Localisation.GetStringFromResources(nomIdentifiantQuestion + sexeJoueur);

                // S'il n'y a pas de texte trouvé, c'est que la variable n'existe pas.
                if (texteQuestion == null)
                {
                    InterviewUtils_SVC.erreurVariable(nomIdentifiantQuestion + sexeJoueur, nomMethode);
                    return null;
                }

                // on recupère la clé pour voir le nombre de réponse possible à la question
                int nbReponse = LibCONSTANTES.Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[typeInterview][indiceQuestion];

                // Si le nombre de réponse n'est pas donnée, c'est qu'il y a une erreur.
                if (nbReponse == -1)
                {
                    // An answer count of -1 means the range to draw from is unknown, so the entry
                    // is refused instead of being built.
                    LibTRANSVERSE.Helper.Monitoring.Error(string.Format("Le nombre de réponse n'a pas été trouvé pour l'interview de type {0} et pour la question numéro {1}",typeInterview,indiceQuestion),nomMethode);
                    return null;
                }

                // on va tirer au hasard la réponse que l'on va afficher.
                System.Tuple<string, string> reponseRandom = InterviewUtils_SVC.recupererRandomLibelleIdentifiant(nomIdentifiantQuestion + "_REPONSE", nbReponse, sexeJoueur);

                // The answer prefix is the question key without the sex suffix, followed by
                // _REPONSE. The helper appends the drawn index and the suffix, giving for example
                // INTERVIEW_JOUEUR_VICTOIRE_QUESTION2_REPONSE0F. If the helper returns null, Item2
                // throws and the catch returns null.
                questionReponse.id_reponse = reponseRandom.Item2;

                // on recupère les ids des variables qui seront à placer dans la réponse.
                int[] variablesInterview = InterviewUtils_SVC.recupererIdentifiantVariableTexte(string.Format("{0}.{1}", texteQuestion, reponseRandom.Item1), new int[] { id_joueur, id_match }, recupererIdentifiantVariableInterview);


                // On rentre ses valeurs dans le modele.
                questionReponse.info1 = variablesInterview[0];
                // The question and answer are scanned as one string joined by a dot, so their
                // placeholders are numbered in reading order and share the four slots. The scan
                // returns null on a malformed placeholder or on more than four placeholders, and
                // indexing that null ends in the catch.
                questionReponse.info2 = variablesInterview[1];
                questionReponse.info3 = variablesInterview[2];
                questionReponse.info4 = variablesInterview[3];

                return questionReponse;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when every question, the title and the persistence all succeed;
        /// because persistence is the last step, no failure leaves a partial interview stored.
        /// </summary>
        public static bool creerInterviewJoueur(string type_interview, DateTime date, int id_joueur, int id_match)
        {
            string nomMethode = LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("creerInterviewJoueur").ToString();

            try
            {
                String sexeJoueur = "M";

                // Sex code 1 selects the F suffix; every other value keeps M.
                if (LibSVC.Joueurs.Joueurs_SVC.RechercherSexeJoueur(id_joueur) == 1)
                {
                    sexeJoueur = "F";
                }


                // recupèration du nombre de questions
                int nbQuestionDansInterview = LibCONSTANTES.Interviews_CONSTANTES.NB_QUESTION_INTERVIEW[type_interview];
                // The answer-count array has one entry per possible question, so its length is the
                // number of questions available for this type, while NB_QUESTION_INTERVIEW gives
                // how many of them to ask.
                int nbQuestionPossible = LibCONSTANTES.Interviews_CONSTANTES.NB_REPONSE_QUESTION_TYPE_INTERVIEW[type_interview].Length;

                LibMETIER.Journal.Interview interview = new LibMETIER.Journal.Interview();
                interview.date = date;
                interview.id_match = id_match;
                interview.id_joueur = id_joueur;
                interview.type_interview = type_interview;

                // Si il y a plus de question possible que ce que l'on remplit dans l'interview, c'est qu'il y a un random à faire 
                if (nbQuestionDansInterview < nbQuestionPossible)
                {
                    // When more questions are available than are asked, distinct indices are drawn
                    // at random. For example, 5 available and 3 asked could give { 3, 0, 4 }, and
                    // the questions are stored in that order.
                    int[] valeurRandomQuestion = InterviewUtils_SVC.getTabIntRandomInterview(nbQuestionPossible, nbQuestionDansInterview);

                    for (int i = 0; i < valeurRandomQuestion.Length; i++)
                    {
                        string nomIdentifiantQuestion = string.Format("INTERVIEW_{0}_QUESTION{1}", type_interview, valeurRandomQuestion[i]);

                        LibMETIER.Journal.QuestionReponse questionReponse = traitementQuestionReponses(type_interview, valeurRandomQuestion[i],sexeJoueur,id_joueur,id_match);

                        if (questionReponse != null)
                        {
                            interview.questions.Add(questionReponse);
                        }
                        else
                        {
                            // One failed question abandons the whole interview before anything is
                            // persisted.
                            return false;
                        }
                    }
                }
                // Si le nombre de question possible est égal au nombre de question à remplir dans l'interview, on prend toutes les valeurs.
                else if (nbQuestionDansInterview == nbQuestionPossible)
                {
                    // When exactly as many questions are available as are asked, every index from
                    // 0 upward is used, in order.
                    for (int i = 0; i < nbQuestionPossible; i++)
                    {
                        String identifiantQuestion = string.Format("INTERVIEW_{0}_QUESTION{1}", type_interview, i.ToString());
                        LibMETIER.Journal.QuestionReponse questionReponse = traitementQuestionReponses(type_interview, i, sexeJoueur, id_joueur, id_match);

                        if (questionReponse != null)
                        {
                            interview.questions.Add(questionReponse);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Fewer available questions than asked cannot fill the interview, so the case
                    // is logged and refused.
                    LibTRANSVERSE.Helper.Monitoring.Error(string.Format("Il n'y a pas assez de question pour remplir l'interview de type {0}.", type_interview), nomMethode);
                    return false;
                }


                // On s'occupe du titre de l'interview.
                string texteInterview = LibLOCA.Localisation.GetStringFromResources(id_titre_interview);

                // S'il n'y a pas de texte trouvé, c'est que la variable n'existe pas.
                if (texteInterview == null)
                {
                    InterviewUtils_SVC.erreurVariable(id_titre_interview, nomMethode);
                    return false;
                }

                // on recupère les ids des variables qui seront à placer dans la réponse.
                int[] variablesInterview = InterviewUtils_SVC.recupererIdentifiantVariableTexte(texteInterview, new int[] { id_joueur, id_match }, recupererIdentifiantVariableInterview);

                interview.id_titre_interview = id_titre_interview;

                // The title uses the same scan and resolver as the answers, so its placeholders
                // map to the same ids. A null from the scan throws on this indexing and ends in
                // the catch.
                interview.info1 = variablesInterview[0];
                interview.info2 = variablesInterview[1];
                interview.info3 = variablesInterview[2];
                interview.info4 = variablesInterview[3];

                if (Interview_SVC.persisterInterview(interview))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);
                return false;
            }

        }


    }
}
