/*
 * Lists the teams a coach has been under contract with, one row per contract, in a grid with a
 * season span, a team logo and a team name. Update(int, bool) loads the coach and normally calls
 * Remplir. Remplir reads the contract history, looks up each team, builds rows and then shows a
 * no-data message in place of the grid when none were added. GetState and RemplirBack save and
 * reapply the grid state for back navigation. Update must set _coach before Remplir, GetIdCoach or
 * RemplirBack is used.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;


public class CareerCoachController : MonoBehaviour, IPageCoach, IPageBPM
{
    #region Fields
    /// <summary>
    /// Null until Update(int, bool) runs. GetIdCoach and Remplir both read it.
    /// </summary>
    private Coach _coach;
    #endregion Fields

    #region Properties
    /// <summary>
    /// Holds only the rows actually added. Contracts whose team was not found are absent, so its
    /// count can be lower than the number of contracts.
    /// </summary>
    private List<ListCareerCoach> _DataClubs { get; set; }
    #endregion Properties

    public Datagrid dataGrid2;
    public ExtendedTextController textBlock_erreur;

    #region  Unity
    private void Awake()
    {
        dataGrid2.gameController = GameController.This;
        dataGrid2.ClearColumns();
        // The three columns match the three cells added per row in Remplir.
        dataGrid2.AddColumn("columnSeason", Localisation.GetStringFromResources("CARRIERE_T_0"), Localisation.GetStringFromResources("CARRIERE_T_0"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnLogo", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto, 35, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnTeamName", Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"), Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 0, true, SortType.Ascending, false);
    }

    void Start()
    {
    }

    void Update()
    {
    }
    #endregion

    /// <summary>
    /// Mets à jour l'IHM
    /// </summary>
    public void Update(int id_coach, bool refresh = true)
    {
        // With refresh false the coach is cached without rebuilding the grid.
        _coach = Coachs_SVC.RechercherCoachParId(id_coach);
        if (refresh)
        {
            Remplir();
        }
    }

    #region IPage
    public int GetIdCoach()
    {
        // Throws NullReferenceException if Update has not loaded a coach.
        return _coach.IdCoach;
    }
    /// <summary>
    /// Rempli la page lors d'un "Back"
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The grid is refilled before the saved state is applied. A state that is not a
            // StateDatagridUC throws InvalidCastException, which is caught and logged.
            Remplir();
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e)
        {
            // Logged and not rethrown, so the page keeps whatever rows were built.
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }
    public StateUserControl GetState()
    {
        return new StateDatagridUC(dataGrid2.SaveDatagridsState());
    }
    #endregion
    /// <summary>
    /// Remplit la page
    /// </summary>
    public void Remplir()
    {
        try
        {
            #region SPECIFIQUE

            // Grid and list are reset so each call rebuilds from scratch.
            dataGrid2.ClearRows();
            _DataClubs = new List<ListCareerCoach>();

            List<ContratCoach> lContrats = Contrats_SVC.RechercherHistoriqueEquipesCoach(_coach.IdCoach);
            for (int i = 0; i < lContrats.Count; i++)
            {
                // A contract whose team lookup returns null is skipped and gets no row.
                Equipe team = Equipes_SVC.RechercherEquipeParId(lContrats[i].Id_equipe);
                if(team!=null)
                {
                    // The end date is capped at the current game date. A contract ending after
                    // Partie_Memoire.DateActuelle is shown as ending at DateActuelle, while one
                    // that has already ended keeps its own end date.
                    ListCareerCoach lCC = new ListCareerCoach(team.NomCourtEquipe, lContrats[i].Id_equipe, lContrats[i].DateDebutContrat, lContrats[i].DateFinContrat > Partie_Memoire.DateActuelle ? Partie_Memoire.DateActuelle : lContrats[i].DateFinContrat);
                    RowData rowData = dataGrid2.AddRow(lCC);
                    // The start date is passed along with the season text, and column 0 is the one
                    // sorted below.
                    rowData.AddCellText(lCC.AffichageSaisons, false, lCC.DateDebut);
                    rowData.AddCellImageTeam(lCC.EquipeObjet, Styles.LogoSize.Normal, true);
                    rowData.AddCellHyperlink(lCC.EquipeObjet);

                    _DataClubs.Add(lCC);
                }
            }
            // Row order comes from this descending sort on the first column, not from the order of
            // the contract history.
            dataGrid2.Sort(0, SortType.Descending);     // tri par saison décroissante par défaut
            // Runs after the loop so it sees the final number of added rows.
            VerifierLeNombreDeDonnees();

            #endregion SPECIFIQUE
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }
    /// <summary>
    /// Vérifie le nombre de données pour l'affichage des erreurs et mettre le texte de l'erreur avec la locacote adéquat
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        // With no rows, the grid is hidden and a localized no-data message is shown. Otherwise the
        // message is hidden.
        if (_DataClubs.Count == 0)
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

    public bool CanStillBeDisplayed()
    {
        // Unconditionally true.
        return true;
    }

    /// <summary>
    /// Empty body, so resolution changes are ignored.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }
    #region IPageControleur
    public bool CanBeRemovedFromGridCenter()
    {
        // Unconditionally true.
        return true;
    }
    #endregion
}
