/*
 * Builds the pregame statistics page. Init stores the match and the parent page, then Remplir
 * creates two "players to follow" panels and two team-stats panels, placing them in grid_conteneur
 * at rows 2 and 5, columns 0 and 2. Teams are ordered left to right by TYPE_AFFICHAGE_MATCHS. Each
 * stats panel lists the composition produced by the player panel of the same team, so the player
 * panels are filled first. Later refreshes, resizing and disposal are forwarded to these four
 * children.
 */
using System;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMEMOIRE.Options;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Assets.Scripts.UIElements;
using LibMEMOIRE.Partie;
using LibLOCA;

public class StatisticsPregameController : MonoBehaviour, IPageBPM, IDisposable
{

    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock2;
    public ExtendedGrid grid_conteneur;

    /// <summary>
    /// Left and right player panels; jae1 holds the team shown in column 0.
    /// </summary>
    MainPlayerPregameController jae1;
    MainPlayerPregameController jae2;
    /// <summary>
    /// Team stats panels; each one reuses the _composition of its matching player panel.
    /// </summary>
    TeamStatsPlayersController statsE1;
    TeamStatsPlayersController statsE2;

    public PregameController _parent;
    CalendrierMatch cm;

    /// <summary>
    /// Must precede Remplir, which reads cm for both team ids and the competition lookup.
    /// </summary>
    public void Init(CalendrierMatch _cm, PregameController parent)
    {
        this.cm = _cm;
        this._parent = parent;
    }


    public void Remplir()
    {
        try
        {
            #region Textes

            // The competition is resolved from the match parameters and the home team's sex.
            Competition comp = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, cm.Pays_id, Equipes_SVC.RechercherEquipeParId(cm.EquipeHome).Sexe);

            textBlock1.Text = Localisation.GetStringFromResources("PREMATCH_JOUEURS_A_SUIVRE");
            textBlock2.Text = Localisation.GetStringFromResources("STATLIGUE_INDIV_COMPLET");

            int e1_id = cm.EquipeHome;
            int e2_id = cm.EquipeAway;
            // Option 1 swaps the teams so the away team takes column 0, mirroring the scoreboard's
            // sides.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case 0:
                    break;
                case 1:
                    e1_id = cm.EquipeAway;
                    e2_id = cm.EquipeHome;
                    break;
            }
            #endregion            

            #region Joueurs à suivre

            GameObject mainPlayerAwayE1 = Instantiate(GameController.This.Prefabs.PregameMainPlayer);
            jae1 = mainPlayerAwayE1.GetComponent<MainPlayerPregameController>();
            jae1.Init(this, e1_id, this.cm);
            jae1.Remplir();
            // Stretched across the top of its cell with a top-centre pivot and zero offsets, so
            // the panel takes the full cell width.
            RectTransform rect6 = mainPlayerAwayE1.transform as RectTransform;
            rect6.anchorMin = new Vector2(0f, 1f);
            rect6.anchorMax = new Vector2(1f, 1f);
            rect6.pivot = new Vector2(0.5f, 1f);
            rect6.offsetMin = Vector2.zero;
            rect6.offsetMax = Vector2.zero;
            // The GetComponent result is used directly, so this prefab must carry a GridElement,
            // unlike the stats prefab below, which gets one added when missing.
            GridElement grid6 = mainPlayerAwayE1.GetComponent<GridElement>();
            grid6.row = 2; grid6.column = 0;
            // SetParent with false keeps the local layout values set above instead of preserving a
            // world position.
            mainPlayerAwayE1.transform.SetParent(grid_conteneur.transform, false);

            GameObject mainPlayerAwayE2 = Instantiate(GameController.This.Prefabs.PregameMainPlayer);
            jae2 = mainPlayerAwayE2.GetComponent<MainPlayerPregameController>();
            jae2.Init(this, e2_id, this.cm);
            jae2.Remplir();
            RectTransform rect7 = mainPlayerAwayE2.transform as RectTransform;
            rect7.anchorMin = new Vector2(0f, 1f);
            rect7.anchorMax = new Vector2(1f, 1f);
            rect7.pivot = new Vector2(0.5f, 1f);
            rect7.offsetMin = Vector2.zero;
            rect7.offsetMax = Vector2.zero;
            GridElement grid7 = mainPlayerAwayE2.GetComponent<GridElement>();
            grid7.row = 2; grid7.column = 2;
            mainPlayerAwayE2.transform.SetParent(grid_conteneur.transform, false);
            #endregion

            #region Stats Equipes

            GameObject teamStatsPlayersController = Instantiate(GameController.This.Prefabs.TeamStatsPlayers);
            statsE1 = teamStatsPlayersController.GetComponent<TeamStatsPlayersController>();
           
            statsE1.Init(true, true, true);
            // The team's stats load first, then its player rows come from jae1's composition,
            // which jae1.Remplir above has just filled.
            statsE1.Update(e1_id, false);
            statsE1.UpdatePlayers(jae1._composition, comp);
            RectTransform rect3 = teamStatsPlayersController.transform as RectTransform;
            // The stats panel stretches over its whole grid cell.
            rect3.anchorMin = Vector2.zero;
            rect3.anchorMax = Vector2.one;
            rect3.pivot = new Vector2(0.5f, 0.5f);
            GridElement grid3 = teamStatsPlayersController.GetComponent<GridElement>();
            if (grid3 == null)
            {
                grid3 = teamStatsPlayersController.AddComponent<GridElement>();
            }
            grid3.row = 5; grid3.column = 0;
            teamStatsPlayersController.transform.SetParent(grid_conteneur.transform, false);

            GameObject teamStatsPlayersController2 = Instantiate(GameController.This.Prefabs.TeamStatsPlayers);
            statsE2 = teamStatsPlayersController2.GetComponent<TeamStatsPlayersController>();
           
            statsE2.Init(true, true, true);
            statsE2.Update(e2_id, false);
            statsE2.UpdatePlayers(jae2._composition, comp);
            RectTransform rect4 = teamStatsPlayersController2.transform as RectTransform;
            rect4.anchorMin = Vector2.zero;
            rect4.anchorMax = Vector2.one;
            rect4.pivot = new Vector2(0.5f, 0.5f);
            GridElement grid4 = teamStatsPlayersController2.GetComponent<GridElement>();
            if (grid4 == null)
            {
                grid4 = teamStatsPlayersController2.AddComponent<GridElement>();
            }
            grid4.row = 5; grid4.column = 2;
            teamStatsPlayersController2.transform.SetParent(grid_conteneur.transform, false);
            #endregion

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region IPageBPM
    /// <summary>
    /// The page keeps no state to restore, so an empty state is returned and RemplirBack does
    /// nothing.
    /// </summary>
    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void RemplirBack(StateUserControl state)
    {
    }

    /// <summary>
    /// Null checks let a resize arrive before Remplir, or after Remplir stopped partway through an
    /// exception.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        if (jae1 != null) { jae1.ModifierLaTailleEnFonctionDeLaResolution(width, height); }
        if (jae2 != null) { jae2.ModifierLaTailleEnFonctionDeLaResolution(width, height); }
        if (statsE1 != null) { statsE1.ModifierLaTailleEnFonctionDeLaResolution(width, height); }
        if (statsE2 != null) { statsE2.ModifierLaTailleEnFonctionDeLaResolution(width, height); }
    }
    #endregion

    public void UpdateJoueursASuivre(CalendrierMatch cm)
    {
        // Tests the displayed sides, as jae1 holds e1_id; with TYPE_AFFICHAGE_MATCHS 1 the home
        // team is in jae2.
        int e1_id = Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == 1 ? cm.EquipeAway : cm.EquipeHome;
        int e2_id = Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == 1 ? cm.EquipeHome : cm.EquipeAway;
        if (e1_id == Partie_Memoire.Equipe_id || e1_id == Partie_Memoire.EquipeNationaleId)
        {
            jae1.Remplir();
            // The refresh here is called without the competition argument that Remplir passes.
            statsE1.UpdatePlayers(jae1._composition);
        }

        if (e2_id == Partie_Memoire.Equipe_id || e2_id == Partie_Memoire.EquipeNationaleId)
        {
            jae2.Remplir();
            statsE2.UpdatePlayers(jae2._composition);
        }

    }

    #region IDisposable Support

    /// <summary>
    /// Releases the four children through their Dispose methods and drops the parent reference; the
    /// GameObjects themselves are not destroyed here.
    /// </summary>
    public void Dispose()
    {
        if (jae1 != null) { jae1.Dispose(); }
        if (jae2 != null) { jae2.Dispose(); }
        if (statsE1 != null) { statsE1.Dispose(); }
        if (statsE2 != null) { statsE2.Dispose(); }
        this._parent = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
