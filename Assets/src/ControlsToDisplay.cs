using LibBDD;
using LibMEMOIRE;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Matchs;
using LibMETIER.Options;
using LibMETIER.Simulations;
using LibSVC;
using LibSVC.Classements;
using LibTRANSVERSE.Helper;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cette classe traite les popups à afficher
/// C'est un peu comme un passe-plat, à l'envers
/// </summary>
public class ControlsToDisplay
{
    /// <summary>
    /// La classe Name
    /// </summary>
    private const string nomClasse = "ControleAAfficher";

    /// <summary>
    /// Constructeur
    /// </summary>
    public ControlsToDisplay()
    {
    }

    /// <summary>
    /// Méthodes
    /// </summary>
    /// <summary>
    /// Gérer les popups à afficher
    /// </summary>
    public static void GererLesControlesAAfficher()
    {
        // Processes only the head of the queue; the next entry is handled when this method is
        // called again, by the draft screen or by SimulateOrPlayGame once the current one
        // finishes.
        try
        {
            //avant de commencer
            AreWeDoneDisplayingTheControls = false;
            //arreter le refresh en mode lazy
            GameController.This.PartieAvancement.ArreterRafraichissement();

            //la liste
            var _liste = IHM_Memoire.GetControlesAAfficher();
            if (_liste.Count > 0)
            {
                //prendre le premier
                var _item = _liste[0];
                // Removes the item before displaying it, so a re-entrant call from
                // AfficherUnControle takes the next entry instead of repeating this one.
                IHM_Memoire.RemoveControleAAfficher(0);

                AfficherUnControle(_item);
            }
            else
            {
                // An empty queue is the only path that sets this flag to true.
                AreWeDoneDisplayingTheControls = true;
            }
        }
        catch (Exception _e)
        {
            Monitoring.Exception(_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLesControlesAAfficher)));
        }
    }

    /// <summary>
    /// Afficher un popup !
    /// </summary>
    private static void AfficherUnControle(Tuple<string, object> _item)
    {
        try
        {
            // An unknown key is dropped silently, since it has already been removed from the
            // queue.
            switch (_item.Item1)
            {
                case "AfficherLaDraft":
                    // Item2 may arrive boxed as another numeric type; Convert.ToInt32 accepts that
                    // where a direct cast would throw.
                    AfficherLaDraft(Convert.ToInt32(_item.Item2));
                    break;
                case "JouerUnMatch":
                    JouerUnMatch((CalendrierMatch)_item.Item2);
                    break;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AfficherUnControle)));
        }

    }

    /// <summary>
    /// Afficher la page de la draft
    /// </summary>
    private static void AfficherLaDraft(int id_competition)
    {
        // The screen is shown only when the player has a team (id above 0) and that team's
        // championship is this competition.
        try
        {
            //si ul y a une équipe et que c'est moi
            if (Partie_Memoire.Equipe_id > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).ChampionnatId == id_competition)
            {
                // un début de show
                var gui = GameObject.Instantiate(GameController.This.Prefabs.SimulationDraft);
                var _simu_draft = gui.GetComponent<SimulationDraftController>();

                //init du tracker
                _simu_draft.Init(id_competition);

                GameController.This.HideBackgroundPopup(false);
                //Panels s'empile et celui du dessus est affiché
                GameController.This.AddWindowOver(gui, _simu_draft, false, true, showOnTheTop: false);
            }
            else //si pas moi, simuler juste cette draft
            {
                // Another competition's draft runs without any UI, so the queue has to be advanced
                // here; nothing else would call back.
                LibSVC.Competitions.Clubs.Drafts_SVC.SimulerLaDraft(LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition), true);

                //pour enlever l'auto appel de draft de ma memoire
                GererLesControlesAAfficher();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AfficherLaDraft)));
        }
    }

    /// <summary>
    /// Afficher le popup de jouer ou non
    /// </summary>
    private static void JouerUnMatch(CalendrierMatch match_equipe)
    {
        try
        {
            // The popup is offered only if neither the global simulate flag nor the long "simulate
            // all matches" mode is on; otherwise the match is simulated just as if "No" had been
            // chosen.
            if (!GameController.SIMULER_MATCHS && !(Simulations_MEMOIRE.IS_SIMULATION_LONGUE && Simulations_MEMOIRE.SIMULER_TOUS_LES_MATCHS))
            {
                var gui = GameObject.Instantiate(GameController.This.Prefabs.PopupSimulateOrPlay);
                var machin = gui.GetComponent<SimulationOrPlayController>();

                // define le popup
                machin.Init(match_equipe);
                GameController.This.AddWindowOver(gui, null, needBackground: false, topPriority: true, true);
            }
            else
            {
                SimulateOrPlayGame(PopupResult.No, match_equipe);
            }
        }
        catch (Exception _e)
        {
            Monitoring.Exception(_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(JouerUnMatch)));
        }
    }

    /// <summary>
    /// Fonction utilisée pour le dernier matchday de la saison et qui appelle la next fourniture
    /// </summary>
    public static void SimulateOrPlayGame(PopupResult result, System.Object tag)
    {
        // Yes starts a playable match; any other result simulates it.
        if (result == PopupResult.Yes)
        {
            GameController.This.NBSIMU = 0;
            GameController.This.PartieAvancement.CacherAvancement(true);
            //on va vers lan
            GameController.This.lancer_match_click((CalendrierMatch)tag);
        }
        else
        {
            //set le seul boolean 
            if (GameController.This.NBSIMU == -1 && !GameController.SIMULER_MATCHS)
            {
                // Moves the counter off -1 only in that case, and only when matches aren't being
                // simulated automatically.
                GameController.This.NBSIMU = 0;
            }

            LibSVC.Simulations.simulation.SimulerMatch((CalendrierMatch)tag);
            LibSVC.Metrics.Metrics_SVC.EnvoyerUneMetricSurUnMatch(null);

            //on attend que les matchs soient réellement terminés pour MAJ les classements !
            if ((LibSVC.Simulations.simulation.thread1 == null || !LibSVC.Simulations.simulation.thread1.IsAlive) && (LibSVC.Simulations.simulation.thread2 == null || !LibSVC.Simulations.simulation.thread2.IsAlive) && (LibSVC.Simulations.simulation.thread3 == null || !LibSVC.Simulations.simulation.thread3.IsAlive) && (LibSVC.Simulations.simulation.thread4 == null || !LibSVC.Simulations.simulation.thread4.IsAlive))
            {
                // The standings are refreshed only when every simulation thread is missing
                // or has stopped, to avoid computing from unfinished results.
                LibSVC.Classements.Classements_SVC.MettreAJourTousLesClassements(0);
            }

            // These flags mark the league and calendar views as stale so MAJ_TOUT redraws them.
            IHM_Memoire.Ligue_a_change = 1;
            IHM_Memoire.Calendrier_a_change = 1;
            GameController.This.MAJ_TOUT();
        }

        //une fois l'affichage effectué
        GererLesControlesAAfficher();
    }

    /// <summary>
    /// Propriétés
    /// </summary>
    public static bool AreWeDoneDisplayingTheControls = false;
}
