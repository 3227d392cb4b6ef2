/*
 * Lists a competition's trophy history in a grid. Update loads the competition by id and, unless
 * asked not to, calls Remplir. Remplir queries trophies for every year from 2050 down to 1901
 * under the keys 1 and 2, and adds a row with both winning teams or with the first team only.
 * After filling, the grid is sorted on its first column in descending order, and it is replaced by
 * an error text when no row was added. GetState and RemplirBack save and restore the grid state.
 * Update must run first, since the other methods read _competition.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;


public class CompetitionTrophiesController : MonoBehaviour, IPageBPM, IPageCompetition {
    private Competition _competition;
    public List<ListTrophiesCompetition> _Data;

    public Datagrid dataGrid1;
    public ExtendedTextController textBlock_erreur;

    /// <summary>
    /// Declares the five columns once: the season, then a logo and a name for each of two teams.
    /// Failures are logged through Monitoring instead of being thrown.
    /// </summary>
    void Awake() {
        try {
            dataGrid1.gameController = GameController.This;
            dataGrid1.ClearColumns();
            dataGrid1.AddColumn("columnSeason", Localisation.GetStringFromResources("HISTORIQUE_ANNEE"), Localisation.GetStringFromResources("HISTORIQUE_ANNEE"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnImageTeam1", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnTeam1", Localisation.GetStringFromResources("HISTORIQUE_EQUIPE1"), Localisation.GetStringFromResources("HISTORIQUE_EQUIPE1"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnImageTeam2", string.Empty, null, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnTeam2", Localisation.GetStringFromResources("HISTORIQUE_EQUIPE2"), Localisation.GetStringFromResources("HISTORIQUE_EQUIPE2"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending);
        }
        catch (Exception ex) {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Awake"));
        }
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Reads _competition, so calling this before Update has set it throws a
    /// NullReferenceException.
    /// </summary>
    public int GetIdCompetition() {
        return _competition.Id;
    }

    /// <summary>
    /// Refills before restoring, because Remplir starts with ClearRows; doing it the other way
    /// round would apply the saved state and then wipe the rows.
    /// </summary>
    public void RemplirBack(StateUserControl state) {
        try {
            Remplir();
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex) {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Passing false only loads the competition, leaving the filling to a later Remplir or
    /// RemplirBack call.
    /// </summary>
    public void Update(int id_competition, bool refresh = true) {
        _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        if (refresh) {
            Remplir();
        }
    }

    public StateUserControl GetState() {
        return new StateDatagridUC(dataGrid1.SaveDatagridsState());
    }

    public bool CanStillBeDisplayed() {
        return true;
    }

    public void Remplir() {
        try {
            dataGrid1.ClearRows();
            _Data = new List<ListTrophiesCompetition>();
            // 2050 down to 1901 inclusive is 150 years; at two lookups each, that is 300 trophy
            // queries per fill, however many seasons actually exist.
            for (int annee = 2050; annee > 1900; annee--) {
                //recherche le trophée côté conf Est
                Trophee trophee1 = Trophee_SVC.RechercherTropheeFromChampionnatAndAnnee(_competition.Id, 1, annee);
                //recherche le trophée côté conf Ouest
                Trophee trophee2 = Trophee_SVC.RechercherTropheeFromChampionnatAndAnnee(_competition.Id, 2, annee);

                //si un de ces 2 trophées n'est pas nul.
                //Pour la NBA, on aura les 2 trophées mais en NHL et NBL, il n'y en aura qu'un.
                if (trophee1 != null && trophee2 != null) {
                    // Both teams must resolve; if either lookup returns null, the year gets no
                    // row, and the single-team branch is not tried.
                    Equipe equipe1 = Equipes_SVC.RechercherEquipeParId(trophee1.IdEquipe);
                    Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(trophee2.IdEquipe);

                    if (equipe1 != null && equipe2 != null) {
                        ListTrophiesCompetition item = new ListTrophiesCompetition(
                            _competition.Id,
                            equipe1.NomCourtEquipe,
                            equipe2.NomCourtEquipe,
                            equipe1.IdEquipe,
                            equipe2.IdEquipe,
                            Equipes_SVC.GetLinkLogo(equipe1),
                            Equipes_SVC.GetLinkLogo(equipe2),
                            trophee1.Saison_debut,
                            trophee1.Saison_fin
                            );

                        RowData row = dataGrid1.AddRow(item);
                        row.AddCellText(item.AnneeSaison.ToString(), false, item.Annee);
                        row.AddCellImageTeam(item.Equipe1);
                        row.AddCellHyperlink(item.Equipe1);
                        row.AddCellImageTeam(item.Equipe2);
                        row.AddCellHyperlink(item.Equipe2);
                        _Data.Add(item);
                    }
                }
                else if (trophee1 != null) {
                    Equipe equipe1 = Equipes_SVC.RechercherEquipeParId(trophee1.IdEquipe);
                    if (equipe1 != null) {
                        ListTrophiesCompetition item = new ListTrophiesCompetition(
                            _competition.Id,
                            equipe1.NomCourtEquipe,
                            string.Empty,
                            equipe1.IdEquipe,
                            0,
                            Equipes_SVC.GetLinkLogo(equipe1),
                            string.Empty,
                            trophee1.Saison_debut,
                            trophee1.Saison_fin
                            );

                        RowData row = dataGrid1.AddRow(item);
                        row.AddCellText(item.AnneeSaison.ToString(), false, item.Annee);
                        row.AddCellImageTeam(item.Equipe1);
                        row.AddCellHyperlink(item.Equipe1);
                        // Two empty cells stand in for the second team's logo and name, so the row
                        // still has five cells to match the five columns.
                        row.AddCellText(string.Empty, false, item.Annee);
                        row.AddCellText(string.Empty, false, item.Annee);
                        _Data.Add(item);
                    }
                }

            }
            // Sorts column 0, the season, in descending order, so the most recent season appears
            // first.
            dataGrid1.SetSorting(0, SortType.Descending);
            VerifierLeNombreDeDonnees();
        }
        catch (Exception ex) {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) {
    }

    /// <summary>
    /// Shows either the grid or the no-data text, based on how many items _Data holds after the
    /// fill; if Remplir throws before this call, the visibility is left as it was.
    /// </summary>
    private void VerifierLeNombreDeDonnees() {
        if (_Data.Count == 0) {
            dataGrid1.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else {
            dataGrid1.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }

    public bool CanBeRemovedFromGridCenter() {
        return true;
    }

}
