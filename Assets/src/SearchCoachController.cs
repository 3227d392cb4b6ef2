/*
 * Fills a data grid with one row per coach from a list handed over by Init. Each row shows the
 * coach's name link, flag, age, club logo and link, national team logo and link, and renown stars.
 * Init only stores the list, and Remplir rebuilds the columns and rows from it, so Init must run
 * before Remplir. GetState saves the grid's state, and RemplirBack rebuilds the grid and then
 * reapplies such a saved state. Errors in both fill methods are logged to Monitoring instead of
 * being thrown.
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
using LibMETIER.Coachs;



public class SearchCoachController : MonoBehaviour, IPageBPM
{
    #region Variable

    /// <summary>
    /// Coaches to show, set only by Init and read by Remplir. While it is null, Remplir throws on
    /// Count after clearing the rows, and its catch logs the error, so the grid has columns but no
    /// rows.
    /// </summary>
    private List<Coach> _coachs;

    /// <summary>
    /// Copy of the game's current date, taken again on each Remplir.
    /// </summary>
    private DateTime _dateRafraichissement;

    /// The data grid view3
    public Datagrid dataGridView3;
    #endregion

    #region PROPRIETE(S)

    /// <summary>
    /// Row objects built by the last Remplir, in the order their rows were added. Each fill
    /// replaces it with a new list.
    /// </summary>
    private List<ListCoach> _DataCoach { get; set; }

    #endregion



    #region METHODE

    private void Awake()
    {
    }


    /// <summary>
    /// Keeps a reference to the caller's list, so later changes to that list show up on the next
    /// Remplir.
    /// </summary>
    public void Init(List<Coach> coachs)
    {
        _coachs = coachs;
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Datagrid
            this.Remplir();

            // This runs after Remplir because Remplir clears the columns and rows and ends by
            // setting the default sort, and those steps would overwrite a state restored before
            // them. The cast fails for any state that is not a StateDatagridUC, and the catch logs
            // that failure.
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
        // Wraps the grid's saved state in the StateDatagridUC type that RemplirBack casts back to.
        return new StateDatagridUC(dataGridView3.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

	public void Remplir()
    {
        // The tooltip array has one entry per column, and the AddColumn calls below use it in
        // column order. Entries 3 and 5 are empty for the two logo columns.
        try
        {
            // Datagrid
            String[] datatip = {
								  Localisation.GetStringFromResources("LISTE_AFFICHAGE_NOM"),
								  Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"),
								  Localisation.GetStringFromResources("LISTE_COLONNE_AGE"),
                                  String.Empty,
								  Localisation.GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"),
                                  string.Empty,
                                  Localisation.GetStringFromResources("EQUIPE_NATIONALE"),
                                  Localisation.GetStringFromResources("COACH_RENOMMEE"),
							    };

            dataGridView3.gameController = GameController.This;

            // Columns are cleared and added again on every fill, so repeated calls don't stack
            // them. Only the name column is Star-sized, and only renown starts in descending
            // order.
            dataGridView3.ClearColumns();
            dataGridView3.AddColumn("columnName", Localisation.GetStringFromResources("LISTE_NOM"), datatip[0], true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnNationality", Localisation.GetStringFromResources("LISTE_NAT"), datatip[1], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnAge", Localisation.GetStringFromResources("LISTE_COLONNE_AGE"), datatip[2], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGridView3.AddColumn("columnClubLogo", string.Empty, datatip[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnClubName", Localisation.GetStringFromResources("LISTE_CLUB"), datatip[4], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnNationalLogo", string.Empty, datatip[5], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnNationalName", Localisation.GetStringFromResources("EQUIPE_NATIONALE"), datatip[6], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGridView3.AddColumn("columnRenown", Localisation.GetStringFromResources("COACH_RENOMMEE_ABREV"), datatip[7], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);

            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Rows are cleared before the loop, so each fill shows exactly the current list.
            dataGridView3.ClearRows();
            _DataCoach = new List<ListCoach>();
            for(int loop = 0; loop < _coachs.Count; ++loop)
            {
                // Cells must be added in the same order as the columns above, one per column:
                // eight cells for eight columns. For a coach aged 52, the age cell shows "52" and
                // is also given the number 52 itself.
                ListCoach playerRow = new ListCoach(_coachs[loop]);
                RowData dataRow = dataGridView3.AddRow(playerRow);
                dataRow.AddCellHyperlink(playerRow.CoachObjet);
                dataRow.AddCellImageFlag(playerRow.PaysObjet, Styles.LogoSize.Normal, true);
                dataRow.AddCellText(playerRow.Age.ToString(), false, playerRow.Age);
                dataRow.AddCellImageTeam(playerRow.EquipeObjet, Styles.LogoSize.Normal, true);
                dataRow.AddCellHyperlink(playerRow.EquipeObjet);
                dataRow.AddCellImageTeam(playerRow.EquipeNationaleObjet, Styles.LogoSize.Normal, true);
                dataRow.AddCellHyperlink(playerRow.EquipeNationaleObjet);
                // Renown is read from the coach object itself, not from a ListCoach property.
                dataRow.AddCellStars(playerRow.CoachObjet.Renomee);

                _DataCoach.Add(playerRow);
            }

            // Applied only after all rows exist: it sorts on column 0, the name column, in
            // ascending order.
            dataGridView3.SetSorting(0, SortType.Ascending);
        }
        catch (Exception ex)
        {
            // The error is logged with the type and method name and not rethrown. A failure
            // partway through the loop leaves the rows added so far in the grid.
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
