/*
 * Lists teams without a coach whose championship is playable, and lets the coach apply to the
 * selected one. Awake localizes the texts and defines four grid columns. Remplir rebuilds the rows
 * and _Data, then swaps the grid for a message when no row was added. Applying schedules a
 * postulation event a few days after the current game date and shows a confirmation popup. Page
 * state is only the datagrid state, which RemplirBack restores after refilling.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Evenements;
using LibMETIER.IHM;
using LibSVC;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using LibSVC.Competitions;
using LibSVC.Comparaisons;
using LibSVC.Calendriers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SearchTeamController : MonoBehaviour, IPageBPM
{
    #region Accesseurs        

    /// <summary>
    /// Mirrors the rows added by Remplir and is used to count them. It is null until Remplir runs.
    /// </summary>
    private List<ListTeam> _Data;

    public ExtendedTextController Textblock_info;
    public Datagrid dataGrid1;
    public ExtendedButton button1;
    public ExtendedTextController textBlock_erreur;

    #endregion

    #region Main Method

    private void Awake()
    {
        try
        {
            //localisation
            this.Textblock_info.Text = Localisation.GetStringFromResources("RECHERCHER_CLUB_INFO");
            this.button1.SetText(Localisation.GetStringFromResources("RECHERCHER_CLUB_POSTULER"), true);

            //creation de la datagrid           
            dataGrid1.gameController = GameController.This;
            dataGrid1.ClearColumns();

            // Column order matters: index 1 is the team-name column sorted by Remplir. Only the
            // name and competition columns get header text.
            dataGrid1.AddColumn("columnLogoTeam", string.Empty, null, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnNameTeam", Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"), Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"), false, SizeTypes.Star, 1, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnFlag", string.Empty, null, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnCompetition", Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_CHAMPIONNAT"), Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_CHAMPIONNAT"), false, SizeTypes.Star, 1, 0, true, SortType.Ascending);

            // Stays disabled until dataGrid1_SelectionChanged reports a selected row.
            this.button1.IsEnabled = false;

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Methods

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    public void Remplir()
    {
        try
        {
            dataGrid1.ClearRows();
            _Data = new List<ListTeam>();

            var listeEquipesSansCoach = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeSansCoachs();
            // Sorted by short name before filtering, and the grid is sorted again on the name
            // column afterwards.
            listeEquipesSansCoach.Sort(ComparaisonEquipes.TrierEquipesParNomCourtAsc);
            for (int i = 0; i < listeEquipesSansCoach.Count; i++)
            {
                // Teams in unplayable championships are skipped, so _Data can hold fewer items
                // than the service returned.
                if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(listeEquipesSansCoach[i].ChampionnatId))
                {
                    ListTeam ev = new ListTeam(listeEquipesSansCoach[i]);

                    // Cells are added in the same order as the four columns defined in Awake.
                    RowData rowCele = dataGrid1.AddRow(ev);
                    rowCele.AddCellImageTeam(ev.EquipeObjet, Styles.LogoSize.Normal);
                    rowCele.AddCellHyperlink(ev.EquipeObjet);
                    rowCele.AddCellImageFlag(ev.PaysObjet, Styles.LogoSize.Normal);
                    rowCele.AddCellHyperlink(ev.CompetitionObjet);

                    _Data.Add(ev);
                }
            }

            dataGrid1.SetSorting(1, SortType.Ascending);

            VerifierLeNombreDeDonnees();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void VerifierLeNombreDeDonnees()
    {
        // An empty result hides the grid and shows two localized messages joined by a <BR> line
        // break.
        if (_Data.Count == 0)
        {
            textBlock_erreur.gameObject.SetActive(true);
            dataGrid1.gameObject.SetActive(false);
            textBlock_erreur.GetXamlHyperlink(LibLOCA.Localisation.GetStringFromResources("JOBS_NONE") + "<BR>" + Localisation.GetStringFromResources("JOBS_NONE_0"));
        }
        else
        {
            textBlock_erreur.gameObject.SetActive(false);
            dataGrid1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rows must exist before the saved grid state is applied. The cast expects the StateDatagridUC
    /// produced by GetState.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region IPageBPM implementation

    public StateUserControl GetState()
    {
        return new StateDatagridUC(dataGrid1.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #endregion

    #region Evenement

    public void button1_Click()
    {
        try
        {
            // SelectedIndex -1 means no row is selected.
            if (dataGrid1.SelectedIndex > -1)
            {
                ListTeam listeEquipeClub = (ListTeam)dataGrid1.SelectedRow.AssociatedObject;

                byte typeEquipe = 0;
                // Ids above 50000 give type 1; for example, 50001 gives 1 and 50000 stays 0. The
                // value is passed as the last argument of AjouterEvenement.
                if (listeEquipeClub.IdEquipe > 50000)
                {
                    typeEquipe = 1;
                }

                // Three days after the current game date plus the offset from random.Next(-1, 3);
                // an offset of -1, for example, gives two days later.
                DateTime dateEvenement = Partie_Memoire.DateActuelle.AddDays(3 + Partie_Memoire.random.Next(-1, 3));

                Evenements_SVC.AjouterEvenement(0, dateEvenement.Day, dateEvenement.Month, dateEvenement.Year, new LibSVC.Evenements.EnvoyerPostulation(), Partie_Memoire.Coach_id, listeEquipeClub.IdEquipe, typeEquipe);
                // The "#t1" placeholder in the confirmation text is replaced with the selected
                // team's name.
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("RECHERCHER_CLUB_POSTULATION_OK").Replace("#t1", listeEquipeClub.NomEquipe), Localisation.GetStringFromResources("POPUP_INFO"));
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("RECHERCHER_CLUB_ERREUR_SELECTION"), Localisation.GetStringFromResources("POPUP_INFO"));
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only enables the button; nothing here disables it again.
    /// </summary>
    public void dataGrid1_SelectionChanged(int index, object selectedObject)
    {
        if (dataGrid1.SelectedIndex > -1)
        {
            button1.IsEnabled = true;
        }
    }

    #endregion

    #region Object Methods

    public override string ToString()
    {
        return "rechercher_club";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

  
    #endregion
}
