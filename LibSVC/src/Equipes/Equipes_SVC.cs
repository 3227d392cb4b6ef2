using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Equipes;
using LibDAO.Equipes.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Equipes
{
    /// <summary>
    /// Entry point for team lookups. It routes each request to the club or national-team services
    /// according to the team id.
    /// </summary>
    public class Equipes_SVC
    {
        private const string nomClasse = "Equipes_SVC";
        #region METHODES PRIVEES
        #endregion

        #region METHODES PUBLIQUES

        /// <summary>
        /// Indique si l"équipe choisie est l"équipe du joueur ou non
        /// </summary>
        /// <param name="_equipe"></param>
        /// <returns></returns>
        public static bool EstCeQueJeControleCetteEquipe(Equipe _equipe)
        {
            // The player controls both a club and a national team, so a match on either id counts.
            return (Partie_Memoire.Equipe_id == _equipe.IdEquipe || Partie_Memoire.EquipeNationaleId == _equipe.IdEquipe);
        }

        /// <summary>
        /// Indique si l'équipe choisie est l'équipe du joueur ou non
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static bool EstCeQueJeControleCetteEquipe(int id_equipe)
        {
            return (Partie_Memoire.Equipe_id == id_equipe || Partie_Memoire.EquipeNationaleId == id_equipe);
        }

        public static string RechercherNomCourtEquipe(int idt)
        {
            return Equipes_SVC.RechercherEquipeParId(idt).NomCourtEquipe;
        }

        public static byte RechercherSexeEquipe(int idt)
        {
            return Equipes_SVC.RechercherEquipeParId(idt).Sexe;
        }        

        /// <summary>
        /// Returns null when the lookup throws, after logging the exception.
        /// </summary>
        public static Equipe RechercherEquipeParId(int id_equipe)
        {
            Equipe res = null;
            try
            {
                // Ids below 50000 are clubs and ids from 50000 up are national teams. The same
                // split is used when loading players below.
                if (id_equipe < 50000)
                    res = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
                else
                    res = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return res;
        }        

        /// <summary>
        /// Calcule la moyenne de l'équipe généré par rapport au rôle des joueurs
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static double RechercherMoyenneEquipe(int idt)
        {
            double moy = 0;

            List<int> lst_joueurs = Joueurs.Joueurs_SVC.RechercherJoueursIdEquipe(idt);

            for (int i = 0; i < lst_joueurs.Count; i++)
            {
                moy += Joueurs.Joueurs_SVC.RechercherJoueurMoyenne(lst_joueurs[i]);
            }

            if (lst_joueurs.Count > 0) moy /= lst_joueurs.Count;

            return moy;
        }

        /// <summary>
        /// Counts how many teams in the competition have a strictly higher average. 0 means no team
        /// is stronger, and a tie does not count. The team itself is in the list but never counts,
        /// because its average equals itself.
        /// </summary>
        public static int RechercherCountMeilleurMoyenne(int id_eq, int id_champ)
        {
            int compteur = 0;
            double moyenne = RechercherMoyenneEquipe(id_eq);
            List<int> liste_equipes = CompetitionsClubs_SVC.RechercherCompetitionParId(id_champ).ListEquipes;
            for (int i = 0; i < liste_equipes.Count; i++)
            {
                if (moyenne < Equipes_SVC.RechercherMoyenneEquipe(liste_equipes[i])) compteur++;
            }
            return compteur;
        }

        /// <summary>
        /// Clubs come first, then national teams. National teams ignore the jouable filter.
        /// </summary>
        public static List<Equipe> RechercherToutesLesEquipes(byte sexe, bool isActive, bool jouable)
        {
            List<Equipe> res = new List<Equipe>();
            try
            {
                res = new List<Equipe>();

                res.AddRange(EquipesClubs_SVC.RechercherToutesLesEquipes(sexe, isActive, jouable));
                res.AddRange(EquipesNationales_SVC.RechercherToutesLesEquipesNationales(sexe, isActive));

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return res;
        }

        /// <summary>
        /// Indique si l'équipe peut jouer un match
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static bool EstCeQuUneEquipeEstJouable(Equipe equipe)
        {
            bool res = false;

            if (equipe is EquipeNationale)
                res = true;
            else if (equipe is EquipeClub)
            {
                if (((EquipeClub)equipe).ChampionnatId > 0)
                    res = Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(((EquipeClub)equipe).ChampionnatId);
            }

            return res;
        }

        public static List<Equipe> RechercherToutesLesEquipes(string[] mots)
        {
            // Searches teams of sex value 100 that are active, with jouable false, then applies
            // the word filter.
            List<Equipe> lst_equipes = Equipes_SVC.RechercherToutesLesEquipes(100, true, false);

            //On filtre la liste en fonction du texte présent dans la barre de recherche
            lst_equipes = Filtres_Equipes_SVC.TrierSelonNom(mots, lst_equipes);

            return lst_equipes;
        }

        /// <summary>
        /// Indique si les équipes sont des rivales
        /// </summary>
        /// <param name="teamA"></param>
        /// <param name="teamB"></param>
        /// <returns></returns>
        public static bool RivaliteEntreEquipe(int teamA, int teamB)
        {
            bool res = false;

            Equipe equipe = RechercherEquipeParId(teamA);
            if (equipe.Ennemie1 == teamB) res = true;
            else if (equipe.Ennemie2 == teamB) res = true;

            return res;
        }        

        public static int SerieEnCours(int id_champ, int id_equipe, byte type_competition, int pays_id)
        {
            return Equipe_DAO.SerieEnCours(id_champ, id_equipe, type_competition, pays_id);
        }

        /// <summary>
        /// Returns an empty list for ids of 0 or below. For clubs it also adds the youth and
        /// reserve players to the list.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(int id_equipe)
        {
            List<Joueur> joueurs = new List<Joueur>();

            if (id_equipe > 0)
            {
                //On recherche tout les joueurs
                joueurs = Joueurs.Joueurs_SVC.RechercherJoueursEquipe(id_equipe);

                //Pour les clubs, on va récupérer l'équipe espoir du club
                if(id_equipe< 50000)
                    EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(joueurs, EquipesClubs_SVC.RechercherEquipeParId(id_equipe));
            }

            return joueurs;

        }

        public static List<Joueur> RechercherLesJoueursIndisponiblesPourJouer(Equipe equipe)
        {
            List<Joueur> joueurs = RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(equipe.IdEquipe);

            return joueurs.Where(u => !Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(u, equipe, true)).ToList();
        }

        /// <summary>
        /// Active clubs without the playable restriction, then active national teams.
        /// </summary>
        public static List<int> RecupererTousLesIdEquipes()
        {
            List<int> res = new List<int>();

            //Equipe des clubs
            res.AddRange(EquipesClubs_SVC.RechercherToutesLesEquipesId(true, false));

            //Equipe des championnats nationaux
            res.AddRange(EquipesNationales_SVC.RechercherToutesLesEquipesId(true));

            return res;
        }

        /// <summary>
        /// Indique si une équipe est en vacances ou non
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static bool EstCeQuUneEquipeEstEnVacances(int id_equipe)
        {
            return RechercherEquipeParId(id_equipe).EstEnVacances;
        }


        public static List<int> RechercherCouleursEquipe(Equipe equipe)
        {
            return new List<int> { equipe.CouleurHome, equipe.CouleurAway };
        }


        /// <summary>
        /// Retourne l'abreviation du logo de l'équipe en fonction de son id
        /// </summary>
        /// <param name="id_equipe">identifiant de l'equipe</param>
        /// <param name="bdd">indique si les infos sont a extraire de la bdd ou de la memoire</param>
        /// <returns></returns>
        public static string RechercherAbrevLogoEquipe(int id_equipe, bool bdd)
        {
            if (bdd)
            {
                string abrev_logo = EquipeClub_DAO.RechercherAbrevLogo(id_equipe);
                return abrev_logo;
            }
            else
            {
                Equipe equipe = RechercherEquipeParId(id_equipe);
                return equipe.AbrevLogo;
            }
        }

        /// <summary>
        /// Retourne le lien absolu du logo d'une équipe
        /// </summary>
        /// <param name="abrev_logo"></param>
        /// <returns></returns>
        public static string GetLinkLogo(string abrev_logo)
        {

            // Chemin absolu du logo dans le répertoire modding de l'utilisateur
            string path = System.IO.Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "team_logos", abrev_logo + ".png");
            
            // Un dossier modding utilisateur existe, et un fichier logo représentant l'abréviation fournie a été trouvé à l'emplacement.
            // On renvoi alors le chemin vers le logo
            if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && System.IO.File.Exists(path))
            {
                return path;
            }
            else
            {
                List<LibMETIER.Images.RessourceGenerationImage> blasons = LibSVC.Images.RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)LibCONSTANTES.TypesSpecifiques.TypeImageGeneration.TYPE_IMAGE_LOGO_EQUIPE_ID);

                return blasons.Count > 0 ? blasons[0].RechercherLeCheminDeLImage() : "";
            }
        }

        /// <summary>
        /// Retourne le lien absolu du logo d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static string GetLinkLogo(int id_equipe)
        {
            return GetLinkLogo(RechercherEquipeParId(id_equipe));
        }


        /// <summary>
        /// Retourne le lien absolu du logo d'une équipe
        /// </summary>
        /// <param name="equ"></param>
        /// <returns></returns>
        public static string GetLinkLogo(Equipe equ)
        {
            string drapeau = "";
            if (equ is EquipeClub)
            {
                return GetLinkLogo(equ.AbrevLogo);
            }
            else
            {
                drapeau = Geographie.Pays_SVC.GetDrapeauLink(equ.PaysId);
                return drapeau;
            }
        }

        /// <summary>
        /// méthode renvoyant la victoire / défaite par phase (classement ou coupe)
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static string GetBilanEquipe(int id_competition, int id_equipe, int id_phase)
        {
            string chaine = "";
            try
            {
                if (id_competition > 0)
                {
                    LibMETIER.Competitions.Phases.PhaseCompetition phaseCompetition = Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true);
                    if (phaseCompetition != null)
                    {
                        int victoires = 0;
                        int defaites = 0;
                        switch (phaseCompetition.TypeClassement)
                        {
                            case LibCONSTANTES.Competitions.CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CONFERENCES:
                                chaine = "";
                                victoires = Classements_DAO.RechercherNombreVictoiresConferences(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                defaites = Classements_DAO.RechercherNombreDefaitesConferences(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                chaine = "(" + victoires + " - " + defaites + ")";
                                break;
                            case LibCONSTANTES.Competitions.CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_POULES:

                                chaine = "";
                                victoires = Classements_DAO.RechercherNombreVictoiresPoules(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                defaites = Classements_DAO.RechercherNombreDefaitesPoules(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                chaine = "(" + victoires + " - " + defaites + ")";
                                break;
                            case LibCONSTANTES.Competitions.CompetitionConstantes.PHASE_COMPETITION_TYPE_CLASSEMENT_CLASSIQUE:

                                chaine = "";
                                victoires = Classements_DAO.RechercherNombreVictoiresClassique(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                defaites = Classements_DAO.RechercherNombreDefaitesClassique(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
                                chaine = "(" + victoires + " - " + defaites + ")";
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return chaine;
        }


        /// <summary>
        /// méthode permettant de récuperer la série à la fois en terme de nombre de victoires et de type : défaite ou victoire
        /// en fonction de la compétition en cours ET de la date de jeu courante
        /// </summary>
        /// <param name="equipe">équipe sur laquelle on souhaite lancer le calcul de la série</param>
        /// <param name="id_competition">identifiant de la compétition sur laquelle on souhaite avoir la série (0 toutes compétitions confondues)</param>
        /// <returns></returns>
        public static string RechercherSerieEnCoursString(Equipe equipe, int id_competition, byte type_competition, int pays_id)
        {
            string serie = string.Empty;

            try
            {
                int index = equipe.RechercherStatParIdCompetition(id_competition);
                if (index > -1)
                {
                    var statComp = equipe.StatsComplementaires[index];
                    int nb_result = Math.Abs(statComp.Serie);

                    if (nb_result != 0)
                    {
                        serie += nb_result + " ";
                        if (statComp.Serie < 0)
                        {
                            if (nb_result == 1) serie += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");
                            else serie += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITES");
                        }
                        else
                        {
                            if (nb_result == 1) serie += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
                            else serie += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRES");
                        }

                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serie;
        }

        /// <summary>
        /// méthode permettant d'afficher le texte de la série d'une équipe
        /// </summary>
        /// <param name="serie"></param>
        /// <returns></returns>
        public static string RechercherSerieEnCoursString(int serie)
        {
            string serieEnCours = string.Empty;

            try
            {
                if (serie != 0)
                {
                    int nb_result = Math.Abs(serie);

                    if (nb_result != 0)
                    {
                        serieEnCours += nb_result + " ";

                        if (serie < 0)
                        {
                            if (nb_result == 1)
                                serieEnCours += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");
                            else
                                serieEnCours += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITES");
                        }
                        else
                        {
                            if (nb_result == 1)
                                serieEnCours += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
                            else
                                serieEnCours += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRES");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serieEnCours;
        }

        /// <summary>
        /// méthode permettant de rechercher pour une compétition particulière la série en cours de l'equipe passée en paramètres
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static int RechercherSerieEnCours(Equipe equipe, int id_competition)
        {
            int serie = 0;

            try
            {
                int index = equipe.RechercherStatParIdCompetition(id_competition);
                if (index > -1)
                {
                    var statComp = equipe.StatsComplementaires[index];
                    int nb_result = statComp.Serie;

                    if (nb_result != 0)
                    {
                        serie = nb_result;
                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serie;
        }

        /// <summary>
        /// méthode permettant d'obtenir le texte récapitulatif de la série en cours de l'équipe
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static string RechercherSerieEnCoursToutesCompetitionsConfonduesString(Equipe equipe)
        {
            string serie = string.Empty;

            try
            {
                int nb_result = RechercherSerieToutesCompetitionsConfonduesEnCours(equipe);

                if (nb_result != 0)
                {
                    int result = Math.Abs(nb_result);

                    if (nb_result < 0)
                    {
                        if (result == 1)
                            serie += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITE");
                        else
                            serie += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITES").Replace("#nb", result.ToString());
                    }
                    else
                    {
                        if (result == 1)
                            serie += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRE");
                        else
                            serie += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRES").Replace("#nb", result.ToString());
                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serie;
        }

        /// <summary>
        /// méthode permettant d'obtenir le texte récapitulatif de la série en cours de l'équipe
        /// </summary>
        /// <param name="serie"></param>
        /// <returns></returns>
        public static string RechercherSerieEnCoursToutesCompetitionsConfonduesString(int serie)
        {
            string serieEnCours = string.Empty;

            try
            {
                if (serie != 0)
                {
                    int result = Math.Abs(serie);

                    if (serie < 0)
                    {
                        if (result == 1)
                            serieEnCours += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITE");
                        else
                            serieEnCours += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITES").Replace("#nb", result.ToString());
                    }
                    else
                    {
                        if (result == 1)
                            serieEnCours += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRE");
                        else
                            serieEnCours += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRES").Replace("#nb", result.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serieEnCours;
        }

        /// <summary>
        /// méthode permettant de rechercher le nombre de victoires consécutives à l'instant t (date de jeu couranrte) toutes compétitions confondues
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static int RechercherSerieToutesCompetitionsConfonduesEnCours(Equipe equipe)
        {
            int serie = 0;

            try
            {
                //Recherche des X derniers matchs visions
                List<CalendrierMatch> lesMatchs = Calendrier_DAO.RechercherMatchPassesAyantUnResultat(equipe.IdEquipe);

                int nb_result = 0;
                //le premier match c'est le dernier match du calendrier qui a un résultat il faut déterminer si c'était une victoire ou une défaite
                if (lesMatchs.Count > 0)
                {
                    ResultatMatch resultatMatch = Calendrier_SVC.RechercherResultatCompletMatch(lesMatchs[0].IdMatch);

                    if (lesMatchs[0].EquipeHome == equipe.IdEquipe)
                    {
                        if (resultatMatch.ScoreHome > resultatMatch.ScoreAway)
                            nb_result++;
                        else
                            nb_result--;
                    }
                    else
                    {
                        if (resultatMatch.ScoreAway > resultatMatch.ScoreHome)
                            nb_result++;
                        else
                            nb_result--;
                    }
                }

                //il faut maintenant analyser les résultats précédents
                bool arret = false;
                for (int index = 1; index < lesMatchs.Count && !arret; index++)
                {
                    int nb_result_match_en_cours = 0;
                    ResultatMatch resultatMatch = Calendrier_SVC.RechercherResultatCompletMatch(lesMatchs[index].IdMatch);

                    if (lesMatchs[index].EquipeHome == equipe.IdEquipe)
                    {
                        if (resultatMatch.ScoreHome > resultatMatch.ScoreAway)
                            nb_result_match_en_cours++;
                        else
                            nb_result_match_en_cours--;
                    }
                    else
                    {
                        if (resultatMatch.ScoreAway > resultatMatch.ScoreHome)
                            nb_result_match_en_cours++;
                        else
                            nb_result_match_en_cours--;
                    }

                    // The first change of sign ends the count.
                    if (nb_result < 0 && nb_result_match_en_cours < 0)
                        nb_result--;
                    else if (nb_result > 0 && nb_result_match_en_cours > 0)
                        nb_result++;
                    else
                        arret = true;
                }

                serie = nb_result;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return serie;
        }

        /// <summary>
        /// Méthode permettant de rechercher la situation d'une équipe en particulière en fonction du nombre de points marqués dans le classement
        /// ou de la phase en cours (champ total)
        /// </summary>
        /// <param name="equipe">Equipe pour laquelle nous voulons rechercher la position</param>
        /// <param name="competition">Compétition cible</param>
        /// <returns>retourne la situation de l'équipe sous forme de chaine de caractère</returns>
        public static string RechercherSituationDeLEquipe(Equipe equipe, Competition competition, bool afficher_nom_phase = true)
        {
            LibMETIER.Competitions.Phases.TupleSituationTeamInCompetition situation = null;

            situation = RechercherLaSituationDUneEquipeDansLaCompetition(equipe, competition, afficher_nom_phase);

            if (situation != null && situation.Item1 != null)
                return situation.Item2;

            return "";
        }

        /// <summary>
        /// Méthode permettant de rechercher la situation d'une équipe en particulière en fonction du nombre de points marqués dans le classement
        /// ou de la phase en cours (champ total)
        /// </summary>
        /// <param name="equipe">Equipe pour laquelle nous voulons rechercher la position</param>
        /// <param name="competition">Compétition cible</param>
        /// <returns>retourne la situation de l'équipe sous forme de chaine de caractère</returns>
        public static LibMETIER.Competitions.Phases.TupleSituationTeamInCompetition RechercherLaSituationDUneEquipeDansLaCompetition(Equipe equipe, Competition competition, bool afficher_nom_phase = true)
        {
            LibMETIER.Competitions.Phases.TupleSituationTeamInCompetition situation = null;
            try
            {
                //1- On verifie si la competition est terminée ou non :
                byte avancement_competition = Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);

                string chaine = "";

                short anneeDebut = Calculs.GetAnneeDebut();

                switch (avancement_competition)
                {
                    //AAA - <!--Cas où la compétition est terminée : --> => On recherche dans les classement finaux de la compétition
                    case LibCONSTANTES.Competitions.CompetitionConstantes.COMPETITION_TERMINEE:
                        {
                            chaine += LibLOCA.Localisation.GetStringFromResources("COMPETITION_TERMINEE");

                            List<LibMETIER.Classements.ClassementFinal> rankings = Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, anneeDebut);

                            //AAA - <!--Si il y a un classement : on le récupère et récupère la position de l'équipe -->
                            if (rankings.Count > 0)
                            {
                                chaine = chaine + ", " + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";

                                LibMETIER.Classements.ClassementFinal ranking = rankings.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault();
                                if (ranking != null)
                                {
                                    // The position is taken from the entry found just above.
                                    int position = rankings.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault().Position;
                                    chaine += position + " / " + rankings.Count;

                                }
                            }
                            else //AAA - <!--Sinon on regarde dans la derniere phase et il y forcément un resultat -->
                            {
                                // The last phase is at index Count - 1, cast to byte, so this
                                // assumes fewer than 256 phases.
                                LibMETIER.Competitions.Phases.PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisIndex((byte)(competition.Regles.ListePhases.Count - 1));
                                if (phaseCompetition != null)
                                {
                                    situation = phaseCompetition.RetournerLaSituationDeLEquipe(equipe, anneeDebut, false, false);
                                }
                                chaine += (situation != null ? ", " + situation.Item2 : "");
                            }

                            if (chaine.Length > 0)
                            {
                                // This replaces any situation the last phase returned, using the
                                // combined text for a finished competition.
                                situation = new LibMETIER.Competitions.Phases.TupleSituationTeamInCompetition(competition, chaine);
                            }
                        } break;

                    //AAA - <!--Sinon on regarde dans la phase en cours-->
                    default:
                        {
                            LibMETIER.Competitions.Phases.PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisIndex(avancement_competition);
                            if (phaseCompetition != null)
                            {
                                situation = phaseCompetition.RetournerLaSituationDeLEquipe(equipe, anneeDebut, false, afficher_nom_phase);
                            }
                        } break;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return situation;
        }

        /// <summary>
        /// Sets the form of every non-playable club to 100 at season start, inside one transaction.
        /// </summary>
        public static void PreparationFormeEquipesNonJouables()
        {
            //on récupère toutes les equipes qui ne sont pas jouables et on remet en forme 100 en début de saison
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

            try
            {
                List<EquipeClub> equipesNonJouables = EquipesClubs_SVC.RechercherToutesLesEquipesNonJouables(100, true);

                foreach (EquipeClub equipe in equipesNonJouables)
                {
                    Joueurs.EtatJoueurs_SVC.ModifierFormeEquipeParValeur(equipe, 100);                    
                }
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Commits even after a caught exception, so updates made before the failure are kept.
            Connexion_Bdd.CommiterTransaction(transaction);
        }
        
        #endregion
    }
}
