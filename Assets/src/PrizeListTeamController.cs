/*
 * Shows a team's trophy list in a sortable grid, one row per title with its placing, competition
 * logo, competition link and season. Update loads the team by id and by default refills at once.
 * Remplir queries the trophies, skips those whose competition cannot be found, and then shows
 * either the grid or a no-data message. The saved state is the grid's own state, applied again
 * after a fresh Remplir.
 */
using Assets.Scripts.UIElements;
using LibCONSTANTES.IHM;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibLOCA;

public class PrizeListTeamController : MonoBehaviour, IPageBPM, IPageEquipe
{
    private LibMETIER.Equipes.Equipe _equipe;

    public Datagrid dataGrid2;
    public ExtendedTextController textBlock_erreur;

    private List<ListTitleTeam> _DataTitre { get; set; }

    /// <summary>
    /// Columns are created once when the object wakes, in the order 0 position, 1 logo, 2
    /// competition name, 3 season; Remplir adds its cells in that order and sorts on index 3.
    /// </summary>
    void Awake()
    {
        dataGrid2.gameController = GameController.This;
        dataGrid2.ClearColumns();

        dataGrid2.AddColumn("columnPosition", Localisation.GetStringFromResources("POSITION"), Localisation.GetStringFromResources("CLASSEMENT_POSITION"), true, Assets.Scripts.UIElements.SizeTypes.Custom, 75);
        dataGrid2.AddColumn("columnImageCompetition", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto);
        dataGrid2.AddColumn("columnCompetitionName", Localisation.GetStringFromResources("COMPOSITION_NOM"), Localisation.GetStringFromResources("COMPETITION_NOM"), true, Assets.Scripts.UIElements.SizeTypes.Star, 110);
        dataGrid2.AddColumn("columnSeason", Localisation.GetStringFromResources("CARRIERE_0"), Localisation.GetStringFromResources("CARRIERE_0"), true, Assets.Scripts.UIElements.SizeTypes.Auto);
    }

    void Start()
    {

    }

    void Update()
    {
        
    }

    public void Remplir()
    {
        try
        {
            dataGrid2.ClearRows();
            _DataTitre = new List<ListTitleTeam>();

            // The service result is sorted again by Saison_debut, newest first, before rows are
            // built.
            List<Trophee> trophees = Trophee_SVC.RechercherTropheesParSaisonDesc(_equipe.IdEquipe).OrderByDescending(u => u.Saison_debut).ToList();
            if(trophees.Count > 0)
            {
                for (int i = 0; i < trophees.Count; i++)
                {
                    // A trophy whose competition id does not resolve gets no row and is not added
                    // to _DataTitre, so the row count can be lower than the trophy count.
                    if (Competitions_SVC.RechercherCompetitionParId(trophees[i].IdCompetition) == null)
                        continue;

                    ListTitleTeam data = new ListTitleTeam(trophees[i]);
                    RowData rowData = dataGrid2.AddRow(data);

                    rowData.AddCellText(data.Position.ToString(), false, data.Position, true);

                    rowData.AddCellImageCompetition(data.CompetitionObjet, Styles.LogoSize.Normal, true);
                    rowData.AddCellHyperlink(data.CompetitionObjet, true);

                    // The season label is shown while SaisonDebut is passed with it, the same
                    // column the grid is sorted on below.
                    rowData.AddCellText(data.Saison, false, data.SaisonDebut, true);

                    _DataTitre.Add(data);
                }
            }

            // Default order is the season column, descending, so the latest titles come first.
            dataGrid2.SetSorting(3, SortType.Descending);
            VerifierLeNombreDeDonnees();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Reloads rows for the current team first, so the saved grid state is applied to freshly built
    /// rows.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        return (new StateDatagridUC(dataGrid2.SaveDatagridsState()));
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Runs after every fill: an empty list, including one where every trophy was skipped, hides
    /// the grid and shows the localized no-data text in its place.
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        if (_DataTitre.Count == 0)
        {
            dataGrid2.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            dataGrid2.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }

    public override string ToString()
    {
        return "palmares_equipe";
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Must run before Remplir or GetIdEquipe, both of which read _equipe; passing refresh false
    /// changes the team without reloading the grid.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
        if (refresh)
            Remplir();
    }

    public int GetIdEquipe()
    {
        return _equipe.IdEquipe;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
