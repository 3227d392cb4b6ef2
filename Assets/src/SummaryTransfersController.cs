/*
 * Builds a page that lists the current team's pending offers, grouped as contracts, loans,
 * transfers, trades and followed players, and lets the user accept, modify or cancel them. Init
 * sets labels, which filters are visible and the grid columns, based on the team's
 * TypeRecrutement. Remplir clears both grids and the two backing lists, then runs each
 * RemplirDatagrid* filler whose checkbox is ticked under the selected direction radio. Each filler
 * appends rows through AddLineTransfer or AddLineTrades. Button clicks call a service and then
 * Remplir to rebuild. GetState and RemplirBack save and restore the filters and the grid states
 * under the same string keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Contrats;
using LibSVC.Scouting;
using LibSVC.Messageries;
using LibLOCA;
using LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;

using LibMETIER.Contrats;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibSVC.Competitions;


using static Styles;

public class SummaryTransfersController : MonoBehaviour, IPageBPM {

    /// <summary>
    /// Long column headers, by column position. Entry k labels the column added (k+1)th after
    /// columnSelection, so entry 0 belongs to columnState and entry 12 to colonne_actions. Each
    /// instance gets its own array, so Init can overwrite entry 8 without affecting other pages.
    /// </summary>
    private string[] CorrespondanceAffichage = new string[]
        {
            string.Empty,
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_NOM"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_AGE"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_NAT"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
            string.Empty,
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_VALEUR"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_SALAIRE"),
            Localisation.GetStringFromResources("ENVOYER_OFFRE_ACHAT_MONTANT"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ABREV"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ACTIONS")
        };

    /// <summary>
    /// Short column headers. They share the index layout of CorrespondanceAffichage, and the two
    /// arrays are read in pairs when the columns are added.
    /// </summary>
    private string[] CorrespondanceAbrev = new string[]
        {
            string.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_NOM"),
            Localisation.GetStringFromResources("LISTE_COLONNE_AGE"),
            Localisation.GetStringFromResources("LISTE_COLONNE_NAT"),
            Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
            Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
            string.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
            Localisation.GetStringFromResources("LISTE_COLONNE_VALEUR"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_SALAIRE_ABREV"),
            Localisation.GetStringFromResources("TRANSFERT_ABREV_MONTANT"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ABREV"),
            Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ACTIONS")
        };

    /// <summary>
    /// Suffix from Design_SVC for the team's Sexe. It is appended to a resource key so the
    /// followed-players label can vary with it.
    /// </summary>
    private string femme = string.Empty;

    public ExtendedCheckbox checkbox_contrats;
    public ExtendedCheckbox checkbox_prets;
    public ExtendedCheckbox checkbox_transferts;
    public ExtendedCheckbox checkbox_trades;
    public ExtendedCheckbox checkbox_joueurs_approches;

    public ExtendedCheckbox radio_tous;
    public ExtendedCheckbox radio_departs;
    public ExtendedCheckbox radio_arrivees;

    public GameObject grid_arrive_depart;
    public Datagrid dataGrid1;
    public Datagrid dataGridTrades;

    /// <summary>
    /// Rows currently shown in dataGrid1. Remplir replaces this list on every rebuild, and each
    /// filler adds the same object it passed to AddRow.
    /// </summary>
    public List<ListPageTransfer> _Data { get; set; }
    /// <summary>
    /// Rows currently shown in dataGridTrades. It is rebuilt in the same pass as _Data.
    /// </summary>
    public List<ListAffichageTrades> _DataTrade { get; set; }
    private EquipeClub _equipe;
    /// <summary>
    /// Holds the type last passed to SetRadioChecked, after the byte.MaxValue default has been
    /// applied.
    /// </summary>
    private byte _typeChoisi;
    /// <summary>
    /// While true, Remplir returns without doing anything. Init and RemplirBack set it around the
    /// code that changes the checkboxes, so the grids are not rebuilt once per change.
    /// </summary>
    private bool _isInit;

    /// <summary>
    /// type_a_afficher picks which filter checkbox starts ticked. Passing byte.MaxValue selects the
    /// default for the team's recruitment type.
    /// </summary>
    public void Init(byte type_a_afficher)
    {
        try
        {
            // With no team selected there is nothing to list. The messaging view is shown instead,
            // and _isInit stays false.
            if (Partie_Memoire.Equipe_id == 0)
            {
                GameController.This.DisplayMessaging(null, null, null);
                return;
            }

            _isInit = true;

            // The team is cached for the page's lifetime. RemplirDatagridJoueursApproches and
            // RemplirDatagridContratsEnvoyes read its TypeRecrutement and IdEquipe.
            _equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

            femme = Design_SVC.RechercherStringSexe(_equipe.Sexe);

            dataGrid1.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            dataGridTrades.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // radio_arrivees gets the sent-offers label and drives the *Envoyes fillers in
            // Remplir. radio_departs gets the received-offers label and drives the *Recus fillers.
            radio_arrivees.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_ENVOYEES");
            radio_departs.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_RECUES");
            radio_tous.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_TOUTES");
            checkbox_contrats.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_CONTRAT");
            checkbox_prets.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_PRETS");
            checkbox_transferts.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_ACHAT");
            checkbox_trades.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_TRADE");
            checkbox_joueurs_approches.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_JOUEURS_SUIVIS" + femme);

            // Every branch below replaces this with 0, so byte.MaxValue never reaches
            // SetRadioChecked through the default path.
            byte type_affichage_par_defaut = byte.MaxValue;
            switch (_equipe.TypeRecrutement)
            {
                // TypeRecrutement 2 shows only contracts (relabelled as proposals) and followed
                // players. It also retitles column 8 to the time label and hides the direction
                // radios' container, leaving radio_arrivees ticked.
                case 2:
                    this.checkbox_contrats.Text = Localisation.GetStringFromResources("PAGE_TRANSFERT_PROPOSITION");
                    this.checkbox_contrats.IsChecked = true;
                    this.radio_arrivees.IsChecked = true;
                    type_affichage_par_defaut = 0;

                    this.checkbox_prets.gameObject.SetActive(false);
                    this.checkbox_trades.gameObject.SetActive(false);
                    this.checkbox_transferts.gameObject.SetActive(false);
                    this.CorrespondanceAbrev[8] = Localisation.GetStringFromResources("LABEL_TEMPS");
                    this.CorrespondanceAffichage[8] = Localisation.GetStringFromResources("LABEL_TEMPS");
                    this.grid_arrive_depart.gameObject.SetActive(false);
                    break;
                // TypeRecrutement 1 keeps contracts and trades and hides loans, transfers and
                // followed players. It is the only branch that leaves checkbox_trades active, so
                // the trades grid gets its columns only in this case.
                case 1:
                    this.checkbox_contrats.IsChecked = true;
                    this.radio_arrivees.IsChecked = true;
                    type_affichage_par_defaut = 0;

                    this.checkbox_prets.gameObject.SetActive(false);
                    this.checkbox_transferts.gameObject.SetActive(false);
                    this.checkbox_joueurs_approches.gameObject.SetActive(false);
                    break;
                // Any other TypeRecrutement keeps contracts, loans and transfers and hides trades
                // and followed players.
                default:
                    this.checkbox_contrats.IsChecked = true;
                    this.radio_arrivees.IsChecked = true;
                    type_affichage_par_defaut = 0;

                    this.checkbox_trades.gameObject.SetActive(false);
                    this.checkbox_joueurs_approches.gameObject.SetActive(false);
                    break;
            }

            //Si 255, on prend les params par défaut
            if (type_a_afficher == byte.MaxValue)
                type_a_afficher = type_affichage_par_defaut;

            // This ticks the requested type's checkbox in addition to the contracts box that every
            // branch already ticked. For example, Init(TYPE_PRET) shows both contracts and loans.
            SetRadioChecked(type_a_afficher);

            dataGrid1.gameController = GameController.This;
            // The first three columns (selection, state, name) stay in place while the rest scroll
            // horizontally.
            dataGrid1.FrozenColumns = 3;

            // Columns are cleared before they are added, so calling Init again does not duplicate
            // them.
            dataGrid1.ClearColumns();

            // The column order here must match the cell order in AddLineTransfer: 14 columns for
            // 14 cells. Cells are matched to columns by position. The fillers toggle visibility by
            // the names colonne_salaire_propose, colonne_montant_propose, colonne_statut and
            // colonne_actions.
            dataGrid1.AddColumn("columnSelection", string.Empty, string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnState", CorrespondanceAbrev[0], CorrespondanceAffichage[0], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnName", CorrespondanceAbrev[1], CorrespondanceAffichage[1], true, Assets.Scripts.UIElements.SizeTypes.Star, 0.0f, 120.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnAge", CorrespondanceAbrev[2], CorrespondanceAffichage[2], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnNationality", CorrespondanceAbrev[3], CorrespondanceAffichage[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnPosition", CorrespondanceAbrev[4], CorrespondanceAffichage[4], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnHeight", CorrespondanceAbrev[5], CorrespondanceAffichage[5], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnLogoTeam", CorrespondanceAbrev[6], CorrespondanceAffichage[6], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("colonne_nom_equipe", CorrespondanceAbrev[7], CorrespondanceAffichage[7], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 120.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("columnValue", CorrespondanceAbrev[8], CorrespondanceAffichage[8], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("colonne_salaire_propose", CorrespondanceAbrev[9], CorrespondanceAffichage[9], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("colonne_montant_propose", CorrespondanceAbrev[10], CorrespondanceAffichage[10], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("colonne_statut", CorrespondanceAbrev[11], CorrespondanceAffichage[11], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
            dataGrid1.AddColumn("colonne_actions", CorrespondanceAbrev[12], CorrespondanceAffichage[12], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);

            // isActiveAndEnabled is true only if the checkbox survived the switch above and its
            // hierarchy is active. Remplir checks the same condition before filling trades, so
            // trade rows are only added to a configured grid.
            if (this.checkbox_trades.isActiveAndEnabled)
            {
                dataGridTrades.gameController = GameController.This;
                dataGridTrades.FrozenColumns = 3;

                dataGridTrades.ClearColumns();
                // Trade headers label three team slots. Each slot is a logo column with no title
                // followed by a numbered team-name column.
                string[] CorrespondanceAffichageTrades = new string[]
                {
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 1",
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 2",
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 3",
                    Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ABREV"),
                    Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ACTIONS")
                };
                string[] CorrespondanceAbrevTrades = new string[]
                {
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 1",
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 2",
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE") + " 3",
                    Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ABREV"),
                    Localisation.GetStringFromResources("PAGE_TRANSFERT_ETAT_ACTIONS")
                };
                // The 8 columns here match the 8 cells that AddLineTrades adds, in the same order.
                dataGridTrades.AddColumn("columnLogo1", CorrespondanceAffichageTrades[0], CorrespondanceAbrevTrades[0], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnText1", CorrespondanceAffichageTrades[1], CorrespondanceAbrevTrades[1], false, Assets.Scripts.UIElements.SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnLogo2", CorrespondanceAffichageTrades[2], CorrespondanceAbrevTrades[2], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnText2", CorrespondanceAffichageTrades[3], CorrespondanceAbrevTrades[3], false, Assets.Scripts.UIElements.SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnLogo3", CorrespondanceAffichageTrades[4], CorrespondanceAbrevTrades[4], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnText3", CorrespondanceAffichageTrades[5], CorrespondanceAbrevTrades[5], false, Assets.Scripts.UIElements.SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnStatus", CorrespondanceAffichageTrades[6], CorrespondanceAbrevTrades[6], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
                dataGridTrades.AddColumn("columnActions", CorrespondanceAffichageTrades[7], CorrespondanceAbrevTrades[7], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            }
            // Filling is left to a later Remplir call. Init only configures the page, and clearing
            // the flag re-enables Remplir.
            _isInit = false;
        }
        catch (Exception e)
        {
            // Errors are logged with the class and method name and not rethrown, so a failure
            // part-way leaves the page partly configured and _isInit still true.
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Each regular type and its _REDUIT variant tick the same checkbox. A value matching no case
    /// ticks nothing but is still stored.
    /// </summary>
    private void SetRadioChecked(byte type_a_afficher)
    {
        switch (type_a_afficher)
        {
            case ConstantesTransfert.TYPE_CONTRAT:
            case ConstantesTransfert.TYPE_CONTRAT_REDUIT:
                this.checkbox_contrats.IsChecked = true;
                break;
            case ConstantesTransfert.TYPE_TRANSFERT:
            case ConstantesTransfert.TYPE_TRANSFERT_REDUIT:
                this.checkbox_transferts.IsChecked = true;
                break;
            case ConstantesTransfert.TYPE_PRET:
            case ConstantesTransfert.TYPE_PRET_REDUIT:
                this.checkbox_prets.IsChecked = true;
                break;
            case ConstantesTransfert.TYPE_TRADE:
            case ConstantesTransfert.TYPE_TRADE_REDUIT:
                this.checkbox_trades.IsChecked = true;
                break;
            case ConstantesTransfert.TYPE_JOUEUR_SUIVI:
                this.checkbox_joueurs_approches.IsChecked = true;
                break;
        }

        _typeChoisi = type_a_afficher;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Rebuilds everything from the current filter state. Each filler below both shows its grid and
    /// sets column visibility, so when several boxes are ticked, the last filler that runs decides
    /// which grid is shown and which columns are visible.
    /// </summary>
    public void Remplir()
    {
        try
        {
            if (!_isInit)
            {
                // Both grids and both lists are reset before refilling, so unticking a box drops
                // its rows and rows are never duplicated across rebuilds.
                dataGrid1.ClearRows();
                _Data = new List<ListPageTransfer>();
                dataGridTrades.ClearRows();
                _DataTrade = new List<ListAffichageTrades>();

                // The sent side runs contracts, followed players, loans, trades, then transfers.
                // The received side below has no followed-players filler.
                if (radio_tous.IsChecked || radio_arrivees.IsChecked)
                {
                    if (checkbox_contrats.IsChecked)
                        RemplirDatagridContratsEnvoyes();

                    if (checkbox_joueurs_approches.IsChecked)
                        RemplirDatagridJoueursApproches();

                    if (checkbox_prets.IsChecked)
                        RemplirDatagridPretsEnvoyes();

                    // The extra active check keeps trades out unless Init configured the trades
                    // grid.
                    if (checkbox_trades.IsChecked && this.checkbox_trades.isActiveAndEnabled)
                        RemplirDatagridTradesEnvoyes();

                    if (checkbox_transferts.IsChecked)
                        RemplirDatagridTransfertsEnvoyes();
                }

                if (radio_tous.IsChecked || radio_departs.IsChecked)
                {
                    if (checkbox_contrats.IsChecked)
                        RemplirDatagridContratsRecus();

                    if (checkbox_prets.IsChecked)
                        RemplirDatagridPretsRecus();

                    if (checkbox_trades.IsChecked && this.checkbox_trades.isActiveAndEnabled)
                        RemplirDatagridTradesRecus();

                    if (checkbox_transferts.IsChecked)
                        RemplirDatagridTransfertsRecus();
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Reapplies a state captured by GetState. The keys read here must match the ones GetState
    /// writes, or the dictionary lookups fail and the exception is logged.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // The eight filter values are set while Remplir is suppressed, then the grids are
            // filled once with all of them in place.
            _isInit = true;

            checkbox_contrats.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_contrats"]);
            checkbox_transferts.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_transferts"]);
            checkbox_prets.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_prets"]);
            checkbox_trades.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_trades"]);
            checkbox_joueurs_approches.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_joueurs_approches"]);
            radio_arrivees.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_arrivees"]);
            radio_departs.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_departs"]);
            radio_tous.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_tous"]);

            _isInit = false;

            // The grids are filled first, and the saved grid state (from GetState) is restored
            // onto the new rows afterwards.
            Remplir();

            if (state != null)
            {
                StateDatagridUC state_datagrid1 = (StateDatagridUC)state.VariablesToRemember["dataGrid1"];
                StateDatagridUC state_datagridTrades = (StateDatagridUC)state.VariablesToRemember["dataGridTrades"];

                dataGrid1.RestoreStateDatagrid(state_datagrid1);
                dataGridTrades.RestoreStateDatagrid(state_datagridTrades);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures each grid's own saved state plus every checkbox and radio value, so that
    /// RemplirBack can rebuild the same view when the page is shown again.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        state.AddVariableToRemember("dataGrid1", new StateDatagridUC(dataGrid1.SaveDatagridsState()));
        state.AddVariableToRemember("dataGridTrades", new StateDatagridUC(dataGridTrades.SaveDatagridsState()));

        state.AddVariableToRemember("checkbox_contrats", checkbox_contrats.IsChecked);
        state.AddVariableToRemember("checkbox_transferts", checkbox_transferts.IsChecked);
        state.AddVariableToRemember("checkbox_prets", checkbox_prets.IsChecked);
        state.AddVariableToRemember("checkbox_trades", checkbox_trades.IsChecked);
        state.AddVariableToRemember("checkbox_joueurs_approches", checkbox_joueurs_approches.IsChecked);
        state.AddVariableToRemember("radio_arrivees", radio_arrivees.IsChecked);
        state.AddVariableToRemember("radio_departs", radio_departs.IsChecked);
        state.AddVariableToRemember("radio_tous", radio_tous.IsChecked);

        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    #region trades

    /// <summary>
    /// Lists trades the team sent, newest Date first, in the trades grid. It shows dataGridTrades
    /// and hides dataGrid1.
    /// </summary>
    private void RemplirDatagridTradesEnvoyes()
    {
        try
        {
            this.dataGrid1.gameObject.SetActive(false);
            this.dataGridTrades.gameObject.SetActive(true);

            List<Trade_NBA> liste = ContratNBA_SVC.RechercherTousLesTradesEnvoyesParLEquipe(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Date).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                // Tagging the row with TRADE_ENVOYES is what routes the cancel button to
                // ContratNBA_SVC.AnnulerTrade in ClicAnnulerOffreTrade.
                ListAffichageTrades lpa = new ListAffichageTrades(ConstantesTransfert.TRADE_ENVOYES, liste[i]);
                AddLineTrades(dataGrid1, lpa);
                _DataTrade.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists trades the team received, newest Date first. These rows carry TRADE_RECUS, which the
    /// accept and refuse handlers act on.
    /// </summary>
    private void RemplirDatagridTradesRecus()
    {
        try
        {
            this.dataGrid1.gameObject.SetActive(false);
            this.dataGridTrades.gameObject.SetActive(true);

            List<Trade_NBA> liste = ContratNBA_SVC.RechercherTousLesTradesRecusALEquipe(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Date).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                ListAffichageTrades lpa = new ListAffichageTrades(ConstantesTransfert.TRADE_RECUS, liste[i]);
                AddLineTrades(dataGrid1, lpa);
                _DataTrade.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds one trade row to dataGridTrades: logo and link for each of the three teams, the status
    /// text, and a button cell.
    /// </summary>
    private void AddLineTrades(Datagrid dataGrid1, ListAffichageTrades lpa)
    {
        try
        {
            RowData rowData1 = dataGridTrades.AddRow(lpa);

            rowData1.AddCellImageTeam(lpa.Equipe1, LogoSize.Normal);
            rowData1.AddCellHyperlink(lpa.InlinesEquipe1, true, TextAlignment.Left, false);

            rowData1.AddCellImageTeam(lpa.Equipe2, LogoSize.Normal);
            rowData1.AddCellHyperlink(lpa.InlinesEquipe2, true, TextAlignment.Left, false);

            rowData1.AddCellImageTeam(lpa.Equipe3, LogoSize.Normal);
            rowData1.AddCellHyperlink(lpa.InlinesEquipe3, true, TextAlignment.Left, false);
            rowData1.AddCellText(lpa.Statut, sortedValue: lpa.Statut);

            // Les actions
            rowData1.AddCellMultipleButtons(new List<CellDataMultipleButtons.ButtonInformations>()
            {
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityAccepter, null, ClicAccepterOffreTrade, lpa.BoutonAccepterTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Green, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonAcceptContract.texture),
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityContreProposition, null, ClicContrePropositionTrade, lpa.BoutonModifierTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.NextDay, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonNegotiatecontract.texture),
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityAnnuler, null, ClicAnnulerOffreTrade, lpa.BoutonAnnulerTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Red, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonRefuseContract.texture)
            }, null, true);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Liste joueurs approchés

    /// <summary>
    /// Lists players the team has an interest in that have no offer yet. The contract-specific
    /// columns are hidden for these rows.
    /// </summary>
    private void RemplirDatagridJoueursApproches()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = false;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            // Interests are read for this team only and ordered by DateFin, latest first.
            List<JoueurInteret> liste = Interets_Equipes_SVC.RechercherTousLesInterets(new List<EquipeClub>() { _equipe }).OrderByDescending(u => u.DateFin).ToList();
            // An interest is dropped if it already has a contract proposal (count above 0), if its
            // player no longer resolves, or if the player already plays for this team. For
            // example, an interest with NombrePropositionsContrat 1 is not listed here. For
            // TypeRecrutement 2 it appears in the sent contracts instead.
            liste.RemoveAll(u => u.NombrePropositionsContrat > 0 || Joueurs_SVC.RechercherJoueurParId(u.IdJoueur) == null || Joueurs_SVC.RechercherJoueurParId(u.IdJoueur).EtatCivil.IdEquipe == _equipe.IdEquipe);

            for (int i = 0; i < liste.Count; ++i)
            {
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TYPE_JOUEUR_SUIVI, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Prets


    /// <summary>
    /// Lists loan offers other clubs made to this team. Salary and amount are hidden, and status
    /// and actions are shown.
    /// </summary>
    private void RemplirDatagridPretsRecus()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            List<Pret> liste = Pret_SVC.RechercherToutesLesOffresDePretRecues(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Date).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                // TYPE_PRET_REDUIT makes accept call Pret_SVC.AccepterPretUser and cancel call
                // RefuserPretUser for this player.
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TYPE_PRET_REDUIT, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Tous

    /// <summary>
    /// Adds one player row to the given grid. The cell order must stay aligned with the 14 columns
    /// created in Init.
    /// </summary>
    private void AddLineTransfer(Datagrid dataGrid1, ListPageTransfer lpa)
    {
        try
        {
            RowData rowData1 = dataGrid1.AddRow(lpa);

            rowData1.AddCellButtonShortlist(lpa.Joueur.EtatCivil.IdJoueur, lpa.TooltipAjouterSelection, lpa.TooltipEnleverSelection, lpa.IsSuivi, LogoSize.Normal);
            rowData1.AddCellStatePlayer(lpa.Joueur);
            rowData1.AddCellHyperlink(lpa.Joueur, true, TextAlignment.Left, false);
            // Cells that display formatted text pass a raw sortedValue so sorting is not
            // alphabetical. For example, age 9 sorts before 23, position sorts by
            // AptitudePrincipale, and money sorts by the double amounts.
            rowData1.AddCellText(lpa.Joueur.EtatCivil.Age.ToString(), sortedValue: lpa.Joueur.EtatCivil.Age);
            rowData1.AddCellImageFlag(lpa.PaysObject, LogoSize.Normal);
            rowData1.AddCellText(lpa.Poste, sortedValue: lpa.Joueur.Aptitudes.AptitudePrincipale);
            rowData1.AddCellText(lpa.Taille, sortedValue: lpa.Joueur.EtatCivil.Taille);
            rowData1.AddCellImageTeam(lpa.EquipeObjet, LogoSize.Normal);
            rowData1.AddCellHyperlink(lpa.EquipeObjet, true, TextAlignment.Left, false);
            rowData1.AddCellText(lpa.ValeurStr, sortedValue: lpa.Joueur.ValeurAffichage);
            rowData1.AddCellText(lpa.SalairePropose, sortedValue: lpa.SalaireProposeDouble);
            rowData1.AddCellText(lpa.MontantTransfert, sortedValue: lpa.MontantTransfertDouble);
            rowData1.AddCellText(lpa.Statut, sortedValue: lpa.Statut);

            // Les actions
            rowData1.AddCellMultipleButtons(new List<CellDataMultipleButtons.ButtonInformations>()
            {
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityAccepter, null, ClicAccepterOffre, lpa.BoutonAccepterTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Green, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonAcceptContract.texture),
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityModifier, null, ClicModifierOffre, lpa.BoutonModifierTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.NextDay, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonNegotiatecontract.texture),
                new CellDataMultipleButtons.ButtonInformations(string.Empty, lpa.VisibilityAnnuler, null, ClicAnnulerOffre, lpa.BoutonAnnulerTxt, 20.0f, 20.0f,
                                                               ControlWidth.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, ButtonType.Red, FontSizes.Small, lpa, null, null, null, null, GameController.This.Sprites.ButtonRefuseContract.texture)
            }, null, true);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists pending contracts for the team's own players, which are offers received from
    /// elsewhere. Salary is shown and the transfer amount is hidden.
    /// </summary>
    private void RemplirDatagridContratsRecus()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            List<ContratJoueur> liste = new List<ContratJoueur>();
            // The team is reloaded by Equipe_id instead of reusing _equipe, so the current player
            // list is used.
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
            // Pending contracts are gathered player by player and then sorted together by
            // DateEmissionContrat, newest first.
            for (int i = 0; i < equipe.ListeJoueurs.Count; ++i)
                liste.AddRange(Contrats_SVC.rechercherContratsPendingsJoueur(equipe.ListeJoueurs[i]));
            liste = liste.OrderByDescending(u => u.DateEmissionContrat).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TYPE_CONTRAT_REDUIT, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists transfer offers received for this team's players. It shows the amount column and hides
    /// salary.
    /// </summary>
    private void RemplirDatagridTransfertsRecus()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            // Ordered by Id descending, not by date, so a higher Id is listed first.
            List<Transfert> liste = Transfert_SVC.RechercherToutesLesOffresDeTransfertRecuesParLEquipe(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Id).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                // TRANSFERT_REDUIT_RECUS enables both accept (AccepterTransfertUser) and refuse
                // (RefuserTransfertUser) in the click handlers.
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TRANSFERT_REDUIT_RECUS, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists loan offers this team sent. Salary and amount are hidden.
    /// </summary>
    private void RemplirDatagridPretsEnvoyes()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            List<Pret> liste = Pret_SVC.RechercherToutesLesOffresDePretEnvoyees(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Date).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                // TYPE_PRET lets cancel delete the proposal and its events, and lets modify open
                // the transfer list for the player.
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TYPE_PRET, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists transfer offers this team sent, highest Id first, with the amount column shown.
    /// </summary>
    private void RemplirDatagridTransfertsEnvoyes()
    {
        try
        {
            dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            List<Transfert> liste = Transfert_SVC.RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(Partie_Memoire.Equipe_id).OrderByDescending(u => u.Id).ToList();
            
            for (int i = 0; i < liste.Count; ++i)
            {
                // TRANSFERT_REDUIT_ENVOYE routes cancel to AnnulerUneOffreDeTransfert and modify
                // to the transfer list page.
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TRANSFERT_REDUIT_ENVOYE, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Lists contracts this team offered. For TypeRecrutement 2 the list is reconciled with the
    /// team's interests before display.
    /// </summary>
    private void RemplirDatagridContratsEnvoyes()
    {
        try
        {
            // TypeRecrutement 2 hides the salary column. Init relabelled column 8 with the time
            // label for that case.
            if (_equipe.TypeRecrutement == 2)
                dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = false;
            else
                dataGrid1.GetColumnByName("colonne_salaire_propose").IsVisible = true;

            dataGrid1.GetColumnByName("colonne_montant_propose").IsVisible = false;
            dataGrid1.GetColumnByName("colonne_statut").IsVisible = true;
            dataGrid1.GetColumnByName("colonne_actions").IsVisible = true;

            this.dataGrid1.gameObject.SetActive(true);
            this.dataGridTrades.gameObject.SetActive(false);

            List<ContratJoueur> liste = Contrats_SVC.rechercherContratsPendingsEquipe(Partie_Memoire.Equipe_id);

            //on ajoute les joueurs que l'equipe a backflaggé
            if (_equipe.TypeRecrutement == 2)
            {
                List<JoueurInteret> _interets = Interets_Equipes_SVC.RechercherTousLesInterets(new List<EquipeClub>() { _equipe });
                // This removes each pending contract for a player whose first matching interest
                // has no proposal count (0). Contracts for players with no interest entry stay.
                liste.RemoveAll(u => _interets.Count(v => v.IdJoueur == u.Id_joueur) > 0 && _interets.Where(v => v.IdJoueur == u.Id_joueur).FirstOrDefault().NombrePropositionsContrat == 0);

                // Interests with at least one proposal but no remaining contract row get a
                // contract built in memory, with TypeNegociation 2, so they still show here. For
                // example: interests A (0 proposals) and B (2 proposals), with contracts for A and
                // C. A is removed, C stays, and B gets a built row.
                List<JoueurInteret> _interet2 = _interets.Where(u => u.NombrePropositionsContrat > 0 && liste.Count(v=> v.Id_joueur == u.IdJoueur) == 0 ).ToList();
                for (int j = 0; j < _interet2.Count; j++)
                {
                    ContratJoueur _as = new ContratJoueurEspoir(_interet2[j].IdJoueur, _equipe.IdEquipe, 0, Partie_Memoire.DateActuelle, 0, (byte)7, (byte)6, (byte)0, (byte)4, Partie_Memoire.DateActuelle, 0, (byte)2);
                    _as.TypeNegociation = 2;
                    liste.Add(_as);
                }
            }

            // Sorting happens after the built rows are added, so they are ordered by
            // DateEmissionContrat along with the real ones.
            liste = liste.OrderByDescending(u => u.DateEmissionContrat).ToList();

            for (int i = 0; i < liste.Count; ++i)
            {
                ListPageTransfer lpa = new ListPageTransfer(ConstantesTransfert.TYPE_CONTRAT, liste[i]);
                AddLineTransfer(dataGrid1, lpa);
                _Data.Add(lpa);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Clics

    /// <summary>
    /// The tag argument is the ButtonInformations of the clicked button. Its Tag is the row's
    /// ListPageTransfer.
    /// </summary>
    private void ClicAnnulerOffre(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListPageTransfer lpa = (ListPageTransfer)boutonChoisi.Tag;

            switch (lpa.Type)
            {
                case ConstantesTransfert.TYPE_CONTRAT:
                    // Sent contract: the offer to player Idj from this team is cancelled through
                    // Contrats_SVC.
                    Contrats_SVC.AnnulerUneOffreDeContratAUnJoueur(lpa.Idj, Partie_Memoire.Equipe_id);
                    break;
                case ConstantesTransfert.TRANSFERT_REDUIT_ENVOYE:
                {
                    Transfert_SVC.AnnulerUneOffreDeTransfert(lpa.Idj, Partie_Memoire.Equipe_id);
                    break;
                }
                case ConstantesTransfert.TYPE_PRET:
                    {
                        // Sent loan: the proposal is looked up and, if found, deleted along with
                        // the "choisir_pret" events tied to its Id and the player. If no proposal
                        // is found, nothing is done.
                        Pret enCours = Pret_SVC.RecherchePropositionPretFaitParEquipe(lpa.Idj, Partie_Memoire.Equipe_id);
                        if (enCours != null)
                        {
                            Pret_SVC.SupprimerPretParId(enCours.Id);
                            Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_pret", enCours.Id, lpa.Idj);
                        }
                    }
                    break;
                case ConstantesTransfert.TRANSFERT_REDUIT_RECUS:
                    {
                        // Received transfer: the offer in progress for this player to this team is
                        // refused, if one still exists.
                        Transfert transfert = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(lpa.Idj, Partie_Memoire.Equipe_id);
                        if (transfert != null)
                        {
                            Transfert_SVC.RefuserTransfertUser(transfert.Id);
                        }
                    }
                    break;
                case ConstantesTransfert.TYPE_PRET_REDUIT:
                    {
                        // Received loan: the proposal is refused, if one still exists. Any other
                        // type falls through the switch unchanged.
                        Pret pret = Pret_SVC.RecherchePropositionPretRecueParEquipe(lpa.Idj, Partie_Memoire.Equipe_id);
                        if (pret != null)
                        {
                            Pret_SVC.RefuserPretUser(pret.Id);
                        }
                    }
                    break;
            }

            // The rebuild removes or updates the row just acted on, and the tooltips that belonged
            // to the old buttons are hidden.
            this.Remplir();
            GameController.This.CacherBullesTooltip();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Acts on received transfers and loans only. Other row types do nothing apart from the
    /// refresh.
    /// </summary>
    private void ClicAccepterOffre(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListPageTransfer lpa = (ListPageTransfer)boutonChoisi.Tag;

            switch (lpa.Type)
            {
                case ConstantesTransfert.TRANSFERT_REDUIT_RECUS:
                {
                    Transfert transfert = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtRecuEquipe(lpa.Idj, Partie_Memoire.Equipe_id);

                    if (transfert != null)
                    {
                        Transfert_SVC.AccepterTransfertUser(transfert.Id);
                    }
                }
                break;
                case ConstantesTransfert.TYPE_PRET_REDUIT:
                {
                    // The proposal is looked up and its Id is passed straight to AccepterPretUser.
                    Pret_SVC.AccepterPretUser(Pret_SVC.RecherchePropositionPretRecueParEquipe(lpa.Idj, Partie_Memoire.Equipe_id).Id);
                }
                break;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // The refresh sits after the try/catch, so the grids are rebuilt even when the accept call
        // throws.
        this.Remplir();
        GameController.This.CacherBullesTooltip();
    }

    /// <summary>
    /// The tag is the clicked ButtonInformations, and its Tag is the row's ListAffichageTrades.
    /// </summary>
    private void ClicAnnulerOffreTrade(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListAffichageTrades lpa = (ListAffichageTrades)boutonChoisi.Tag;

            switch (lpa.Type)
            {
                case ConstantesTransfert.TRADE_ENVOYES:
                    {
                        ContratNBA_SVC.AnnulerTrade(lpa.Trade);
                    }
                    break;
                case ConstantesTransfert.TRADE_RECUS:
                    {
                        // Received trade: emails found by type 10004 and this trade's Id are
                        // marked as interacted before the trade is refused.
                        List<LibMETIER.Messagerie.MessageEmail> _emails = Messagerie_SVC.RechercherLesMessagesParTypeEtInfo2(10004, ((Trade_NBA)lpa.Trade).Id);
                        for (int j = 0; j < _emails.Count; j++)
                            Messagerie_SVC.UpdateInteractionEmail(_emails[j].Id, true);

                        ContratNBA_SVC.RefuserTradeHyperlink(lpa.Trade as object);
                    }
                    break;
            }

            this.Remplir();
            GameController.This.CacherBullesTooltip();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the counter-proposal page for the row's trade, passing this page as the caller, then
    /// rebuilds the grids.
    /// </summary>
    private void ClicContrePropositionTrade(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListAffichageTrades lpa = (ListAffichageTrades)boutonChoisi.Tag;

            GameController.This.afficher_trade_contre_proposition(this.transform as RectTransform, this, lpa.Trade);
            this.Remplir();
            GameController.This.CacherBullesTooltip();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only received trades can be accepted. Their emails are marked as interacted first, as in the
    /// refuse path.
    /// </summary>
    private void ClicAccepterOffreTrade(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListAffichageTrades lpa = (ListAffichageTrades)boutonChoisi.Tag;

            switch (lpa.Type)
            {
                case ConstantesTransfert.TRADE_RECUS:
                {
                    List<LibMETIER.Messagerie.MessageEmail> _emails = Messagerie_SVC.RechercherLesMessagesParTypeEtInfo2(10004, ((Trade_NBA)lpa.Trade).Id);
                    for (int j = 0; j < _emails.Count; j++)
                        Messagerie_SVC.UpdateInteractionEmail(_emails[j].Id, true);

                    ContratNBA_SVC.AccepterTradeHyperlink(lpa.Trade as object);
                }
                break;
            }
            GameController.This.CacherBullesTooltip();

        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // The rebuild runs after the try/catch, so it happens even if accepting fails.
        this.Remplir();
    }

    /// <summary>
    /// All three handled types open the transfer list page for player Idj. The grids are not
    /// rebuilt here; a later Remplir picks up any change.
    /// </summary>
    private void ClicModifierOffre(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            CellDataMultipleButtons.ButtonInformations boutonChoisi = (CellDataMultipleButtons.ButtonInformations)tag;
            ListPageTransfer lpa = (ListPageTransfer)boutonChoisi.Tag;

            switch (lpa.Type)
            {
                case ConstantesTransfert.TYPE_CONTRAT:
                    GameController.This.afficher_transfert_liste(this.transform as RectTransform, this, lpa.Idj);
                    break;
                case ConstantesTransfert.TRANSFERT_REDUIT_ENVOYE:
                    GameController.This.afficher_transfert_liste(this.transform as RectTransform, this, lpa.Idj);
                    break;
                case ConstantesTransfert.TYPE_PRET:
                    GameController.This.afficher_transfert_liste(this.transform as RectTransform, this, lpa.Idj);
                    break;
            }

            GameController.This.CacherBullesTooltip();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// checkedValue is not read. Any toggle rebuilds from the current state of every filter, and
    /// the call does nothing while _isInit is true.
    /// </summary>
    public void checkbox_contrats_Checked(bool checkedValue)
    {
        this.Remplir();
    }

    /// <summary>
    /// Rebuilds from all filters like checkbox_contrats_Checked, whatever value was passed.
    /// </summary>
    public void radio_tous_Checked(bool checkedValue)
    {
        this.Remplir();
    }

    /// <summary>
    /// Returns a fixed page identifier string, the same for every instance.
    /// </summary>
    public override string ToString()
    {
        return "page_transfert";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
