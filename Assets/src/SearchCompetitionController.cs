/*
 * Fills a data grid with one row per competition from a list handed over by Init. Each row shows a
 * logo, a name link, a country flag and reputation stars. Init only stores the list, and Remplir
 * rebuilds the columns and rows from it, so Init must run first. GetState and RemplirBack save the
 * grid's state and restore it after a rebuild, and errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;

using LibLOCA;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;

using LibSVC.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using Assets.Scripts;
using UnityEngine;
using LibMETIER.Competitions;
using UnityEngine.UI;
using LibMETIER.Dates;

using LibMETIER.IHM;



public class SearchCompetitionController : MonoBehaviour, IPageBPM
{
    #region Variable

    /// <summary>
    /// Set only by Init. While it is null, Remplir fails on Count after the rows are cleared, and
    /// the catch logs the error.
    /// </summary>
    private List<Competition> _competitions;

    private DateTime _dateRafraichissement;

    /// The data grid view3
    public Datagrid dataGridView3;
    #endregion

    #region PROPRIETE(S)

    private List<ListCompetitions> _DataCompetitions { get; set; }

    #endregion



    #region METHODE

    private void Awake()
    {
    }


    public void Init(List<Competition> competitions)
    {
        _competitions = competitions;
    }

    public void RemplirBack(StateUserControl state)
    {

        try
        {
            this.Remplir();

            // Restoring after Remplir lets the saved state replace the columns, rows and default
            // sort that Remplir has just reset.
            this.dataGridView3.RestoreStateDatagrid((StateDatagridUC)state);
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
        return new StateDatagridUC(dataGridView3.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }



    public void Remplir()
    {
        try
        {
            // Datagrid
            dataGridView3.gameController = GameController.This;

            dataGridView3.ClearColumns();
            // The logo column has no header and a null tooltip. The four columns match, in order,
            // the four cells added per row in the loop below.
            dataGridView3.AddColumn("columnLogo", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnName", Localisation.GetStringFromResources("LISTE_NOM"), Localisation.GetStringFromResources("COMPETITION_NOM"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnCountry", Localisation.GetStringFromResources("LISTE_NAT"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnRenown", Localisation.GetStringFromResources("COMPETITION_RENOMMEE_ABREV"), Localisation.GetStringFromResources("COMPETITION_RENOMMEE"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);

            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            dataGridView3.ClearRows();
            _DataCompetitions = new List<ListCompetitions>();
            for (int loop = 0; loop < _competitions.Count; ++loop)
            {
                // Each row takes exactly four cells in column order: logo, name link, flag and
                // stars from the competition's Reputation.
                ListCompetitions playerRow = new ListCompetitions(_competitions[loop]);
                RowData dataRow = dataGridView3.AddRow(playerRow);
                dataRow.AddCellImageCompetition(playerRow.CompetitionObjet, Styles.LogoSize.Normal, true);
                dataRow.AddCellHyperlink(playerRow.CompetitionObjet);
                dataRow.AddCellImageFlag(playerRow.PaysObjet, Styles.LogoSize.Normal, true);
                dataRow.AddCellStars(playerRow.CompetitionObjet.Reputation);

                _DataCompetitions.Add(playerRow);
            }

           
            // Sorting targets column 0, which in this grid is the logo column.
            dataGridView3.SetSorting(0, SortType.Ascending);
        }
        catch (Exception ex)
        {
            // The error is logged and not rethrown, and any rows already added stay in the grid.
            Monitoring.Exception(ex,
                                    GetType() + " > " +
                                    MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion

}
