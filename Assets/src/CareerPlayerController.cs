/*
 * Shows one player's career statistics on two tabs: a data grid of seasons, teams and competition
 * phases, and a shared world map where countries the player has played in can be clicked. Init
 * stores the player id and display flags and must run before Remplir, which clears and rebuilds
 * the grid columns and then the rows. Remplir fills the current season, then the archived seasons
 * unless only the current one is wanted, and then sets up the map and its per-country popup. Two
 * lists are built along the way: _DataCarriere holds every grid row and _DataCarriereCarte holds
 * one summed model per team and season for the map. SetValuesTables rewrites the stat cells
 * whenever the average/overall toggle changes, and GetState and RemplirBack save and restore the
 * tab choice and the grid state by fixed key names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMEMOIRE.Geographie;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibMETIER.IHM;
using LibSVC.Statistiques;
using TMPro;
using UnityEngine;
using Assets.Scripts.UIElements;
using UnityEngine.UI;
using LibLOCA;
using LibTRANSVERSE.Helper;

/// <summary>
/// Page component for a player's career; ToString gives it the key "carriere_joueur", and the two
/// Can... methods never refuse display or removal.
/// </summary>
public class CareerPlayerController : MonoBehaviour, IPageBPM, IPageJoueur
{
    /// <summary>
    /// Toggle between cumulated and averaged values; Init registers SetValuesTables as its
    /// callback, and VerifierLeNombreDeDonnees hides it when there are no rows.
    /// </summary>
    public AverageOrOverallController type_affichage_stats;
    public GameObject Content;
    /// <summary>
    /// The two tab checkboxes; RadioButton_Checked tells them apart by their GameObject names
    /// "radioButtonCarte" and "radioButtonStatistiques", so those names must stay as they are in
    /// the scene.
    /// </summary>
    public ExtendedCheckbox radioButtonCarte;
    public ExtendedCheckbox radioButtonStatistiques;
    /// <summary>
    /// Career grid with 25 columns (season, logo, team name, then 22 stat columns); AddRow adds
    /// cells in that same order and SetValuesTables addresses them by index.
    /// </summary>
    public Datagrid dataGrid2;
    public GameObject gridCarte;
    public GameObject gridInformations;
    /// <summary>
    /// Archived statistics last loaded by RemplirSaisonsAnterieures; the list-taking Remplir
    /// overload has a parameter of the same name that hides this field.
    /// </summary>
    List<StatistiquesArchivesJoueur> _stats = new List<StatistiquesArchivesJoueur>();
    int _idJoueur;
    /// <summary>
    /// When true, Remplir shows only the current season and skips the archived ones.
    /// </summary>
    private bool _saisonEnCours;

    /// <summary>
    /// Per-country popup created by Remplir from a prefab, kept as a child of this page and shown
    /// from ElementCarteClicked.
    /// </summary>
    PlayerStatisticsMapController tooltipStats;
    /// <summary>
    /// The game-wide map taken from GameController.This.MapWorld; Remplir moves it under gridCarte
    /// and resets its country states for this player.
    /// </summary>
    private MapController carte_uc;
    /// <summary>
    /// Copy of the game's current date, taken at the start of each Remplir.
    /// </summary>
    private DateTime _dateRafraichissement;

    /// <summary>
    /// Every grid row model, holding both team summary rows and per-phase rows; an empty list hides
    /// the average/overall toggle.
    /// </summary>
    public List<ListCareerPlayer> _DataCarriere { get; set; }
    /// <summary>
    /// One model per team per season, with the summed stats of all that team's phases; it feeds the
    /// map's clickable countries and the popup.
    /// </summary>
    public List<ListCareerPlayer> _DataCarriereCarte { get; set; }

    void Update()
    {
    }

    /// <summary>
    /// Stores the player and season mode and registers the toggle callback; cacher_radios hides
    /// both tab checkboxes, and cacher_bloc sets the content margin to the default and turns off
    /// this object's background Image.
    /// </summary>
    public void Init(int id_joueur, bool saison_en_cours, bool cacher_bloc = false, bool cacher_radios = false)
    {
        _idJoueur = id_joueur;
        _saisonEnCours = saison_en_cours;

        type_affichage_stats.AddACallBackMethod(SetValuesTables);

        if (cacher_radios)
        {
            radioButtonCarte.gameObject.SetActive(false);
            radioButtonStatistiques.gameObject.SetActive(false);
        }

        if (cacher_bloc)
        {
            Content.GetComponent<GridElement>().margin = MarginTypes.Default;
            GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Switches to another player; with refresh false only the id changes, and the grid keeps the
    /// old player's rows until Remplir runs.
    /// </summary>
    public void Update(int id_joueur, bool refresh = true)
    {
        if (_idJoueur != id_joueur)
        {
            _idJoueur = id_joueur;
        }

        if (refresh)
            Remplir();
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        
    }

    /// <summary>
    /// Rebuilds the page before restoring anything, because the grid rows must exist before
    /// RestoreStateDatagrid can apply a saved state. The keys are the ones written by GetState, and
    /// a missing key throws, which is logged and skips the restores that follow.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            radioButtonCarte.IsChecked = Convert.ToBoolean((dynamic)state.VariablesToRemember["radioButtonCarte"]);
            radioButtonStatistiques.IsChecked = Convert.ToBoolean((dynamic)state.VariablesToRemember["radioButtonStatistiques"]);
            dataGrid2.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid2"]);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures both tab checkboxes and the grid's saved state under the keys RemplirBack reads
    /// back.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl ret = new StateUserControl();

        ret.AddVariableToRemember("radioButtonCarte", radioButtonCarte.IsChecked);
        ret.AddVariableToRemember("radioButtonStatistiques", radioButtonStatistiques.IsChecked);

        ret.AddVariableToRemember("dataGrid2", new StateDatagridUC(dataGrid2.SaveDatagridsState()));

        return ret;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Full rebuild in a fixed order: grid columns, current-season rows, archived rows, toggle
    /// visibility, clickable countries, popup, map, and tab listeners. Any exception is logged and
    /// stops the steps after it, which can leave the map or listeners unset.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
            string sexeStr = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            dataGrid2.gameController = GameController.This;
            // Columns and rows are cleared first so that calling Remplir again for the same or
            // another player does not stack a second set.
            dataGrid2.ClearColumns();
            dataGrid2.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            dataGrid2.ClearRows();

            _DataCarriere = new List<ListCareerPlayer>();
            _DataCarriereCarte = new List<ListCareerPlayer>();

            // Header and tooltip arrays have 24 entries, one for each column except the logo
            // column, so entry i belongs to grid column i+1 from the team name onward (entry 0 is
            // the season column).
            string[] headerText = new string[24] {
            Localisation.GetStringFromResources("CARRIERE_0"),
                Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                Localisation.GetStringFromResources("CARRIERE_2"),
                Localisation.GetStringFromResources("CARRIERE_3"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS_ABREV"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES_ABREV"),
                "%",
                Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"),
                Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"),
                Localisation.GetStringFromResources("CARRIERE_9"),
                Localisation.GetStringFromResources("CARRIERE_8"),
                Localisation.GetStringFromResources("CARRIERE_10"),
                Localisation.GetStringFromResources("CARRIERE_11"),
                Localisation.GetStringFromResources("STAT_COLONNE_12"),
                Localisation.GetStringFromResources("STAT_COLONNE_13"),
                Localisation.GetStringFromResources("STAT_COLONNE_17"),
                Localisation.GetStringFromResources("STAT_COLONNE_18"),
        };

            string[] tooltipText = new string[24] {
                Localisation.GetStringFromResources("CARRIERE_T_0"),
                Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                Localisation.GetStringFromResources("CARRIERE_T_2"),
                Localisation.GetStringFromResources("CARRIERE_T_3"),
                Localisation.GetStringFromResources("STATS_TIRS_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_3_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS"),
                Localisation.GetStringFromResources("STATS_TIRS_1_TENTES"),
                Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"),
                Localisation.GetStringFromResources("STATS_REBONDS_DEF"),
                Localisation.GetStringFromResources("STATS_REBONDS_OFF"),
                Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"),
                Localisation.GetStringFromResources("CARRIERE_T_9"),
                Localisation.GetStringFromResources("CARRIERE_T_8"),
                Localisation.GetStringFromResources("CARRIERE_T_10"),
                Localisation.GetStringFromResources("CARRIERE_T_11"),
                Localisation.GetStringFromResources("STATS_FAUTES"),
                Localisation.GetStringFromResources("STATS_FAUTES_PROV"),
                Localisation.GetStringFromResources("DERNIERE_EVAL"),
                Localisation.GetStringFromResources("CARRIERE_12"),
        };

            // Keeps the first two columns, season and logo, frozen.
            dataGrid2.FrozenColumns = 2;
            // The order of these AddColumn calls fixes each column's index, which AddRow's cell
            // order, the grouped-column indexes below and the Cells[3..24] indexes in
            // SetValuesTables all depend on; inserting a column shifts every one of them.
            dataGrid2.AddColumn("columnSeason", headerText[0], tooltipText[0], true, global::Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 150.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnLogoTeam", string.Empty, string.Empty, true, global::Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending);
            dataGrid2.AddColumn("columnNameTeam", headerText[1], tooltipText[1], true, global::Assets.Scripts.UIElements.SizeTypes.Auto, 0.0f, 150.0f, true, SortType.Ascending);
            dataGrid2.AddColumn("columnGamePlayed", headerText[2], tooltipText[2], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 40.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnPts", headerText[3], tooltipText[3], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column2ptsMade", headerText[4], tooltipText[4], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column2ptsAttempts", headerText[5], tooltipText[5], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column2ptsPercentage", headerText[6], tooltipText[6], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 70.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column3ptsMade", headerText[7], tooltipText[7], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column3ptsAttempts", headerText[8], tooltipText[8], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("column3ptsPercentage", headerText[9], tooltipText[9], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 70.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnLfMade", headerText[10], tooltipText[10], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnLfAttempt", headerText[11], tooltipText[11], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnLfPercentage", headerText[12], tooltipText[12], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 70.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnRebDef", headerText[13], tooltipText[13], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnRebOff", headerText[14], tooltipText[14], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnRebTotal", headerText[15], tooltipText[15], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnAssists", headerText[16], tooltipText[16], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnSteals", headerText[17], tooltipText[17], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnBlocks", headerText[18], tooltipText[18], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnTurnovers", headerText[19], tooltipText[19], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnFouls", headerText[20], tooltipText[20], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnProvocatedFouls", headerText[21], tooltipText[21], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 57.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnEvaluation", headerText[22], tooltipText[22], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 70.0f, 0.0f, true, SortType.Descending);
            dataGrid2.AddColumn("columnMinutes", headerText[23], tooltipText[23], true, global::Assets.Scripts.UIElements.SizeTypes.Custom, 85.0f, 0.0f, true, SortType.Descending);

            // Columns 5 to 13 are the made, attempted and percentage columns for two-point shots,
            // three-point shots and free throws, grouped under one shots header.
            dataGrid2.AddGroupedColumn("columnGroupedShots", Localisation.GetStringFromResources("STATS_SHOTS"), new List<Column>
            {
                dataGrid2.Columns[5],
                dataGrid2.Columns[6],
                dataGrid2.Columns[7],
                dataGrid2.Columns[8],
                dataGrid2.Columns[9],
                dataGrid2.Columns[10],
                dataGrid2.Columns[11],
                dataGrid2.Columns[12],
                dataGrid2.Columns[13],
            }, Localisation.GetStringFromResources("STATS_SHOTS"));
            // Columns 14 to 16 are defensive, offensive and total rebounds.
            dataGrid2.AddGroupedColumn("columnGroupedRebounds", Localisation.GetStringFromResources("STAT_REBOND"), new List<Column>
            {
                dataGrid2.Columns[14],
                dataGrid2.Columns[15],
                dataGrid2.Columns[16]
            }, Localisation.GetStringFromResources("STAT_REBOND"));

            radioButtonStatistiques.Text = Localisation.GetStringFromResources("ONGLET_TABLEAU");
            radioButtonCarte.Text = Localisation.GetStringFromResources("ONGLET_CARTE");
            // The current season is added first; archived seasons are appended after it, so both
            // feed the same two lists.
            RemplirSaisonActuelle();

            if (!_saisonEnCours)
            {
                RemplirSaisonsAnterieures();
            }

            VerifierLeNombreDeDonnees();

            List<Pays> pays_copy = new List<Pays>(Pays_Memoire.ListePays);
            pays_copy.RemoveAll(u => u.Id == 143);

            // maintenant que nous avons la liste des équipes pour lesquelles le joueur a joué, rechercher les pays
            List<int> liste_pays = new List<int>();
            // Countries come from the teams in _DataCarriereCarte, which holds every season shown
            // on this screen. A team whose country lookup returns null is skipped in
            // the loop below.
            List<Pays> listePays = new List<Pays>(_DataCarriereCarte.GroupBy(u => u.EquipeObjet.PaysId).Select(u => Pays_SVC.RechercherPaysParId(u.Key)));
            // Builds the distinct ids of the component countries of every team country, so a
            // country made of several components makes each of them clickable; for example, team
            // countries with components {a, b} and {b} give [a, b].
            for (int i = 0; i < listePays.Count; i++)
            {
                if (listePays[i] != null)
                {
                    foreach (var paysComposant in listePays[i].PaysQuiComposent)
                    {
                        // Skips an id that is already in the list, so each country appears only
                        // once.
                        if (liste_pays.Where(u => u == paysComposant).Count() == 0)
                        {
                            liste_pays.Add(paysComposant);
                        }
                    }
                }
            }

            // A new popup is instantiated on each Remplir. It starts hidden, is filled with all
            // team-season data, and is parented under this page without keeping its world
            // position.
            tooltipStats = Instantiate(GameController.This.Prefabs.PlayerStatsOverMap).GetComponent<PlayerStatisticsMapController>();
            tooltipStats.Init(_DataCarriereCarte);
            tooltipStats.gameObject.SetActive(false);
            tooltipStats.Remplir();
            // The popup's close action hides it again through CloseTooltip.
            tooltipStats.CloseWindow = CloseTooltip;
            tooltipStats.transform.SetParent(this.transform, false);

            #region Carte
            // The map is shared through GameController.This, so the setup below overwrites
            // whatever state a previous page left on it.
            carte_uc = GameController.This.MapWorld;
            carte_uc.DisplayTooltipCountry = true;

            GridElement grid_element = carte_uc.GetComponent<GridElement>();
            // Places the map in the first cell of its grid layout with the default margin.
            grid_element.row = 0;
            grid_element.column = 0;
            grid_element.margin = MarginTypes.Default;

            carte_uc.ResetMap(true);

            carte_uc.transform.SetParent(gridCarte.transform, false);
            RectTransform _rect = (carte_uc.transform as RectTransform);
            // With both offsets at zero, the map's rect matches its anchor box inside gridCarte.
            _rect.offsetMax = Vector2.zero;
            _rect.offsetMin = Vector2.zero;

            carte_uc.gameObject.SetActive(true);

            // attribution des évènements click sur chaque pays
            foreach (var country in carte_uc.ListCountriesMap)
            {
                // A country in liste_pays becomes normal and clickable, with its Pays as the tag.
                // Every other country is disabled and loses its hover handlers, so countries from
                // an earlier player do not stay active.
                if (liste_pays.Where(u => u == country.PaysObjet.Id).Count() > 0)
                {
                    country.SetState(StateCountry.Normal);
                    country.LeftClick = ElementCarteClicked;
                    country.Tag = country.PaysObjet;
                }
                else
                {
                    country.SetState(StateCountry.Disabled);
                    country.MouseEnter = null;
                    country.MouseLeave = null;
                }
            }
            carte_uc.listePaysInteragissants = liste_pays;
            #endregion
            // Each listener is removed before it is added, so repeated Remplir calls leave exactly
            // one RadioButton_Checked subscription on each checkbox.
            radioButtonStatistiques.CheckedChanged.RemoveListener(RadioButton_Checked);
            radioButtonStatistiques.CheckedChanged.AddListener(RadioButton_Checked);

            radioButtonCarte.CheckedChanged.RemoveListener(RadioButton_Checked);
            radioButtonCarte.CheckedChanged.AddListener(RadioButton_Checked);

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Hides the popup, puts it back under this page's transform and hides the background that
    /// ElementCarteClicked showed.
    /// </summary>
    void CloseTooltip(RectTransform rectTransform, object controller, object tag)
    {
        tooltipStats.gameObject.SetActive(false);
        tooltipStats.transform.SetParent(this.transform, false);
        GameController.This.HideBackgroundPopup(true);
    }

    /// <summary>
    /// Permet d'obtenir l'identifiant du joueur dont il s'agit
    /// </summary>
    /// <returns></returns>
    public int GetIdJoueur()
    {
        return _idJoueur;
    }

    /// <summary>
    /// Loads the player's archived statistics and passes them to the grouping overload; a failure
    /// is logged and leaves only the current-season rows.
    /// </summary>
    private void RemplirSaisonsAnterieures()
    {
        try
        {
            // Chercher les stats archivées dans les bases de données
            _stats = StatistiquesArchivesJoueurs_SVC.RechercherLesStatsArchiveesDuJoueur(_idJoueur);
            Remplir(_stats);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Turns flat statistic entries into grid rows and map models. Entries are grouped by season,
    /// newest first; within a season they are grouped by team, and each team gets a summary row
    /// covering its dates, then one row per competition phase. A summed team model is then added to
    /// _DataCarriereCarte only.
    /// </summary>
    private void Remplir(List<StatistiquesArchivesJoueur> _stats)
    {
        try
        {
            // The season key is the start year, with periods starting before July counted in the
            // previous year: a start in March 2021 gives 2020, and a start in September 2021 gives
            // 2021. Within a season, entries are sorted by end date, latest first.
            var DateAndPhase = _stats.Select(u => new { u, DateFin = u.DateFinPeriode, AnneeDebut = u.DateDebutPeriode.Month < 07 ? u.DateDebutPeriode.Year - 1 : u.DateDebutPeriode.Year }).GroupBy(u => u.AnneeDebut).Select(grp => new
            {
                DateDebut = grp.Key,
                Liste = grp.OrderByDescending(u => u.DateFin).ToList()
            }).OrderByDescending(u => u.DateDebut).ToList();

            for (int i = 0; i < DateAndPhase.Count; i++)
            {
                // GroupBy keeps the order in which each team first appears, so the team with the
                // latest-ending entry in the season is listed first.
                var liste_equipe = DateAndPhase[i].Liste.GroupBy(u => u.u.IdEquipe).Select(g => new
                {
                    g.Key,
                    Liste = g.ToList()
                }).ToList();

                for (int j = 0; j < liste_equipe.Count; j++)
                {
                    // info pour montrer la plage de temps où l'équipe est encadrée
                    if (liste_equipe[j].Liste.Count > 0)
                    {
                        // Scans the team's entries for the earliest start and latest end; entries
                        // of Oct–Dec and Jan–Apr give a summary spanning October to April.
                        DateTime dateDebutPeriode = liste_equipe[j].Liste[0].u.DateDebutPeriode;
                        DateTime dateFinPeriode = liste_equipe[j].Liste[0].u.DateFinPeriode;
                        for (int k = 0; k < liste_equipe[j].Liste.Count; k++)
                        {
                            if (liste_equipe[j].Liste[k].u.DateDebutPeriode < dateDebutPeriode)
                                dateDebutPeriode = liste_equipe[j].Liste[k].u.DateDebutPeriode;
                            if (liste_equipe[j].Liste[k].u.DateFinPeriode > dateFinPeriode)
                                dateFinPeriode = liste_equipe[j].Liste[k].u.DateFinPeriode;
                        }

                        var idTeam = liste_equipe[j].Liste[0].u.IdEquipe;
                        // The summary row carries only dates and team; it is added to the grid
                        // before the phase rows so that it sits above them.
                        ListCareerPlayer model = new ListCareerPlayer(dateDebutPeriode, dateFinPeriode, idTeam);
                        AddRow(model);
                        _DataCarriere.Add(model);

                        // rechercher par compétitions (indexer la compétition par ses phases)
                        StatistiquesArchivesJoueur statsCompetitionCumulees = new StatistiquesArchivesJoueur(_idJoueur, idTeam, liste_equipe[j].Liste[0].u.IdCompetition, liste_equipe[j].Liste[0].u.TypeCompetition, liste_equipe[j].Liste[0].u.IdPhase);

                        // Competitions are ordered by total games played, most first: one with
                        // phases of 10 and 4 games (14) comes before one with 12.
                        var DictPhases = liste_equipe[j].Liste.GroupBy(u => u.u.IdCompetition).Select(u => new { u.Key, ListePhases = u.ToList() }).OrderByDescending(u => u.ListePhases.Sum(v => v.u.NbMatchsJoues)).ToList();
                        for (int k = 0; k < DictPhases.Count; k++)
                        {
                            // Phases of one competition appear in ascending IdPhase order.
                            var stats = DictPhases[k].ListePhases.OrderBy(u => u.u.IdPhase).ToList();
                            for (int l = 0; l < stats.Count; l++)
                            {
                                // Only these counters are summed into the team total, starting
                                // from the values the constructor gave; two phases of 3 and 5
                                // games give NbMatchsJoues 8 on top of the starting value.
                                statsCompetitionCumulees.BallesPerduesPeriode += stats[l].u.BallesPerduesPeriode;
                                statsCompetitionCumulees.ContresPeriode += stats[l].u.ContresPeriode;
                                statsCompetitionCumulees.EvaluationPeriode += stats[l].u.EvaluationPeriode;
                                statsCompetitionCumulees.FautesPeriode += stats[l].u.FautesPeriode;
                                statsCompetitionCumulees.FautesProvoqueesPeriode += stats[l].u.FautesProvoqueesPeriode;
                                statsCompetitionCumulees.InterceptionsPeriode += stats[l].u.InterceptionsPeriode;
                                statsCompetitionCumulees.LFReussisPeriode += stats[l].u.LFReussisPeriode;
                                statsCompetitionCumulees.LFTentesPeriode += stats[l].u.LFTentesPeriode;
                                statsCompetitionCumulees.SecondesPeriode += stats[l].u.SecondesPeriode;
                                statsCompetitionCumulees.NbMatchsJoues += stats[l].u.NbMatchsJoues;
                                statsCompetitionCumulees.PassesDecisivesPeriode += stats[l].u.PassesDecisivesPeriode;
                                statsCompetitionCumulees.PointsTotalPeriode += stats[l].u.PointsTotalPeriode;
                                statsCompetitionCumulees.RebondsDefensifsPeriode += stats[l].u.RebondsDefensifsPeriode;
                                statsCompetitionCumulees.RebondsOffensifsPeriode += stats[l].u.RebondsOffensifsPeriode;
                                statsCompetitionCumulees.TirsA3ptsReussisPeriode += stats[l].u.TirsA3ptsReussisPeriode;
                                statsCompetitionCumulees.TirsA3ptsTentesPeriode += stats[l].u.TirsA3ptsTentesPeriode;
                                statsCompetitionCumulees.TirsReussisPeriode += stats[l].u.TirsReussisPeriode;
                                statsCompetitionCumulees.TirsTentesPeriode += stats[l].u.TirsTentesPeriode;

                                // Each phase entry also gets its own grid row.
                                ListCareerPlayer newModel = new ListCareerPlayer(stats[l].u);
                                AddRow(newModel);
                                _DataCarriere.Add(newModel);
                            }
                        }

                        // The team-season total goes only to the map list, never to the grid.
                        ListCareerPlayer newModelInfoTeam = new ListCareerPlayer(dateDebutPeriode, dateFinPeriode, idTeam, statsCompetitionCumulees);
                        _DataCarriereCarte.Add(newModelInfoTeam);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Adds one grid row bound to the model, with 25 cells in column order; each text cell gets
    /// both its display string and the underlying value.
    /// </summary>
    private void AddRow(ListCareerPlayer element)
    {
        try
        {
            RowData row = dataGrid2.AddRow(element);
            row.AddCellText(element.Saison.ToString(), false, element.Saison);
            row.AddCellImageTeam(element.EquipeObjet, Styles.LogoSize.Normal);
            row.AddCellHyperlink(element.EquipeObjet);
            row.AddCellText(element.MJStr.ToString(), false, element.MJ);
            row.AddCellText(element.PointsStr.ToString(), false, element.Points);
            row.AddCellText(element.Tir_reussisStrCumuleOuMoyen.ToString(), false, element.Tir_reussisCumuleOuMoyen);
            row.AddCellText(element.Tir_tentesStrCumuleOuMoyen.ToString(), false, element.Tir_tentesCumuleOuMoyen);
            row.AddCellText(element.DeuxPtsStr.ToString(), false, element.DeuxPts);
            row.AddCellText(element.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, element.Trois_pts_reussisCumuleOuMoyen);
            row.AddCellText(element.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, element.Trois_pts_tentesCumuleOuMoyen);
            row.AddCellText(element.TroisPtsStr.ToString(), false, element.TroisPts);
            row.AddCellText(element.Lf_reussisStrCumuleOuMoyen.ToString(), false, element.Lf_reussisCumuleOuMoyen);
            row.AddCellText(element.Lf_tentesStrCumuleOuMoyen.ToString(), false, element.Lf_tentesCumuleOuMoyen);
            row.AddCellText(element.LfStr.ToString(), false, element.Lf);
            row.AddCellText(element.RebondsDefStr.ToString(), false, element.RebondsDef);
            row.AddCellText(element.RebondsOffStr.ToString(), false, element.RebondsOff);
            row.AddCellText(element.RebondsTotauxStr.ToString(), false, element.RebondsTotaux);
            row.AddCellText(element.PdStr.ToString(), false, element.Pd);
            row.AddCellText(element.InterceptionStr.ToString(), false, element.Interception);
            row.AddCellText(element.ContreStr.ToString(), false, element.Contre);
            row.AddCellText(element.BpStr.ToString(), false, element.Bp);
            row.AddCellText(element.FautesStrCumuleOuMoyen.ToString(), false, element.FautesCumuleOuMoyen);
            row.AddCellText(element.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, element.FautesProvoqueesCumuleOuMoyen);
            row.AddCellText(element.EvaluationStr.ToString(), false, element.Evaluation);
            row.AddCellText(element.MinStr.ToString(), false, element.SecondesMoyennes);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Runs from the average/overall toggle and rewrites cells 3 to 24 of every row from its bound
    /// ListCareerPlayer, whose string properties give the values for the current mode. Season, logo
    /// and team cells are left as they are, and the casts hold because AddRow created these cells
    /// as text cells.
    /// </summary>
    void SetValuesTables()
    {
        try
        {
            for (int i = 0; i < dataGrid2.Rows.Count; i++)
            {
                var row = dataGrid2.Rows[i];
                ListCareerPlayer element = (ListCareerPlayer)row.AssociatedObject;

                ((CellDataText)row.Cells[3]).SetValues(element.MJStr.ToString(), false, element.MJ);
                ((CellDataText)row.Cells[4]).SetValues(element.PointsStr.ToString(), false, element.Points);
                ((CellDataText)row.Cells[5]).SetValues(element.Tir_reussisStrCumuleOuMoyen.ToString(), false, element.Tir_reussisCumuleOuMoyen);
                ((CellDataText)row.Cells[6]).SetValues(element.Tir_tentesStrCumuleOuMoyen.ToString(), false, element.Tir_tentesCumuleOuMoyen);
                ((CellDataText)row.Cells[7]).SetValues(element.DeuxPtsStr.ToString(), false, element.DeuxPts);
                ((CellDataText)row.Cells[8]).SetValues(element.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, element.Trois_pts_reussisCumuleOuMoyen);
                ((CellDataText)row.Cells[9]).SetValues(element.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, element.Trois_pts_tentesCumuleOuMoyen);
                ((CellDataText)row.Cells[10]).SetValues(element.TroisPtsStr.ToString(), false, element.TroisPts);
                ((CellDataText)row.Cells[11]).SetValues(element.Lf_reussisStrCumuleOuMoyen.ToString(), false, element.Lf_reussisCumuleOuMoyen);
                ((CellDataText)row.Cells[12]).SetValues(element.Lf_tentesStrCumuleOuMoyen.ToString(), false, element.Lf_tentesCumuleOuMoyen);
                ((CellDataText)row.Cells[13]).SetValues(element.LfStr.ToString(), false, element.Lf);
                ((CellDataText)row.Cells[14]).SetValues(element.RebondsDefStr.ToString(), false, element.RebondsDef);
                ((CellDataText)row.Cells[15]).SetValues(element.RebondsOffStr.ToString(), false, element.RebondsOff);
                ((CellDataText)row.Cells[16]).SetValues(element.RebondsTotauxStr.ToString(), false, element.RebondsTotaux);
                ((CellDataText)row.Cells[17]).SetValues(element.PdStr.ToString(), false, element.Pd);
                ((CellDataText)row.Cells[18]).SetValues(element.InterceptionStr.ToString(), false, element.Interception);
                ((CellDataText)row.Cells[19]).SetValues(element.ContreStr.ToString(), false, element.Contre);
                ((CellDataText)row.Cells[20]).SetValues(element.BpStr.ToString(), false, element.Bp);
                ((CellDataText)row.Cells[21]).SetValues(element.FautesStrCumuleOuMoyen.ToString(), false, element.FautesCumuleOuMoyen);
                ((CellDataText)row.Cells[22]).SetValues(element.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, element.FautesProvoqueesCumuleOuMoyen);
                ((CellDataText)row.Cells[23]).SetValues(element.EvaluationStr.ToString(), false, element.Evaluation);
                ((CellDataText)row.Cells[24]).SetValues(element.MinStr.ToString(), false, element.SecondesMoyennes);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Computes the current-season statistics on demand, with DateTime.MaxValue as the date
    /// argument, and sends the Stats list through the same grouping as the archived data.
    /// </summary>
    private void RemplirSaisonActuelle()
    {
        try
        {
            List<StatistiquesArchivesJoueur> list = StatistiquesArchivesJoueurs_SVC.CalculerLesStatistiquesAArchiver(_idJoueur, false, DateTime.MaxValue, null, false, false).Stats;
            Remplir(list);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Permet de faire disparaître les options d'affichage des informations dans le cas où il n'y a pas de données à traiter.
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        // Shows the toggle again when there are rows, since the page can be refilled for another
        // player after it was hidden.
        if (_DataCarriere.Count == 0)
        {
            type_affichage_stats.gameObject.SetActive(false);
        }
        else
        {
            type_affichage_stats.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The clicked CountryController arrives as controller. The popup gets the team seasons whose
    /// team country lists the clicked country among its components, the same rule that made the
    /// country clickable, and a team whose country lookup returns null is left out.
    /// </summary>
    void ElementCarteClicked(RectTransform rectTransform, object controller, object tag)
    {
        CountryController country = (CountryController)controller;
        List<ListCareerPlayer> listeStatsPays = new List<ListCareerPlayer>();
        // The filter matches on the component countries of the team's country, like the clickable
        // set.
        _DataCarriereCarte.Where(u => Pays_SVC.RechercherPaysParId(u.EquipeObjet.PaysId)?.PaysQuiComposent.Contains(country.PaysObjet.Id) == true).ToList().ForEach(listeStatsPays.Add);

        // The country and filtered list are set before Remplir so the popup shows only that
        // country's data.
        tooltipStats.pays = country.PaysObjet;
        tooltipStats._DataCarriere = listeStatsPays;
        tooltipStats.Remplir();

        // Shows the background behind the popup and registers the popup as a window over the page;
        // CloseTooltip reverses both.
        GameController.This.HideBackgroundPopup(false);
        GameController.This.AddWindowOver(tooltipStats.gameObject, tooltipStats);

        tooltipStats.gameObject.SetActive(true);

    }
    #region interface
    public override string ToString()
    {
        return "carriere_joueur";
    }

    /// <summary>
    /// Shows one tab and hides the other; the case is chosen by the sender's GameObject name alone,
    /// and a sender with any other name changes nothing.
    /// </summary>
    private void RadioButton_Checked(ExtendedCheckbox checkbox, bool value)
    {
        switch (checkbox.name)
        {
            case "radioButtonStatistiques":
                gridCarte.gameObject.SetActive(false);
                gridInformations.gameObject.SetActive(true);
                break;
            case "radioButtonCarte":
                gridInformations.gameObject.SetActive(false);
                gridCarte.gameObject.SetActive(true);
                break;
        }

    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
    #endregion
}
