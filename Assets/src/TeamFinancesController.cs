/*
 * Drives a club's finance page: it shows the team's budgets and wage figures, a grid of bank
 * transactions for a chosen month or year, a receipts-versus-expenses bar chart, and a line chart
 * of monthly budgets over the last twelve months. Init fills the labels, builds the grid columns
 * and ticks the monthly view. Every later refresh goes through Remplir, which picks one of three
 * modes from the checkboxes. RemplirDatagrid recomputes the budget figures, the rows, the balance,
 * the bar chart and the filter badge in that order. GetState and RemplirBack save and restore the
 * checkbox choices by fixed keys, so that returning to the page rebuilds the same view.
 */
using Helper = LibTRANSVERSE.Helper;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibTRANSVERSE;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamFinancesController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Finance entries added to the grid during the latest fill; AddRowDatagrid appends to it and
    /// RemplirDatagrid recreates it, then checks whether it is empty to decide on the placeholder
    /// row.
    /// </summary>
    public List<Assets.Prefabs.Teams.ListeFinance> _Data { get; set; }
    private int SommeDebut;
    /// <summary>
    /// Id of the team shown; values of zero or less mean no team is selected, and the page then
    /// hides its main grid.
    /// </summary>
    private int _idEquipe;
    /// <summary>
    /// Copy of budgetEq.Budget_actual made at the start of RemplirDatagrid; SetBudget reads it only
    /// to pick the colour of the current-budget figure.
    /// </summary>
    private int BudgetAc;
    /// <summary>
    /// Team record, loaded in Init and reloaded in RemplirBack when the game's team id has changed.
    /// </summary>
    private LibMETIER.Equipes.Clubs.EquipeClub _me;
    /// <summary>
    /// Budget record of the team; Init stops filling the page when it is null, and
    /// AfficherMasseSalariale reads the wage budget from it.
    /// </summary>
    private LibMETIER.Equipes.Clubs.Budget budgetEq;
    /// <summary>
    /// Public fields are Unity-serialized references to the page's widgets.
    /// </summary>
    public ExtendedCheckbox radio_annuel;
    public ExtendedCheckbox radio_mensuel;
    public ExtendedCheckbox radio_evolution_budget;
    public ExtendedCheckbox radio_depenses_autres_frais;
    public ExtendedCheckbox radio_depenses_salaires_joueurs;
    public ExtendedCheckbox radio_depenses_salaires_staff;
    public ExtendedCheckbox radio_depenses_salle;
    public ExtendedCheckbox radio_details;
    public ExtendedCheckbox radio_recettes_autres;
    public ExtendedCheckbox radio_recettes_salle;
    public Datagrid dataGrid1;
    public ExtendedButton BoutonValider;
    public ExtendedTextController label_balance;
    public ExtendedTextController textBlock_ms;
    public ExtendedTextController textBlock_ms_restante;
    public ExtendedTextController titre_budget;
    public ExtendedTextController titre_budget_detaillee;
    public ExtendedTextController textBlock2;
    public ExtendedButton bulle_aide_ms;
    public ExtendedButton bulle_aide_ms_restante;
    public GameObject grid_principal;
    public GameObject grid_contenu_datagrid;
    public GameObject grid_contenu_evolution_budget;
    public GameObject grid_boutons_previous_next;
    public ExtendedButton bouton_filtre;
    public ExtendedTextController textBlock_budget_actuel_label;
    public ExtendedTextController textBlock_budget_mois_label;
    public ExtendedTextController textBlock_budget_debut_label;
    public ExtendedTextController textBlock_budget_actuel_prix;
    public ExtendedTextController textBlock_budget_mois_prix;
    public ExtendedTextController textBlock_budget_debut_prix;
    public ExtendedTextController textBlock_ms_prix;
    public ExtendedTextController textBlock_ms_restante_prix;
    public ExtendedTextController valeur_balance;
    public ExtendedTextController textBlock1;
    public ExtendedButton ellipse_gauche;
    public ExtendedButton ellipse_droite;
    public GameObject PanelFilters;
    public IxneTor.SmartChart graphique_evolution_budget;
    public BarChartController graphique_colonnes;
    /// <summary>
    /// Suffix returned by Design_SVC.RechercherStringSexe for the team's Sexe; it is appended to
    /// several resource keys to pick a sex-specific variant of the text.
    /// </summary>
    private string femme = string.Empty;
    private Color _couleurRouge;
    private Color _couleurVerte;
    private Color _couleurRougeBack;
    private Color _couleurVerteBack;
    /// <summary>
    /// Month or year currently shown in the grid; only its Month and Year parts are used, and the
    /// arrow buttons move it by one month or one year.
    /// </summary>
    private DateTime _dateChoisie;
    /// <summary>
    /// True while Init or RemplirBack sets checkboxes, so that radio_mensuel_Checked does not fill
    /// the page for each checkbox set along the way.
    /// </summary>
    private bool _isInit = true;
    /// <summary>
    /// Set by the filter checkbox handler and cleared when the filter panel opens; CacherFiltres
    /// rebuilds the grid only when it is true.
    /// </summary>
    private bool _shouldWeRefreshOnFiltersClosed;

    public TeamFinancesController() { }
    /// <summary>
    /// Init
    /// </summary>
    public void Init()
    {
        try
        {

            // Any team id of zero or less skips the whole set-up and hides grid_principal instead.
            this._idEquipe = Partie_Memoire.Equipe_id;
            if (this._idEquipe > 0)
            {
                this._dateChoisie = Partie_Memoire.DateActuelle;
                // The budget is fetched first because without it nothing else on the page is
                // filled; the null case ends in the messaging call.
                this.budgetEq = Budgets_SVC.RechercherBudgetParEquipe(this._idEquipe); if (this.budgetEq != null)
                {
                    this._me = EquipesClubs_SVC.RechercherEquipeParId(this._idEquipe);
                    this.femme = Design_SVC.RechercherStringSexe(this._me.Sexe);
                    /*
                     * Les options de choix :
                     * Mensuel / Annuel / Evolution sur 1 an
                     * Dépenses - masse salariale / Dépenses - autres frais / Recettes - billetterie / Recettes - autres rentrées
                     */

                    this.radio_mensuel.Text = Localisation.GetStringFromResources("FINANCE_MENSUEL");
                    this.radio_annuel.Text = Localisation.GetStringFromResources("FINANCE_ANNUEL");
                    this.radio_evolution_budget.Text = Localisation.GetStringFromResources("FINANCE_EVOL");
                    // Monthly budgets of the last twelve game months, newest first; only the count
                    // is used here, to decide whether the evolution chart can be offered.
                    var datas = LibSVC.Equipes.Clubs.Budgets_SVC.RechercherTousLesBudgetsMensuelsDUneEquipe(this._idEquipe)
                        .Where(u => u.Date >= Partie_Memoire.DateActuelle.AddMonths(-12))
                        .OrderByDescending(u => u.Date).ToList();

                    // With zero or one monthly budget there is no line to draw, so the evolution
                    // choice is disabled and its label gets the localised not-available note.
                    if (datas.Count <= 1)
                    {
                        this.radio_evolution_budget.Text += $" ({Localisation.GetStringFromResources("FINANCE_EVOLUTION_NON_DISPONIBLE")})";
                        this.radio_evolution_budget.IsEnabled = false;
                    }

                    this.label_balance.Text = $"{Localisation.GetStringFromResources("FINANCE_BILAN")}{Localisation.GetColon()}";
                    this.textBlock_ms.Text = Localisation.GetStringFromResources("REUNION_PREVISION_MS") + LibLOCA.Localisation.GetColon();
                    this.textBlock_ms_restante.Text = Localisation.GetStringFromResources("FINANCE_MS_RESTANTE") + LibLOCA.Localisation.GetColon();
                    // Both help bubbles use the team-specific key variant; AfficherMasseSalariale
                    // later overwrites them for NBA-type teams.
                    this.bulle_aide_ms.Tooltip = Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_MS" + this.femme);
                    this.bulle_aide_ms_restante.Tooltip = Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_MS_RESTANTE" + this.femme);
                    this.titre_budget.Text = Localisation.GetStringFromResources("FINANCE_BUDGET");
                    this.titre_budget_detaillee.Text = Localisation.GetStringFromResources("FINANCE_DET");
                    // Colours are cached from the shared style resources once, and every later
                    // fill uses the cached values to mark positive and negative amounts.
                    this._couleurVerte = GameController.This.StylesResources.ColorGreen;
                    this._couleurRouge = GameController.This.StylesResources.ColorRed;
                    this._couleurVerteBack = GameController.This.StylesResources.ColorGreenOpacity;
                    this._couleurRougeBack = GameController.This.StylesResources.ColorRedOpacity;
                    this.radio_details.Text = Localisation.GetStringFromResources("FINANCE_AFFICHER_DETAILS");
                    this.textBlock2.Text = Localisation.GetStringFromResources("LISTE_FILTRE");
                    this.radio_depenses_salaires_staff.Text = Localisation.GetStringFromResources("FINANCE_S_S");
                    this.radio_depenses_salaires_joueurs.Text = Localisation.GetStringFromResources("FINANCE_S_J" + this.femme);
                    this.radio_depenses_autres_frais.Text = Localisation.GetStringFromResources("FINANCE_AUTRE");
                    this.radio_recettes_autres.Text = Localisation.GetStringFromResources("FINANCE_AUTRES_RECETTES");
                    this.radio_depenses_salle.Text = Localisation.GetStringFromResources("FINANCE_SALLE_DEPENSES");
                    this.radio_recettes_salle.Text = Localisation.GetStringFromResources("FINANCE_SALLE_RECETTES");
                    // The six category filters start ticked, as the page's scene has them (every category listed); a blank scene leaves them unticked.
                    this.radio_depenses_salaires_joueurs.IsChecked = this.radio_depenses_salaires_staff.IsChecked = this.radio_depenses_autres_frais.IsChecked = this.radio_depenses_salle.IsChecked = this.radio_recettes_autres.IsChecked = this.radio_recettes_salle.IsChecked = true;
                    this.BoutonValider.SetText(Localisation.GetStringFromResources("VALIDER"), true);
                    string[] columns = { Localisation.GetStringFromResources("DATE"), Localisation.GetStringFromResources("FINANCE_NOM_TRANSACTION"), Localisation.GetStringFromResources("LISTE_AFFICHAGE_VALEUR") };
                    string[] headers = { Localisation.GetStringFromResources("FINANCE_DATE_TRANSACTION"), Localisation.GetStringFromResources("FINANCE_NOM_TRANSACTION"), Localisation.GetStringFromResources("FINANCE_VALEUR_TRANSACTION") };
                    dataGrid1.gameController = GameController.This;
                    // Columns are cleared before being added, so a second Init does not duplicate
                    // them; column 0 is the date column that RemplirDatagrid shows or hides.
                    dataGrid1.ClearColumns();
                    dataGrid1.AddColumn("columnDate", columns[0], headers[0], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
                    dataGrid1.AddColumn("columnLegend", columns[1], headers[1], true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 0f, true, SortType.Ascending, false);
                    dataGrid1.AddColumn("columnValue", columns[2], headers[2], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 150f, true, SortType.Ascending, false);
                    // Closes the filter panel before the first fill; the refresh flag is still
                    // false here, so this does not rebuild the grid.
                    this.CacherFiltres();
                    // Ticking the monthly view resets the chosen date to the current game date;
                    // the page is drawn by the caller's later Remplir, not by the checkbox
                    // handler, because _isInit is still true.
                    this.radio_mensuel.IsChecked = true;
                    // From here on, ticking the monthly view refills the page at once.
                    this._isInit = false;

                }
                else { GameController.This.DisplayMessaging(null, null, null); }
            }
            else { this.grid_principal.gameObject.SetActive(false); }

        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    public void Remplir()
    {
        try
        {
            // Annual and monthly views share the grid, the filter button and the arrow buttons;
            // the arrows are then enabled or greyed out for the new date.
            if (this.radio_annuel.IsChecked || this.radio_mensuel.IsChecked)
            {
                this.grid_contenu_datagrid.gameObject.SetActive(true);
                this.bouton_filtre.gameObject.SetActive(true);
                this.grid_contenu_evolution_budget.gameObject.SetActive(false);
                this.grid_boutons_previous_next.gameObject.SetActive(true);
                // The grid is filled before the date text and the arrows are updated, so the arrow
                // state always matches the date just shown.
                this.RemplirDatagrid();
                this.AfficherTexteDate();
                this.GriserLesBoutons();
            }
            else if (this.radio_evolution_budget.IsChecked)
            {
                this.grid_contenu_datagrid.gameObject.SetActive(false);
                this.bouton_filtre.gameObject.SetActive(false);
                this.grid_contenu_evolution_budget.gameObject.SetActive(true);
                this.grid_boutons_previous_next.gameObject.SetActive(false);
                this.RemplirEvolutionBudget();
            }
            else
            {
                this.grid_contenu_datagrid.gameObject.SetActive(false);
                this.bouton_filtre.gameObject.SetActive(false);
                this.grid_contenu_evolution_budget.gameObject.SetActive(false);
                this.grid_boutons_previous_next.gameObject.SetActive(false);
            }

        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    /// <summary>
    /// Restores a page saved by GetState; the keys read here must match those written there one for
    /// one.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Blocks the checkbox handlers while the ten checkboxes are restored, so the monthly
            // handler does not refill the page before all of them are set.
            this._isInit = true;

            this.radio_annuel.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_annuel"]);
            this.radio_mensuel.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_mensuel"]);
            this.radio_evolution_budget.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_evolution_budget"]);
            this.radio_depenses_autres_frais.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_depenses_autres_frais"]);
            this.radio_depenses_salaires_joueurs.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_depenses_salaires_joueurs"]);
            this.radio_depenses_salaires_staff.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_depenses_salaires_staff"]);
            this.radio_depenses_salle.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_depenses_salle"]);
            this.radio_details.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_details"]);
            this.radio_recettes_autres.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_recettes_autres"]);
            this.radio_recettes_salle.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_recettes_salle"]);

            this._isInit = false;
            // The game may have switched to another team since the state was saved; the team, its
            // budget and its text suffix are then reloaded before filling.
            if (Partie_Memoire.Equipe_id > 0 && Partie_Memoire.Equipe_id != this._me.IdEquipe)
            {
                this._me = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                this._idEquipe = this._me.IdEquipe;
                this.budgetEq = Budgets_SVC.RechercherBudgetParEquipe(this._idEquipe);
                this.femme = Design_SVC.RechercherStringSexe(this._me.Sexe);
            }
            // Remplir rebuilds the rows first, and only then is the saved grid state applied,
            // since it needs the new rows in place.
            this.Remplir();
            // The cast holds because GetState always builds a StateDatagridUC.
            this.dataGrid1.RestoreStateDatagrid((StateDatagridUC) state);
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    public StateUserControl GetState()
    {
        // The grid's own saved state is the base object, and the checkbox values are added to it
        // by name.
        StateUserControl state = new StateDatagridUC(dataGrid1.SaveDatagridsState());
        state.AddVariableToRemember("radio_annuel", this.radio_annuel.IsChecked);
        state.AddVariableToRemember("radio_mensuel", this.radio_mensuel.IsChecked);
        state.AddVariableToRemember("radio_evolution_budget", this.radio_evolution_budget.IsChecked);
        state.AddVariableToRemember("radio_depenses_autres_frais", this.radio_depenses_autres_frais.IsChecked);
        state.AddVariableToRemember("radio_depenses_salaires_joueurs", this.radio_depenses_salaires_joueurs.IsChecked);
        state.AddVariableToRemember("radio_depenses_salaires_staff", this.radio_depenses_salaires_staff.IsChecked);
        state.AddVariableToRemember("radio_depenses_salle", this.radio_depenses_salle.IsChecked);
        state.AddVariableToRemember("radio_details", this.radio_details.IsChecked);
        state.AddVariableToRemember("radio_recettes_autres", this.radio_recettes_autres.IsChecked);
        state.AddVariableToRemember("radio_recettes_salle", this.radio_recettes_salle.IsChecked);

        return state;
    }

    #region Remplir

    public bool CanStillBeDisplayed()
    {
        // The page stays valid only while the game has a team selected, which is the same test
        // Init makes.
        return Partie_Memoire.Equipe_id > 0;
    }
    /// <summary>
    /// Draws one line series with one point per monthly budget of the last twelve game months, x
    /// being the date in ticks and y the budget in the current currency.
    /// </summary>
    private void RemplirEvolutionBudget()
    {
        try
        {
            List<IxneTor.SmartChartData> smartChartDatas = new List<IxneTor.SmartChartData>();
            IxneTor.SmartChartData smartChartData = new IxneTor.SmartChartData();
            smartChartDatas.Add(smartChartData);
            smartChartData.dataLineColor = GameController.This.StylesResources.ColorTextButtonNormal;
            smartChartData.markerColor = GameController.This.StylesResources.ColorTextButtonNormal;
            smartChartData.dataLineWidth = GameController.This.StylesResources.LineChart_WidthLine;
            smartChartData.dataFillColor = new Color(0, 0, 0, 0);
            smartChartData.isDataLineColorSet = true;
            smartChartData.markerSize = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
            smartChartData.dataLineSprite = GameController.This.Sprites.LineChart_SpriteLine;
            smartChartData.markerSprite = GameController.This.Sprites.LineChart_SpriteMarker;
            // Local minX is read from the chart but not used further; the x range is set below
            // from the data.
            float minX = this.graphique_evolution_budget.minXValue;
            float maxX = float.MaxValue;
            float maxXV = float.MinValue;
            List<SmartChartPoint> smartChartPoints = new List<SmartChartPoint>();
            int max_y = 0;
            int min_y = int.MaxValue;
            Color couleurActuelle = GameController.This.StylesResources.ColorTextButtonNormal;

            DateTime date_limite = Partie_Memoire.DateActuelle.AddMonths(-12);
            var datas = LibSVC.Equipes.Clubs.Budgets_SVC.RechercherTousLesBudgetsMensuelsDUneEquipe(this._idEquipe)
                        .Where(u => u.Date >= date_limite)
                        .OrderBy(u => u.Date).ToList();
            // The loop leaves maxX at the earliest date's ticks and maxXV at the latest, so the
            // chart's x range spans exactly the months found.
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].Date.Ticks < maxX)
                {
                    maxX = datas[i].Date.Ticks;
                }
                if (datas[i].Date.Ticks > maxXV)
                {
                    maxXV = datas[i].Date.Ticks;
                }
                // Each point's label is the month and year in the current culture, and
                // GetStringTooltipChart builds its tooltip text.
                smartChartPoints.Add(new SmartChartPoint(datas[i].Date.Ticks, (float)Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(datas[i].Budget), 0), max_y, GetStringTooltipChart, datas[i].Date.ToString("y", Localisation.CurrentCulture), true, true));
            }
            // The y range pads the data by 20 percent: budgets from 1,000,000 to 1,500,000 give a
            // range from 800,000 to 1,800,000. With no monthly budget at all, Max throws, the
            // catch logs it and the chart is left as it was.
            max_y = System.Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(datas.Max(u => u.Budget)), 0) * 1.2);
            min_y = System.Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(datas.Min(u => u.Budget)), 0) * 0.8);
            this.graphique_evolution_budget.minXValue = maxX;
            this.graphique_evolution_budget.maxXValue = maxXV;
            this.graphique_evolution_budget.maxYValue = max_y;
            this.graphique_evolution_budget.minYValue = min_y;
            // The points are attached to the series after the ranges are set, and UpdateChart
            // redraws with both.
            smartChartData.data = smartChartPoints.ToArray();
            this.graphique_evolution_budget.chartData = smartChartDatas.ToArray();
            this.graphique_evolution_budget.UpdateChart();
        }
        catch (Exception e)
        {
            Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    private object GetStringTooltipChart(SmartChartPoint point)
    {
        // Builds the tooltip as the point's label, a colon, its y value formatted by Pointf and
        // the currency abbreviation.
        return point.DisplayName + Localisation.GetColon() + Helper.Utils.Pointf(point.y) + Devises_SVC.GetAbreviationDevise();
    }

    /// <summary>
    /// Fills the three budget figures (current, current month, initial), each converted to the
    /// current currency and coloured red when negative, then the wage figures.
    /// </summary>
    private void SetBudget()
    {
        try
        {
            this.textBlock_budget_actuel_label.Text = Localisation.GetStringFromResources("FINANCE_BA") + LibLOCA.Localisation.GetColon();
            this.textBlock_budget_mois_label.Text = Localisation.GetStringFromResources("FINANCE_BM") + LibLOCA.Localisation.GetColon();
            this.textBlock_budget_debut_label.Text = Localisation.GetStringFromResources("FINANCE_BMA") + LibLOCA.Localisation.GetColon();
            // The budget is read again from the service rather than taken from budgetEq.
            LibMETIER.Equipes.Clubs.Budget budget = Budgets_SVC.RechercherBudgetParEquipe(this._me.IdEquipe);
            this.textBlock_budget_actuel_prix.Text = Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(budget.Budget_actuel), 0)) + " " + Devises_SVC.GetAbreviationDevise();
            // The colour follows BudgetAc, which RemplirDatagrid copies just before calling this
            // method.
            this.textBlock_budget_actuel_prix.TextColor = this.BudgetAc < 0 ? this._couleurRouge : this._couleurVerte;
            this.SommeDebut = budget.Budget_actuel;
            // The month figure comes from the monthly budget of the current game month; when no
            // such record exists, the current budget is shown instead.
            var budgetMois = Budgets_SVC.RechercherBudgetMensuel(this._me.IdEquipe, Partie_Memoire.DateActuelle.Month, Partie_Memoire.DateActuelle.Year);
            double budgetActuelAAfficher = budget.Budget_actuel;
            if (budgetMois != null)
            {
                budgetActuelAAfficher = budgetMois.Budget;
            }

            this.textBlock_budget_mois_prix.Text = Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(budgetActuelAAfficher, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            this.textBlock_budget_mois_prix.TextColor = budgetActuelAAfficher < 0 ? this._couleurRouge : this._couleurVerte;
            this.SommeDebut = budget.Budget_init;
            this.textBlock_budget_debut_prix.Text = Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(budget.Budget_init), 0)) + " " + Devises_SVC.GetAbreviationDevise();
            this.textBlock_budget_debut_prix.TextColor = budget.Budget_init < 0 ? this._couleurRouge : this._couleurVerte;
            // The wage figures depend on the team's recruitment type, so they are filled by
            // AfficherMasseSalariale.
            this.AfficherMasseSalariale();
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    /// <summary>
    /// Fills the two wage figures and their help bubbles in a way that depends on the team's
    /// recruitment type; any type other than the two handled here hides all six wage widgets.
    /// </summary>
    private void AfficherMasseSalariale()
    {
        try
        {
            switch (this._me.TypeRecrutement)
            {
                case LibMETIER.Equipes.LibEnumerations.TypeDeRecrutement.Football:
                    {
                        // Wage budget in the current currency, shown rounded to whole units and
                        // red when negative.
                        double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(this.budgetEq.Masse_salariale), 2);
                        this.textBlock_ms_prix.Text = Helper.Utils.Pointf(Math.Round(prix, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                        this.textBlock_ms_prix.TextColor = prix < 0 ? this._couleurRouge : this._couleurVerte;
                        double salaire_1_mois = Devises_SVC.ConvertirSommeDansMonnaieCourante(Budgets_SVC.RechercherSalaireParEquipe(this._me.IdEquipe, true, false), 0);
                        // Remaining wage budget is the wage budget minus twelve times the monthly
                        // wage bill: 1,200,000 minus 12 × 80,000 leaves 240,000, shown in green.
                        double prix2 = Convert.ToDouble(prix - 12 * salaire_1_mois);
                        this.textBlock_ms_restante_prix.Text = Helper.Utils.Pointf(Math.Round(prix2, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                        this.textBlock_ms_restante_prix.TextColor = prix2 < 0 ? this._couleurRouge : this._couleurVerte;
                        break;
                    }
                case LibMETIER.Equipes.LibEnumerations.TypeDeRecrutement.NBA:
                    {
                        // For NBA-type teams the two labels are replaced with cap-room and
                        // luxury-tax texts.
                        this.textBlock_ms_restante.Text = Localisation.GetStringFromResources("NBA_CONTRATS_PRIX_FUTUR_LUXURY_TAX") + LibLOCA.Localisation.GetColon();
                        this.textBlock_ms.Text = Localisation.GetStringFromResources("FINANCE_NBA_CAP_ROOM") + LibLOCA.Localisation.GetColon();
                        // The yearly wage bill is twelve monthly bills, and both NBA service calls
                        // are given that yearly amount.
                        int montant_salaire = Budgets_SVC.RechercherSalaireParEquipe(this._me.IdEquipe, true, false) * 12;
                        int montant = LibSVC.Contrats.ContratNBA_SVC.DeCombienOnDepasseLeSalaryCap(montant_salaire);
                        // A result of zero or less is shown as its absolute value in green:
                        // -5,000,000 shows as 5,000,000. A positive result is shown red with a
                        // leading "- ".
                        if (montant <= 0)
                        {
                            this.textBlock_ms_prix.Text = Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Abs(montant), 0)) + " " + Devises_SVC.GetAbreviationDevise();
                            this.textBlock_ms_prix.TextColor = this._couleurVerte;
                        }
                        else
                        {
                            this.textBlock_ms_prix.Text = "- " + Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(montant, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                            this.textBlock_ms_prix.TextColor = this._couleurRouge;
                        }


                        int montant_luxury = LibSVC.Contrats.ContratNBA_SVC.LuxuryTaxeAPayer(montant_salaire);

                        this.textBlock_ms_restante_prix.Text = Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(montant_luxury, 0)) + " " + Devises_SVC.GetAbreviationDevise();
                        // Any tax above zero is red; zero is green.
                        if (montant_luxury > 0)
                        {
                            this.textBlock_ms_restante_prix.TextColor = this._couleurRouge;
                        }
                        else
                        {
                            this.textBlock_ms_restante_prix.TextColor = this._couleurVerte;
                        }
                        // The "#nb" placeholder in each help text is replaced by the matching
                        // constant, converted to the current currency and followed by its
                        // abbreviation.
                        this.bulle_aide_ms_restante.Tooltip = Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_LUXURY_TAX").Replace("#nb", Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.LUXURY_TAX, 0)) + " " + Devises_SVC.GetAbreviationDevise());
                        this.bulle_aide_ms.Tooltip = Localisation.GetStringFromResources("FINANCE_NBA_CAP_ROOM_EXPLICATIONS") + "<BR><BR>" + Localisation.GetStringFromResources("FINANCE_EXPLICATIONS_SALARY_CAP").Replace("#nb", Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(LibCONSTANTES.Competitions.Clubs.NBA_CONSTANTES.SALARY_CAP, 0)) + " " + Devises_SVC.GetAbreviationDevise());
                        break;
                    }
                default:
                    {
                        this.textBlock_ms_prix.gameObject.SetActive(false);
                        this.textBlock_ms.gameObject.SetActive(false);
                        this.textBlock_ms_restante.gameObject.SetActive(false);
                        this.bulle_aide_ms.gameObject.SetActive(false);
                        this.bulle_aide_ms_restante.gameObject.SetActive(false);
                        this.textBlock_ms_restante_prix.gameObject.SetActive(false);
                        break;
                    }


            }
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    private void AfficherDataGrid()
    {
        this.dataGrid1.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the grid for the chosen month or year, either as one row per transaction group
    /// (details mode) or as one total per ticked category, then refreshes the balance, the bar
    /// chart and the filter badge.
    /// </summary>
    private void RemplirDatagrid()
    {
        this.AfficherDataGrid();
        try
        {
            // BudgetAc must be set before SetBudget, which uses it to colour the current budget.
            this.BudgetAc = this.budgetEq.Budget_actuel;
            this.SommeDebut = 0;
            this.SetBudget();
            this.dataGrid1.ClearRows();
            this._Data = new List<Assets.Prefabs.Teams.ListeFinance>();
            // The monthly view asks the bank service for the chosen month; the annual view takes
            // every transaction of the team and keeps those whose Annee matches the chosen year.
            var temp_list = this.radio_mensuel.IsChecked ? Banque_SVC.RechercheTransactionsBancairesMensuelByIdEquipe(this._me.IdEquipe, Convert.ToByte(this._dateChoisie.Month), Convert.ToInt16(this._dateChoisie.Year)) : Banque_SVC.RechercherToutesLesTransactionsDUneEquipe(this._me.IdEquipe).Where(u => u.Annee == this._dateChoisie.Year).ToList();
            if (this.radio_details.IsChecked)
            {
                // These transaction types make up the hall group handled by the second call below.
                List<byte> types_salle = new List<byte>() { 13, 26, 27, 25, 28, 30, 29 };
                // Non-hall transactions are always grouped by complement as well; hall
                // transactions are grouped by complement only in the monthly view, so in the
                // annual view they merge into one row per type and status.
                this.AfficherLesDetails(temp_list.Where(u => !types_salle.Contains(u.Type)).ToList(), true);
                this.AfficherLesDetails(temp_list.Where(u => types_salle.Contains(u.Type)).ToList(), this.radio_mensuel.IsChecked);
            }
            else
            {
                this.SommeDebut += temp_list.Where(u => u.Fait).Sum(u => u.Prix);

                // Each ticked category adds a row even when its sum is zero, so with at least one
                // category ticked the grid is never left empty.
                if (this.radio_depenses_salaires_joueurs.IsChecked)
                {
                    // Player-wage row: sum of type 3 transactions whatever their sign, shown in
                    // red.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type == 3).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_3" + this.femme), this._couleurRouge, this._dateChoisie));
                }

                if (this.radio_depenses_salaires_staff.IsChecked)
                {
                    // Staff-wage row: sum of types 18 to 24, shown in red.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type == 18 || u.Type == 21 || u.Type == 19 || u.Type == 20 || u.Type == 22 || u.Type == 23 || u.Type == 24).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_4" + this.femme), this._couleurRouge, this._dateChoisie));
                }

                if (this.radio_depenses_autres_frais.IsChecked)
                {
                    // Other-expense row: only negative amounts, leaving out type 3, types 18 to 24
                    // and types 25, 28, 29 and 30.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type != 21 && u.Type != 19 && u.Type != 20 && u.Type != 22 && u.Type != 23 && u.Type != 24 && u.Type != 18 && u.Type != 3 && u.Type != 30 && u.Type != 28 && u.Type != 29 && u.Type != 25 && u.Prix < 0).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_AUTRE"), this._couleurRouge, this._dateChoisie));
                }

                if (this.radio_depenses_salle.IsChecked)
                {
                    // Hall-expense row: sum of types 25, 28, 29 and 30.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type == 30 || u.Type == 28 || u.Type == 29 || u.Type == 25).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_SALLE_DEPENSES"), this._couleurRouge, this._dateChoisie));
                }

                if (this.radio_recettes_autres.IsChecked)
                {
                    // Other-revenue row: only positive amounts, leaving out types 13, 26 and 27; a
                    // positive amount of a wage or hall-expense type therefore counts here as
                    // well.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type != 13 && u.Type != 26 && u.Type != 27 && u.Prix > 0).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_AUTRES_RECETTES"), this._couleurVerte, this._dateChoisie));
                }

                if (this.radio_recettes_salle.IsChecked)
                {
                    // Hall-revenue row: sum of types 13, 26 and 27, shown in green.
                    double prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(temp_list.Where(u => u.Type == 13 || u.Type == 26 || u.Type == 27).Sum(u => u.Prix)), 2);
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(prix, Localisation.GetStringFromResources("FINANCE_SALLE_RECETTES"), this._couleurVerte, this._dateChoisie));
                }
            }
            // The date column is hidden for category totals and shown for detail rows in the
            // monthly view; in details mode with the annual view it keeps whatever visibility it
            // had.
            if (!this.radio_details.IsChecked)
            {
                this.dataGrid1.Columns[0].IsVisible = false;
            }
            else if (this.radio_mensuel.IsChecked)
            {
                this.dataGrid1.Columns[0].IsVisible = true;
            }

            // When no row was added (every filter unticked, or no transactions in details mode), a
            // single zero placeholder row with the current game date is shown and the date column
            // is hidden.
            if (_Data.Count == 0)
            {
                this.dataGrid1.Columns[0].IsVisible = false;
                AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(0, Localisation.GetStringFromResources("FINANCE_AUCUNE"), Color.white, Partie_Memoire.DateActuelle));
            }

            // The balance and the bar chart use the full transaction list, so the category filters
            // never change them.
            this.AfficherBalance(temp_list);
            this.RemplirGraphiqueBalance(temp_list);
            this.RefreshNotifications();
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }
    private void AddRowDatagrid(Assets.Prefabs.Teams.ListeFinance listeFinance)
    {
        try
        {
            // Each row is bound to its finance entry; each cell gets the display string together
            // with the raw date, legend or amount.
            RowData row = this.dataGrid1.AddRow(listeFinance, null);
            row.AddCellText(listeFinance.DateStr, false, listeFinance.Date, true);
            row.AddCellText(listeFinance.Legende, false, listeFinance.Legende, true);
            row.AddCellText(listeFinance.PrixStr, false, listeFinance.Prix, true);
            // Recording the entry in _Data is what lets RemplirDatagrid detect an empty grid.
            this._Data.Add(listeFinance);
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    /// <summary>
    /// Adds one grid row per group of transactions sharing a type and a done flag (and a complement
    /// when requested), keeping only groups whose filter checkbox is ticked.
    /// </summary>
    private void AfficherLesDetails(List<LibMETIER.Equipes.Clubs.Banque> list, bool includeComplementInGroupBy = false)
    {
        try
        {
            Color couleurActuelle;
            // Grouping on Fait keeps done and pending transactions of the same type in separate
            // rows; Cle keeps only the type, which drives the filter choice below.
            var typesDistincts = list.GroupBy(u => new { u.Type, u.Fait }).Select(u => new { Cle = u.Key.Type, transactions = u.ToList() }).ToList();
            if (includeComplementInGroupBy)
            {
                typesDistincts = list.GroupBy(u => new { u.Type, u.Complement, u.Fait }).Select(u => new { Cle = u.Key.Type, transactions = u.ToList() }).ToList();
            }
            for (int i = 0; i < typesDistincts.Count; i++)
            {
                // Group total in stored units; a group that is not done also adds its total to
                // SommeDebut.
                int sommeType = typesDistincts[i].transactions.Sum(u => u.Prix);
                if (!typesDistincts[i].transactions[0].Fait)
                {
                    this.SommeDebut += sommeType;
                }
                // Zero totals are coloured green, like gains.
                if (sommeType >= 0)
                {
                    couleurActuelle = this._couleurVerte;
                }
                else
                {
                    couleurActuelle = this._couleurRouge;
                }
                // The legend is built from the group's first transaction, with the complement
                // included only when grouping used it.
                string legende = Banque_SVC.RechercherLeNomDuType(typesDistincts[i].transactions[0], includeComplementInGroupBy);
                bool isRadioChecked = false;
                // Maps each type to the filter checkbox that governs it, using the same type sets
                // as the category totals in RemplirDatagrid.
                switch (typesDistincts[i].Cle)
                {
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                        {
                            isRadioChecked = this.radio_depenses_salaires_staff.IsChecked;
                            break;
                        }
                    case 3:
                        {
                            isRadioChecked = this.radio_depenses_salaires_joueurs.IsChecked;
                            break;
                        }
                    case 26:
                    case 27:
                    case 13:
                        {
                            isRadioChecked = this.radio_recettes_salle.IsChecked;
                            break;
                        }
                    case 25:
                    case 28:
                    case 29:
                    case 30:
                        {
                            isRadioChecked = this.radio_depenses_salle.IsChecked;
                            break;
                        }
                    // Types 33 and 34 always fall under other expenses, whatever the sign of their
                    // total.
                    case 33:
                    case 34:
                        {
                            isRadioChecked = this.radio_depenses_autres_frais.IsChecked;
                            break;
                        }
                    default:
                        {
                            // Any other type goes by the sign of its total: above zero it falls
                            // under other revenues, zero or below under other expenses.
                            if (sommeType > 0)
                            {
                                isRadioChecked = this.radio_recettes_autres.IsChecked;
                            }
                            else
                            {
                                isRadioChecked = this.radio_depenses_autres_frais.IsChecked;
                            }
                            break;
                        }
                }
                if (isRadioChecked)
                {
                    // The row date is the first transaction's date, so a group spanning several
                    // days shows one date only.
                    AddRowDatagrid(new Assets.Prefabs.Teams.ListeFinance(Devises_SVC.ConvertirSommeDansMonnaieCourante(sommeType, 2), legende, couleurActuelle, typesDistincts[i].transactions[0].Date));
                }
            }
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    private void AfficherBalance(List<LibMETIER.Equipes.Clubs.Banque> list)
    {
        // Balance is receipts plus expenses, converted and rounded to whole units: 500,000 in
        // receipts and -350,000 in expenses give 150,000 in green; only a negative result is red.
        double prix = Math.Round(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToSingle(list.Where(u => u.Prix > 0).Sum(u => u.Prix)) + Convert.ToSingle(list.Where(u => u.Prix < 0).Sum(u => u.Prix)), 2), 0);
        this.valeur_balance.Text = Helper.Utils.Pointf(prix) + " " + Devises_SVC.GetAbreviationDevise();
        this.valeur_balance.TextColor = prix < 0 ? this._couleurRouge : this._couleurVerte;
    }

    private void RemplirGraphiqueBalance(List<LibMETIER.Equipes.Clubs.Banque> list)
    {
        try
        {
            // balance budget
            this.graphique_colonnes.ClearDatas();
            // Receipts and the absolute value of expenses become two bars, so both bars grow
            // upward: the figures above give bars of 500,000 and 350,000.
            float recettes = System.Convert.ToSingle(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(list.Where(u => u.Prix > 0).Sum(u => u.Prix)), 2));
            float achats = System.Convert.ToSingle(Devises_SVC.ConvertirSommeDansMonnaieCourante(System.Convert.ToDouble(Math.Abs(list.Where(u => u.Prix < 0).Sum(u => u.Prix))), 2));
            this.graphique_colonnes.AddData(new DataBarChart(recettes, Localisation.GetStringFromResources("FINANCE_RECETTE"), GameController.This.StylesResources.ColorGreen, Color.clear, Localisation.GetStringFromResources("FINANCE_RECETTE"), 0));
            this.graphique_colonnes.AddData(new DataBarChart(achats, Localisation.GetStringFromResources("FINANCE_ACHAT"), GameController.This.StylesResources.ColorRed, Color.clear, Localisation.GetStringFromResources("FINANCE_ACHAT"), 0));
            this.graphique_colonnes.RefreshGraph();
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    #endregion
    #region Filtres

    /// <summary>
    /// The button's Tag holds the panel state, 0 for closed and 1 for open; a click opens a closed
    /// panel and otherwise closes it.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(this.bouton_filtre.Tag) == 0)
        {
            this.bouton_filtre.Tag = 1;
            // Opening the panel clears the refresh flag, so closing it without changing a filter
            // does not rebuild the grid.
            _shouldWeRefreshOnFiltersClosed = false;
            // The panel's grid is marked dirty before it is shown so that its layout is computed
            // again.
            this.PanelFilters.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>().SetDirty();
            this.PanelFilters.gameObject.SetActive(true);
        }
        else
        {
            this.CacherFiltres();
        }
    }


    /// <summary>
    /// Hides the filter panel, resets the button's Tag to closed, and rebuilds the grid once if a
    /// filter changed while the panel was open.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            this.PanelFilters.gameObject.SetActive(false);
            this.bouton_filtre.Tag = 0;

            if (_shouldWeRefreshOnFiltersClosed)
            {
                this.RemplirDatagrid();
            }
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }

    /// <summary>
    /// The badge on the filter button counts the ticked boxes among the six categories and the
    /// details box: all six categories with details off shows "6" in green, and none shows "0" in
    /// red.
    /// </summary>
    private void RefreshNotifications()
    {
        var checkCount = (this.radio_details.IsChecked ? 1 : 0) + (this.radio_depenses_salaires_joueurs.IsChecked ? 1 : 0) + (this.radio_depenses_salaires_staff.IsChecked ? 1 : 0) + (this.radio_depenses_salle.IsChecked ? 1 : 0) + (this.radio_depenses_autres_frais.IsChecked ? 1 : 0) + (this.radio_recettes_salle.IsChecked ? 1 : 0) + (this.radio_recettes_autres.IsChecked ? 1 : 0);
        this.bouton_filtre.SetNotification(checkCount.ToString(), checkCount == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }
    public void BoutonValider_Click()
    {
        this.CacherFiltres();
    }
    /// <summary>
    /// Only raises the refresh flag; the grid is rebuilt when CacherFiltres next runs, through the
    /// validate button or a second click on the filter button.
    /// </summary>
    public void radio_defaites_Checked(bool value)
    {
        _shouldWeRefreshOnFiltersClosed = true;
    }

    /// <summary>
    /// Resizes the bar chart to the width and height of the grid cell given by its GridElement
    /// column and row.
    /// </summary>
    public void LayoutRefreshedGridBarChart(Assets.Scripts.UIElements.ExtendedGrid grid)
    {
        Assets.Scripts.UIElements.GridElement gridElement = this.graphique_colonnes.GetComponent<Assets.Scripts.UIElements.GridElement>();
        RectTransform rect = this.graphique_colonnes.transform as RectTransform;
        rect.sizeDelta = new Vector2(grid.Columns[gridElement.column].ActualWidth, grid.Rows[gridElement.row].ActualHeight);
    }
    public void LayoutRefreshedGridLineChart(Assets.Scripts.UIElements.ExtendedGrid grid)
    {
        Assets.Scripts.UIElements.GridElement gridElement = this.graphique_evolution_budget.GetComponent<Assets.Scripts.UIElements.GridElement>();
        RectTransform rect = this.graphique_evolution_budget.transform as RectTransform;
        rect.sizeDelta = new Vector2(grid.Columns[gridElement.column].ActualWidth, grid.Rows[gridElement.row].ActualHeight);
        // The line chart is redrawn after its resize so that its points fit the new size.
        this.graphique_evolution_budget.UpdateChart();
    }
    #endregion
    #region Autres
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }
    /// <summary>
    /// Fixed name of the page, independent of the team or the view.
    /// </summary>
    public override string ToString()
    {
        return "finance";
    }
    #endregion
    #region Radios_boutons

    /// <summary>
    /// Only ticking the box acts: it brings the date back to the current game month and, outside
    /// Init and RemplirBack, refills the page.
    /// </summary>
    public void radio_mensuel_Checked(bool value)
    {
        if (value)
        {
            this._dateChoisie = Partie_Memoire.DateActuelle;

            if (!this._isInit)
            {
                this.Remplir();
            }
            this.CacherFiltres();
        }
    }
    /// <summary>
    /// Steps back one year in the annual view or one month in the monthly view; in the evolution
    /// view the date does not move, yet the page is still refilled.
    /// </summary>
    public void ellipse_gauche_Click()
    {
        if (this.radio_annuel.IsChecked)
        {
            this._dateChoisie = this._dateChoisie.AddYears(-1);
        }
        else if (this.radio_mensuel.IsChecked)
        {
            this._dateChoisie = this._dateChoisie.AddMonths(-1);
        }
        this.Remplir();
        // Closing the filter panel afterwards also applies any pending filter change.
        this.CacherFiltres();
    }
    public void ellipse_droite_Click()
    {
        if (this.radio_annuel.IsChecked)
        {
            this._dateChoisie = this._dateChoisie.AddYears(1);
        }
        else if (this.radio_mensuel.IsChecked)
        {
            this._dateChoisie = this._dateChoisie.AddMonths(1);
        }
        this.Remplir();
        this.CacherFiltres();
    }
    /// <summary>
    /// The annual view shows the bare year; the monthly view shows month and year in the current
    /// culture's year-month pattern.
    /// </summary>
    private void AfficherTexteDate()
    {
        if (this.radio_annuel.IsChecked)
        {
            this.textBlock1.Text = this._dateChoisie.Year.ToString();
        }
        else if (this.radio_mensuel.IsChecked)
        {
            this.textBlock1.Text = this._dateChoisie.ToString("y", Localisation.CurrentCulture);
        }
    }
    /// <summary>
    /// Enables each arrow from whether the team has transactions in the neighbouring period, always
    /// looking at all the team's transactions.
    /// </summary>
    private void GriserLesBoutons()
    {
        try
        {
            var transactions = Banque_SVC.RechercherToutesLesTransactionsDUneEquipe(this._me.IdEquipe);
            if (this.radio_annuel.IsChecked)
            {
                // The back arrow is enabled only if the previous year has at least one
                // transaction.
                if (transactions.Count(u => u.Annee == this._dateChoisie.Year - 1) == 0)
                {
                    this.ellipse_gauche.IsEnabled = false;
                }
                else
                {
                    this.ellipse_gauche.IsEnabled = true;
                }
                // The forward arrow stays enabled for any year up to the current game year; past
                // that, it needs at least one transaction in that next year. Viewing the current
                // year Y, it is greyed out unless Y+1 already has transactions.
                if (this._dateChoisie.Year + 1 > Partie_Memoire.DateActuelle.Year && transactions.Count(u => u.Annee == this._dateChoisie.Year + 1) == 0)
                {
                    this.ellipse_droite.IsEnabled = false;
                }
                else
                {
                    this.ellipse_droite.IsEnabled = true;
                }
            }
            else if (this.radio_mensuel.IsChecked)
            {
                // Starts from the first day of the chosen month, one month back: choosing month 3
                // checks month 2 of the same year, and choosing month 1 checks month 12 of the
                // year before.
                DateTime date_provisoire = new DateTime(this._dateChoisie.Year, this._dateChoisie.Month, 1).AddMonths(-1);
                if (transactions.Count(u => u.Annee == date_provisoire.Year && u.Mois == date_provisoire.Month) == 0)
                {
                    this.ellipse_gauche.IsEnabled = false;
                }
                else
                {
                    this.ellipse_gauche.IsEnabled = true;
                }

                // Two months forward from there is the first day of the following month; the arrow
                // is greyed out only when that day is after the current game date and the month
                // has no transaction.
                date_provisoire = date_provisoire.AddMonths(2);
                if (date_provisoire > Partie_Memoire.DateActuelle && transactions.Count(u => u.Annee == date_provisoire.Year && u.Mois == date_provisoire.Month) == 0)
                {
                    this.ellipse_droite.IsEnabled = false;
                }
                else
                {
                    this.ellipse_droite.IsEnabled = true;
                }
            }
        }
        catch (Exception e) { Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod()); }
    }
    /// <summary>
    /// The page always lets itself be removed from the centre grid.
    /// </summary>
    public bool CanBeRemovedFromGridCenter() { return true; }

    #endregion
}
