/*
 * Builds a two-team recent-results panel for one match inside a grid. Init stores the match, then
 * Remplir clears the grid and instantiates one team-details prefab per side plus a separator
 * between them. A display option decides which team goes on top. The team panels sit at grid rows
 * 0 and 2 with the separator in row 1, and any failure is logged rather than thrown. The other
 * page-interface members keep no state and either do nothing or return fixed values.
 */
using LibMETIER.IHM;
using System;
using UnityEngine;
using LibMETIER.Calendrier;
using LibMEMOIRE.Options;
using LibTRANSVERSE.Helper;

public class LastGamesPregameController : MonoBehaviour, IPageBPM, IDisposable {

    public Assets.Scripts.UIElements.ExtendedGrid grid_conteneur;

    /// <summary>
    /// Set only by Init. Remplir reads it without a null check, so calling Remplir first throws and
    /// ends in the logged catch.
    /// </summary>
    private CalendrierMatch cm;

    public LastGamesPregameController() {

    }

    public void Init(CalendrierMatch _cm) {
        cm = _cm;
    }

    public void Remplir() {
        try {
            // Clearing first lets Remplir run again without stacking duplicate panels in the grid.
            GameController.This.Prefabs.ClearChildren(grid_conteneur.gameObject);

            int _idEquipeHome = cm.EquipeHome;
            int _idEquipeAway = cm.EquipeAway;

            // Option 1 swaps the sides so the away team takes the top row; 0 and any other value
            // keep home on top.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS) {
                case 0:
                    // home / away
                    break;
                case 1:
                    _idEquipeHome = cm.EquipeAway;
                    _idEquipeAway = cm.EquipeHome;
                    break;
            }

            GameObject goHome = GameObject.Instantiate(GameController.This.Prefabs.TeamLastGamesDetails);
            LastGamesTeamController LGTCHome = goHome.GetComponent<LastGamesTeamController>();
            LGTCHome.Init(true);
            LGTCHome.Update(_idEquipeHome, false);
            LGTCHome.Remplir();
            // Anchors from zero to one with a centred pivot and zero offset make the panel fill
            // whatever cell the grid gives it.
            var rectTransformHome = (RectTransform)goHome.transform;
            rectTransformHome.anchorMin = Vector2.zero;
            rectTransformHome.anchorMax = Vector2.one;
            rectTransformHome.pivot = new Vector2(0.5f, 0.5f);
            rectTransformHome.anchoredPosition = Vector2.zero;
            Assets.Scripts.UIElements.GridElement GEHome = goHome.AddComponent<Assets.Scripts.UIElements.GridElement>();
            GEHome.row = 0;
            GEHome.column = 0;
            goHome.SetActive(true);
            // Passing false keeps the local layout values just set instead of adjusting them to
            // preserve world position.
            goHome.transform.SetParent(grid_conteneur.transform, false);

            GameObject goAway = GameObject.Instantiate(GameController.This.Prefabs.TeamLastGamesDetails);
            LastGamesTeamController LGTCAway = goAway.GetComponent<LastGamesTeamController>();
            LGTCAway.Init(true);
            LGTCAway.Update(_idEquipeAway, false);
            LGTCAway.Remplir();
            var rectTransformAway = (RectTransform)goAway.transform;
            rectTransformAway.anchorMin = Vector2.zero;
            rectTransformAway.anchorMax = Vector2.one;
            rectTransformAway.pivot = new Vector2(0.5f, 0.5f);
            rectTransformAway.anchoredPosition = Vector2.zero;
            Assets.Scripts.UIElements.GridElement GEAway = goAway.AddComponent<Assets.Scripts.UIElements.GridElement>();
            GEAway.row = 2;
            GEAway.column = 0;
            goAway.SetActive(true);
            goAway.transform.SetParent(grid_conteneur.transform, false);

            GameObject goSeparator = GameObject.Instantiate(GameController.This.Prefabs.Separator);
            SeparatorController sc = goSeparator.GetComponent<SeparatorController>();
            sc.color = ColorSeparator.White;
            var rectTransformSeparator = (RectTransform)goSeparator.transform;
            // The left-middle anchor and pivot keep the separator at its own width pinned to the
            // left edge, since it is not stretched to the row.
            rectTransformSeparator.anchorMin = new Vector2(0f, 0.5f);
            rectTransformSeparator.anchorMax = new Vector2(0f, 0.5f);
            rectTransformSeparator.pivot = new Vector2(0f, 0.5f);
            // The separator's GridElement is read from the prefab rather than added, so the prefab
            // must already carry one or the next line throws.
            Assets.Scripts.UIElements.GridElement GESeparator = goSeparator.GetComponent<Assets.Scripts.UIElements.GridElement>();
            GESeparator.row = 1;
            GESeparator.IsStretchedToRow = false;
            GESeparator.margin = MarginTypes.MarginSeparatorRight;
            goSeparator.transform.SetParent(grid_conteneur.transform, false);

        } catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); }
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state) {

    }

    /// <summary>
    /// Returns a fresh empty state each time, and RemplirBack ignores any state, so nothing is
    /// restored when the page is shown again.
    /// </summary>
    public StateUserControl GetState() {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed() {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) {
        
    }

    public void Dispose() {

    }

    public bool CanBeRemovedFromGridCenter() {
        return true;
    }
}
