using System;
using System.Linq;

using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Statistiques;
using LibDOMAINES.Interviews;
using LibMETIER.Journal;
using LibCONSTANTES;

namespace LibSVC.Journals
{
    /// <summary>
    /// Shared helpers for interview and newspaper texts: random pick of localized strings, random
    /// question selection, and the #xN# placeholder convention where each placeholder is exactly
    /// four characters.
    /// </summary>
    public class InterviewUtils_SVC
    {
        /// <summary>
        /// Resolves one placeholder (letter, digit) into an id, given caller-specific parameters.
        /// </summary>
        public delegate int recupererIdentifiantVariable(string lettre, int numero, int[] parametres);


        /// <summary>
        /// Returns (text, resource key) for a randomly chosen variant prefixe + index + sexe, or
        /// null when the key is missing.
        /// </summary>
        public static Tuple<string, string> recupererRandomLibelleIdentifiant(string prefixe, int nb, string sexe = "")
        {
            string nomMethode = MethodInfoHelper.GetCurrentMethod("recupererRandomLibelleIdentifiant").ToString();
            try
            {
                // A new Random per call is seeded from the clock, so calls in quick succession can
                // draw the same value.
                Random rnd = new Random();
                // The upper bound of Random.Next is exclusive, so indices run from 0 to nb - 2;
                // with nb = 3 only variants 0 and 1 can be drawn, and nb = 1 always gives 0.
                int valeurRnd = rnd.Next(0, nb - 1);

                String identifiantRequete = prefixe + valeurRnd + sexe;
                string texte = LibLOCA.Localisation.GetStringFromResources(identifiantRequete);

                if (texte == null)
                {
                    erreurVariable(identifiantRequete, nomMethode);
                    return null;
                }

                return new Tuple<string, string>(texte, identifiantRequete);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomMethode);
                return null;
            }
        }

        /// <summary>
        /// Returns nbValeurTabRetour distinct values from 0..nbValeur-1 in random order; this
        /// assumes nbValeurTabRetour &lt;= nbValeur, otherwise Next(0, 0) returns 0 on an empty
        /// array, the index fails, and null is returned.
        /// </summary>
        public static int[] getTabIntRandomInterview(int nbValeur, int nbValeurTabRetour)
        {
            string nomMethode = MethodInfoHelper.GetCurrentMethod("getTabIntRandomInterview").ToString();
            try
            {
                // On construit le tableau avec les nbValeurs de question possible
                int[] valeursPossible = new int[nbValeur];

                for (int i = 0; i < nbValeur; i++)
                {
                    valeursPossible[i] = i;
                }

                int[] tabRetour = new int[nbValeurTabRetour];

                Random rnd = new Random();

                // On prend tant que l'on a pas rempli toutes les valeurs du tableau retour affichant les questions à remplir
                for (int i = 0; i < nbValeurTabRetour; i++)
                {
                    /* Afin d'éviter toutes erreurs, on va prendre un aléatoire entre O et la règle du tableau -1.
                       on enlève ensuite la valeur.*/
                    int radomValeur = rnd.Next(0, valeursPossible.Length);

                    int valeurNombre = valeursPossible[radomValeur];

                    // Removing the drawn value shrinks the pool, so no value is drawn twice.
                    valeursPossible = valeursPossible.Where(r => r != valeurNombre).ToArray();

                    tabRetour[i] = valeurNombre;
                }

                return tabRetour;
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);

                return null;
            }
            

        }

        public static void erreurVariable(string nomVariable, string contexte)
        {
            LibTRANSVERSE.Helper.Monitoring.Error(string.Format("La variable '{0}' n'existe pas.", nomVariable), contexte);
        }

        /// <summary>
        /// cette fonction va remplacer les chaines #j1# indiquée dans le texte en paramètre par les informations d'un joueur ou d'un coach,
        /// tout cela à partir des ids passés en paramètres.
        /// </summary>
        /// <param name="texte"></param>
        /// <param name="tabIdentifiant"></param>
        /// <returns></returns>
        public static string remplirTexteInterview(String texte, int?[] tabIdentifiant)
        {
            // Replaces each #xN# in order with the display value for the id at the same position;
            // tabIdentifiant must be in the order produced by recupererIdentifiantVariableTexte
            // for the same text.
            try
            {
                string texteRetour = string.Empty;

                string copieTexte = texte;
                int indice = 0;

                int positionDiese = texte.IndexOf('#');

                while (positionDiese != -1)
                {
                    string valeurVariable = string.Empty;

                    // The type letter is read from copieTexte, which is consistent with
                    // positionDiese because positionDiese is recomputed on copieTexte each loop;
                    // the first search uses texte, which is the same string at that point.
                    string type = copieTexte.Substring((positionDiese + 1), 1);

                    //on recupère les id de la variables.
                    int id = tabIdentifiant[indice].Value;

                    if (type == "t")
                    {
                        // on recupère le nom de l'equipe.
                        valeurVariable = LibSVC.Equipes.Equipes_SVC.RechercherNomCourtEquipe(id);
                    }
                    else if (type == "j")
                    {
                        // on recupère le id joueur donné en paramètre et on rempli le modèle
                        valeurVariable = LibSVC.Joueurs.Joueurs_SVC.RechercherNomCompletJoueur(id);
                    }
                    else if (type == "k")
                    {
                        valeurVariable = LibSVC.Coachs.Coachs_SVC.RechercherNomCompletCoach(id, false);
                    }
                    else if (type == "c")
                    {
                        valeurVariable = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherChampionnatNomParId(id, false);
                    }
                    else if (type == "s")
                    {
                        // Scores are shown as the raw number.
                        valeurVariable = id.ToString();
                    }


                    indice++;

                    texteRetour = string.Format("{0}{1}{2}", texteRetour, copieTexte.Substring(0, positionDiese), valeurVariable);

                    // Skips '#', the letter, the digit and the closing '#', so each placeholder
                    // takes one id.
                    copieTexte = copieTexte.Substring(positionDiese + 4);
                    positionDiese = copieTexte.IndexOf('#');
                }

                texteRetour = string.Format("{0}{1}", texteRetour, copieTexte);

                return texteRetour;
            }
            catch   //en cas d'exception, on retourne la chaine non modifiée
            {
                // Any failure, such as a null id or a short array, returns the original text with
                // its placeholders untouched.
                return texte;
            }


        }
        /// <summary>
        /// Cette méthode sert à récuperer les identifiants des variables des inetrviews à parti d'un texte.
        /// </summary>
        /// <param name="texte"></param>
        /// <param name="parametres"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static int[] recupererIdentifiantVariableTexte(String texte, int[] parametres, recupererIdentifiantVariable f)
        {
            // Collects the ids for the placeholders in the order they appear; the result always
            // has four slots, unused ones stay 0, and a fifth placeholder overflows and returns
            // null.
            string nomMethode = MethodInfoHelper.GetCurrentMethod("recupererIdentifiantVariableTexte").ToString();

            try
            {
                string copieTexte = texte;
                int[] tabIdentifiant = new int[4];

                int indice = 0;
                int positionDiese = texte.IndexOf('#');

                while (positionDiese != -1)
                {
                    string lettre = copieTexte.Substring((positionDiese + 1), 1);
                    int numero;
                    // Only one digit is read, so placeholders go from 0 to 9; a non-digit aborts
                    // with null.
                    string nombre = copieTexte.Substring((positionDiese + 2), 1);

                    try
                    {
                        numero = int.Parse(nombre);
                    }
                    catch (Exception ex)
                    {
                        LibTRANSVERSE.Helper.Monitoring.Error(string.Format("La convention de nommage n'a pas été respectée dans les réponses aux interviews, l'entier devant suivre un # + lettre n'a pas été trouvé, la chaine correpondante : {0}{2}Message d'erreur : {1}", texte, ex.Message, Environment.NewLine), nomMethode);
                        return null;
                    }

                    tabIdentifiant[indice] = f(lettre, numero,parametres);

                    indice++;

                    // Moves past the whole placeholder, closing '#' included.
                    copieTexte = copieTexte.Substring(positionDiese + 4);
                    positionDiese = copieTexte.IndexOf("#");
                }

                return tabIdentifiant;

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);
                return null;
            }
        }

        /// <summary>
        /// Creates the four post-match interviews: the best player by Evaluation on each side and
        /// both coaches. Nothing is created if either team has no statistics.
        /// </summary>
        public static void creerInterviewsApresMath(int id_match,int score_home,int score_away)
        {
            string nomMethode = MethodInfoHelper.GetCurrentMethod("creerInterviewsApresMath").ToString();

            try
            {
                CalendrierMatch match = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParId(id_match);

                StatistiquesJoueur meilleurJoueurHome = LibSVC.Statistiques.Statistiques_SVC.RechercherStatistiquesEquipeMatch(match.EquipeHome, id_match).OrderByDescending(s => s.Evaluation).FirstOrDefault();
                StatistiquesJoueur meilleurJoueurAway = LibSVC.Statistiques.Statistiques_SVC.RechercherStatistiquesEquipeMatch(match.EquipeAway, id_match).OrderByDescending(s => s.Evaluation).FirstOrDefault();

                if (meilleurJoueurHome != null && meilleurJoueurAway != null)
                {
                    int id_coach_equipe_home = LibSVC.Coachs.Coachs_SVC.RechercherCoachIdEquipe(match.EquipeHome);
                    int id_coach_equipe_away = LibSVC.Coachs.Coachs_SVC.RechercherCoachIdEquipe(match.EquipeAway);

                    int id_MQVrai = 0;
                    int id_MQVflop = 0;
                    int id_coachVic = 0;
                    int id_coachDef = 0;

                    // L'équipe Home a gagné
                    if (score_home > score_away)
                    {
                        id_coachVic = id_coach_equipe_home;
                        id_coachDef = id_coach_equipe_away;
                        id_MQVrai = meilleurJoueurHome.IdJoueur;
                        id_MQVflop = meilleurJoueurAway.IdJoueur;
                    }
                    // L'équipe Away a gagné
                    else if (score_home < score_away)
                    {
                        id_coachVic = id_coach_equipe_away;
                        id_coachDef = id_coach_equipe_home;
                        id_MQVrai = meilleurJoueurAway.IdJoueur;
                        id_MQVflop = meilleurJoueurHome.IdJoueur;
                    }

                    // On construit les interviews des joueurs.
                    if (id_MQVrai != 0)
                        InterviewApresMatchJoueur_SVC.creerInterviewJoueur("JOUEUR_VICTOIRE", match.DateDuMatch, id_MQVrai, id_match);
                    if (id_MQVflop != 0)
                        InterviewApresMatchJoueur_SVC.creerInterviewJoueur("JOUEUR_DEFAITE", match.DateDuMatch, id_MQVflop, id_match);

                    // On construit les interviews des coachs.
                    if (id_coachVic != 0)
                        InterviewApresMatchCoach_SVC.creerInterviewCoach("COACH_VICTOIRE", match.DateDuMatch, id_coachVic, id_match);
                    if (id_coachDef != 0)
                        InterviewApresMatchCoach_SVC.creerInterviewCoach("COACH_DEFAITE", match.DateDuMatch, id_coachDef, id_match);
                }
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomMethode);

            }
        }


    }
}
