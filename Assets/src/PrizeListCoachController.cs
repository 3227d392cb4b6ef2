/*
 * Lists a coach's trophies in a six-column datagrid, or shows a no-data message when none qualify.
 * Awake defines the columns once. Update loads the coach by id and, unless told otherwise, calls
 * Remplir, which rebuilds the rows from the coach's trophies, records them in _DataTitres and
 * sorts them by season. VerifierLeNombreDeDonnees then chooses between the grid and the message.
 * GetState and RemplirBack save the grid's own state and restore it after a refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.IHM;
using LibMETIER.Coachs;
using LibMETIER.Contrats;
using LibSVC.Coachs;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibMETIER.Equipes;
using LibSVC.Contrats;
using LibMETIER.Joueurs;
using Assets.Scripts.UIElements;
using LibSVC.Competitions;
using LibMETIER.Competitions;
    
public class PrizeListCoachController : MonoBehaviour, IPageBPM,IPageCoach {

    public Datagrid dataGrid_titres;
    public ExtendedTextController textBlock_erreur;

    private Coach _coach;

    /// <summary>
    /// Holds the trophies actually shown and is rebuilt on every Remplir; its count decides whether
    /// the grid or the message appears.
    /// </summary>
    private List<ListTitleTeam> _DataTitres
    {
        get;
        set;
    }

    #region Initialisation

    void Awake()
    {
        dataGrid_titres.gameController = GameController.This;

        // The column list is cleared before the six columns are added; their order fixes the cell
        // order in Remplir and makes the season column index 5.
        dataGrid_titres.ClearColumns();

        dataGrid_titres.AddColumn("columnPosition", Localisation.GetStringFromResources("POSITION"),
                                Localisation.GetStringFromResources("CLASSEMENT_POSITION"), true, SizeTypes.Custom, 75.0f, 0, true, SortType.Ascending, false);
        dataGrid_titres.AddColumn("columnImageCompetition", string.Empty, null, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        dataGrid_titres.AddColumn("columnCompetitionName", Localisation.GetStringFromResources("COMPOSITION_NOM"),
                                Localisation.GetStringFromResources("COMPOSITION_NOM"), true, SizeTypes.Star, 110, 0, true, SortType.Ascending, false);
        dataGrid_titres.AddColumn("columnImageTeam", string.Empty, null, true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        dataGrid_titres.AddColumn("columnTeam", Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                                Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"), true, SizeTypes.Star, 110.0f, 0, true, SortType.Ascending, false);
        dataGrid_titres.AddColumn("columnSeason", Localisation.GetStringFromResources("CARRIERE_0"),
                                Localisation.GetStringFromResources("CARRIERE_0"), true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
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

    #region Public

    public void Remplir()
    {
        try { 
        dataGrid_titres.ClearRows();

        _DataTitres = new List<ListTitleTeam>();

        // Trophies are ordered newest first by Saison_debut before any filtering.
        List<Trophee> trophees = LibSVC.Competitions.Trophee_SVC.RechercherTropheesParCoach(_coach.IdCoach).OrderByDescending(u => u.Saison_debut).ToList();

        for (int i = 0; i < trophees.Count; i++)
        {
            // A trophy is kept if either its competition or its club team is found; it is dropped
            // only when both lookups return null.
            if (Competitions_SVC.RechercherCompetitionParId(trophees[i].IdCompetition) != null ||
                LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trophees[i].IdEquipe) != null)
            {
                ListTitleTeam title = new ListTitleTeam(trophees[i]);

                // Cells are added in column order: position, competition logo and link, team logo
                // and link, then season; the season cell also carries SaisonDebut alongside its
                // text.
                RowData rData = dataGrid_titres.AddRow(title, null);

                rData.AddCellText(title.Position.ToString(),false, title.Position);
                rData.AddCellImageCompetition(title.CompetitionObjet, Styles.LogoSize.Normal);
                rData.AddCellHyperlink(title.CompetitionObjet);
                rData.AddCellImageTeam(title.EquipeObjet, Styles.LogoSize.Normal);
                rData.AddCellHyperlink(title.EquipeObjet);
                rData.AddCellText(title.Saison, false, title.SaisonDebut);

                _DataTitres.Add(title);
            }
        }

        // Once every row exists, the grid is sorted descending on column 5, the season.
        dataGrid_titres.SetSorting(5, SortType.Descending);
        // If an exception occurs earlier in the loop, this check is skipped and the grid and
        // message keep their previous visibility.
        VerifierLeNombreDeDonnees();

        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();

            // The rows must exist before the saved state is applied. A state that is not a
            // StateDatagridUC throws InvalidCastException here and is logged after the refill has
            // already run.
            dataGrid_titres.RestoreStateDatagrid(((StateDatagridUC)state).State);

        }
        catch (Exception e)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        // Pairs with RemplirBack by wrapping the datagrid's own saved state.
        return new StateDatagridUC(dataGrid_titres.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }
    #endregion

    #region Private

    private void VerifierLeNombreDeDonnees()
    {
        // When no trophy is shown, the grid is hidden and the localized no-data text is displayed;
        // otherwise the message is hidden.
        if (_DataTitres.Count == 0)
        {
            dataGrid_titres.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            dataGrid_titres.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        
    }

    #endregion

    #region IPageCoach
    /// <summary>
    /// Loads the coach by id; with refresh false, filling waits until Remplir is called.
    /// </summary>
    public void Update(int id_coach,bool refresh=true)
    {
        _coach = Coachs_SVC.RechercherCoachParId(id_coach);

        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Throws NullReferenceException if Update has not set _coach yet.
    /// </summary>
    public int GetIdCoach()
    {
        return _coach.IdCoach;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public override string ToString()
    {
        return "palmares_coach";
    }
    #endregion
}
