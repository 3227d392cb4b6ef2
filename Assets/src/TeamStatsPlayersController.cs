/*
 * Shows per-player basketball statistics for one team as a sortable grid, filtered by competition,
 * home/away and win/loss. Update(id) sets the team, builds the columns with InitTable and the
 * competition checkboxes with InitialiserMatchs, which also loads the team's finished matches for
 * the season. UpdatePlayers then loads the stat lines for the chosen players, and RemplirDatagrid
 * keeps only the matches that pass every filter, averages each player's lines and writes one row
 * per player. Filter changes made while the panel is open only set a flag, and the grid is rebuilt
 * when the panel closes. GetState and RemplirBack save and restore the checkboxes, the competition
 * ticks and the grid state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LibCONSTANTES.Competitions;
using static Assets.Scripts.UIElements.GridElement;

public class TeamStatsPlayersController : MonoBehaviour, IPageBPM, IPageEquipe, IDisposable
{
    /// <summary>
    /// Set by any filter change while the panel is open; CacherFiltres rebuilds the grid only when
    /// it is true, and filtre_Click clears it each time the panel opens.
    /// </summary>
    private bool _shouldWeRefreshDatagrid;
    int _id_equipe;
    /// <summary>
    /// Player ids whose stat lines are loaded by RemplirStats; each UpdatePlayers overload replaces
    /// it with a fresh copy.
    /// </summary>
    List<int> _listeJoueurs;
    /// <summary>
    /// One entry per grid row built by the last RemplirDatagrid, the same objects stored as the
    /// rows' associated objects.
    /// </summary>
    List<ListStatsAveragePlayer> _DataHome1;
    /// <summary>
    /// Finished matches of the team for the current season, loaded by InitialiserMatchs;
    /// RemplirDatagrid filters this list, so InitialiserMatchs must run before it.
    /// </summary>
    private List<CalendrierMatch> _listeMatch;
    double _tailleFiltres;
    /// <summary>
    /// Every stat line (one per player per match) for the current players, sorted by points
    /// descending; RemplirDatagrid filters and groups it by player.
    /// </summary>
    public List<StatistiquesJoueur> _listeStats;
    public Datagrid dataGrid4;
    /// <summary>
    /// One entry per competition the team played in, paired with whether its checkbox is ticked.
    /// Friendly matches share a single entry matched by competition type only, while other
    /// competitions are matched by Id and type. Entries are replaced rather than edited, because
    /// the tuples cannot change, and each replacement moves the entry to the end of the list.
    /// </summary>
    private List<Tuple<Competition, bool>> _competitionsAjoutees;
    /// <summary>
    /// RemplirDatagrid does nothing unless this is true and _competitionsAjoutees exists.
    /// </summary>
    bool remplir = true;
    /// <summary>
    /// True while RemplirStats ticks or unticks checkboxes from code, so that rect_Checked ignores
    /// any CheckedChanged those changes raise and does not apply them a second time.
    /// </summary>
    bool stop;
    public GameObject grid_content;
    public AverageOrOverallController averageOrOverall;
    public ExtendedButton BoutonValider;
    public ExtendedTextController title_filters;
    public GameObject panel_filters;
    public ExtendedGrid grid_competitions;
    public ExtendedButton button_filters;
    public GameObject SeparatorButton;
    public ExtendedCheckbox radio_defaites;
    public ExtendedCheckbox radio_victoires;
    public ExtendedCheckbox radio_dom;
    public ExtendedCheckbox radio_ext;

    public ExtendedTextController TitlePage;
    public GameObject SeparatorTitle;

    /// <summary>
    /// Read by InitTable when it builds the team columns, so Init has to run before Update for it
    /// to take effect.
    /// </summary>
    bool _isPrematch;
    /// <summary>
    /// Copy of the in-game date, taken each time InitialiserMatchs rebuilds the competition list.
    /// </summary>
    DateTime _dateRafraichissement;

    #region UI Functions

    /// <summary>
    /// Runs once, before Init or Update: registers the average/overall callback, starts with an
    /// empty player list, hides the filter panel and sets the localized labels. Any failure is
    /// logged rather than thrown, as in every try/catch here.
    /// </summary>
    private void Awake()
    {
        try
        {
            // Each time averageOrOverall fires, SetValuesTables rewrites the numeric cells of the
            // rows already shown, without filtering again.
            averageOrOverall.AddACallBackMethod(SetValuesTables);
		
            _listeJoueurs = new List<int>();
		
            // The panel starts closed. This matches button_filters.Tag being null or 0, which
            // filtre_Click reads as closed.
            panel_filters.gameObject.SetActive(false);

            BoutonValider.SetText(Localisation.GetStringFromResources("VALIDER"));
            title_filters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"));

            radio_defaites.Text = Localisation.GetStringFromResources("CLASSEMENT_DEF");
            radio_victoires.Text = Localisation.GetStringFromResources("CLASSEMENT_VIC");
            radio_dom.Text = Localisation.GetStringFromResources("EQUIPE_DOMICILE");
            radio_ext.Text = Localisation.GetStringFromResources("EQUIPE_EXTERIEUR");
            // The four match filters start ticked, as the page's scene has them (all matches shown); a blank scene leaves them unticked.
            radio_defaites.IsChecked = radio_victoires.IsChecked = radio_dom.IsChecked = radio_ext.IsChecked = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Display options for when the page is embedded elsewhere. Each flag only hides or trims
    /// something, so calling it with the defaults changes nothing. It stores isPrematch for
    /// InitTable, which only reads it when Update builds the columns later.
    /// </summary>
    public void Init(bool enlever_border = false, bool cacher_titre = false, bool isPrematch = false)
    {
        try
        {
            _isPrematch = isPrematch;

            if (enlever_border)
            {
                // Turns off the root Image (the frame) and resets the grid content margin, so the
                // page can sit inside another panel without a double border.
                GetComponent<Image>().enabled = false;
                grid_content.GetComponent<GridElement>().margin = MarginTypes.Default;
            }

            if (cacher_titre)
            {
                TitlePage.gameObject.SetActive(false);
                SeparatorTitle.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds all 30 columns from scratch. Cell k of each row added in RemplirDatagrid must match
    /// column k here, and SetValuesTables writes by index (cells 7 to 29). Adding, removing or
    /// reordering a column therefore means changing all three places together. It needs _id_equipe
    /// set first, because the player header depends on the team's sex.
    /// </summary>
    void InitTable()
    {
        // A suffix for the player-column header key, derived from the team's sex, so the header
        // text can differ for men's and women's teams. The tooltip key for that column has no
        // suffix.
        string sex = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(_id_equipe).Sexe);

        // legend[k] heads column k+1, because column 0 (shortlist button) has a blank header. For
        // example, legend[8] is the header of column 9, columnPts.
        String[] legend = {
            Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR" + sex),
            String.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
            Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
            String.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
            Localisation.GetStringFromResources("CARRIERE_2"),
            Localisation.GetStringFromResources("STATS_5D_ABREV"),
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

        dataGrid4.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

        // Uses the same shift as legend: tips[k] is the tooltip of column k+1. Empty strings leave
        // the logo column without a header or tooltip.
        string[] tips = {
            Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR"),
            Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_POSTE"),
            Localisation.GetStringFromResources("LISTE_AFFICHAGE_TAILLE"),
            string.Empty,
            Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
            Localisation.GetStringFromResources("CARRIERE_T_2"),
            Localisation.GetStringFromResources("STATS_5D"),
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


        dataGrid4.gameController = GameController.This;

        // Columns and rows are both cleared, so calling Update again with another team rebuilds
        // the grid rather than adding to it.
        dataGrid4.ClearColumns();
        dataGrid4.ClearRows();

        // Pins the first two columns (shortlist button and player name) in place.
        dataGrid4.FrozenColumns = 2;

        // The arguments pass the key, header, tooltip, a flag, the size mode, a fixed width, a
        // minimum width and then the default sort direction. Counting stats default to descending,
        // so the first click puts the highest value first.
        dataGrid4.AddColumn("columnShortList", "", string.Empty, false, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnNamePlayer", legend[0], tips[0], true, SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnNationality", legend[1], tips[1], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        dataGrid4.AddColumn("columnPosition", legend[2], tips[2], false, SizeTypes.Custom, 85, 0, true, SortType.Ascending);
        dataGrid4.AddColumn("columnHeight", legend[3], tips[3], true, SizeTypes.Custom, 60, 0, true, SortType.Descending);
        // The trailing !_isPrematch is the only column argument that changes with the pre-match
        // mode, and it applies only to the two team columns.
        dataGrid4.AddColumn("columnLogoTeam", legend[4], tips[4], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending, !_isPrematch);
        dataGrid4.AddColumn("columnNameTeam", legend[5], tips[5], true, SizeTypes.Custom, 150, 0, true, SortType.Ascending, !_isPrematch);
        dataGrid4.AddColumn("columnGamePlayed", legend[6], tips[6], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnGameStarted", legend[7], tips[7], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnPts", legend[8], tips[8], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column2ptsMade", legend[9], tips[9], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column2ptsAttempts", legend[10], tips[10], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column2ptsPercentage", legend[11], tips[11], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column3ptsMade", legend[12], tips[12], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column3ptsAttempts", legend[13], tips[13], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("column3ptsPercentage", legend[14], tips[14], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnLfMade", legend[15], tips[15], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnLfAttempt", legend[16], tips[16], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnLfPercentage", legend[17], tips[17], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnRebDef", legend[18], tips[18], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnRebOff", legend[19], tips[19], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnRebTotal", legend[20], tips[20], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnAssists", legend[21], tips[21], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnSteals", legend[22], tips[22], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnBlocks", legend[23], tips[23], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnTurnovers", legend[24], tips[24], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnFouls", legend[25], tips[25], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnProvocatedFouls", legend[26], tips[26], true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnEvaluation", legend[27], tips[27], true, SizeTypes.Custom, 60, 0, true, SortType.Descending);
        dataGrid4.AddColumn("columnMinutes", legend[28], tips[28], true, SizeTypes.Custom, 80, 0, true, SortType.Descending);
    }

    /// <summary>
    /// Loads the team's finished matches for the season starting at Calculs.GetAnneeDebut() and
    /// builds one checkbox per distinct competition found in them. A tick state already present in
    /// _competitionsAjoutees (restored by RemplirBack or left by an earlier run) is carried over,
    /// and a competition not seen before starts ticked.
    /// </summary>
    void InitialiserMatchs()
    {
        try
        {
            // Keeps a copy of the in-game date rather than the object itself.
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Removes the old checkboxes before new ones are added, so a second call does not
            // duplicate them. Unity's Destroy takes effect at the end of the frame.
            foreach (Transform child in grid_competitions.transform)
            {
                Destroy(child.gameObject);
            }

            grid_competitions.Rows.Clear();

            Equipe equipe = Equipes_SVC.RechercherEquipeParId(_id_equipe);

            TitlePage.Text = Localisation.GetStringFromResources("EQUIPE_STATISTIQUES_JOUEURS");

            // If this lookup throws, the catch logs it and _listeMatch keeps its previous value.
            _listeMatch = Calendrier_SVC.RechercherTousLesMatchsFinisDUneEquipe(_id_equipe, Calculs.GetAnneeDebut());

            var competitionsAJouter = new List<Tuple<Competition, bool>>();

            // Snapshot of the previous tick states. _competitionsAjoutees is reset just below and
            // refilled, so the old ticks can only be read from this copy.
            if (_competitionsAjoutees != null && _competitionsAjoutees.Count > 0)
            {
                competitionsAJouter = new List<Tuple<Competition, bool>>(_competitionsAjoutees);
            }

            _competitionsAjoutees = new List<Tuple<Competition, bool>>();

            for (int i = 0; i < _listeMatch.Count; ++i)
            {
                // A match adds an entry only if its competition is not in the list yet. Every
                // friendly counts as the same competition, while others are compared by Id and
                // type. Example: matches in friendly, league 5, friendly, league 5, cup 9 give
                // three entries and three checkboxes, namely friendlies, league 5 and cup 9.
                if ((_listeMatch[i].Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == _listeMatch[i].Type_competition) == -1)
                    || (_listeMatch[i].Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && _competitionsAjoutees.FindIndex(u => u.Item1.Id == _listeMatch[i].IdCompetition && u.Item1.TypeCompetition == _listeMatch[i].Type_competition) == -1))
                {
                    Competition _competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_listeMatch[i].IdCompetition, _listeMatch[i].Type_competition, _listeMatch[i].Pays_id, Equipes_SVC.RechercherEquipeParId(_id_equipe).Sexe);

                    var boolean = true;
                    // The previous tick state is looked up by competition Id alone. With no match,
                    // the box starts ticked.
                    var tuple = competitionsAJouter.Where(u => u.Item1.Id == _competition.Id).FirstOrDefault();
                    if(tuple != null)
                    {
                        boolean = tuple.Item2;
                    }

                    AjouterUneCompetitionCheckBox(_competition, boolean);

                    _competitionsAjoutees.Add(new Tuple<Competition, bool>(_competition, boolean));
                }
            }

            // The separator is shown only when at least one competition checkbox exists.
            if (_competitionsAjoutees.Count > 0)
            {
                SeparatorButton.gameObject.SetActive(true);
            }
            else
            {
                SeparatorButton.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    // Complete les stats des joueurs selon les différents filtres 
    public void UpdatePlayers(List<int> _joueurs)
    {
        try
        {
            // Copies the ids so that later changes to the caller's list do not change which
            // players are shown.
            _listeJoueurs = new List<int>();

            for (int i = 0; i < _joueurs.Count; i++)
            {
                _listeJoueurs.Add(_joueurs[i]);
            }

            RemplirStats();
        }
        catch (Exception e)
        {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Used when the page shows a line-up. It hides the page title, and when a competition is
    /// given, RemplirStats ticks only that competition.
    /// </summary>
    public void UpdatePlayers(List<CompositionEquipe> liste, Competition bloquee = null)
    {
        try
        {
            TitlePage.gameObject.SetActive(false);

            _listeJoueurs = new List<int>();

            for (int i = 0; i < liste.Count; i++)
            {
                _listeJoueurs.Add(liste[i].IdJoueur);
            }

            RemplirStats(bloquee);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Loads the stat lines for _listeJoueurs and fills the grid. With competitionBloquee set, it
    /// first ticks that competition and unticks every other one, both in _competitionsAjoutees and
    /// on the checkboxes. It depends on InitialiserMatchs having already built
    /// _competitionsAjoutees.
    /// </summary>
    void RemplirStats(Competition competitionBloquee = null)
    {
        try
        {
            // Sorting by points means the per-player groups in RemplirDatagrid are built in order
            // of each player's best-scoring line. The final on-screen order comes from the grid
            // sort.
            _listeStats = Statistiques_SVC.RechercherLesStatistiquesDesJoueursDUneEquipe(_id_equipe, _listeJoueurs).OrderByDescending(u => u.Points).ToList();

            // Each entry that is handled is moved to the end of _competitionsAjoutees, and i is
            // stepped back so the next entry, which slides into slot i, is not skipped. Once the
            // loop reaches the moved entries, they are already in competitions_vues and are
            // skipped, which ends the loop.
            if (competitionBloquee != null)
            {
                var competitions_vues = new List<Competition>();

                for (int i = 0; i < _competitionsAjoutees.Count; ++i)
                {
                    // Friendlies are processed once only. After one friendly entry has been seen,
                    // later friendly entries are skipped here.
                    if (_competitionsAjoutees[i].Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE || competitions_vues.Where(u => u.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE).Count() == 0)
                    {
                        // A non-friendly competition already handled (it is now at the end of the
                        // list) is skipped. Contains uses Competition's own equality.
                        if (_competitionsAjoutees[i].Item1.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE && competitions_vues.Contains(_competitionsAjoutees[i].Item1))
                        {
                            continue;
                        }

                        competitions_vues.Add(_competitionsAjoutees[i].Item1);

                        bool valeur = false;

                        // Ticked only when Id and type both match the blocked competition.
                        // Example: with league 5, cup 9 and the friendlies all ticked, and cup 9
                        // blocked, the result is league 5 unticked, cup 9 ticked and friendlies
                        // unticked, and the list order becomes league 5, cup 9, friendlies.
                        if (_competitionsAjoutees[i].Item1.Id == competitionBloquee.Id && _competitionsAjoutees[i].Item1.TypeCompetition == competitionBloquee.TypeCompetition)
                        {
                            valeur = true;
                        }
                        
                        // Guards the IsChecked change below, so that rect_Checked does not move
                        // the entry a second time.
                        stop = true;
                        Competition competition = _competitionsAjoutees[i].Item1;
                        int rect = -1;
                        // Friendly entries are located by type only and others by Id and type,
                        // using the same rule as InitialiserMatchs, RemplirDatagrid and
                        // rect_Checked.
                        if (_competitionsAjoutees[i].Item1.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                        {
                            rect = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == _competitionsAjoutees[i].Item1.TypeCompetition);
                        }
                        else
                        {
                            rect = _competitionsAjoutees.FindIndex(u => u.Item1.Id == _competitionsAjoutees[i].Item1.Id && u.Item1.TypeCompetition == _competitionsAjoutees[i].Item1.TypeCompetition);
                        }

                        if (rect > -1)
                        {
                            _competitionsAjoutees.RemoveAt(rect);
                            _competitionsAjoutees.Add(new Tuple<Competition, bool>(competition, valeur));
                            // Finds the checkbox by the exact Competition object stored in its Tag
                            // by AjouterUneCompetitionCheckBox. An equal but different object
                            // would not match.
                            foreach (Transform child in grid_competitions.transform)
                            {
                                ExtendedCheckbox box = child.GetComponent<ExtendedCheckbox>();
                                if (box != null && ReferenceEquals(box.Tag, competition))
                                {
                                    box.IsChecked = valeur;
                                }
                            }
                            // The grid is rebuilt after each competition is changed, and once more
                            // after the loop.
                            RemplirDatagrid();
                            i--;
                        }

                        stop = false;
                    }
                }
            }

            // Always runs, whether or not a competition was blocked. This is where the rows are
            // actually built.
            RemplirDatagrid();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    //Remplit le DataGrid
    public void Remplir()
    {
        // Public entry for rebuilding the grid with the current filters, without loading the stats
        // again.
        try
        {
            RemplirDatagrid();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores a state saved by GetState. It reads the same keys, so renaming a key in one method
    /// means renaming it in the other. The team must already be set through Update, because
    /// InitialiserMatchs and the grid use _id_equipe.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            // Convert.ToBoolean reads the stored values. A missing key makes the dictionary lookup
            // throw, and the catch logs it, leaving the rest of the state unrestored.
            radio_defaites.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_defaites"]);
            radio_dom.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_dom"]);
            radio_ext.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_ext"]);
            radio_victoires.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_victoires"]);

            // Must be assigned before InitialiserMatchs, which reads it to carry the saved ticks
            // onto the rebuilt checkboxes.
            _competitionsAjoutees = (List<Tuple<Competition, bool>>)state.VariablesToRemember["_competitionsAjoutees"];

            InitialiserMatchs();

            Remplir();

            // Runs after Remplir so that the restored sort and view apply to the rebuilt rows.
            dataGrid4.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid4"]);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures the grid state, the four match-filter checkboxes and the competition ticks, under
    /// the keys RemplirBack reads.
    /// </summary>
    public StateUserControl GetState()
    {
        var state = new StateUserControl();
        state.AddVariableToRemember("dataGrid4", new StateDatagridUC(dataGrid4.SaveDatagridsState()));

        state.AddVariableToRemember("radio_defaites", radio_defaites.IsChecked);
        state.AddVariableToRemember("radio_dom", radio_dom.IsChecked);
        state.AddVariableToRemember("radio_ext", radio_ext.IsChecked);
        state.AddVariableToRemember("radio_victoires", radio_victoires.IsChecked);

        // Stores a new list holding the same tuples. Later RemoveAt and Add calls on
        // _competitionsAjoutees do not change the saved list, and the tuples themselves cannot
        // change.
        state.AddVariableToRemember("_competitionsAjoutees", new List<Tuple<Competition, bool>>(_competitionsAjoutees));
        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public int GetIdEquipe()
    {
        return _id_equipe;
    }

    /// <summary>
    /// Filters _listeMatch by competition tick, home/away and win/loss, keeps the stat lines of the
    /// matches that pass, and adds one row per player with their averaged stats. It needs
    /// _listeMatch from InitialiserMatchs and _listeStats from RemplirStats.
    /// </summary>
    private void RemplirDatagrid()
    {
        try
        {
            if (_competitionsAjoutees != null && remplir)
            {
                // The current sort is saved before the rows are cleared, so that the user's sort
                // column and direction can be reapplied to the new rows.
                var saveState = dataGrid4.SaveDatagridsState();

                dataGrid4.ClearRows();

                bool dom = true;
                bool ext = true;
                bool victoires = true;
                bool defaites = true;

                if (!radio_defaites.IsChecked)
                {
                    defaites = false;
                }

                if (!radio_victoires.IsChecked)
                {
                    victoires = false;
                }

                if (!radio_dom.IsChecked)
                {
                    dom = false;
                }

                if (!radio_ext.IsChecked)
                {
                    ext = false;
                }

                _DataHome1 = new List<ListStatsAveragePlayer>();

                var _matchsAAfficher = new List<CalendrierMatch>();

                // Each match is fetched again by Id, together with its full result, because the
                // filter needs the home team and both scores.
                for (int i = 0;i < _listeMatch.Count;++i)
                {
                    CalendrierMatch cm = Calendrier_SVC.RechercherMatchParId(_listeMatch[i].IdMatch);
                    ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(_listeMatch[i].IdMatch);
                    int rect = -1;

                    // Finds the match's competition entry with the same rule used when the entries
                    // were built: friendlies by type alone, others by Id and type.
                    if (cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                    {
                        rect = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == cm.Type_competition);
                    }
                    else
                    {
                        rect = _competitionsAjoutees.FindIndex(u => u.Item1.Id == cm.IdCompetition && u.Item1.TypeCompetition == cm.Type_competition);
                    }

                    // A match whose competition has no entry (rect is -1) is kept. Only an entry
                    // that exists and is unticked hides its matches.
                    var aAfficher = true;
                    if(rect > -1)
                    {
                        aAfficher = _competitionsAjoutees[rect].Item2;
                    }

                    // The team is away whenever it is not the home team.
                    var deDomicile = cm.EquipeHome == _id_equipe;
                    // A draw is not a win, so a drawn match passes only when the defeats box is
                    // ticked. Example: home team 80, away team 75, with this team at home, is a
                    // win.
                    var gagneDuMatch = (deDomicile && resultat.ScoreHome > resultat.ScoreAway) || (!deDomicile && resultat.ScoreAway > resultat.ScoreHome);
                    if ((deDomicile && dom) || (!deDomicile && ext))
                    {
                        if ((gagneDuMatch && victoires) || (!gagneDuMatch && defaites))
                        {
                            if (aAfficher)
                            {
                                _matchsAAfficher.Add(_listeMatch[i]);
                            }
                        }
                    }
                }

                // Keeps only stat lines from the matches that passed, then groups them by player.
                // A player with no line left gets no row, and if no player is left the grid shows
                // its no-data text.
                var groupes = _listeStats.Where(u => _matchsAAfficher.Find(j => j.IdMatch == u.IdMatch) != null).GroupBy(u => u.IdJoueur).Select(grp => new
                {
                    grp.Key,
                    list = grp.ToList()
                }).ToList();

                // Fetched once for all rows. It is indexed by the player's sex, with [0] and [1]
                // passed to each shortlist button.
                var shortlistButtonLocalization = JoueursSuivis_SVC.GetLocalizationForShortlistsButton();

                for (int sr = 0; sr < groupes.Count; sr++)
                {
                    // Averages the player's stat lines from the matches that passed, not the whole
                    // season.
                    var joueurStats = new StatistiquesMoyennes() { Id_joueur = groupes[sr].Key };
                    joueurStats.CreerLesStatistiquesMoyennes(groupes[sr].list);

                    var statObjet = new ListStatsAveragePlayer(groupes[sr].Key, joueurStats);

                    // The row's associated object is statObjet, which SetValuesTables casts back
                    // to read values.
                    RowData _rowData = dataGrid4.AddRow(statObjet);
                    // Cells are added in column order, so this is cell 0, then the name is cell 1
                    // and so on, up to minutes in cell 29. Each text cell gets both the text shown
                    // and a raw value, which the grid can use for sorting.
                    _rowData.AddCellButtonShortlist(statObjet.JoueurObjet.EtatCivil.IdJoueur, shortlistButtonLocalization[statObjet.JoueurObjet.EtatCivil.Sexe][0], shortlistButtonLocalization[statObjet.JoueurObjet.EtatCivil.Sexe][1], JoueursSuivis_SVC.isJoueurSuivi(statObjet.JoueurObjet.EtatCivil.IdJoueur), Styles.LogoSize.Normal);
                    _rowData.AddCellHyperlink(statObjet.JoueurObjet);
                    _rowData.AddCellImageFlag(statObjet.PaysObjet, Styles.LogoSize.Normal);
                    _rowData.AddCellText(statObjet.Poste, false, statObjet.JoueurObjet.Aptitudes.AptitudePrincipale);
                    _rowData.AddCellText(statObjet.Taille, false, statObjet.JoueurObjet.EtatCivil.Taille);
                    _rowData.AddCellImageTeam(statObjet.EquipeObjet, Styles.LogoSize.Normal);
                    _rowData.AddCellHyperlink(statObjet.EquipeObjet);
                    _rowData.AddCellText(statObjet.Nb_matchCumuleOuMoyen.ToString(), false, statObjet.Nb_matchCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Nb_StarterCumuleOuMoyen.ToString(), false, statObjet.Nb_StarterCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.PointsStrCumuleOuMoyen.ToString(), false, statObjet.PointsCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Tir_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Tir_reussisCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Tir_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Tir_tentesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.PourcentageStrCumuleOuMoyen.ToString(), false, statObjet.PourcentageCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Trois_pts_reussisCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Trois_pts_tentesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, statObjet.Pourcentage3ptsCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Lf_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Lf_reussisCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.Lf_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Lf_tentesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.PourcentageLfStrCumuleOuMoyen.ToString(), false, statObjet.PourcentageLfCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.RebondsDefStrCumuleOuMoyen.ToString(), false, statObjet.RebondsDefCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.RebondsOffStrCumuleOuMoyen.ToString(), false, statObjet.RebondsOffCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.RebondsTotauxStrCumuleOuMoyen.ToString(), false, statObjet.RebondsTotauxCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.PassesDecisivesStrCumuleOuMoyen.ToString(), false, statObjet.PassesDecisivesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.InterceptionsStrCumuleOuMoyen.ToString(), false, statObjet.InterceptionsCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.ContresStrCumuleOuMoyen.ToString(), false, statObjet.ContresCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.BallesPerduesStrCumuleOuMoyen.ToString(), false, statObjet.BallesPerduesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.FautesStrCumuleOuMoyen.ToString(), false, statObjet.FautesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, statObjet.FautesProvoqueesCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.EvaluationStrCumuleOuMoyen.ToString(), false, statObjet.EvaluationCumuleOuMoyen);
                    _rowData.AddCellText(statObjet.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, statObjet.MinuteCumuleOuMoyen);

                    _DataHome1.Add(statObjet);
                }

                // Item1 is the saved sort column, where a negative value means no sort was set.
                // Without a saved sort, the grid falls back to column 2 in descending order.
                if (saveState != null && saveState.Item1 >= 0)
                {
                    dataGrid4.Sort(saveState.Item1, saveState.Item2.Value);
                }
                else
                {
                    dataGrid4.Sort(2, SortType.Descending);
                }

                // Updates the filter button badge after each rebuild.
                RefreshNotifications();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Counts the ticked competitions plus the ticked match-filter boxes and shows the total on the
    /// filter button. Example: two of three competitions ticked and all four match boxes ticked
    /// gives 6, shown in green. Only a total of 0 is shown in red.
    /// </summary>
    void RefreshNotifications()
    {
        var nb_compet_checked = _competitionsAjoutees.Where(u => u.Item2).Count();

        var notifications = nb_compet_checked + (radio_defaites.IsChecked ? 1 : 0) + (radio_victoires.IsChecked ? 1 : 0) + (radio_dom.IsChecked ? 1 : 0) + (radio_ext.IsChecked ? 1 : 0);
        button_filters.SetNotification(notifications.ToString(), notifications == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }

    /// <summary>
    /// Registered in Awake as the average/overall callback. It rewrites cells 7 to 29 of the
    /// existing rows in place, and does not filter, regroup or re-sort them.
    /// </summary>
    public void SetValuesTables()
    {
        try
        {
            for (int sr = 0; sr < dataGrid4.Rows.Count; ++sr)
            {
                RowData row = dataGrid4.Rows[sr];

                // Cell index equals column index as set in InitTable. Cell 7 is games played, cell
                // 9 is points and cell 29 is minutes. Cells 0 to 6 (shortlist, name, flag,
                // position, height and team) do not depend on the average/overall choice and are
                // left alone.
                ListStatsAveragePlayer statObjet = (ListStatsAveragePlayer)row.AssociatedObject;

                ((CellDataText)row.Cells[7]).SetValues(statObjet.Nb_matchCumuleOuMoyen.ToString(), false, statObjet.Nb_matchCumuleOuMoyen, true);
                ((CellDataText)row.Cells[8]).SetValues(statObjet.Nb_StarterCumuleOuMoyen.ToString(), false, statObjet.Nb_StarterCumuleOuMoyen, true);
                ((CellDataText)row.Cells[9]).SetValues(statObjet.PointsStrCumuleOuMoyen.ToString(), false, statObjet.PointsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[10]).SetValues(statObjet.Tir_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Tir_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[11]).SetValues(statObjet.Tir_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Tir_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[12]).SetValues(statObjet.PourcentageStrCumuleOuMoyen.ToString(), false, statObjet.PourcentageCumuleOuMoyen, true);
                ((CellDataText)row.Cells[13]).SetValues(statObjet.Trois_pts_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Trois_pts_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[14]).SetValues(statObjet.Trois_pts_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Trois_pts_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[15]).SetValues(statObjet.Pourcentage3ptsStrCumuleOuMoyen.ToString(), false, statObjet.Pourcentage3ptsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[16]).SetValues(statObjet.Lf_reussisStrCumuleOuMoyen.ToString(), false, statObjet.Lf_reussisCumuleOuMoyen, true);
                ((CellDataText)row.Cells[17]).SetValues(statObjet.Lf_tentesStrCumuleOuMoyen.ToString(), false, statObjet.Lf_tentesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[18]).SetValues(statObjet.PourcentageLfStrCumuleOuMoyen.ToString(), false, statObjet.PourcentageLfCumuleOuMoyen, true);
                ((CellDataText)row.Cells[19]).SetValues(statObjet.RebondsDefStrCumuleOuMoyen.ToString(), false, statObjet.RebondsDefCumuleOuMoyen, true);
                ((CellDataText)row.Cells[20]).SetValues(statObjet.RebondsOffStrCumuleOuMoyen.ToString(), false, statObjet.RebondsOffCumuleOuMoyen, true);
                ((CellDataText)row.Cells[21]).SetValues(statObjet.RebondsTotauxStrCumuleOuMoyen.ToString(), false, statObjet.RebondsTotauxCumuleOuMoyen, true);
                ((CellDataText)row.Cells[22]).SetValues(statObjet.PassesDecisivesStrCumuleOuMoyen.ToString(), false, statObjet.PassesDecisivesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[23]).SetValues(statObjet.InterceptionsStrCumuleOuMoyen.ToString(), false, statObjet.InterceptionsCumuleOuMoyen, true);
                ((CellDataText)row.Cells[24]).SetValues(statObjet.ContresStrCumuleOuMoyen.ToString(), false, statObjet.ContresCumuleOuMoyen, true);
                ((CellDataText)row.Cells[25]).SetValues(statObjet.BallesPerduesStrCumuleOuMoyen.ToString(), false, statObjet.BallesPerduesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[26]).SetValues(statObjet.FautesStrCumuleOuMoyen.ToString(), false, statObjet.FautesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[27]).SetValues(statObjet.FautesProvoqueesStrCumuleOuMoyen.ToString(), false, statObjet.FautesProvoqueesCumuleOuMoyen, true);
                ((CellDataText)row.Cells[28]).SetValues(statObjet.EvaluationStrCumuleOuMoyen.ToString(), false, statObjet.EvaluationCumuleOuMoyen, true);
                ((CellDataText)row.Cells[29]).SetValues(statObjet.NombreDeMinutesAVirguleStrCumuleOuMoyen.ToString(), false, statObjet.MinuteCumuleOuMoyen, true);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds one auto-height row to grid_competitions and places a new checkbox in it. The
    /// checkbox's Tag is the Competition object, and its CheckedChanged event is routed to
    /// rect_Checked.
    /// </summary>
    void AjouterUneCompetitionCheckBox(Competition competition, bool valeur)
    {
        try
        {
            // The friendly entry's name is overwritten with the localized plural label. This
            // changes the Competition object itself, not only the checkbox text.
            if (competition is CompetitionAmicale)
            {
                competition.NomCompetition = Localisation.GetStringFromResources("AMICAL_PLURIEL");
            }

            // The row is added first, so that Rows.Count - 1 below is the index of the new row.
            grid_competitions.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
            GameObject checkbox = Instantiate(GameController.This.Prefabs.Checkbox);
            var rect_check = checkbox.transform as RectTransform;
            // Anchors and pivot at the left middle, so the checkbox sits on the left of its row,
            // centred vertically.
            rect_check.anchorMin = new Vector2(0f, 0.5f);
            rect_check.anchorMax = new Vector2(0f, 0.5f);
            rect_check.pivot = new Vector2(0, 0.5f);
            GridElement gridelement_check = checkbox.GetComponent<GridElement>();
            gridelement_check.margin = MarginTypes.MarginTextVerticalSmall;
            gridelement_check.row = grid_competitions.Rows.Count - 1;
            ExtendedCheckbox rect = checkbox.GetComponent<ExtendedCheckbox>();
            rect.IsChecked = valeur;
            rect.Text = competition.NomCompetition;
            // RemplirStats later finds this checkbox by reference equality on the Tag, so the Tag
            // must be the same object that is stored in _competitionsAjoutees.
            rect.Tag = competition;
            rect.CheckedChanged.AddListener(rect_Checked);
            // The checkbox is parented last, after its row index and state are set, so it joins
            // the grid already configured.
            checkbox.transform.SetParent(grid_competitions.transform);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void AfficherFiltres()
    {
        try
        {
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Toggles the filter panel. Tag 0 (or null, which Convert.ToInt32 reads as 0) means the panel
    /// is closed. Opening it clears the refresh flag, so that closing it rebuilds the grid only if
    /// a filter changed in between.
    /// </summary>
    public void filtre_Click()
    {
        if (Convert.ToInt32(button_filters.Tag) == 0)
        {
            button_filters.Tag = 1;
            _shouldWeRefreshDatagrid = false;

            panel_filters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }

    /// <summary>
    /// Closes the panel and rebuilds the grid only if a checkbox handler set
    /// _shouldWeRefreshDatagrid while it was open. Both the validate button and a second click on
    /// the filter button end here.
    /// </summary>
    private void CacherFiltres()
    {
        try
        {
            panel_filters.gameObject.SetActive(false);
            button_filters.Tag = 0;

            if (_shouldWeRefreshDatagrid)
            {
                RemplirDatagrid();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void BoutonValider_Click()
    {
        CacherFiltres();
    }

    /// <summary>
    /// Changes to a match-filter box only mark the grid for a rebuild. The rebuild happens when the
    /// panel closes.
    /// </summary>
    public void exterieur_Checked(bool newValue)
    {
        _shouldWeRefreshDatagrid = true;
    }

    /// <summary>
    /// Records a user's tick or untick of a competition checkbox. The entry is replaced by a new
    /// tuple at the end of the list, and the grid is only marked for a rebuild.
    /// </summary>
    void rect_Checked(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            // Skipped while RemplirStats is setting checkboxes from code.
            if (!stop)
            {
                Competition competition = (Competition)checkbox.Tag;

                int rect = -1;

                // Friendlies have a single shared entry, found by type. Ticking the one friendly
                // box therefore controls every friendly match.
                if (competition.TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                {
                    rect = _competitionsAjoutees.FindIndex(u => u.Item1.TypeCompetition == competition.TypeCompetition);
                }
                else
                {
                    rect = _competitionsAjoutees.FindIndex(u => u.Item1.Id == competition.Id && u.Item1.TypeCompetition == competition.TypeCompetition);
                }


                // A checkbox whose competition has no entry changes nothing.
                if (rect > -1)
                {
                    _competitionsAjoutees.RemoveAt(rect);
                    _competitionsAjoutees.Add(new Tuple<Competition, bool>(competition, checkbox.IsChecked));
                    _shouldWeRefreshDatagrid = true;
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion
    /// <summary>
    /// Empties the cached match, stat, player and row lists in place. Any other holder of the same
    /// list objects, such as a reader of the public _listeStats, also sees them empty afterwards.
    /// </summary>
    public void Dispose()
    {
        if (_DataHome1 != null)
        {
            _DataHome1.Clear();
        }

        if (_listeStats != null)
        {
            _listeStats.Clear();
        }

        if (_listeMatch != null)
        {
            _listeMatch.Clear();
        }

        if (_listeJoueurs != null)
        {
            _listeJoueurs.Clear();
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Main entry for showing a team: it sets the team, rebuilds the columns and the competition
    /// checkboxes, and fills the grid unless refresh is false. The rows depend on the player list
    /// given by UpdatePlayers, which loads the stats.
    /// </summary>
    public void Update(int id_equipe, bool refresh = true)
    {
        _id_equipe = id_equipe;

        // Columns are rebuilt before the competition list, and both run before Remplir, which
        // reads the list of matches and the competition ticks.
        InitTable();
		
        InitialiserMatchs();

        if (refresh)
        {
            Remplir();
        }
    }
}
