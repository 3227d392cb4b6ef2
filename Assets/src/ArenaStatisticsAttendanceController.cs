/*
 * Shows attendance and takings statistics for a team's past home matches in its arena. Init loads
 * the matches and fills a combo box whose first entry means all matches and whose other entries
 * each map to one home match. Picking an entry sets _id_match and calls RafraichirDonnees, which
 * draws either one match (score, attendance, balance and two donut charts) or every match (a line
 * chart and averages). Both views fill the same finance grid through RemplirDataGrid. GetState and
 * RemplirBack save and restore the selected match and the grid state, so Init must run before
 * RemplirBack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE;
using LibMETIER.Equipes;
using Assets.Scripts;
using Assets.Scripts.UIElements;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibSVC.Equipes.Clubs;
using LibSVC.Competitions;
using LibSVC.Calendriers;
using LibSVC.Devises;
using LibSVC.Comparaisons;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Matchs;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibMETIER.Calendrier;
using LibMETIER.Equipes.Clubs.Salle;
using LibMETIER.IHM;
using IxneTor;
using Assets.Prefabs;
using Assets.Prefabs.Teams;
using LibSVC.Equipes;

public class ArenaStatisticsAttendanceController : MonoBehaviour, IPageBPM
{
  //Var
  public Datagrid               dataGrid2;
  /// <summary>
  /// The checked state of these two boxes decides what remplirTousLesMatchs plots: one attendance
  /// series, or three series for revenue, expenses and balance. If neither is checked, no series is
  /// drawn.
  /// </summary>
  public ExtendedCheckbox       radiobutton_affluence;
  public ExtendedCheckbox       radiobutton_resultat;
  public DonutChartController   graphiquePie_Recettes;
  public DonutChartController   graphiquePie_Depenses;
  public ComboBox               bouton_contexte;
  public SmartChart             line_chart;
  public ExtendedTextController textblock_aucune_donnee;
  public GameObject             grid_informations_tous;
  public GameObject             grid_informations_unmatch;
  public GameObject             grid_contenu_un_match;
  public GameObject             grid_contenu;
  public GameObject             grid_contenu_tous_matchs;
  public ExtendedTextController textblock_titre_depenses;
  public ExtendedTextController textblock_titre_recettes;
  public ExtendedTextController textblock_nom_competition;
  public ExtendedTextController textblock_resultat_score_match;
  public ExtendedTextController textblock_affluence_match;
  public ExtendedTextController textblock_resultat_financier_match;
  public ExtendedTextController textblock_affluence_matchs;
  public ExtendedTextController textblock_resultat_financier_matchs;
  /// <summary>
  /// Id of the team whose home matches are shown, set by Init and compared with EquipeHome to keep
  /// only home matches.
  /// </summary>
  private int                   _idt;
  /// <summary>
  /// Id of the selected match, where 0 means the all-matches view. An id missing from _listeMatchs
  /// also falls back to that view in RafraichirDonnees.
  /// </summary>
  private int                   _id_match;
  /// <summary>
  /// Past matches of the team, both home and away, in the order set by Init; the other methods
  /// filter this list on EquipeHome.
  /// </summary>
  private List<CalendrierMatch> _listeMatchs;
  /// <summary>
  /// Runs in step with the combo box entries: index i holds the match id of entry i, and index 0
  /// holds 0 for the all-matches entry.
  /// </summary>
  private List<int>             _correspondanceIdMatchs;

  //---------------------------
  //         Accesseur
  //---------------------------
  public List<ListeFinances> _Data;
  /// <summary>
  /// Set to true by Remplir and by RemplirBack once the page has been filled.
  /// </summary>
  public bool HasBeenFilled;

  /// <summary>
  /// Must run before the other methods, since they read _idt, _listeMatchs and
  /// _correspondanceIdMatchs, which are set here. Any exception is logged rather than thrown, which
  /// leaves the page partly set up.
  /// </summary>
  public void Init(int id_equipe)
  {
    try
    {
      _idt = id_equipe;
      // Only matches dated more than one hour before the current game date are kept, so matches
      // that have not finished yet are left out.
      _listeMatchs = Calendrier_SVC.RechercherMatchPasses(_idt).Where(u => u.DateDuMatch < Partie_Memoire.DateActuelle.AddHours(-1)).ToList();
      // Sorting with TrierMatchsParDateDesc sets the order of the combo entries, and
      // remplirTousLesMatchs walks the list from its end.
      _listeMatchs.Sort(ComparaisonCalendriers.TrierMatchsParDateDesc);

      //Remplir les entetes de la DataGrid!
      var header1 = new[] { Localisation.GetStringFromResources("FINANCES_TYPE_DEPENSES_ABREV"), Localisation.GetStringFromResources("STATISTIQUE_VALEUR") };
      // header1 uses the abbreviated type label and header2 the full label; they are passed as the
      // two header texts of each column.
      var header2 = new[] { Localisation.GetStringFromResources("FINANCES_TYPE_DEPENSES"), Localisation.GetStringFromResources("STATISTIQUE_VALEUR") };
      dataGrid2.gameController = GameController.This;
      dataGrid2.ClearColumns();
      dataGrid2.AddColumn("columnType", header1[0], header2[0], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 100, true, SortType.Ascending);
      dataGrid2.AddColumn("columnValue", header1[1], header2[1], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 50, true, SortType.Ascending);

      radiobutton_affluence.Text = Localisation.GetStringFromResources("ARENA_GRAPHS_AFFLUENCE");
      radiobutton_resultat.Text  = Localisation.GetStringFromResources("FINANCES_GRAPHS_RESULTAT");

      // The combo box is rebuilt from _listeMatchs, so it has to be filled after the list is
      // loaded above.
      remplirContexteMenu();
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Rebuilds the combo entries and _correspondanceIdMatchs together so that an entry index can be
  /// turned into a match id. With three home matches of ids 12, 15 and 20, the entries are all,
  /// then the three dates, and the id list is [0, 12, 15, 20].
  /// </summary>
  private void remplirContexteMenu()
  {
    try
    {
      bouton_contexte.ClearItems();
      List<ComboBox.OptionData> listFiltres = new List<ComboBox.OptionData>();
      _correspondanceIdMatchs = new List<int>();
      // Sized to the number of home matches plus one for the all-matches entry, which matches the
      // number of times ii is used below.
      string[] contexte = new string[_listeMatchs.Count(u => u.EquipeHome == _idt) + 1];
      contexte[0] = Localisation.GetStringFromResources("STATISTIQUES_AFFLUENCE_TOUS");
      listFiltres.Add(new ComboBox.OptionData(contexte[0]));
      // Id 0 means the all-matches view, because RafraichirDonnees treats _id_match 0 as that
      // view.
      _correspondanceIdMatchs.Add(0);
      int ii = 1;

      // Away matches are skipped, so ii only counts home matches and keeps contexte in step with
      // _correspondanceIdMatchs.
      for (int i = 0; i < _listeMatchs.Count; i++)
        if (_listeMatchs[i].EquipeHome == _idt)
        {
          contexte[ii] = _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture) + " - " + Equipes_SVC.RechercherNomCourtEquipe(_listeMatchs[i].EquipeAway);
          listFiltres.Add(new ComboBox.OptionData(contexte[ii]));
          _correspondanceIdMatchs.Add(_listeMatchs[i].IdMatch);
          ii++;
        }
      bouton_contexte.AddItems(listFiltres);
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  public void Remplir()
  {
    // Selects the all-matches entry. bouton_contexte_SelectionChanged reads SelectedIndex to set
    // _id_match and redraw.
    bouton_contexte.SelectedIndex = 0;
    HasBeenFilled = true;
  }

  /// <summary>
  /// Restores a state saved by GetState, using the keys _id_match and dataGrid2. It relies on
  /// _correspondanceIdMatchs from Init.
  /// </summary>
  public void RemplirBack(StateUserControl state)
  {
    try
    {
      _id_match = Convert.ToInt32(state.VariablesToRemember["_id_match"]);
      // If the saved match is no longer in the combo box, IndexOf returns -1 and Math.Max turns
      // that into entry 0, the all-matches view.
      if (_id_match == 0)
        bouton_contexte.SelectedIndex = 0;
      else
        bouton_contexte.SelectedIndex = Math.Max(0, _correspondanceIdMatchs.IndexOf(_id_match));

      // The grid sort state is restored after the combo selection, so the saved sort is applied
      // last.
      dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);
      HasBeenFilled = true;
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Saves the values that RemplirBack reads back, under the same two keys.
  /// </summary>
  public StateUserControl GetState()
  {
    StateUserControl state = new StateUserControl();
    state.AddVariableToRemember("dataGrid2", new StateDatagridUC(dataGrid2.SaveDatagridsState()));
    state.AddVariableToRemember("_id_match", _id_match);
    return state;
  }

  /// <summary>
  /// The page stays valid only while the shown team is the player's team or the player's national
  /// team.
  /// </summary>
  public bool CanStillBeDisplayed()
  {
    return (_idt == Partie_Memoire.Equipe_id || _idt == Partie_Memoire.EquipeNationaleId);
  }

  /// <summary>
  /// Chooses what to show. With no home match, only the no-data message is shown. Otherwise the
  /// single-match view is shown when _id_match is set and found, and the all-matches view in every
  /// other case.
  /// </summary>
  private void RafraichirDonnees()
  {
    if (_listeMatchs.Count(u => u.EquipeHome == _idt) == 0)
    {
      textblock_aucune_donnee.gameObject.SetActive(true);
      textblock_aucune_donnee.Text                     = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
      grid_informations_tous.gameObject.SetActive(false);
      grid_informations_unmatch.gameObject.SetActive(false);
      grid_contenu.gameObject.SetActive(false);
    }
    else
    {
      textblock_aucune_donnee.gameObject.SetActive(false);
      grid_contenu.gameObject.SetActive(true);

      // An id not found in _listeMatchs also leads to the all-matches view, so a stale _id_match
      // never reaches remplirDernierMatch.
      if (_id_match == 0 || _listeMatchs.Count(u => u.IdMatch == _id_match) == 0)
      {
        remplirTousLesMatchs();
      }
      else
      {
        remplirDernierMatch();
      }
    }
  }

  /// <summary>
  /// Draws the selected match: the finance grid for that match alone, the competition and phase
  /// link, the score, the attendance, the balance, and revenue and expense donuts. It expects
  /// _id_match to be found in _listeMatchs, which RafraichirDonnees checks first.
  /// </summary>
  private void remplirDernierMatch()
  {
    try
    {
      grid_contenu_un_match.gameObject.SetActive(true);
      grid_contenu_tous_matchs.gameObject.SetActive(false);
      grid_informations_tous.gameObject.SetActive(false);
      grid_informations_unmatch.gameObject.SetActive(true);

      // Never null when called from RafraichirDonnees, because that method checks that a match
      // with this id exists.
      CalendrierMatch match      = _listeMatchs.Where(u => u.IdMatch == _id_match).FirstOrDefault();
      Salle_Affluence affluenceM = Salle_SVC.getDetailsAffluence(match.IdMatch);

      textblock_titre_recettes.Text = Localisation.GetStringFromResources("FINANCE_RECETTE");
      textblock_titre_depenses.Text = Localisation.GetStringFromResources("FINANCE_ACHAT");

      List<double> recettes        = new List<double>();
      List<string> recettesLabels  = new List<string>();
      List<double> depenses        = new List<double>();
      List<string> depensesLabels = new List<string>();

      // Without attendance details, the grid and both pies get no data. The attendance and balance
      // texts below are then emptied.
      if (affluenceM != null)
      {
        List<Salle_Affluence> affluences = new List<Salle_Affluence>();
        affluences.Add(affluenceM);

        RemplirDataGrid(affluences);

        recettesLabels.Add(Localisation.GetStringFromResources("SALLE_BOUTIQUE"));
        // The three revenue slices are shops, tickets and refreshment stands. Each amount is
        // converted to the current currency before it goes into the donut.
        recettes.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Boutique.BoutiquesRecettes));
        recettesLabels.Add(Localisation.GetStringFromResources("SALLE_BILLET"));
        recettes.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Affluence.Recettes));
        recettesLabels.Add(Localisation.GetStringFromResources("SALLE_BUVETTE"));
        recettes.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Boutique.BuvettesRecettes));

        depensesLabels.Add(Localisation.GetStringFromResources("SALLE_ENTRETIEN_BOUTIQUES"));
        // The four expense amounts are converted and then multiplied by -1, so the slice shares
        // below depend on the sign of the stored values.
        depenses.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Entretien.Boutiques) * -1);
        depensesLabels.Add(Localisation.GetStringFromResources("SALLE_ENTRETIEN_BUVETTES"));
        depenses.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Entretien.Buvettes) * -1);
        depensesLabels.Add(Localisation.GetStringFromResources("SALLE_ENTRETIEN_SALLE"));
        depenses.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Entretien.Salle) * -1);
        depensesLabels.Add(Localisation.GetStringFromResources("SALLE_ANIM"));
        depenses.Add(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluenceM.Animation.Depenses) * -1);
      }

      // The phase name is added after the competition link when the phase is found; otherwise only
      // the link is shown.
      Competition                 competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(match.IdCompetition, match.Type_competition, match.Pays_id, Equipes_SVC.RechercherSexeEquipe(_idt));
      List<AffichageDesHyperlinks> hyplinks = new List<AffichageDesHyperlinks>();
      PhaseCompetition             phase    = competition.Regles.RechercherPhaseDepuisId(match.IdPhase, true);
      AffichageDesHyperlinks.AjouterUneCompetition("#link", competition, ref hyplinks, false, false);
      textblock_nom_competition.GetXamlHyperlink(phase != null ? "#link, " + phase.NomPhase : "#link", hyplinks, false);

      ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(match.IdMatch);
      Equipe        e1       = null;
      Equipe        e2       = null;
      // Option 0 shows the home team first and option 1 the away team first. Any other value
      // leaves e1 and e2 null.
      switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
      {
        case 0:
          e1 = Equipes_SVC.RechercherEquipeParId(match.EquipeHome);
          e2 = Equipes_SVC.RechercherEquipeParId(match.EquipeAway);
          break;

        case 1:
          e2 = Equipes_SVC.RechercherEquipeParId(match.EquipeHome);
          e1 = Equipes_SVC.RechercherEquipeParId(match.EquipeAway);
          break;
      }

      List<AffichageDesHyperlinks> hyplinks2 = new List<AffichageDesHyperlinks>();
      AffichageDesHyperlinks.AjouterUneEquipe("#e1", e1, ref hyplinks2, true, false);
      AffichageDesHyperlinks.AjouterUnScore("#score", resultat, ref hyplinks2, false);
      AffichageDesHyperlinks.AjouterUneEquipe("#e2", e2, ref hyplinks2, true, false);
      textblock_resultat_score_match.GetXamlHyperlink("#e1 #score #e2", hyplinks2, false);

      if (affluenceM != null)
      {
        // Attendance as a percentage of the arena seats, rounded to one decimal: 4500 spectators
        // in 6000 seats gives 75.0.
        double affluencePct = Math.Round(100d * affluenceM.Affluence.Total_affluence / affluenceM.Affluence.TotalPlacesSalle, 1);
        textblock_affluence_match.Text                    = Localisation.GetStringFromResources("SALLE_AFFLUENCE") + Localisation.GetColon() + " " + affluencePct + "% (" + Localisation.GetStringFromResources("SALLE_REMPLISSAGE").Replace("#nb", affluenceM.Affluence.Total_affluence.ToString()) + ")";
        // The balance is In_recettes plus Out_recettes, rounded to two decimals, then converted to
        // the current currency. It is shown green when it is zero or above and red when below.
        double ResultatFinancier = Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Round((affluenceM.In_recettes + affluenceM.Out_recettes), 2));
        Color  colorResultat;
        if (ResultatFinancier >= 0)
          colorResultat = GameController.This.StylesResources.ColorGreen;
        else
          colorResultat = GameController.This.StylesResources.ColorRed;
        textblock_resultat_financier_match.SetText(Localisation.GetStringFromResources("FINANCE_BILAN") + Localisation.GetColon() + " <#" + ColorUtility.ToHtmlStringRGB(colorResultat) + "> " + Utils.Pointf(ResultatFinancier) + "</color> " + Devises_SVC.GetAbreviationDevise(), true, true);
      }
      else
      {
        textblock_affluence_match.Text = string.Empty;
        textblock_resultat_financier_match.SetText(string.Empty, true, true);
      }

      graphiquePie_Depenses.ClearDatas();
      graphiquePie_Recettes.ClearDatas();

      // Each slice is its amount divided by the total of its chart: revenue of 200, 300 and 500
      // gives shares 0.2, 0.3 and 0.5. When a total is zero or negative, every slice of that chart
      // gets share 0.
      double totalRecette = recettes.Sum();
      double totalDepense = depenses.Sum();

      for (int i = 0; i < recettes.Count; i++)
        graphiquePie_Recettes.AddData(new DataDonutChart(totalRecette > 0 ? Convert.ToSingle(recettes[i] / totalRecette) : 0, recettesLabels[i], recettesLabels[i] + Localisation.GetColon() + Convert.ToSingle(Math.Round(recettes[i], 1)) + Devises_SVC.GetAbreviationDevise()));
      for (int i = 0; i < depenses.Count; i++)
        graphiquePie_Depenses.AddData(new DataDonutChart(totalDepense > 0 ? Convert.ToSingle(depenses[i] / totalDepense) : 0, depensesLabels[i], depensesLabels[i] + Localisation.GetColon() + Convert.ToSingle(Math.Round(depenses[i], 1)) + Devises_SVC.GetAbreviationDevise()));
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Draws the all-matches view from every home match with attendance details. When
  /// rafraichir_datagrid is false, only the line chart is rebuilt, and the grid and the average
  /// texts are left as they are.
  /// </summary>
  private void remplirTousLesMatchs(bool rafraichir_datagrid = true)
  {
    try
    {
      grid_contenu_un_match.gameObject.SetActive(false);
      grid_contenu_tous_matchs.gameObject.SetActive(true);
      grid_informations_tous.gameObject.SetActive(true);
      grid_informations_unmatch.gameObject.SetActive(false);

      List<SmartChartData> charts = new List<SmartChartData>();
      // The x bounds start at the opposite extremes so that the first plotted match sets both. If
      // no point is plotted, they keep these start values.
      float min_x_valeurs  = float.MaxValue;
      float max_x_valeurs  = float.MinValue;
      // Starting at 0 keeps zero inside the y axis; the value only goes lower when a plotted value
      // is negative.
      float min_y_valeurs  = 0;

      //Affluence
      List<List<SmartChartPoint>> points_chart = new List<List<SmartChartPoint>>();
      // Three point lists are made in both modes, but in attendance mode only one series exists,
      // so only points_chart[0] is used.
      if (radiobutton_affluence.IsChecked)
      {
        points_chart = new List<List<SmartChartPoint>>
        {
          new List<SmartChartPoint>(),
          new List<SmartChartPoint>(),
          new List<SmartChartPoint>()
        };

        SmartChartData chartData = new SmartChartData();
        charts.Add(chartData);
        chartData.dataLineColor    = GameController.This.StylesResources.ColorText;
        chartData.markerColor      = GameController.This.StylesResources.ColorText;
        chartData.dataLineWidth    = GameController.This.StylesResources.LineChart_WidthLine;
        chartData.dataFillColor    = new Color(0, 0, 0, 0);
        chartData.isDataLineColorSet = true;
        chartData.markerSize       = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
        chartData.dataLineSprite    = GameController.This.Sprites.LineChart_SpriteLine;
        chartData.markerSprite    = GameController.This.Sprites.LineChart_SpriteMarker;
        chartData.Name             = Localisation.GetStringFromResources("ARENA_GRAPHS_AFFLUENCE");
      }
      //Resultat
      else if (radiobutton_resultat.IsChecked)
      {
        // Series order matters: charts[i] takes points_chart[i], so revenue, expenses and balance
        // must stay at indexes 0, 1 and 2.
        points_chart = new List<List<SmartChartPoint>>
        {
          new List<SmartChartPoint>(),
          new List<SmartChartPoint>(),
          new List<SmartChartPoint>()
        };

        SmartChartData chartData1 = new SmartChartData();
        SmartChartData chartData2 = new SmartChartData();
        SmartChartData chartData3 = new SmartChartData();
        charts.Add(chartData1);
        charts.Add(chartData2);
        charts.Add(chartData3);

        chartData1.dataLineColor    = GameController.This.StylesResources.ColorGreen;
        chartData1.markerColor      = GameController.This.StylesResources.ColorGreen;
        chartData1.dataLineWidth    = GameController.This.StylesResources.LineChart_WidthLine;
        chartData1.dataFillColor    = new Color(0, 0, 0, 0);
        chartData1.isDataLineColorSet = true;
        chartData1.markerSize       = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
        chartData1.dataLineSprite    = GameController.This.Sprites.LineChart_SpriteLine;
        chartData1.markerSprite    = GameController.This.Sprites.LineChart_SpriteMarker;
        chartData1.Name             = Localisation.GetStringFromResources("FINANCE_RECETTE");

        chartData2.dataLineColor    = GameController.This.StylesResources.ColorRed;
        chartData2.markerColor      = GameController.This.StylesResources.ColorRed;
        chartData2.dataLineWidth    = GameController.This.StylesResources.LineChart_WidthLine;
        chartData2.dataFillColor    = new Color(0, 0, 0, 0);
        chartData2.isDataLineColorSet = true;
        chartData2.markerSize       = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
        chartData2.dataLineSprite    = GameController.This.Sprites.LineChart_SpriteLine;
        chartData2.markerSprite    = GameController.This.Sprites.LineChart_SpriteMarker;
        chartData2.Name             = Localisation.GetStringFromResources("FINANCE_ACHAT");

        chartData3.dataLineColor    = GameController.This.StylesResources.ColorTextButtonNormal;
        chartData3.markerColor      = GameController.This.StylesResources.ColorTextButtonNormal;
        chartData3.dataLineWidth    = GameController.This.StylesResources.LineChart_WidthLine;
        chartData3.dataFillColor    = new Color(0, 0, 0, 0);
        chartData3.isDataLineColorSet = true;
        chartData3.markerSize       = new Vector2(GameController.This.StylesResources.LineChart_WidthLine * 2, GameController.This.StylesResources.LineChart_WidthLine * 2);
        chartData3.dataLineSprite    = GameController.This.Sprites.LineChart_SpriteLine;
        chartData3.markerSprite    = GameController.This.Sprites.LineChart_SpriteMarker;
        chartData3.Name             = Localisation.GetStringFromResources("FINANCE_BILAN");
      }

      // Sums and averages below cover every home match with details, while the chart is limited by
      // maxmatchs.
      double bilan_financier_matchs = 0;
      double affluence_moyenne_matchs = 0;
      int    nbmatchs               = 0;
      // At most 40 matches are plotted: the first 40 with attendance details met by the loop
      // below. Later ones still count in the averages and in the grid.
      int    maxmatchs              = 40;
      // The y maximum starts at 100, which fits attendance percentages, and is only raised in
      // result mode when a value goes above it.
      float  max_y_bilan_recette    = 100;
      List<Salle_Affluence> affluences = new List<Salle_Affluence>();

      // The loop runs from the end of _listeMatchs to the start, so both the plotted points and
      // the 40-match limit follow that reversed order.
      for (int i = _listeMatchs.Count - 1; i >= 0; i--)
        if (_listeMatchs[i].EquipeHome == _idt)
          {
            // Matches without attendance details are skipped completely: they are not in the grid,
            // the averages or the chart.
            Salle_Affluence affluenceM = Salle_SVC.getDetailsAffluence(_listeMatchs[i].IdMatch);
            if (affluenceM != null)
            {
              affluences.Add(affluenceM);
              string nomcourt = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_listeMatchs[i].IdCompetition, _listeMatchs[i].Type_competition, _listeMatchs[i].Pays_id, Equipes_SVC.RechercherEquipeParId(_listeMatchs[i].EquipeHome).Sexe).AbrevChamp;

              //Pour les moyennes
              bilan_financier_matchs  += affluenceM.In_recettes + affluenceM.Out_recettes;
              // Percentage of seats filled for this match, rounded to one decimal, the same way as
              // in the single-match view.
              double affluence_moyenne = Math.Round(100d * affluenceM.Affluence.Total_affluence / affluenceM.Affluence.TotalPlacesSalle, 1); 
              // Running mean over the nbmatchs matches seen so far. With 80 and then 60, the mean
              // is 80 and then (80 × 1 + 60) / 2 = 70.
              affluence_moyenne_matchs = (affluence_moyenne_matchs * nbmatchs + affluence_moyenne) / (nbmatchs + 1);
              nbmatchs++;

              // Counts down the 40-match budget; once it reaches 0, later matches only feed the
              // totals.
              if (maxmatchs > 0)
                {
                  maxmatchs--;
                  if (radiobutton_affluence.IsChecked)
                    {
                      if (_listeMatchs[i].DateDuMatch.Ticks < min_x_valeurs)
                        min_x_valeurs = _listeMatchs[i].DateDuMatch.Ticks;
                      if (_listeMatchs[i].DateDuMatch.Ticks > max_x_valeurs)
                        max_x_valeurs = _listeMatchs[i].DateDuMatch.Ticks;
                      // The plotted attendance is rounded to a whole percent, while the average
                      // text keeps one decimal.
                      float totalAffluence = Convert.ToSingle(Math.Round(affluenceM.Affluence.Total_affluence * 100d / affluenceM.Affluence.TotalPlacesSalle, 0));
                      points_chart[0].Add(new SmartChartPoint(_listeMatchs[i].DateDuMatch.Ticks, totalAffluence, _listeMatchs[i], GetTooltipLineAttendance, _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture)));
                      min_y_valeurs        = Math.Min(min_y_valeurs, totalAffluence);
                    }
                  else if (radiobutton_resultat.IsChecked)
                    {
                      if (_listeMatchs[i].DateDuMatch.Ticks < min_x_valeurs)
                        min_x_valeurs = _listeMatchs[i].DateDuMatch.Ticks;
                      if (_listeMatchs[i].DateDuMatch.Ticks > max_x_valeurs)
                        max_x_valeurs = _listeMatchs[i].DateDuMatch.Ticks;
                      // The x coordinate is the match date in ticks. The match object is attached
                      // to each point for the tooltip callbacks.
                      points_chart[0].Add(new SmartChartPoint(_listeMatchs[i].DateDuMatch.Ticks, Convert.ToSingle(affluenceM.In_recettes), _listeMatchs[i], GetTooltipLine, _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture)));
                      points_chart[1].Add(new SmartChartPoint(_listeMatchs[i].DateDuMatch.Ticks, Convert.ToSingle(affluenceM.Out_recettes), _listeMatchs[i], GetTooltipLine, _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture)));
                      points_chart[2].Add(new SmartChartPoint(_listeMatchs[i].DateDuMatch.Ticks, Convert.ToSingle(affluenceM.total_recettes), _listeMatchs[i], GetTooltipLine, _listeMatchs[i].DateDuMatch.ToString("d", Localisation.CurrentCulture)));
                      // The y minimum takes the lowest of the three series so that negative
                      // balances or expenses stay inside the chart.
                      min_y_valeurs      = Math.Min(Math.Min(Math.Min(min_y_valeurs, Convert.ToSingle(affluenceM.In_recettes)), Convert.ToSingle(affluenceM.Out_recettes)),Convert.ToSingle(affluenceM.total_recettes));
                      max_y_bilan_recette = Math.Max(Math.Max(Math.Max(max_y_bilan_recette, Convert.ToSingle(affluenceM.In_recettes)), Convert.ToSingle(affluenceM.Out_recettes)), Convert.ToSingle(affluenceM.total_recettes));
                  }
                }
            }
          }

      // The axis bounds are set before the series are attached and before UpdateChart redraws the
      // chart.
      line_chart.minXValue = min_x_valeurs;
      line_chart.maxXValue = max_x_valeurs;
      line_chart.minYValue = min_y_valeurs;
      line_chart.maxYValue = max_y_bilan_recette;

      // charts and points_chart are built with the same order, so series i gets point list i; in
      // attendance mode only index 0 is read.
      for (int i = 0; i < charts.Count; i++)
        charts[i].data = points_chart[i].ToArray();
      line_chart.chartData = charts.ToArray();
      line_chart.UpdateChart();

      // Skipped when only the radio button changed, since the grid and the averages do not depend
      // on the plotted series.
      if (rafraichir_datagrid)
      {
        RemplirDataGrid(affluences);

        // The average is rounded to one decimal for display only, after all matches have been
        // added.
        affluence_moyenne_matchs = Math.Round(affluence_moyenne_matchs, 1);
        textblock_affluence_matchs.Text		 = Localisation.GetStringFromResources("SALLE_AFFLUENCE") + Localisation.GetColon();
        textblock_affluence_matchs.Text  += affluence_moyenne_matchs + " %";

        // The raw sum of In_recettes plus Out_recettes is rounded and converted once, at the end,
        // rather than per match.
        bilan_financier_matchs      = Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Round(bilan_financier_matchs, 2));
        Color colorResultat;
        if (bilan_financier_matchs >= 0)
          colorResultat = GameController.This.StylesResources.ColorGreen;
        else
          colorResultat = GameController.This.StylesResources.ColorRed;
        textblock_resultat_financier_matchs.SetText(Localisation.GetStringFromResources("FINANCE_BILAN") + Localisation.GetColon() + " <#" + ColorUtility.ToHtmlStringRGB(colorResultat) + ">" + Utils.Pointf(bilan_financier_matchs) + "</color> " + Devises_SVC.GetAbreviationDevise(), true, true);
      }
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Tooltip for the result series. It shows the date, the teams in the order set by the display
  /// option, the score, and then the point's y value with the currency abbreviation.
  /// </summary>
  private object GetTooltipLine(SmartChartPoint point)
  {
    try
    {
      // Points without a match attached, and any exception while building the text, both give an
      // empty tooltip.
      if(point.AssociatedObject != null)
      {
        CalendrierMatch match = (CalendrierMatch)point.AssociatedObject;
        string message = match.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";

        ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(match.IdMatch);
        // Follows the same option as the score line of the single-match view: 0 puts the home team
        // first and 1 puts the away team first.
        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
        {
          case 0:
            message += Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe + " " + resultat.ScoreStr + " " + Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe;
            break;

          case 1:
            message += Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe + " " + resultat.ScoreStr + " " + Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe;
            break;
        }

        message += Localisation.GetColon() + Utils.Pointf(point.y) + Devises_SVC.GetAbreviationDevise();
        return message;
      }
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
    // Returned for a point without a match and after a logged exception.
    return string.Empty;
  }


  /// <summary>
  /// Tooltip for the attendance series. It builds the same date, teams and score text as
  /// GetTooltipLine, but ends with the y value as a percentage.
  /// </summary>
  private object GetTooltipLineAttendance(SmartChartPoint point)
  {
    try
    {
      if (point.AssociatedObject != null)
      {
        CalendrierMatch match = (CalendrierMatch)point.AssociatedObject;
        string message = match.DateDuMatch.ToString("d", Localisation.CurrentCulture) + ", ";

        ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(match.IdMatch);
        switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
        {
          case 0:
            message += Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe + " " + resultat.ScoreStr + " " + Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe;
            break;

          case 1:
            message += Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe + " " + resultat.ScoreStr + " " + Equipes_SVC.RechercherEquipeParId(match.EquipeHome).NomCourtEquipe;
            break;
        }

        // point.y is the whole-number percentage plotted in remplirTousLesMatchs.
        message += Localisation.GetColon() + point.y + "%";
        return message;
      }
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
    return string.Empty;
  }

  /// <summary>
  /// Fills the finance grid with one row per category, each summed over the given attendance
  /// details. remplirDernierMatch passes one match and remplirTousLesMatchs passes all home matches
  /// with details.
  /// </summary>
  private void RemplirDataGrid(List<Salle_Affluence> affluences)
  {
    try
    {
      // The sort state is saved before the rows are cleared so that it can be put back after the
      // rows are rebuilt.
      Tuple<int, SortType?, float> savedDatagridState = dataGrid2.SaveDatagridsState();
      dataGrid2.ClearRows();
      // _Data is replaced on every call and keeps exactly the rows that were added to the grid.
      _Data = new List<ListeFinances>();

      // ----------------------------------------
      //            Mets à jour les recettes
      // ----------------------------------------
      List<ListeFinances> listeRecettes = new List<ListeFinances>();
      // Each category is summed over all entries. With an empty list every sum is 0, and the row
      // filter below then leaves the grid empty.
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_BALLONS"), affluences.Sum(u => u.Boutique.Ballons)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_CASQUETTES"), affluences.Sum(u => u.Boutique.Casquettes)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_ECHARPES"), affluences.Sum(u => u.Boutique.Echarpes)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_MAILLOTS"), affluences.Sum(u => u.Boutique.Maillots)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_BIERES"), affluences.Sum(u => u.Boutique.Bieres)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_FRITES"), affluences.Sum(u => u.Boutique.Frites)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_SANDWICHS"), affluences.Sum(u => u.Boutique.Sandwichs)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_SODAS"), affluences.Sum(u => u.Boutique.Sodas)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_PLACE_VENDUE"), affluences.Sum(u => u.Affluence.Recettes)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_ENTRETIEN"), affluences.Sum(u => u.Entretien.CoutEntretien)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_POMPOM"), affluences.Sum(u => u.Animation.Cheerleaders)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_MASCOTTE"), affluences.Sum(u => u.Animation.Mascotte)));
      listeRecettes.Add(new ListeFinances(Localisation.GetStringFromResources("SALLE_SPEAKER"), affluences.Sum(u => u.Animation.Speaker)));
      // Rows are ordered by their localised label, so their order follows the current language.
      listeRecettes                  = listeRecettes.OrderBy(u => u.TypeDonnee).ToList();
      // Categories whose total is exactly 0 are not shown.
      for (int i                     = 0; i < listeRecettes.Count; i++)
        if (listeRecettes[i].ValeurDonnee != 0)
        {
          ListeFinances recette = listeRecettes[i];
          RowData       row     = dataGrid2.AddRow(recette);
          row.AddCellText(recette.TypeDonnee, false, recette.TypeDonnee);
          row.AddCellText(recette.ValeurDonneeStr, false, recette.ValeurDonnee, true, recette.BrushDonnee);
          _Data.Add(recette);
        }

      // The saved state is restored only when its first item is above -1 and its sort type is set,
      // so an unsorted grid keeps the order given above.
      if (savedDatagridState.Item1 > -1)
        if (savedDatagridState.Item2 != null)
          dataGrid2.RestoreStateDatagrid(savedDatagridState);
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Renvoi la page sous la forme d'une chaine de caracatère
  /// </summary>
  public override string ToString()
  {
    return "salle_affluences";
  }

  /// <summary>
  /// Turns the chosen entry into a match id through _correspondanceIdMatchs and redraws; entry 0
  /// gives id 0, the all-matches view.
  /// </summary>
  public void bouton_contexte_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
  {
    if (bouton_contexte.SelectedIndex > -1)
    {
      // Index -1, meaning no selection, is filtered out above, since it cannot index the list.
      _id_match = _correspondanceIdMatchs[bouton_contexte.SelectedIndex];
      RafraichirDonnees();
    }
  }

  public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) { }

  /// <summary>
  /// Redraws only the line chart when a box becomes checked. remplirTousLesMatchs reads the checked
  /// state itself, so the plotted series follow whichever box is checked.
  /// </summary>
  public void radiobutton_affluence_Checked(bool value)
  {
    try
    {
      // Unchecking does nothing, and nothing is drawn before line_chart is assigned.
      if (value && line_chart != null)
        remplirTousLesMatchs(false);
    }
    catch (Exception e)
    {
      Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  public bool CanBeRemovedFromGridCenter()
  {
    return true;
  }

  /// <summary>
  /// Sizes each donut to fit its grid cell, with 50 units removed from the cell's width and height.
  /// </summary>
  public void LayoutRefreshedPies(ExtendedGrid grid)
  {
    GridElement typeElement = graphiquePie_Depenses.GetComponent<GridElement>();
    // The column and row come from the GridElement on the chart's own object, so each donut
    // follows its own cell.
    graphiquePie_Depenses.SetSize(grid.Columns[typeElement.column].ActualWidth - 50, grid.Rows[typeElement.row].ActualHeight - 50, true);
    GridElement modeElement = graphiquePie_Recettes.GetComponent<GridElement>();
    graphiquePie_Recettes.SetSize(grid.Columns[modeElement.column].ActualWidth - 50, grid.Rows[modeElement.row].ActualHeight - 50, true);
  }

  /// <summary>
  /// Sizes the line chart to its cell minus 60 units, places it at a fixed offset of 40 by 35, and
  /// then redraws it so that points match the new size.
  /// </summary>
  public void LayoutRefreshedLineChart(ExtendedGrid grid)
  {
    GridElement typeElement = line_chart.GetComponent<GridElement>();
    (line_chart.transform as RectTransform).sizeDelta     = new Vector2(grid.Columns[typeElement.column].ActualWidth - 60, grid.Rows[typeElement.row].ActualHeight - 60);
    (line_chart.transform as RectTransform).anchoredPosition = new Vector2(40, 35);
    // Redrawn after resizing because the chart layout depends on the RectTransform size set just
    // above.
    line_chart.UpdateChart();
  }
}
