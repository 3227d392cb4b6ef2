/*
 * Shows a given list of Equipe objects in a Datagrid, with team logo, name, nationality,
 * competition logo and competition columns. Init must supply the list before Remplir rebuilds the
 * columns and adds one row per team. RemplirBack refills the grid and then reapplies a saved grid
 * state, which GetState captures.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMEMOIRE.Partie;
using LibSVC;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class SearchTeamByNameController : MonoBehaviour, IPageBPM
{
    private List<Equipe> _equipes;

    /// <summary>
    /// Taken from Partie_Memoire.DateActuelle.CreerCopieDate on each fill.
    /// </summary>
    private DateTime _dateRafraichissement;

    public SearchTeamByNameController()
    {
    }

    /// <summary>
    /// Rebuilt on each fill, with one ListTeam per row in the same order as _equipes.
    /// </summary>
    private List<ListTeam> _DataEquipe { get; set; }

    private void Awake()
    {
    }

    public Datagrid dataGridView2;

    public void Init(List<Equipe> equipe)
    {
        _equipes = equipe;
    }

    /// <summary>
    /// Création du tableau des résultats
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            // The state is applied after Remplir because Remplir clears the columns and rows,
            // which would wipe a restore done first. A state that is not a StateDatagridUC throws
            // on the cast, and the catch logs it.
            dataGridView2.RestoreStateDatagrid((StateDatagridUC) state);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}");
        }
    }

    public StateUserControl GetState()
    {
        // Produces the state that RemplirBack later casts back to StateDatagridUC.
        return new StateDatagridUC(dataGridView2.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void Remplir()
    {
        try
        {
            // These texts are passed as the third AddColumn argument for the name, nationality and
            // competition columns, at indexes 0, 1 and 2.
            string[] listeDescriptionEquipe = { Localisation.GetStringFromResources(StrLocalisationResources.LISTE_AFFICHAGE_NOM),  Localisation.GetStringFromResources(StrLocalisationResources.LISTE_AFFICHAGE_NAT),Localisation.GetStringFromResources(StrLocalisationResources.SEARCH_CHAMPIONNAT)};

            dataGridView2.gameController = GameController.This;

            // Columns are cleared before being added, so repeated fills do not duplicate them.
            dataGridView2.ClearColumns();

            dataGridView2.AddColumn("columnLogo", string.Empty, null,
                true,
                SizeTypes.Auto, 0);
            
            // Only the name column uses SizeTypes.Star; the other columns use Auto.
            dataGridView2.AddColumn("columnName", Localisation.GetStringFromResources(StrLocalisationResources.LISTE_NOM), listeDescriptionEquipe[0],
                true,
                SizeTypes.Star, 0, 200);

            dataGridView2.AddColumn("columnNat", Localisation.GetStringFromResources(StrLocalisationResources.LISTE_NAT), listeDescriptionEquipe[1],
                true,
                SizeTypes.Auto, 0);

            dataGridView2.AddColumn("columnLogoCompetition", string.Empty, null,
                true,
                SizeTypes.Auto, 0);

            dataGridView2.AddColumn("columnCompetition", Localisation.GetStringFromResources(StrLocalisationResources.SEARCH_CHAMPIONNAT), listeDescriptionEquipe[2],
                true,
                SizeTypes.Auto, 0);
            _dateRafraichissement = Partie_Memoire.DateActuelle.CreerCopieDate();
            dataGridView2.ClearRows();

            _DataEquipe = new List<ListTeam>();

            for (int i = 0; i < _equipes.Count; i++)
            {
                var data = new ListTeam(_equipes[i]);

                var row = dataGridView2.AddRow(data);

                // Cells are added in column order, so each row's five cells line up with the five
                // columns above, and reordering either side breaks that alignment.
                row.AddCellImageTeam(data.EquipeObjet);
                row.AddCellHyperlink(data.EquipeObjet);

                row.AddCellImageFlag(data.PaysObjet);
                row.AddCellImageCompetition(data.CompetitionObjet);
                row.AddCellHyperlink(data.CompetitionObjet);

                _DataEquipe.Add(data);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}");
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(Double width, Double height)
    {

    }

    /// <summary>
    /// Always true here, unlike SearchPlayerController, which always returns false.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
