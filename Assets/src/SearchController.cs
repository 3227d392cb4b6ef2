/*
 * Runs a name search across players, teams, coaches and competitions and shows each result set in
 * its own tab of a four-tab control. init strips accents from the search words, queries the four
 * services and writes each result count into its tab header. For each non-empty set it
 * instantiates a list prefab, passes it the results and parents it under the tab's content. An
 * empty set gets a cleared, disabled tab and a null controller field. Remplir, the resize method,
 * GetState and RemplirBack work only on the non-null controllers, in player, team, coach,
 * competition order. GetState and RemplirBack share fixed keys, and init must run before either of
 * them.
 */
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC;
using LibSVC.Equipes;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using Assets.Scripts;
using UnityEngine;
using LibMETIER.Competitions;
using UnityEngine.UI;
using LibMETIER.Dates;

using LibSVC.Coachs;
using LibMETIER.IHM;
using LibSVC.Competitions;
using LibSVC.Design;

public class SearchController : MonoBehaviour, IPageBPM
{
    #region Variable

    /// <summary>
    /// Holds the search words as passed to init, then their accent-stripped form. All four searches
    /// use the stripped words.
    /// </summary>
    private string[] _words;

    /// <summary>
    /// There is one child controller per tab, in tab order 0 to 3: players, teams, coaches,
    /// competitions. Each one is null when its search found nothing, and every other method checks
    /// for null before calling it.
    /// </summary>
    private SearchPlayerController listeJoueurs;

    private SearchTeamByNameController listeEquipes;

    private SearchCoachController listeCoachs;

    private SearchCompetitionController listeCompetitions;

    /// <summary>
    /// Copy of the game's current date, taken when init runs.
    /// </summary>
    private DateTime _dateRafraichissement;

   

    /// <summary>
    /// Onglets des types de données de recherche (joueurs, équipes, coach, etc.)
    /// </summary>
    public TabControl tabcontrol_principal;

    #endregion

    #region METHODE

    private void Awake()
    {
    }

    /// <summary>
    /// Must be called with the search words before Remplir or RemplirBack. Calling it again
    /// rebuilds every tab: earlier children are cleared, and any type that now has no results gets
    /// its field set to null.
    /// </summary>
    public void init(string[] name)
    {
        try
        {
            _words = name;

            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Supprimer les accents.
            _words = _words.RemoveDiacritics();

            // All four searches finish before any tab is touched, so every count is known before
            // the headers are written.
            List<LibMETIER.Joueurs.Joueur> joueurs = Joueurs_SVC.RechercherTousLesJoueurs(_words);
            List<LibMETIER.Equipes.Equipe> equipes = Equipes_SVC.RechercherToutesLesEquipes(_words);
            List<LibMETIER.Coachs.Coach> coachs = Coachs_SVC.RechercherTousLesCoachs(_words);
            List<LibMETIER.Competitions.Competition> competitions = Competitions_SVC.RechercherToutesLesCompetitions(_words);

            // Afficher les onglets de données usuels (join, eq)
            this.tabcontrol_principal.gameObject.SetActive(true);

            
            // Mise à jour des noms des tabs pour afficher le nombre de résultats
            // The four tabs named below, made by their headers where the scene listed none.
            if (tabcontrol_principal.TabObjects.Length == 0) tabcontrol_principal.SetHeaders(new List<string> { "", "", "", "" });
            // The player header joins two localized strings: one from the plain key, and one from
            // the same key with the code returned by Design_SVC for (Byte)1 appended. If they
            // differ, the header reads "A/B (n)", otherwise "A (n)". For example, strings "A" and
            // "B" with 12 players give "A/B (12)". The code indexes TabObjects[0] to [3], so the
            // control needs at least four tabs.
            string strCodeDesignSexe = Design_SVC.RechercherStringSexe((Byte)1);
            String stringJoueurMasculin = Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR");
            String stringJoueurDesign = Localisation.GetStringFromResources("EQUIPE_DETAIL_JOUEUR" + strCodeDesignSexe);
            tabcontrol_principal.TabObjects[0].Header = stringJoueurMasculin + ((stringJoueurMasculin != stringJoueurDesign) ? "/" + stringJoueurDesign : string.Empty) +
                                                    " (" + joueurs.Count + ")";
            tabcontrol_principal.TabObjects[1].Header = Localisation.GetStringFromResources("SEARCH_EQUIPE") + 
                " (" + equipes.Count + ")";
            tabcontrol_principal.TabObjects[2].Header = Localisation.GetStringFromResources("SEARCH_COACH") + 
                " (" + coachs.Count + ")";
            tabcontrol_principal.TabObjects[3].Header = Localisation.GetStringFromResources("COMPETITION_LISTE") + 
                " (" + competitions.Count + ")";

            // Joueurs
            if (joueurs.Count > 0)
            {
                // Each type follows the same steps in this order: enable the tab, clear its
                // earlier children, instantiate and activate the prefab, fetch its controller,
                // pass it the results, reset its stretch, then parent it under the tab content.
                tabcontrol_principal.TabObjects[0].IsEnabled = true;

                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[0].TabContent);

                // Instantiate the prefab
                GameObject searchPlayers;
                searchPlayers = UnityEngine.Object.Instantiate(GameController.This.Prefabs.SearchPlayers);
                searchPlayers.SetActive(true);
                this.listeJoueurs = searchPlayers.GetComponent<SearchPlayerController>();
                
              
                // The player list has its own Init signature. Apart from the results list, its
                // arguments are fixed values here.
                listeJoueurs.Init(0, false, false, joueurs, null, true, true);

                // The later SetParent call passes false, so the local values set by this stretch
                // reset are kept relative to the tab content rather than the world position.
                GameController.This.Prefabs.ResetTransformStretch(listeJoueurs.gameObject);

                // Add the user control to the tabs
                listeJoueurs.transform.SetParent(tabcontrol_principal.TabObjects[0].TabContent.transform, false);
            }
            else
            {
                // With no results, the tab is cleared and disabled and its field is set to null.
                // GetState, Remplir and the resize call then skip it, and no state key is saved
                // for it.
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[0].TabContent);
                this.listeJoueurs = null;
                tabcontrol_principal.TabObjects[0].IsEnabled = false;
            }

            // Equipes
            if (equipes.Count > 0)
            {
                tabcontrol_principal.TabObjects[1].IsEnabled = true;

                // Instantiate the prefab
                GameObject searchTeamsByName;
                // Each non-empty type gets a fresh instance. Earlier children of the tab are
                // cleared first.
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[1].TabContent);
                searchTeamsByName = UnityEngine.Object.Instantiate(GameController.This.Prefabs.SearchTeamsByName);
                searchTeamsByName.SetActive(true);
                this.listeEquipes = searchTeamsByName.GetComponent<SearchTeamByNameController>();
                this.listeEquipes.Init(equipes);
                GameController.This.Prefabs.ResetTransformStretch(this.listeEquipes.gameObject);

                // Add the user control to the tabs
                searchTeamsByName.transform.SetParent(this.tabcontrol_principal.TabObjects[1].TabContent.transform, false);
            }
            else
            {
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[1].TabContent);
                this.listeEquipes = null;
                tabcontrol_principal.TabObjects[1].IsEnabled = false;
            }

            // Coachs
            if (coachs.Count > 0)
            {
                tabcontrol_principal.TabObjects[2].IsEnabled = true;

                // Instantiate the prefab
                GameObject searchCoaches;
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[2].TabContent);
                searchCoaches = UnityEngine.Object.Instantiate(GameController.This.Prefabs.SearchCoaches);
                searchCoaches.SetActive(true);
                this.listeCoachs = searchCoaches.GetComponent<SearchCoachController>();
                // SearchCoachController.Init only stores the list. The coach grid is built later,
                // when this controller's Remplir or RemplirBack runs.
                this.listeCoachs.Init(coachs);
                GameController.This.Prefabs.ResetTransformStretch(this.listeCoachs.gameObject);

                // Add the user control to the tabs
                searchCoaches.transform.SetParent(this.tabcontrol_principal.TabObjects[2].TabContent.transform, false);
            }
            else
            {
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[2].TabContent);
                this.listeCoachs = null;
                tabcontrol_principal.TabObjects[2].IsEnabled = false;
            }

            // Competitions
            if (competitions.Count > 0)
            {
                tabcontrol_principal.TabObjects[3].IsEnabled = true;

                // Instantiate the prefab
                GameObject searchCompetitions;
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[3].TabContent);
                searchCompetitions = UnityEngine.Object.Instantiate(GameController.This.Prefabs.SearchCompetitions);
                searchCompetitions.SetActive(true);
                this.listeCompetitions = searchCompetitions.GetComponent<SearchCompetitionController>();
                // SearchCompetitionController.Init also only stores the list, so its grid waits
                // for Remplir or RemplirBack in the same way.
                this.listeCompetitions.Init(competitions);
                GameController.This.Prefabs.ResetTransformStretch(this.listeCompetitions.gameObject);

                // Add the user control to the tabs
                searchCompetitions.transform.SetParent(this.tabcontrol_principal.TabObjects[3].TabContent.transform, false);
            }
            else
            {
                GameController.This.Prefabs.ClearChildren(this.tabcontrol_principal.TabObjects[3].TabContent);
                this.listeCompetitions = null;
                tabcontrol_principal.TabObjects[3].IsEnabled = false;
            }

            // Sélectionner la première fenêtre selon l'ordre joueur - équipe - coach - compétition
            if (joueurs.Count > 0)
            {
                this.tabcontrol_principal.SelectTab(0);
            }
            else if (equipes.Count > 0)
            {
                this.tabcontrol_principal.SelectTab(1);
            }
            else if (coachs.Count > 0)
            {
                this.tabcontrol_principal.SelectTab(2);
            }
            else if (competitions.Count > 0)
            {
                // When all four searches are empty, none of these branches runs. The selection is
                // left as it was, and every tab is disabled.
                this.tabcontrol_principal.SelectTab(3);
            }
        }
        catch (Exception ex)
        {
            // A failure is logged and stops init. Tabs handled before the failure keep their new
            // content, and later tabs keep what they had.
            Monitoring.Exception(ex,
                                    GetType() + " > " +
                                    MethodInfoHelper.GetCurrentMethod("init"));
        }


        

    }

    /// <summary>
    /// Only the controllers created by init are restored, so init must run first for the same
    /// search. Each existing child receives its saved state under the key GetState used. If that
    /// key is absent, the child gets a full Remplir instead, for example a child that had no
    /// results when the state was saved.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            if (listeJoueurs != null)
            {
                if (state.VariablesToRemember.ContainsKey("listeJoueurs"))
                {
                    listeJoueurs.RemplirBack((StateUserControl)state.VariablesToRemember["listeJoueurs"]);
                }
                else
                {
                    listeJoueurs.Remplir();
                }
            }

            if (listeEquipes != null)
            {
                if (state.VariablesToRemember.ContainsKey("listeEquipes"))
                {
                    listeEquipes.RemplirBack((StateUserControl)state.VariablesToRemember["listeEquipes"]);
                }
                else
                {
                    listeEquipes.Remplir();
                }
            }

            if (this.listeCoachs != null)
            {
                if (state.VariablesToRemember.ContainsKey("listeCoachs"))
                {
                    listeCoachs.RemplirBack((StateUserControl)state.VariablesToRemember["listeCoachs"]);
                }
                else
                {
                    listeCoachs.Remplir();
                }
            }

            if (this.listeCompetitions != null)
            {
                if (state.VariablesToRemember.ContainsKey("listeCompetitions"))
                {
                    listeCompetitions.RemplirBack((StateUserControl)state.VariablesToRemember["listeCompetitions"]);
                }
                else
                {
                    listeCompetitions.Remplir();
                }
            }

            // GetState stores the selected index as an object, and Convert.ToInt32 turns it back
            // into a number. For example, a state saved on the coach tab holds 2 and reselects
            // that tab.
            this.tabcontrol_principal.SelectTab((Int32)Convert.ToInt32(state.VariablesToRemember["tabcontrol_principal"]));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex,
                                    GetType() + " > " +
                                    MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }

    }

    public StateUserControl GetState()
    {
        // These keys must match the ones RemplirBack reads. A state saved when only players and
        // coaches were found holds listeJoueurs, listeCoachs and tabcontrol_principal.
        StateUserControl state = new StateUserControl();
        if (listeJoueurs != null)
        {
            state.AddVariableToRemember("listeJoueurs", listeJoueurs.GetState());
        }
        if (listeEquipes != null)
        {
            state.AddVariableToRemember("listeEquipes", listeEquipes.GetState());
        }
        if (this.listeCoachs != null)
        {
            state.AddVariableToRemember("listeCoachs", listeCoachs.GetState());
        }
        if (this.listeCompetitions != null)
        {
            state.AddVariableToRemember("listeCompetitions", listeCompetitions.GetState());
        }

        // The selected index is saved even when no child controller exists.
        state.AddVariableToRemember("tabcontrol_principal", this.tabcontrol_principal.SelectedIndex);

        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Refreshes each existing child in tab order. If one child throws, the children after it are
    /// not refreshed, and the error is logged.
    /// </summary>
    public void Remplir()
    {
        try
        {
            if (listeJoueurs != null)
            {
                listeJoueurs.Remplir();
            }

            if (listeEquipes != null)
            {
                listeEquipes.Remplir();
            }

            if (listeCoachs != null)
            {
                listeCoachs.Remplir();
            }

            if (listeCompetitions != null)
            {
                listeCompetitions.Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex,
                                    GetType() + " > " +
                                    MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// Passes the new size on to each existing child. For the coach and competition lists, this
    /// call does nothing.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        if (listeJoueurs != null)
        {
            listeJoueurs.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }

        if (listeEquipes != null)
        {
            listeEquipes.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }

        if (listeCoachs != null)
        {
            listeCoachs.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }

        if (listeCompetitions != null)
        {
            listeCompetitions.ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }



    #endregion

}
