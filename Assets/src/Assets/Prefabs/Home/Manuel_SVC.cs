/*
 * Builds the address of the online manual page that matches the screen currently shown.
 * GetUrlManuel fills the three placeholders of a fixed template with three values: a fixed
 * game-year value, a manual section key and the current language. It then appends a debug flag
 * when web debugging is on. The section key comes from the first IPageBPM component found under
 * the central grid: its ToString() name is mapped to a manual section. Unlisted names give
 * "manGame", and "default" is used when no page can be read. Errors are logged rather than thrown,
 * so callers always get a string back.
 */
using LibBDD;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibSVC;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace Assets.Prefabs.Home
{
    public class Manuel_SVC
    {
        /// <summary>
        /// URL à partir de laquelle le manuel doit être récupéré
        /// </summary>
        private const string _url = "http://www.game-manual.example/getBPM.php?v=#game&type=#type&lang=#langue";

        /// <summary>
        /// Nom de la classe dans les logs d'erreurs
        /// </summary>
        private const string nomClasse = nameof(Manuel_SVC);

        private static Dictionary<string, int> _correspondancesPages;
        
        /// <summary>
        /// Returns the template with #game, #type and #langue filled in. For example, the year
        /// value 2019 and the page "nouvelle_partie" give a query of
        /// ?v=2019&amp;type=creer_partie&amp;lang= followed by the current language. On any
        /// exception it logs and returns whatever retVal held at that point. If the failure came
        /// before the Replace line, that is the raw template with its placeholders still in it.
        /// </summary>
        public static string GetUrlManuel()
        {
            string retVal = _url;
            
            try
            {
                // The three values are gathered before any replacement, so a failure in one of
                // them leaves the template whole rather than partly filled.
                string parametreAnnee = getParametreAnneeDuJeu();
                string pageCorrespondance = getCorrespondancePagePourLeManuel();
                string langue = getLangue();

                // Each Replace swaps every occurrence of its placeholder; the placeholder
                // spellings here must match those in _url exactly, or the marker stays in the URL.
                retVal = retVal.Replace("#game", parametreAnnee).Replace("#type", pageCorrespondance).Replace("#langue", langue);

                // Adds one more query parameter after lang only while GameController.WEBDEBUG is
                // set, so the flag is never present in a normal run.
                if (GameController.WEBDEBUG)
                {
                    retVal += "&debug=1";
                }
            }
            catch (Exception fatalEx)
            {
                // The failure is logged with the class name and current method, and the method
                // still returns normally instead of propagating the exception.
                Monitoring.Exception(fatalEx, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return retVal;
        }

        /// <summary>
        /// Returns the same "2019" string on every call, independent of any save or setting.
        /// </summary>
        private static string getParametreAnneeDuJeu()
        {
            return 2019.ToString();
        }

        /// <summary>
        /// Picks the manual section for the page currently in the central grid. Several page names
        /// can share one section, and some sections use a key that differs from the page name.
        /// </summary>
        private static string getCorrespondancePagePourLeManuel()
        {
            // "default" survives in three cases: when GameController.This is null, when the
            // central grid holds no IPageBPM component, or when an exception is caught below.
            string retVal = "default";

            try
            {
                if (GameController.This != null)
                {
                    // GetComponentsInChildren searches the grid object and its descendants. Only
                    // the first result is used, so with several pages present the one found first
                    // decides the section.
                    IPageBPM[] accesspoints = GameController.This.grid_centre.GetComponentsInChildren<IPageBPM>();
                    if (accesspoints.Length > 0)
                    {
                        IPageBPM itemPage = accesspoints[0];
                        // Each page identifies itself through its ToString() override; for
                        // example, NewCareerController returns "nouvelle_partie", which maps to
                        // "creer_partie" below. Matching is exact and case-sensitive, so a new
                        // page name must be spelled here exactly as its ToString() returns it.
                        switch (itemPage.ToString())
                        {
                            // The home screen and the load screen share the "accueil" section.
                            case "accueil":
                            case "charger":
                                retVal = "accueil";
                                break;
                            // The new career screen and both team screens that follow it share the
                            // "creer_partie" section.
                            case "nouvelle_partie":
                            case "creer_equipe":
                            case "choisir_equipe":
                                retVal = "creer_partie";
                                break;

                            case "options":
                                retVal = "options";
                                break;
                            case "credits":
                                retVal = "credits";
                                break;
                            case "tutoriels":
                                retVal = "tutoriels";
                                break;

                            case "achievements":
                                retVal = "achievements";
                                break;

                            case "calendrier_equipe":
                            case "calendrier_championnat":
                                retVal = "calendrier";
                                break;
                            case "coupes":
                                retVal = "coupes";
                                break;

                            // Sending a trade and adding a trade condition open the same
                            // "envoyer_trade" section.
                            case "nba_envoyer_trade":
                            case "ajouter_condition_trade":
                                retVal = "envoyer_trade";
                                break;
                            case "nba_resume_draft":
                            case "drafts_competition":
                                retVal = "resume_draft";
                                break;

                            case "contrat_envoyer_autre":
                                retVal = "contrat_envoyer_autre";
                                break;
                            case "contrat_envoyer_nba":
                                retVal = "contrat_envoyer_nba";
                                break;
                            case "contrat_envoyer":
                                retVal = "contrat_envoyer";
                                break;
                            // Loan and purchase offers map to keys prefixed with "contrat_",
                            // unlike their page names.
                            case "envoyer_offre_pret":
                                retVal = "contrat_offre_pret";
                                break;
                            case "envoyer_offre_achat":
                                retVal = "contrat_offre_achat";
                                break;
                            case "envoyer_transfert":
                                retVal = "envoyer_transfert";
                                break;

                            case "entrainement":
                                retVal = "entrainement";
                                break;

                            case "contrats_equipe":
                                retVal = "contrats_equipe";
                                break;

                            case "finance":
                                retVal = "finance";
                                break;

                            case "modifier_objectif":
                                retVal = "modifier_objectif";
                                break;

                            // The page name "satisfaction" maps to the longer key
                            // "satisfaction_equipe"; the same pattern applies to "staff" below.
                            case "satisfaction":
                                retVal = "satisfaction_equipe";
                                break;

                            case "salle_affluences":
                            case "equipe_salle":
                                retVal = "equipe_salle";
                                break;

                            case "staff":
                                retVal = "equipe_staff";
                                break;

                            // Four composition, tactics and roster screens all open
                            // "equipe_comPosition", keeping the mixed casing of the first label.
                            case "tactique_comPosition":
                            case "tactiques_equipe":
                            case "joueurs_team":
                            case "joueurs":
                                retVal = "equipe_comPosition";
                                break;

                            case "carriere_joueur":
                                retVal = "carriere_joueur";
                                break;

                            case "comparaison_joueurs":
                                retVal = "comparaisons_joueurs";
                                break;

                            case "recherche_joueur":
                                retVal = "recherche_joueurs";
                                break;

                            case "observer_joueur":
                                retVal = "observer";
                                break;

                            case "tactique_systemes":
                                retVal = "systemes";
                                break;

                            case "match":
                            case "match_stats":
                                retVal = "matchs";
                                break;

                            case "messagerie":
                                retVal = "messagerie";
                                break;

                            // Player details and detailed player statistics share one section.
                            case "details_joueurs":
                            case "statistiques_detaillees_joueur":
                                retVal = "details_joueur";
                                break;
                            case "generer_logo_equipe":
                                retVal = "generer_logo_equipe";
                                break;
                            case "prospects":
                                retVal = "prospects";
                                break;
                            case "call_player":
                                retVal = "call_player";
                                break;
                            case "invitation_visite_infrastructures":
                                retVal = "invitation_visite_infrastructures";
                                break;
                            case "visit_player":
                                retVal = "visit_player";
                                break;
                            case "my_selection":
                                retVal = "my_selection";
                                break;
                            case "selectionnables":
                                retVal = "selectionnables";
                                break;
                            case "joueurs_equipe":
                                retVal = "joueurs_equipe";
                                break;
                            case "palmares_equipe":
                                retVal = "palmares_equipe";
                                break;
                            case "records_joueur":
                                retVal = "records_joueur";
                                break;
                            case "classements_equipe":
                                retVal = "classements_equipe";
                                break;
                            case "page_transfert":
                                retVal = "page_transfert";
                                break;
                            case "records_competition":
                                retVal = "records_competition";
                                break;
                            // Team records open the competition records section rather than a
                            // section of their own.
                            case "records_equipe":
                                retVal = "records_competition";
                                break;

                            case "page_match_stats_equipe":
                                retVal = "page_match_stats_equipe";
                                break;

                            case "page_match_liste_commentaires":
                                retVal = "page_match_liste_commentaires";
                                break;

                            case "page_match_comparaison_stats":
                                retVal = "page_match_comparaison_stats";
                                break;

                            case "page_match_evolution_score":
                                retVal = "page_match_evolution_score";
                                break;

                            case "page_match_log_actions":
                                retVal = "page_match_log_actions";
                                break;

                            case "page_match_tops":
                                retVal = "page_match_tops";
                                break;

                            case "page_match_tactiques_defensives":
                                retVal = "page_match_tactiques_defensives";
                                break;

                            case "page_match_tactiques_offensives":
                                retVal = "page_match_tactiques_offensives";
                                break;

                            case "page_match_resultats_autres_matchs":
                                retVal = "page_match_resultats_autres_matchs";
                                break;

                            case "page_match_prochain_systeme":
                                retVal = "page_match_prochain_systeme";
                                break;

                            case "page_match_classement_en_direct":
                                retVal = "page_match_classement_en_direct";
                                break;


                            // The match recap page maps to "page_match_score_board", a key that
                            // differs from its page name.
                            case "page_match_recapitulatif":
                                retVal = "page_match_score_board";
                                break;
                            case "page_match_change_roster":
                                retVal = "page_match_change_roster";
                                break;

                            case "page_match_forme":
                                retVal = "page_match_forme";
                                break;

                            case "modding":
                                retVal = "modding";
                                break;

                            // Any page name not listed above ends as the general "manGame"
                            // section, overriding the name just read into nomPage.
                            default:
                                String nomPage = itemPage.ToString();
                                retVal = nomPage;
                                retVal = "manGame";
                                break;
                        }
                    }

                }
            }
            catch (Exception fatalEx)
            {
                // Logged like GetUrlManuel; retVal keeps whatever it held when the exception
                // occurred.
                Monitoring.Exception(fatalEx, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return retVal;
        }

        private static string getLangue()
        {
            // Passes through the language stored for the current game; GetUrlManuel uses it as the
            // lang query value.
            return Partie_Memoire.getLangueActuelle();
        }
    }
}
