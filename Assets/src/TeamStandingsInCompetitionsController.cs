/*
 * Team page listing the team's standing in each competition it is entered in. The Update overloads
 * load the team by id and call Remplir, which clears the grid and rebuilds it. Each competition
 * other than cups and friendlies that yields a situation gets a TeamSituation block in a new
 * Auto-sized grid row, followed by a separator row when more competitions remain.
 */
using LibLOCA;
using LibMETIER;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Competitions;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamStandingsInCompetitionsController : MonoBehaviour, IPageBPM, IPageEquipe
{
    public Assets.Scripts.UIElements.ExtendedGrid grid_situation;

    /// <summary>
    /// Set by both Update overloads and read by GetIdEquipe and RemplirSituation, so an Update must
    /// run first.
    /// </summary>
    private LibMETIER.Equipes.Equipe _equipe = null;

    /// <summary>
    /// Empty per-frame Unity message. The overloads below take arguments and are called directly,
    /// not by the engine.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// With refresh false only the team is swapped, and the grid keeps showing the previous team
    /// until Remplir is called.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        _equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
        if (refresh)
        {
            Remplir();
        }
    }

    public void Remplir()
    {
        try
        {
            RemplirSituation();
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        Remplir();
    }

    /// <summary>
    /// Returns a fresh default state, and RemplirBack ignores the state it is given. Returning to
    /// this page therefore always rebuilds from _equipe.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        return new LibMETIER.IHM.StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public override string ToString()
    {
        return "classements_equipe";
    }

    public void Update(int id_equipe)
    {
        _equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
        Remplir();
    }

    public int GetIdEquipe()
    {
        return _equipe.IdEquipe;
    }

    private void RemplirSituation()
    {
        try
        {
            // Both old children and row definitions are cleared so new rows start again at index
            // 0.
            GameController.This.Prefabs.ClearChildren(grid_situation.gameObject);
            grid_situation.Rows.Clear();

            List<LibMETIER.Competitions.Competition> comps_engagees = Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(_equipe);
            for (int i = 0; i < comps_engagees.Count; i++)
            {
                // Cups and friendlies are skipped because they have no standing to chart.
                if (comps_engagees[i].TypeCompetition != ETypeCompetition.COUPE && comps_engagees[i].TypeCompetition != ETypeCompetition.AMICAUX)
                {
                    LibMETIER.Competitions.Phases.TupleSituationTeamInCompetition situation_equipe = LibSVC.Equipes.Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(_equipe, comps_engagees[i], true);
                    // A null situation or a null Item1 adds no row. Item1 is the competition
                    // handed to the block.
                    if (situation_equipe != null && situation_equipe.Item1 != null)
                    {
                        // Init fills the block before it is parented into the grid.
                        TeamSituationController ligne = Instantiate<GameObject>(GameController.This.Prefabs.TeamSituation).GetComponent<TeamSituationController>();
                        ligne.Init(_equipe, situation_equipe.Item1);
                        GameController.This.Prefabs.ResetTransformStretch(ligne.gameObject);

                        grid_situation.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, 0));
                        Assets.Scripts.UIElements.GridElement ligne_element = ligne.GetComponent<Assets.Scripts.UIElements.GridElement>();
                        // The row definition is added first so Count - 1 is that new row's index.
                        ligne_element.row = grid_situation.Rows.Count - 1;
                        // Passing false keeps the local transform just reset by
                        // ResetTransformStretch instead of preserving world position.
                        ligne.transform.SetParent(grid_situation.transform, false);

                        // Tested against the full competition list, so a separator follows this
                        // row whenever any competition comes later, even one that adds no row.
                        if (i < comps_engagees.Count - 1)
                        {
                            grid_situation.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, 0));
                            SeparatorController barre_sep = Instantiate<GameObject>(GameController.This.Prefabs.Separator).GetComponent<SeparatorController>();
                            barre_sep.color = ColorSeparator.White;
                            Assets.Scripts.UIElements.GridElement barre_sep_element = barre_sep.GetComponent<Assets.Scripts.UIElements.GridElement>();
                            barre_sep_element.row = grid_situation.Rows.Count - 1;
                            barre_sep.transform.SetParent(grid_situation.transform, false);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
