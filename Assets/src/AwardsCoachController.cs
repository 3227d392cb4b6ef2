/*
 * Shows a coach's individual awards in a datagrid with season, award, team and competition
 * columns. Awake declares the six columns once. Update(int, bool) loads the coach and, unless told
 * not to, calls Remplir, which rebuilds every row from the award service and then shows a no-data
 * message in place of the grid when nothing was added. GetState and RemplirBack save and reapply
 * the grid state for back navigation, with Remplir always running before the restore. Update must
 * set _coach before Remplir, GetIdCoach or RemplirBack is used.
 */
using LibLOCA;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class AwardsCoachController : MonoBehaviour, IPageBPM, IPageCoach
{
    #region Fields
    /// <summary>
    /// Set only by Update(int, bool) and null until then, so GetIdCoach and Remplir depend on
    /// Update having run first.
    /// </summary>
    private Coach _coach;
    #endregion Fields

    #region Properties
    /// <summary>
    /// Holds the awards added by the last Remplir, and its count decides whether the grid or the
    /// error text is shown.
    /// </summary>
    private List<ListAward> _DataPalmares { get; set; }
    #endregion Properties

    public Datagrid dataGrid2;
    public ExtendedTextController textblock_erreur;

    #region  Unity
    private void Awake()
    {
        dataGrid2.gameController = GameController.This;
        dataGrid2.ClearColumns();
        // Columns are declared in the same order as each row's cells are added in Remplir, six of
        // each, so changing one side without the other misaligns the cells.
        dataGrid2.AddColumn("columnSeason", Localisation.GetStringFromResources("CARRIERE_T_0"), Localisation.GetStringFromResources("CARRIERE_T_0"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnAwardName", Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"), Localisation.GetStringFromResources("RECOMPENSE_SINGULIER"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
        // Logo columns have an empty header and sit just before the name column they pair with.
        dataGrid2.AddColumn("columnLogoTeam", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto, 35, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnTeamName", Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), Localisation.GetStringFromResources("JOUEUR_DETAIL_CLUB"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnLogoCompetition", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto, 35, 0, true, SortType.Ascending, false);
        dataGrid2.AddColumn("columnCompetitionName", Localisation.GetStringFromResources("COMPETITION"), Localisation.GetStringFromResources("COMPETITION"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 0, true, SortType.Ascending, false);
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
    public void Update(int id_coach, bool remplir = true)
    {
        // Overload taking a coach id, distinct from the parameterless Unity callback. With remplir
        // false it only caches the coach and leaves the grid as it is.
        _coach = Coachs_SVC.RechercherCoachParId(id_coach);
        if (remplir)
        {
            Remplir();
        }
    }

    #region IPageBPM
    public bool CanStillBeDisplayed()
    {
        // Unconditionally true.
        return true;
    }
    public int GetIdCoach()
    {
        // Throws NullReferenceException if Update has not yet loaded a coach.
        return _coach.IdCoach;
    }

    #endregion IPageBPM
    #region IPage
    /// <summary>
    /// Rempli la page lors d'un "Back"
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The grid is refilled first and the saved state is applied afterwards onto the new
            // rows.
            Remplir();
            // The cast expects the object built by GetState. Any state that is not a
            // StateDatagridUC throws InvalidCastException, which is caught and logged below.
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception e)
        {
            // Errors are logged with the class and method name and not rethrown, so the page stays
            // however far it got.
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

            // Rows and the backing list are reset so repeated calls do not accumulate duplicates.
            dataGrid2.ClearRows();
            _DataPalmares = new List<ListAward>();
            // Newest Annee comes first. Within a year the key (Mois + 4) % 12 orders months: month
            // 7 gives 11 and comes first, while month 8 gives 0 and comes last. Ties then put the
            // higher Journee first.
            List<RecompenseIndividuelleCoach> lRecompensesPalmares = RecompensesCoachs_SVC.RecherchePalmaresParIdCoach(_coach.IdCoach).OrderByDescending(u => u.Annee).
            ThenByDescending(u => (u.Mois + 4) % 12).
            ThenByDescending(u => u.Journee).ToList();

            for (int i = 0; i < lRecompensesPalmares.Count; i++)
            {
                ListAward award = new ListAward(_coach, lRecompensesPalmares[i]);
                RowData rowData = dataGrid2.AddRow(award);
                // The cell shows the season text and is given Recompense.Annee as its extra value.
                // Column 0 is the column sorted after the loop.
                rowData.AddCellText(award.Saison, false, award.Recompense.Annee);
                rowData.AddCellText(award.NomRecompense, false, award.NomRecompense);
                // Team and competition each get an image cell and then a hyperlink cell, matching
                // the logo and name column pairs.
                rowData.AddCellImageTeam(award.EquipeObjet, Styles.LogoSize.Normal, true);
                rowData.AddCellHyperlink(award.EquipeObjet);
                rowData.AddCellImageCompetition(award.CompetitionObjet, Styles.LogoSize.Normal, true);
                rowData.AddCellHyperlink(award.CompetitionObjet);

                _DataPalmares.Add(award);
            }

            // The displayed order comes from this grid sort on the first column, applied once all
            // rows exist.
            dataGrid2.Sort(0, SortType.Descending);     // tri par saison décroissante par défaut
            // Must follow the loop because it reads the final count of _DataPalmares.
            VerifierLeNombreDeDonnees();
            #endregion SPECIFIQUE
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// Empty body, so resolution changes have no effect on this page.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }
    /// <summary>
    /// Vérifie le nombre de données pour l'affichage des erreurs et mettre le texte de l'erreur avec la locacote adéquat
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        // With no awards, the grid is hidden and a localized no-data message is shown. Otherwise
        // the message is hidden and the grid shown.
        if (_DataPalmares.Count == 0)
        {
            dataGrid2.gameObject.SetActive(false);
            textblock_erreur.gameObject.SetActive(true);
            textblock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            dataGrid2.gameObject.SetActive(true);
            textblock_erreur.gameObject.SetActive(false);
        }
    }

    #region IPageControleur

    public override string ToString()
    {
        // Returns a fixed identifier string for this page type.
        return "recompenses_coach";
    }
    #endregion

    public bool CanBeRemovedFromGridCenter()
    {
        // Unconditionally true.
        return true;
    }
}
