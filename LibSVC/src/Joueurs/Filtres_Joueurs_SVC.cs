/*
 * Filters lists of players (Joueur) by one criterion per call, such as nationality, position
 * profile, age, contract situation, scouting-report stars, attribute notes or name. Each filter
 * takes an integer operator code and the list: 0 keeps unequal values, 1 equal values, 2 lower
 * values, 3 higher values, 4 matches and 5 non-matches, with 6 to 9 used for spoken languages. The
 * star filters treat 2 and 3 as inclusive bounds. Loop-based filters build a new list and return
 * an empty one for an operator they do not handle, while LINQ-based filters return the input list
 * itself in that case. The contract and star filters read game state from Partie_Memoire and query
 * the contract, team, competition and level services for each call or player.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibCONSTANTES;
using LibDAO.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// All members are static and share no mutable state, so filters can be chained by feeding one
    /// method's result into the next.
    /// </summary>
    public class Filtres_Joueurs_SVC
    {
        /// <summary>
        /// Prefix for the monitoring messages written by the catch blocks, giving
        /// "Filtres_Joueurs_SVC &gt; &lt;method&gt;".
        /// </summary>
        private const string nomClasse = "Filtres_Joueurs_SVC";

        #region REQUETES TRIS COLLECTION



        /// <summary>
        /// Operator 4 keeps a player if either the main or the secondary nationality equals the
        /// code. Operator 5 keeps the player only when neither does, so a dual national with one
        /// matching nationality is dropped by both forms of the filter in turn.
        /// </summary>
        public static List<Joueur> TrierSelonNationalite(int operateur, int nationalite, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                if (operateur == 4 && (amj[i].EtatCivil.Nationalite == nationalite || amj[i].EtatCivil.Nationalite_bis == nationalite))
                {
                    list.Add(amj[i]);
                }
                //diff
                else if (operateur == 5 && (amj[i].EtatCivil.Nationalite != nationalite && amj[i].EtatCivil.Nationalite_bis != nationalite))
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }


        /// <summary>
        /// Compares position slots 1 to 5 of the player's Aptitudes.Poste with the same slots of
        /// Poste, and slot 0 is ignored. Operator 4 needs every slot at or above the threshold, and
        /// operator 5 needs every slot strictly below it. For example, with thresholds
        /// {_,3,0,0,0,0} a player at {_,4,0,0,0,0} passes 4, while a player at {_,2,5,...} fails
        /// both operators because it is below in one slot and above in another. Both arrays must
        /// have at least six entries.
        /// </summary>
        public static List<Joueur> TrierSelonPoste(int operateur, int[] Poste, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                int[] posteArray = amj[i].Aptitudes.Poste;

                if (operateur == 4 && posteArray[1] >= Poste[1] && posteArray[2] >= Poste[2] && posteArray[3] >= Poste[3] && posteArray[4] >= Poste[4] && posteArray[5] >= Poste[5])
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 5 && posteArray[1] < Poste[1] && posteArray[2] < Poste[2] && posteArray[3] < Poste[3] && posteArray[4] < Poste[4] && posteArray[5] < Poste[5])
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// Remove des joueurs retraités
        /// </summary>
        public static List<Joueur> TrierSelonRetraite(List<Joueur> amj)
        {
            // Works in place: it removes null entries and retired players (Retraite == 1) from the
            // list passed in and returns that same instance, so the caller's list is changed.
            for (int i = 0; i < amj.Count; i++)
            {
                if(amj[i] == null || amj[i].EtatCivil.Retraite == 1)
                {
                    amj.RemoveAt(i);
                    // RemoveAt shifts the next element into index i, so stepping back makes the
                    // loop test that element instead of skipping it.
                    i--;
                }
            }

            return amj;
        }

        /// <summary>
        /// 410.Les filtres quand on clique sur les intervalles 1
        /// </summary>
        public static List<Joueur> TrierSelonValeur(int operateur, int valeur, List<Joueur> amj)
        {
            // The test below uses ValeurAffichage only as a gate, while the comparison uses
            // Valeur.
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                //on ne prend que les joueurs en TN, ceux qui ont une valeur affichée supérieure à 0 ( pour éviter les valeurs à 0 en NFT )
                if (amj[i].ValeurAffichage > 0)
                {
                    // Operators 0 and 1 exclude each other, so the plain if followed by the
                    // else-if chain adds each player at most once.
                    if (operateur == 0 && amj[i].Valeur != valeur)
                    {
                        list.Add(amj[i]);
                    }
                    if (operateur == 1 && amj[i].Valeur == valeur)
                    {
                        list.Add(amj[i]);
                    }

                    else if (operateur == 2 && amj[i].Valeur < valeur)
                    {
                        list.Add(amj[i]);
                    }

                    else if (operateur == 3 && amj[i].Valeur > valeur)
                    {
                        list.Add(amj[i]);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same comparison scheme as TrierSelonValeur on EtatCivil.Age, without any gate, so every
        /// player is tested.
        /// </summary>
        public static List<Joueur> TrierSelonAge(int operateur, int age, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                if (operateur == 0 && amj[i].EtatCivil.Age != age)
                {
                    list.Add(amj[i]);
                }
                if (operateur == 1 && amj[i].EtatCivil.Age == age)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 2 && amj[i].EtatCivil.Age < age)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 3 && amj[i].EtatCivil.Age > age)
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// Operator 4 keeps players whose Sexe equals the code, and operator 5 keeps the others.
        /// Any other operator returns the list passed in, not a copy.
        /// </summary>
        public static List<Joueur> TrierSelonLeSexe(int operateur, int sexe, List<Joueur> mj)
        {
            if (operateur == 5)
                return mj.Where(u => u.EtatCivil.Sexe != sexe).ToList();
            else if (operateur == 4)
                return mj.Where(u => u.EtatCivil.Sexe == sexe).ToList();
            else
                return mj;
        }

        /// <summary>
        /// Same scheme as TrierSelonLeSexe on Statut, which is compared as a byte. The input
        /// instance is returned for unhandled operators.
        /// </summary>
        public static List<Joueur> TrierSelonLeStatut(int operateur, byte statut, List<Joueur> mj)
        {
            if (operateur == 5)
                return mj.Where(u => u.Statut != statut).ToList();
            else if (operateur == 4)
                return mj.Where(u => u.Statut == statut).ToList();
            else
                return mj;
        }

        public static List<Joueur> TrierSelonlangueParlee(int operateur, int id_langue, List<Joueur> mj)
        {
            // Level argument passed to RechercherLaLangueParleeParLeJoueur for every player. A
            // null result counts as the player not speaking the language.
            const byte NiveauRecherche = 70;

            switch (operateur)
            {
                // Codes 7 and 9 both keep players for whom no language entry is found, and codes 6
                // and 8 both keep players for whom one is.
                case 9:
                case 7:
                    return mj.Where(u => u.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, NiveauRecherche) == null).ToList(); //diff
                case 8:
                case 6:
                    return mj.Where(u => u.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, NiveauRecherche) != null).ToList();
                default:
                    return mj;
            }
        }



        /// <summary>
        /// Same comparison scheme as TrierSelonAge on EtatCivil.Taille. An unhandled operator
        /// yields an empty list.
        /// </summary>
        public static List<Joueur> TrierSelonTaille(int operateur, int taille, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                if (operateur == 0 && amj[i].EtatCivil.Taille != taille)
                {
                    list.Add(amj[i]);
                }
                if (operateur == 1 && amj[i].EtatCivil.Taille == taille)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 2 && amj[i].EtatCivil.Taille < taille)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 3 && amj[i].EtatCivil.Taille > taille)
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }

        /// <summary>
        /// TrierSelonContrat
        /// </summary>
        public static List<Joueur> TrierSelonContrat(int operateur, int contrat_type, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            // Cut-off for an expiring contract, three months after the current game date.
            // Contracts ending on or before it count as ending soon.
            DateTime date_limite = Partie_Memoire.DateActuelle.AddMonths(3);
            // Second cut-off, set to the tenth day of the seventh month of the year after
            // Calculs.GetAnneeDebut(). Case 3 uses it in place of the three-month limit.
            DateTime date_limite_URS = new DateTime(Calculs.GetAnneeDebut() + 1, 7, 10);
            ContratJoueur cj = null;

            for (int i = 0; i < amj.Count; i++)
            {
                // Reset for each player so that a contract found for the previous player is never
                // tested for this one. The lookups below are also skipped by short-circuit
                // evaluation when an earlier condition already fails.
                cj = null;

                switch (contrat_type)
                {
                    //Sans équipe
                    case 1:

                        // Case 1 only looks at the team id: 4 keeps players without a team
                        // (IdEquipe 0), 5 keeps players with any non-zero id.
                        if (operateur == 4 && amj[i].EtatCivil.IdEquipe == 0)
                        {
                            list.Add(amj[i]);
                        }
                        //diff
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe != 0)
                        {
                            list.Add(amj[i]);
                        }

                        break;
                    //Avec équipe et fin contrat avant 3 mois
                    case 2:

                        // Operator 4 keeps players with Statut 0 who have a team and a current
                        // contract ending on or before date_limite. Operator 5 keeps every player
                        // with a team who fails that test. Players without a team are dropped by
                        // both.
                        if (operateur == 4 && amj[i].Statut == 0)
                        {
                            if (amj[i].EtatCivil.IdEquipe > 0 && (cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null && cj.DateFinContrat.CompareTo(date_limite) <= 0)
                            {
                                list.Add(amj[i]);
                            }
                        }
                        //diff
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe > 0)
                        {
                            // The empty branch means the player does match the expiring-contract
                            // case, so only the else branch adds, which gives the exact complement
                            // among players with a team.
                            if (amj[i].Statut == 0 && (cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null && cj.DateFinContrat.CompareTo(date_limite) <= 0)
                            {

                            }
                            else
                            {
                                list.Add(amj[i]);
                            }
                        }

                        break;
                    //Avec équipe et fin contrat avant URS
                    case 3:

                        // Same logic as case 2, with DateFinContrat compared directly against
                        // date_limite_URS instead of the three-month limit.
                        if (operateur == 4 && amj[i].Statut == 0)
                        {
                            if (amj[i].EtatCivil.IdEquipe > 0 && (cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null && cj.DateFinContrat <= date_limite_URS)
                            {
                                list.Add(amj[i]);
                            }
                        }
                        //diff
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe > 0)
                        {
                            if (amj[i].Statut == 0 && (cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null && cj.DateFinContrat <= date_limite_URS)
                            {

                            }
                            else
                            {
                                list.Add(amj[i]);
                            }
                        }

                        break;
                    default:

                        // The default case covers players who are not expiring. Operator 4 keeps
                        // players with a team whose Statut is non-zero (added without a contract
                        // lookup), or whose Statut is 0 and whose contract is missing or ends
                        // after date_limite.
                        if (operateur == 4)
                        {
                            if (amj[i].EtatCivil.IdEquipe > 0)
                            {
                                if (amj[i].Statut == 0)
                                {
                                    cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur);
                                    if (cj == null || cj.DateFinContrat.CompareTo(date_limite) > 0)
                                    {
                                        if (amj[i].EtatCivil.IdEquipe > 0)
                                        {
                                            list.Add(amj[i]);
                                        }

                                    }
                                }
                                else
                                    list.Add(amj[i]);
                            }
                        }
                        else
                        {
                            // Unlike cases 1 to 3, this branch runs for every operator other than
                            // 4. It keeps the complement of the operator 4 result: a non-zero
                            // Statut, no team, or a current contract ending within the three-month
                            // limit. A non-zero Statut is kept here and also by operator 4.
                            if ((amj[i].Statut != 0 || amj[i].EtatCivil.IdEquipe == 0) || ((cj = Contrats_SVC.RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null && cj.DateFinContrat.CompareTo(date_limite) <= 0))
                            {
                                list.Add(amj[i]);
                            }
                        }

                        break;
                }
            }

            return list;
        }




        /// <summary>
        /// 421.Les filtres quand on clique sur l'onglet cursus dispo / indispo
        /// </summary>
        public static List<Joueur> TrierSelonLeCursus(int operateur, int nb_annees, int id_competition, List<Joueur> amj)
        {
            JoueurCursus joueurCursus = null;
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                // A player with no cursus entry for the competition counts as 0 years. So operator
                // 1 with nb_annees 0, or operator 2 with nb_annees 1, keeps players who never
                // played in it.
                joueurCursus = amj[i].EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(id_competition);

                int nb_annees_joueur = (joueurCursus == null ? 0 : joueurCursus.AnneesEffectuees);

                if (operateur == 0 && nb_annees_joueur != nb_annees)
                {
                    list.Add(amj[i]);
                }
                if (operateur == 1 && nb_annees_joueur == nb_annees)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 2 && nb_annees_joueur < nb_annees)
                {
                    list.Add(amj[i]);
                }

                else if (operateur == 3 && nb_annees_joueur > nb_annees)
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }


        /// <summary>
        /// Filtre sur le niveau populaire 
        /// </summary>
        public static List<Joueur> TrierSelonLeNiveauEstime(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            // Everything, including the ToList calls that run the predicates, sits inside the try.
            // Any exception from a lookup or predicate is therefore logged, and the original
            // unfiltered list is returned.
            try
            {
                //Pour les étoiles du filtre popilaire
                //Recherche du niveau de la compétition afin de déterminer les équivalences entre les niveaux
                CompetitionNiveauMoyen niveauCompetition = null;
                Competition competition = null;
                EquipeClub equipe = null;
                double niveau_attendu_en_etoiles = 0;


                //Récupération des caractéristiques de la compétition du joueur pour l'analyse des étoiles (joueur potentiel)
                //pour des équipes de club
                if (Partie_Memoire.Equipe_id > 0)
                {
                    equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    if (equipe.ChampionnatId > 0)
                    {
                        competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                        niveauCompetition = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                    }
                }



                if (niveauCompetition == null || equipe == null)
                {
                    //Pour éviter que l'époque ou le contexte fausse les résultats :
                    //on le ramène donc à la norme des niveaux, soit
                    // 0 Adeu
                    // 1 Senior
                    // 2 Pro B
                    // 3 Pro A
                    // 4 Europe ou NBA
                    niveau_attendu_en_etoiles = Joueurs_SVC.GetNiveauEtoilesFromMoyenneJoueur(nb_etoiles * 4) / 5;
                    switch (operateur)
                    {
                        case 2:
                            // Bounds are inclusive here: 2 keeps levels at or below the threshold
                            // and 3 keeps those at or above. Players without a RapportSurLeJoueur
                            // are dropped.
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.NiveauJoueur <= niveau_attendu_en_etoiles).ToList();
                        case 3:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.NiveauJoueur >= niveau_attendu_en_etoiles).ToList();
                        default:
                            return amj;
                    }
                }

                // With a competition scale, stars are scaled by 20, so 3 stars gives 60. Each
                // player's level is converted to the same scale through
                // GetNiveauEtoilesFromNiveauJoueur before the comparison.
                niveau_attendu_en_etoiles = nb_etoiles * 20;
                switch (operateur)
                {
                    case 2:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetNiveauEtoilesFromNiveauJoueur(u.RapportSurLeJoueur.NiveauJoueur, niveauCompetition) <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetNiveauEtoilesFromNiveauJoueur(u.RapportSurLeJoueur.NiveauJoueur, niveauCompetition) >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return amj;
        }

        /// <summary>
        /// Filtre sur le personnage populaire 
        /// </summary>
        public static List<Joueur> TrierSelonLePotentiel(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            // Same structure as TrierSelonLeNiveauEstime: the team's championship gives the
            // competition scale, and exceptions are logged and the unfiltered list is returned.
            try
            {
                //Pour les étoiles du filtre popilaire
                //Recherche du niveau de la compétition afin de déterminer les équivalences entre les niveaux
                CompetitionNiveauMoyen niveauCompetition = null;
                Competition competition = null;
                EquipeClub equipe = null;
                double niveau_attendu_en_etoiles = 0;


                //Récupération des caractéristiques de la compétition du joueur pour l'analyse des étoiles (joueur potentiel)
                //pour des équipes de club
                if (Partie_Memoire.Equipe_id > 0)
                {
                    equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    if (equipe.ChampionnatId > 0)
                    {
                        competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                        niveauCompetition = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                    }
                }



                if (niveauCompetition == null || equipe == null)
                {
                    //Pour éviter que l'époque ou le contexte fausse les résultats :
                    //on le ramène donc à la norme des niveaux, soit
                    // 0 Adeu
                    // 1 Senior
                    // 2 Pro B
                    // 3 Pro A
                    // 4 Europe ou NBA
                    niveau_attendu_en_etoiles = nb_etoiles * 4;
                    switch (operateur)
                    {
                        case 2:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.Potentiel <= niveau_attendu_en_etoiles).ToList();
                        case 3:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.Potentiel >= niveau_attendu_en_etoiles).ToList();
                        default:
                            return amj;
                    }
                }

                // With a competition scale, 3 stars gives 60. Each player's maximum estimated
                // level, as computed by the training service from the player and report, is
                // converted by GetPotentielEtoilesFromPotentielJoueur before the inclusive
                // comparison.
                niveau_attendu_en_etoiles = nb_etoiles * 20;
                switch (operateur)
                {
                    case 2:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetPotentielEtoilesFromPotentielJoueur(Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(u, u.RapportSurLeJoueur), niveauCompetition) <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetPotentielEtoilesFromPotentielJoueur(Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(u, u.RapportSurLeJoueur), niveauCompetition) >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return amj;
        }

        /// <summary>
        /// Filtre sur la fréquence d'accident populaire
        /// </summary>
        public static List<Joueur> TrierSelonLaFrequenceDeBlessure(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            try
            {
                //Pour les étoiles du filtre popilaire
                double niveau_attendu_en_etoiles = nb_etoiles * 4;
                switch (operateur)
                {
                    case 2:
                        return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.FrequenceBlessure <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.FrequenceBlessure >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return amj;
        }


        /// <summary>
        /// 221.Trier selon le niveau de compétition des joueurs
        /// </summary>
        public static List<Joueur> TrierSelonCompetition(CompetitionClub competition, List<Joueur> amj)
        {
            try
            {
                // Keeps players whose team id appears in the competition's ListEquipes, and the
                // IdEquipe > 0 test drops players without a team first. A failure during
                // evaluation returns the full list after logging.
                return amj.Where(u => u.EtatCivil.IdEquipe > 0 && competition.ListEquipes.Contains(u.EtatCivil.IdEquipe)).ToList();
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return amj;
        }

        /// <summary>
        /// 411.Les filtres sur les notes en 2 -> 20
        /// </summary>
        public static List<Joueur> TrierSelonNotes(int operateur, int valeur_note, int type_note, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();

            for (int i = 0; i < amj.Count; i++)
            {
                // Note types are offset by 7 before the lookup, so type_note 7 reads TroisPts and
                // type_note 8 reads DeuxPts. A result of 0 skips the player under every operator,
                // and that includes any index IndexAttribut has no case for.
                int valeur_attribut = IndexAttribut(type_note - 7, amj[i]);
                if (valeur_attribut > 0)
                {
                    if (operateur == 0 && valeur_attribut != valeur_note)
                    {
                        list.Add(amj[i]);
                    }
                    if (operateur == 1 && valeur_attribut == valeur_note)
                    {
                        list.Add(amj[i]);
                    }

                    else if (operateur == 2 && valeur_attribut < valeur_note)
                    {
                        list.Add(amj[i]);
                    }

                    else if (operateur == 3 && valeur_attribut > valeur_note)
                    {
                        list.Add(amj[i]);
                    }
                }
            }

            return list;
        }



        /// <summary>
        /// 400.Trier selon nom/prenom par ex
        /// </summary>
        public static List<Joueur> TrierSelonNom(string[] nom, List<Joueur> amj)
        {
            List<Joueur> list = new List<Joueur>();
            int count;
            bool cool;

            for (int i = 0; i < amj.Count; i++)
            {
                // Both are reset for each player, so a term that failed for the previous player
                // does not carry over.
                count = 0;
                cool = true;

                // Every search term must appear in either the surname or the first name. The names
                // and the terms are lower-cased and stripped of diacritics.
                // An empty term array keeps every player.
                while (count < nom.Length)
                {
                    if (!String_Utils.RemoveDiacritics(amj[i].EtatCivil.Joueur_nom.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[count].ToLower()))
                    && !String_Utils.RemoveDiacritics(amj[i].EtatCivil.Joueur_prenom.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[count].ToLower())))
                    {
                        // There is no break, so the remaining terms are still checked, but once
                        // cool is false it cannot become true again for this player.
                        cool = false;
                    }

                    count++;
                }

                if (cool)
                {
                    list.Add(amj[i]);
                }
            }

            return list;
        }


        /// <summary>
        /// FiltrerSelonEquipe
        /// </summary>
        public static List<Joueur> FiltrerSelonEquipe(List<Joueur> amj, List<Equipe> list)
        {
            List<Joueur> listjoueur = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // A player is kept when the main team or, failing that, the team the player is
                // made available to (IdEquipeDisposition) is in the list. The else-if prevents a
                // player matching both from being added twice. A zero id is never looked up.
                if (amj[i].EtatCivil.IdEquipe > 0 && list.Where(u => u.IdEquipe == amj[i].EtatCivil.IdEquipe).Count() > 0)
                    listjoueur.Add(amj[i]);
                else if (amj[i].EtatCivil.IdEquipeDisposition > 0 && list.Where(u => u.IdEquipe == amj[i].EtatCivil.IdEquipeDisposition).Count() > 0)
                    listjoueur.Add(amj[i]);
            }
            return listjoueur;
        }

        /// <summary>
        /// IndexAttribut
        /// </summary>
        public static int IndexAttribut(int attributliste, Joueur mj)
        {
            // Maps a 0-based attribute index to one of the player's attribute values. An index
            // without a case, such as 25 or any negative value, leaves the result at 0, which
            // callers such as TrierSelonNotes treat as no value.
            int valeur_attribut = 0;

            switch (attributliste)
            {
                case 0:
                    valeur_attribut = mj.TroisPts;
                    // The reassigned index is a local copy of the parameter and is not returned,
                    // so only valeur_attribut reaches the caller.
                    attributliste = 6;
                    break;
                case 1:
                    valeur_attribut = mj.DeuxPts;
                    attributliste = 7;
                    break;
                case 2:
                    valeur_attribut = mj.LF;
                    attributliste = 8;
                    break;
                case 3:
                    valeur_attribut = mj.DefenseInt;
                    attributliste = 1;
                    break;
                case 4:
                    valeur_attribut = mj.DefenseExt;
                    attributliste = 2;
                    break;
                case 5:
                    valeur_attribut = mj.Interception;
                    attributliste = 3;
                    break;
                case 6:
                    valeur_attribut = mj.RebondDef;
                    attributliste = 5;
                    break;
                case 7:
                    valeur_attribut = mj.RebondOff;
                    attributliste = 4;
                    break;
                case 8:
                    valeur_attribut = mj.Dribble;
                    attributliste = 9;
                    break;
                case 9:
                    valeur_attribut = mj.Passe;
                    attributliste = 10;
                    break;
                case 10:
                    valeur_attribut = mj.Penetration;
                    attributliste = 11;
                    break;
                case 11:
                    valeur_attribut = mj.Contre;
                    attributliste = 13;
                    break;
                case 12:
                    valeur_attribut = mj.TirInterieur;
                    attributliste = 12;
                    break;
                case 13:
                    valeur_attribut = mj.Collectif;
                    attributliste = 16;
                    break;
                case 14:
                    valeur_attribut = mj.SangFroid;
                    attributliste = 14;
                    break;
                case 15:
                    valeur_attribut = mj.Placement;
                    attributliste = 0;
                    break;
                case 16:
                    valeur_attribut = mj.Influence;
                    attributliste = 23;
                    break;
                case 17:
                    valeur_attribut = mj.Vitesse;
                    attributliste = 17;
                    break;
                case 18:
                    valeur_attribut = mj.Endurance;
                    attributliste = 18;
                    break;
                case 19:
                    valeur_attribut = mj.Detente;
                    attributliste = 19;
                    break;
                case 20:
                    valeur_attribut = mj.Puissance;
                    attributliste = 20;
                    break;
                case 21:
                    valeur_attribut = mj.Experience;
                    attributliste = 24;
                    break;
                case 22:
                    valeur_attribut = mj.Creation;
                    attributliste = 25;
                    break;
                case 23:
                    valeur_attribut = mj.Explosivite;
                    attributliste = 22;
                    break;
                case 24:
                    valeur_attribut = mj.Acc;
                    attributliste = 21;
                    break;
                // Index 26 reads Regularite, and index 25 falls through with no case.
                case 26:
                    valeur_attribut = mj.Regularite;
                    attributliste = 15;
                    break;
            }
            return valeur_attribut;
        }
        #endregion REQUETES TRIS COLLECTION
    }
}
