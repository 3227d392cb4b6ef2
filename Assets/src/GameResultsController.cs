/*
 * Shows the result of one finished basketball match: the score and team logos, a per-period score
 * strip, the venue, date and competition, each team's box score in a data grid, each team's leader
 * in six stat categories, and the player of the match. Init must run first, since it loads the
 * match into _cm, picks which team is shown first and builds the grid columns. Remplir then loads
 * the stats into the two-element T array and fills every view. T always holds home then away,
 * while _e1, _e2, the grids and the leader panels follow the display-order option. GetState and
 * RemplirBack save and restore the grids and the selected tab, and a comparison view is built the
 * first time its tab is opened.
 */
using Assets.Scripts.UIElements;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Options;
using LibSVC.Competitions;
using LibSVC.Geographie;
using LibMETIER.Geographie;
using LibSVC.Design;
using LibMETIER.Competitions;
using LibSVC.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Equipes.Clubs.Salle;
using LibMETIER.IHM;

/// <summary>
/// Page controller for a single match's statistics; the public methods are the page contract used
/// by the hosting screen.
/// </summary>
public class GameResultsController : MonoBehaviour, LibMETIER.IHM.IPageBPM, IDisposable
{
    #region ATTRIBUTES

    public TabControl tabControl1;
    /// <summary>
    /// Suffix appended to resource keys such as "JOUEURS" and "HOMME_DU_MATCH" so the localized
    /// text matches the sex of the first displayed team; Init fills it and it stays empty until
    /// then.
    /// </summary>
    private string femme = string.Empty;
    public Datagrid[] Dac;
    public Datagrid dataGrid3;
    public Datagrid dataGrid4;
    public GameObject tabItemComparaisonObject;

    [SerializeField]
    public ExtendedTextControllerArray[] noms;
    [SerializeField]
    public ExtendedTextControllerArray[] valeurs;

    /// <summary>
    /// One team's side of the match: its jersey and text colours, the JoueurMatch rows built from
    /// the stored match statistics, a coach, and team totals rebuilt from the players.
    /// </summary>
    public class Equipe_stats
    {
        private Equipe _equipe;

        private Color _couleurMaillot = Color.white;
        private Color _couleurTexte = Color.white;

        /// <summary>
        /// Count of filled slots at the start of Joueurs; the loops in this class and in the
        /// controller stop at NbJoueurs rather than at the array length.
        /// </summary>
        public int NbJoueurs;

        public int[] PourcentageSysteme;

        public int RebondOff;

        public CoachMatch Coach;
        /// <summary>
        /// The size-12 initial array is replaced in the constructor by one sized to the number of
        /// stored player stat rows.
        /// </summary>
        private JoueurMatch[] _joueurs = new JoueurMatch[12];
        private StatistiquesEquipe _stats = new StatistiquesEquipe();

        /// <summary>
        /// Idt is the team id, home is 0 for the home side and anything else for the away side, and
        /// match_id selects whose stored statistics become the player rows. Errors while loading
        /// are logged, not thrown, so a caller can receive an object with fewer players than the
        /// match had.
        /// </summary>
        public Equipe_stats(int Idt, int home, int match_id)
        {
            try
            {
                // The team lookup sits inside the outer try; a failure here is logged, and
                // NbJoueurs stays 0.
                _equipe = Equipes_SVC.RechercherEquipeParId(Idt);

                try
                {
                    // The home side wears CouleurHome with CouleurAway as its text colour, and the
                    // away side the reverse, so the two teams start from opposite colour pairs.
                    if (home == 0)
                    {
                        _couleurMaillot = ColorExtensions.GetColorFromARGB32(_equipe.CouleurHome);
                        _couleurTexte = ColorExtensions.GetColorFromARGB32(_equipe.CouleurAway);
                    }
                    else
                    {
                        _couleurTexte = ColorExtensions.GetColorFromARGB32(_equipe.CouleurHome);
                        _couleurMaillot = ColorExtensions.GetColorFromARGB32(_equipe.CouleurAway);
                    }
                }
                catch 
                {
                    // If reading or converting a colour fails, the fallback is blue for home and
                    // red for away, each with white text, the same pair VerifierMaillot uses as a
                    // last resort.
                    if(home == 0)
	                {
		                _couleurMaillot = Color.blue;
                        _couleurTexte = Color.white;
	                }
                    else
	                {
		                _couleurMaillot = Color.red;
                        _couleurTexte = Color.white;
	                }
                }

                // NbJoueurs doubles as the write index below, so if an exception stops the loop
                // partway it still equals the number of slots filled and the rest of the array
                // stays null.
                NbJoueurs = 0;

                List<StatistiquesJoueur> joueursMatch = LibSVC.Statistiques.Statistiques_SVC.RechercherStatistiquesEquipeMatch(_equipe.IdEquipe, match_id);
                _joueurs = new JoueurMatch[joueursMatch.Count];
                for (int i = 0; i < joueursMatch.Count; i++)
                {
                    // Each player row is built from the player record fetched by id and marked as
                    // a starter or not from CinqMajeur; AddStat then loads that player's stored
                    // line for this match into the row.
                    _joueurs[NbJoueurs] = new JoueurMatch(Joueurs_SVC.RechercherJoueurParId(joueursMatch[i].IdJoueur), _equipe.IdEquipe, 0, 0, joueursMatch[i].CinqMajeur);
                    _joueurs[NbJoueurs].AddStat(joueursMatch[i], true);
                    NbJoueurs++;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); 
            }

            // Runs outside the try above, after the team has been loaded, so the coach is looked
            // up from the team's CoachId.
            Coach d = Coachs_SVC.RechercherCoachParId(_equipe.CoachId);
            if (d != null)
            {
                try
                {
                    int type;
                    try
                    {
                        type = d.TypeJeu;
                    }
                    catch
                    {
                        type = (int)Enumerations.TYPE_TYPEJEUCOACH.STANDARD;
                    }
                    // A coach found by id is wrapped as a CoachMatch; any exception while doing so
                    // is swallowed and leaves Coach null.
                    Coach = new CoachMatch(d);
                }
                catch
                {
                }
            }
            else
            {
                // With no coach on record, a generic coach named with the localized staff label is
                // created from fixed values, so Coach is set on this path.
                Coach = new CoachMatch(0,  Localisation.GetStringFromResources("STAFF_ENTRAINEUR"), string.Empty, 1, 1, 1980, 1, 2, (int)Enumerations.TYPE_RAPIDITECOACH.PAS_RAPIDE, (int)Enumerations.TYPE_SAGACITECOACH.MOYENNEMENT_SAGACE, (int)Enumerations.TYPE_TYPEJEUCOACH.EFFICACE, 5, 5, 5);
            }
        }

        /// <summary>
        /// Récupère ou modifie la valeur de l'équipe
        /// </summary>
        public Equipe _Equipe
        {
            get { return _equipe; }
            set { _equipe = value; }
        }

        public Color CouleurMaillot
        {
            get { return _couleurMaillot; }
            set { _couleurMaillot = value; }
        }

        public Color CouleurTexte
        {
            get { return _couleurTexte; }
            set { _couleurTexte = value; }
        }

        /// <summary>
        /// Récupère ou modifie la valeur des joueurs de l'équipe
        /// Tableau de JoueurMatch
        /// </summary>
        public JoueurMatch[] Joueurs
        {
            get { return _joueurs; }
            set { _joueurs = value; }
        }

        /// <summary>
        /// Récupère ou modifie les statistiques de l'équipe
        /// </summary>
        public StatistiquesEquipe Stats
        {
            get { return _stats; }
            set { _stats = value; }
        }

        #endregion // ATTRIBUTES


        #region METHODS

        /// <summary>
        /// Rebuilds the team totals from a fresh StatistiquesEquipe by adding each of the first
        /// NbJoueurs players' stats, skipping players with no stats, so calling it again does not
        /// double-count.
        /// </summary>
        public void CalculerStat()
        {
            _stats = new StatistiquesEquipe();

            for (int i = 0; i < NbJoueurs; i++)
            {
                if (_joueurs[i].Stats != null)
                {
                    _stats.AddStats(_joueurs[i].Stats, false);
                }
            }
        }

        /// <summary>
        /// Recomputes each player's evaluation and stores their sum as the team evaluation, cast to
        /// short; for example players at 12, 8 and -3 give 17.
        /// </summary>
        public void CalculerEvaluation()
        {
            _stats.Evaluation = 0;
            for (int i = 0; i < NbJoueurs; i++)
            {
                _joueurs[i].CalculerEvaluation();
                // Each player's Stats is read here, and CalculdesTops calls CalculerStat after
                // this, which replaces _stats with a new object built from the player lines.
                _stats.Evaluation = (short)(_stats.Evaluation + _joueurs[i].Stats.Evaluation);
            }
        }
    }

    /// <summary>
    /// Row item handed to the data grids: it wraps one JoueurMatch and exposes its Stats, so the
    /// grid keeps a reference to the player behind each row.
    /// </summary>
    private class ListeJoueurMatch
    {
        private JoueurMatch _joueur;
        private int _tagHyperlinkJoueur;

        public ListeJoueurMatch(JoueurMatch joueur)
        {
            _joueur = joueur;
        }

        public JoueurMatch ObjetJoueurMatch
        {
            get { return _joueur; }
            set { _joueur = value; }
        }

        /// <summary>
        /// Stored as an int and exposed as a string; the setter goes through Convert.ToInt32, so a
        /// null string becomes 0 and text that is not a whole number throws a FormatException.
        /// </summary>
        public string TagHyperlinkJoueur
        {
            get { return _tagHyperlinkJoueur.ToString(); }
            set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
        }

        public StatistiquesJoueur Stats
        {
            get { return _joueur.Stats; }
        }
    }

    /// <summary>
    /// The calendar entry of the match, loaded in Init; nearly every method reads it, so Init must
    /// run before Remplir or RemplirBack.
    /// </summary>
    private CalendrierMatch _cm;
    /// <summary>
    /// Full result of the match, fetched in RemplirVariablesStats; MatchParMatch reads its score
    /// and RemplirScoreParQT its per-period scores.
    /// </summary>
    public ResultatMatch rm;
    /// <summary>
    /// Set at the start of Versus and read in RemplirScoreParQT to know how many regular periods
    /// the competition has.
    /// </summary>
    private Competition competition;
    private Equipe _e1;
    private Equipe _e2;
    /// <summary>
    /// Index 0 is always the home team and index 1 the away team, whatever the display option; both
    /// stay null until RemplirVariablesStats finds stats for the match.
    /// </summary>
    public Equipe_stats[] T = new Equipe_stats[2];
    public ExtendedTextController textBlock_home;
    public ExtendedTextController textBlock_away;
    public ExtendedTextController textBlock_score;
    public ExtendedImageController image_home;
    public ExtendedImageController image_away;

    public Assets.Scripts.UIElements.ExtendedGrid grid_score_par_qt;

    public ExtendedTextController textBlock_homme_match;
    public ExtendedTextController textBlock_homme_match_nom;
    public ExtendedImageController pictureBox_homme_match;
    public ExtendedTextController textBlock_homme_match_pts;
    public ExtendedTextController textBlock_homme_match_rebonds;
    public ExtendedTextController textBlock_homme_match_pd;
    public GameObject grid_homme_match;

    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock2;
    public ExtendedTextController textBlock3;
    public ExtendedTextController textBlock4;
    public ExtendedTextController textBlock5;
    public ExtendedTextController textBlock6;
    public ExtendedTextController textBlock1_Copy;
    public ExtendedTextController textBlock_nom_competition;
    public ExtendedTextController textblock_salle;
    public ExtendedTextController textblock_date; 
    public ExtendedTextController textblock_phase;
    public ExtendedTextController BilanHome;
    public ExtendedTextController BilanAway;
    public ExtendedImageController image_competition;

    public ExtendedTextController equipe_home;
    public ExtendedTextController equipe_away;

    /// <summary>
    /// Starts true and is set to false only when Remplir finds no statistics for the match.
    /// </summary>
    public bool isStatsChargees = true;
    /// <summary>
    /// Row objects added to the first and second grids; kept so Dispose can clear them.
    /// </summary>
    private List<ListeJoueurMatch> _DataHome1;
    private List<ListeJoueurMatch> _DataAway1;
    /// <summary>
    /// Created on the first visit to the comparison tab and reused afterwards; Dispose releases it.
    /// </summary>
    private ComparisonStatisticsPregameController _comparaisons;

    #endregion

    /// <summary>
    /// Loads the match, decides which team is shown first, sets the tab headers and builds the grid
    /// columns; it fills no data, which Remplir does.
    /// </summary>
    public void Init(int match_id)
    {
        try
        {
            textBlock1.Text = Localisation.GetStringFromResources("ONGLET_STAT");
            textBlock1_Copy.Text = Localisation.GetStringFromResources("SUJET_MESSAGE_74_0");
            // Every later step reads _cm, so a failed lookup here makes the rest of the page fail
            // inside its own try blocks.
            _cm = Calendrier_SVC.RechercherMatchParId(match_id);

            // With TAB_MATCH the home team is shown first, and with TAB_EXTERIEUR the away team
            // is; _e1 is always the first displayed team and _e2 the second.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case (int)TYPE_AFFICHAGE_MATCH.TAB_MATCH:
                    _e1 = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                    _e2 = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
                    break;

                case (int)TYPE_AFFICHAGE_MATCH.TAB_EXTERIEUR:
                    _e2 = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                    _e1 = Equipes_SVC.RechercherEquipeParId(_cm.EquipeAway);
                    break;
            }

            // The suffix comes from the first displayed team's sex; the two teams of a match are
            // taken to share it.
            femme = Design_SVC.RechercherStringSexe(_e1.Sexe);

            // Four tab headers: the comparison tab, a tab per team in display order, and the stats
            // comparison tab; the team headers use the short team names.
            List<string> headers = new List<string> { Localisation.GetStringFromResources("MATCH_COMPARAISON"),
                                                       _e1.NomCourtEquipe,
                                                       _e2.NomCourtEquipe,
                                                       Localisation.GetStringFromResources("MATCH_STAT_COMPARAISON")};
            tabControl1.SetHeaders(headers);

            // Columns must exist before RemplirStat adds rows, because each row adds its cells in
            // column order.
            NomDatagrid();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod()); 
        }
    }

    #region Redimentionnement
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }
    #endregion

    #region Remplir
    /// <summary>
    /// Fills the page from the stored statistics of the match loaded by Init. On success the grids,
    /// venue and score strip are filled and the tabs shown; without statistics the tabs and score
    /// header are hidden and an error popup is shown.
    /// </summary>
    public void Remplir()
    {
        try
        {
            // RemplirVariablesStats builds T and rm and fills the header and leaders; RemplirStat
            // needs T and Versus needs rm, so this call must come first.
            if (RemplirVariablesStats(_cm.IdMatch))
            {
                RemplirStat();
                Versus();
                tabControl1.gameObject.SetActive(true);
            }
            else
            {
                // Hiding the tab control together with the two team names and the score leaves no
                // half-filled results on screen when there is nothing to show.
                isStatsChargees = false;
                tabControl1.gameObject.SetActive(false);
                textBlock_home.gameObject.SetActive(false);
                textBlock_away.gameObject.SetActive(false);
                textBlock_score.gameObject.SetActive(false);

                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("PB_STAT"), Localisation.GetStringFromResources("POPUP_ERREUR"));
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Always true: this page never asks to be closed on its own.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Refills the page, then puts back the grid and tab state saved by GetState; a null state just
    /// refills.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();

            // Restoring comes after Remplir so the grids already hold their rows when their saved
            // state is applied.
            if (state != null)
            {
                // The keys must match those written in GetState; a missing key or another type
                // throws, and the exception is logged by the catch below.
                StateDatagridUC sateDatagrid3 = (StateDatagridUC)(state.VariablesToRemember["dataGrid3"]);
                StateDatagridUC sateDatagrid4 = (StateDatagridUC)(state.VariablesToRemember["dataGrid4"]);

                dataGrid3.RestoreStateDatagrid(sateDatagrid3);
                dataGrid4.RestoreStateDatagrid(sateDatagrid4);

                // The tab index is saved boxed and converted back with Convert.ToInt32.
                tabControl1.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["tabControl1"]);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Captures both grids' saved state and the selected tab under the keys RemplirBack reads.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        state.AddVariableToRemember("dataGrid3", new StateDatagridUC(dataGrid3.SaveDatagridsState()));
        state.AddVariableToRemember("dataGrid4", new StateDatagridUC(dataGrid4.SaveDatagridsState()));
        state.AddVariableToRemember("tabControl1", tabControl1.SelectedIndex);

        return state;
    }

    /// <summary>
    /// Fills the match header: competition name and logo, phase, venue with city, country and
    /// attendance, date, then the per-period score strip.
    /// </summary>
    public void Versus()
    {
        try
        {
            // The competition is looked up from the match's competition id, type and country plus
            // the first displayed team's sex; RemplirScoreParQT later reads its rules.
            competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_cm.IdCompetition, _cm.Type_competition, _cm.Pays_id, _e1.Sexe);
            // Friendlies have no standings, logo or phase, so the team records, competition logo
            // and phase are hidden and the name becomes the localized friendly label.
            if (_cm.Type_competition == ETypeCompetition.AMICAUX)
            {
                BilanHome.gameObject.SetActive(false);
                BilanAway.gameObject.SetActive(false);
                try
                {
                    textBlock_nom_competition.Text = Localisation.GetStringFromResources("AMICAL");
                }
                catch
                {
                    textBlock_nom_competition.Text = string.Empty;
                }

                image_competition.gameObject.SetActive(false);
                textblock_phase.gameObject.SetActive(false);
            }
            else
            {
                // The "#c1" tag in the text is replaced by a link to the competition built into
                // this list.
                List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref hyperlinks, true, false);
                textBlock_nom_competition.GetXamlHyperlink("#c1", hyperlinks);
                
                try
                {
                    // The logo is asked for as a square whose side is the style's maximum logo
                    // height; if setup throws, the logo is hidden instead.
                    image_competition.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                    image_competition.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                    image_competition.SetupCompetition(competition, true, true);
                }
                catch
                {
                    image_competition.gameObject.SetActive(false);
                }

                // The phase text is built from the competition, phase id and match day; an empty
                // result hides the phase line.
                textblock_phase.Text = Competitions_SVC.RechercherPhaseFromChampionnat(competition.Id, _cm.IdPhase, (int)_cm.Journee);
                if (textblock_phase.Text.Length > 0)
                {
                    textblock_phase.gameObject.SetActive(true);
                }
                else
                {
                    textblock_phase.gameObject.SetActive(false);
                }
            }

            // A venue id of 0 or below hides the venue line.
            if (_cm.IdSalle > 0)
            {
                SalleXML salle = Salle_SVC.RechercherSalleParId(_cm.IdSalle);
                textblock_salle.Text = salle.NomSalle;

                // City and country are added only when the venue has a city id above 0 and that
                // city is found.
                if(salle.IdVille > 0)
                {
                    Ville ville = Villes_SVC.RechercherVilleParId(salle.IdVille);
                    if(ville != null)
                    {
                        Pays pays = Pays_SVC.RechercherPaysParId(ville.IdPays);
                        textblock_salle.Text += ", " + ville.RechercherNomDeLaVille() + " " + pays.NomPays;
                    }
                }

                // Attendance is appended only when the service returns details for this match,
                // giving for example "Arena, City Country - 4500 spectators".
                Salle_Affluence salleA = Salle_SVC.getDetailsAffluence(_cm.IdMatch); 
                if(salleA != null)
                    textblock_salle.Text += " - " + salleA.Affluence.Total_affluence + " " + Localisation.GetStringFromResources("SALLE_SPECTATEUR");
            }
            else
            {
                textblock_salle.gameObject.SetActive(false);
            }
                
            // "d" is the short date pattern of the current localization culture.
            textblock_date.Text = _cm.DateDuMatch.ToString("d", Localisation.CurrentCulture);
            // Runs after competition has been set at the top of this method, because the period
            // labels compare against its number of quarters.
            RemplirScoreParQT();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds a two-row grid with a label row and a score row, one column per played period; with
    /// no periods the grid is hidden.
    /// </summary>
    void RemplirScoreParQT()
    {
        try
        {
            if (rm.ScoreParQT.Count > 0)
            {
                grid_score_par_qt.gameObject.SetActive(true);
                // Old labels and scores and old column definitions are removed first, so a second
                // fill does not stack a new strip on the old one.
                GameController.This.Prefabs.ClearChildren(grid_score_par_qt.gameObject);
                grid_score_par_qt.Columns.Clear();

                MarginTypes gridElementLabel = MarginTypes.Default;
                MarginTypes gridElementScore = MarginTypes.MarginTextHorizontal;

                // A star column at each end with auto-width period columns between them keeps the
                // periods centred in the grid.
                grid_score_par_qt.Columns.Add(new DefinitionGridColumn(SizeTypes.Star));

                for (int i = 0; i < rm.ScoreParQT.Count; i++)
                {
                    grid_score_par_qt.Columns.Add(new DefinitionGridColumn(SizeTypes.Auto));

                    string textLabel = string.Empty;
                    // Periods past the competition's regular count are overtimes, numbered from 1:
                    // with 4 quarters, period 5 shows the overtime abbreviation followed by 1,
                    // while period 3 shows the quarter abbreviation followed by 3.
                    if(rm.ScoreParQT[i].NumeroQT > competition.Regles.NbQuartTemps)
                    {
                        textLabel = Localisation.GetStringFromResources("ABREV_PR") + (rm.ScoreParQT[i].NumeroQT - competition.Regles.NbQuartTemps);
                    }
                    else
                    {
                        textLabel = Localisation.GetStringFromResources("ABREV_QUART") + rm.ScoreParQT[i].NumeroQT;
                    }

                    // Labels come from the shared object pool of text prefabs rather than being
                    // instantiated.
                    ExtendedTextController label = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                    label.Text = textLabel;

                    RectTransform lrt = label.transform as RectTransform;
                    // Anchors and pivot at the centre with zero offsets let the grid layout place
                    // the text within its cell.
                    lrt.anchorMin = new Vector2(0.5f, 0.5f);
                    lrt.anchorMax = new Vector2(0.5f, 0.5f);
                    lrt.pivot = new Vector2(0.5f, 0.5f);

                    lrt.offsetMin = Vector2.zero;
                    lrt.offsetMax = Vector2.zero;

                    GridElement element = label.GetComponent<GridElement>();
                    element.margin = gridElementLabel;
                    element.row = 0;
                    // The column just added is the last one, so period i lands in column i + 1,
                    // after the leading star column.
                    element.column = grid_score_par_qt.Columns.Count - 1;

                    // false keeps the element's local layout values instead of preserving its
                    // world position when it is reparented.
                    label.transform.SetParent(grid_score_par_qt.transform, false);

                    ExtendedTextController score = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
                    score.Text = rm.ScoreParQT[i].ScoreStr;

                    RectTransform srt = score.transform as RectTransform;
                    srt.anchorMin = new Vector2(0.5f, 0.5f);
                    srt.anchorMax = new Vector2(0.5f, 0.5f);
                    srt.pivot = new Vector2(0.5f, 0.5f);

                    srt.offsetMin = Vector2.zero;
                    srt.offsetMax = Vector2.zero;

                    GridElement element2 = score.GetComponent<GridElement>();
                    element2.margin = gridElementScore;
                    element2.row = 1;
                    // The score sits in row 1, under its label in the same column.
                    element2.column = grid_score_par_qt.Columns.Count - 1;

                    score.transform.SetParent(grid_score_par_qt.transform, false);
                }

                // The trailing star column is added after the loop so it stays last.
                grid_score_par_qt.Columns.Add(new DefinitionGridColumn(SizeTypes.Star));
            }
            else
            {
                // With an empty per-period list nothing is shown rather than an empty strip.
                grid_score_par_qt.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Datagrid
    /// <summary>
    /// Defines the same 19 columns on the two team grids: name, points, shots made and percentage,
    /// three-pointers and percentage, free throws and percentage, defensive, offensive and total
    /// rebounds, assists, steals, blocks, turnovers, fouls, fouls drawn, evaluation and minutes.
    /// </summary>
    public void NomDatagrid()
    {
        int i = 0;

        try
        {
            // Dac[0] and Dac[1] are the two team grids, the box-score grids whose state GetState
            // keeps; a blank Inspector array takes those two.
            if (Dac.Length == 0) Dac = new[] { dataGrid3, dataGrid4 };
            // Only Dac[0] and Dac[1] are used, so the array needs at least two grids; the column
            // order here must match the cell order in AddRowDatagrid.
            for (i = 0; i <= 1; i++)
            {
                Dac[i].gameController = GameController.This;

                Dac[i].ClearColumns();

                // Each column gets a key, a short header and a longer tooltip text; only the name
                // column is star-sized and sorts ascending by default, the others sort descending.
                Dac[i].AddColumn("columnName", Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), Localisation.GetStringFromResources("LISTE_COLONNE_NOM"), true, SizeTypes.Star, 1, 150, true, SortType.Ascending, true);
                Dac[i].AddColumn("columnPts", Localisation.GetStringFromResources("CARRIERE_3"), Localisation.GetStringFromResources("CARRIERE_T_3"), true, SizeTypes.Custom, 40);
                Dac[i].AddColumn("columnShotsMade", Localisation.GetStringFromResources("CARRIERE_4"), Localisation.GetStringFromResources("CARRIERE_T_4"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnPercentageShooting", string.Empty, Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("column3ptsMade", Localisation.GetStringFromResources("CARRIERE_5"), Localisation.GetStringFromResources("CARRIERE_T_5"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnPercentage3pts", "%", Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_3_PTS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnLf", Localisation.GetStringFromResources("CARRIERE_6"), Localisation.GetStringFromResources("CARRIERE_T_6"), true, SizeTypes.Custom, 50, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnPercentageLf", "%", Localisation.GetStringFromResources("STATS_POURCENTAGE_TIRS_LF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnReboundsDef", Localisation.GetStringFromResources("LISTE_COLONNE_RDEF"), Localisation.GetStringFromResources("STATS_REBONDS_DEF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnReboundsOff", Localisation.GetStringFromResources("LISTE_COLONNE_ROFF"), Localisation.GetStringFromResources("STATS_REBONDS_OFF"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnRebounds", Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS_SHORT"), Localisation.GetStringFromResources("STATS_TOTAL_REBOUNDS"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnAssists", Localisation.GetStringFromResources("CARRIERE_9"), Localisation.GetStringFromResources("CARRIERE_T_9"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnSteals", Localisation.GetStringFromResources("CARRIERE_8"), Localisation.GetStringFromResources("CARRIERE_T_8"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnBlocks", Localisation.GetStringFromResources("CARRIERE_10"), Localisation.GetStringFromResources("CARRIERE_T_10"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnTurnovers", Localisation.GetStringFromResources("CARRIERE_11"), Localisation.GetStringFromResources("CARRIERE_T_11"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnFouls", Localisation.GetStringFromResources("STAT_COLONNE_12"), Localisation.GetStringFromResources("STATS_FAUTES"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnProvocatedFouls", Localisation.GetStringFromResources("STAT_COLONNE_13"), Localisation.GetStringFromResources("STATS_FAUTES_PROV"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnEvaluation", Localisation.GetStringFromResources("STAT_COLONNE_17"), Localisation.GetStringFromResources("DERNIERE_EVAL"), true, SizeTypes.Custom, 40, 0, true, SortType.Descending);
                Dac[i].AddColumn("columnMinutes", Localisation.GetStringFromResources("STAT_COLONNE_18"), Localisation.GetStringFromResources("CARRIERE_12"), true, SizeTypes.Custom, 60, 0, true, SortType.Descending);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Fills the top header: both team logos, the score string and the two team names as links, in
    /// display order.
    /// </summary>
    void MatchParMatch()
    {
        try
        {
            try
            {
                // Both logos are asked for as squares whose side is the style's maximum logo
                // height.
                image_home.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image_home.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                image_away.WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                image_away.WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;

                image_home.SetupTeam(_e1, true, true);
                image_away.SetupTeam(_e2, true, true);

                // The score is set inside the same try as the logos and after them, so if logo
                // setup throws, both logos are hidden and this line does not run.
                textBlock_score.Text = rm.ScoreStr;
            }
            catch
            {
                image_home.gameObject.SetActive(false);
                image_away.gameObject.SetActive(false);
            }

            // Each team name gets its own link list, so both can use the "#e1" tag; the tag only
            // has to match within one list.
            List<AffichageDesHyperlinks> hyperlinks1 = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", _e1, ref hyperlinks1, true, false);
            textBlock_home.GetXamlHyperlink("#e1", hyperlinks1);
            
            List<AffichageDesHyperlinks> hyperlinks2 = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", _e2, ref hyperlinks2, true, false);
            textBlock_away.GetXamlHyperlink("#e1", hyperlinks2);      
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Sets the six leader row captions, the team names and their competition records, then fills
    /// the leaders and the player of the match.
    /// </summary>
    void AfficherTops(ResultatMatch rm)
    {
        try
        {
            // The captions are in the same order as the leader slots CalculdesTops fills: points,
            // then keys shared with the grid columns for assists, steals, blocks and turnovers,
            // with rebounds in slot 1.
            textBlock1.Text = Localisation.GetStringFromResources("STATS_POINTS");
            textBlock2.Text = Localisation.GetStringFromResources("CARRIERE_T_7");
            textBlock3.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
            textBlock4.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
            textBlock5.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
            textBlock6.Text = Localisation.GetStringFromResources("CARRIERE_T_11");

            List<AffichageDesHyperlinks> hyperlinks1 = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", _e1, ref hyperlinks1, true, false);
            equipe_home.GetXamlHyperlink("#e1", hyperlinks1);
            
            List<AffichageDesHyperlinks> hyperlinks2 = new List<AffichageDesHyperlinks>();
            AffichageDesHyperlinks.AjouterUneEquipe("#e1", _e2, ref hyperlinks2, true, false);
            equipe_away.GetXamlHyperlink("#e1", hyperlinks2);

            string bilan_home = string.Empty;
            string bilan_away = string.Empty;

            // Records are fetched only for a real competition that is not a friendly, and they are
            // looked up by T, so bilan_home is always the home team's.
            if (_cm.IdCompetition > 0 && _cm.Type_competition != ETypeCompetition.AMICAUX)
            {
                bilan_home = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, T[0]._Equipe.IdEquipe, _cm.IdPhase);
                bilan_away = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, T[1]._Equipe.IdEquipe, _cm.IdPhase);
            }

            // BilanHome sits by the first displayed team, so with TAB_EXTERIEUR the away record
            // goes there.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case (int)TYPE_AFFICHAGE_MATCH.TAB_MATCH:
                    BilanHome.Text = bilan_home;
                    BilanAway.Text = bilan_away;
                    break;

                case (int)TYPE_AFFICHAGE_MATCH.TAB_EXTERIEUR:
                    BilanHome.Text = bilan_away;
                    BilanAway.Text = bilan_home;
                    break;
            }

            // Leaders come before the player of the match because CalculdesTops computes the
            // player evaluations.
            CalculdesTops();
            AfficherHommeDuMatch(rm);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// For each team, finds the single best player in points, rebounds, assists, steals, blocks and
    /// turnovers and writes the name as a link and the value into the display-ordered panels; a
    /// shared top value shows a player count instead.
    /// </summary>
    void CalculdesTops()
    {
        try
        {
            // noms and valeurs follow the display order, while T is always home then away.
            ExtendedTextControllerArray[] noms = this.noms;
            ExtendedTextControllerArray[] valeurs = this.valeurs;
            if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)TYPE_AFFICHAGE_MATCH.TAB_EXTERIEUR)
            {
                noms = new ExtendedTextControllerArray[] { this.noms[1], this.noms[0] };
                valeurs = new ExtendedTextControllerArray[] { this.valeurs[1], this.valeurs[0] };
            }

            // i walks T, so i = 0 is always home; the local noms and valeurs were reordered above
            // so the values land by the right team name.
            for (int i = 0; i <= 1; i++)
            {
                // Computed first so player evaluations are ready for the grids and for the team
                // total.
                T[i].CalculerEvaluation();

                // -1 means no player has beaten the running best yet; the running bests start at
                // 0, so a category where nobody is above 0 keeps -1.
                int top_pts = -1;
                int top_rebond = -1;
                int top_passe = -1;
                int top_bp = -1;
                int top_contre = -1;
                int top_inter = -1;

                int pts = 0;
                int reb = 0;
                int pd = 0;
                int bp = 0;
                int contre = 0;
                int inter = 0;
                // Counts how many players share the running best; a new best resets it to 1 and an
                // equal value adds 1.
                int res_pts = 0;
                int res_reb = 0;
                int res_bp = 0;
                int res_pd = 0;
                int res_contre = 0;
                int res_inter = 0;

                try
                {
                    // Trace for points 0, 0, 5: the two zeros match the starting best, so res_pts
                    // becomes 2 with top_pts still -1, then 5 beats it and sets pts = 5, top_pts =
                    // 2, res_pts = 1. With only zeros, res_pts ends as the number of players.
                    for (int j = 0; j <= T[i].NbJoueurs - 1; j++)
                    {
                        if (pts == T[i].Joueurs[j].Stats.Points) res_pts++;
                        else if (pts < T[i].Joueurs[j].Stats.Points)
                        {
                            pts = T[i].Joueurs[j].Stats.Points;
                            top_pts = j;
                            res_pts = 1;
                        }

                        // Rebounds are compared as defensive plus offensive.
                        if (reb == T[i].Joueurs[j].Stats.RebondsDef + T[i].Joueurs[j].Stats.RebondsOff) res_reb++;
                        else if (reb < T[i].Joueurs[j].Stats.RebondsDef + T[i].Joueurs[j].Stats.RebondsOff)
                        {
                            reb = T[i].Joueurs[j].Stats.RebondsDef + T[i].Joueurs[j].Stats.RebondsOff;
                            top_rebond = j;
                            res_reb = 1;
                        }

                        if (bp == T[i].Joueurs[j].Stats.BallesPerdues) res_bp++;
                        else if (bp < T[i].Joueurs[j].Stats.BallesPerdues)
                        {
                            bp = T[i].Joueurs[j].Stats.BallesPerdues;
                            top_bp = j;
                            res_bp = 1;
                        }

                        if (pd == T[i].Joueurs[j].Stats.PassesDecisives) res_pd++;
                        else if (pd < T[i].Joueurs[j].Stats.PassesDecisives)
                        {
                            pd = T[i].Joueurs[j].Stats.PassesDecisives;
                            top_passe = j;
                            res_pd = 1;
                        }

                        if (contre == T[i].Joueurs[j].Stats.Contres) res_contre++;
                        else if (contre < T[i].Joueurs[j].Stats.Contres)
                        {
                            contre = T[i].Joueurs[j].Stats.Contres;
                            top_contre = j;
                            res_contre = 1;
                        }

                        if (inter == T[i].Joueurs[j].Stats.Interceptions) res_inter++;
                        else if (inter < T[i].Joueurs[j].Stats.Interceptions)
                        {
                            inter = T[i].Joueurs[j].Stats.Interceptions;
                            top_inter = j;
                            res_inter = 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                }

                string top_name;
                int id_joueur = 0;

                if (res_pts > 1)
                {
                    top_name = res_pts + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[0].Text = top_name;
                }
                else if (top_pts >= 0)
                {
                    // Exactly one leader: the name is written as a link to that player through the
                    // "#j1" tag.
                    id_joueur = T[i].Joueurs[top_pts].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_pts].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[0].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[0].Text = top_name;
                }

                // The value is written in every case, even when the name slot is empty or shows a
                // player count.
                valeurs[i].texts[0].Text = pts.ToString();

                top_name = string.Empty;
                if (res_reb > 1)
                {
                    top_name = res_reb + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[1].Text = top_name;
                }
                else if (top_rebond >= 0)
                {
                    id_joueur = T[i].Joueurs[top_rebond].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_rebond].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[1].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[1].Text = top_name;
                }

                valeurs[i].texts[1].Text = reb.ToString();

                top_name = string.Empty;
                if (res_pd > 1)
                {
                    top_name = res_pd + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[2].Text = top_name;
                }
                else if (top_passe >= 0)
                {
                    id_joueur = T[i].Joueurs[top_passe].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_passe].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[2].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[2].Text = top_name;
                }

                valeurs[i].texts[2].Text = pd.ToString();

                top_name = string.Empty;
                if (res_inter > 1)
                {
                    top_name = res_inter + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[3].Text = top_name;
                }
                else if (top_inter >= 0)
                {
                    id_joueur = T[i].Joueurs[top_inter].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_inter].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[3].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[3].Text = top_name;
                }

                valeurs[i].texts[3].Text = inter.ToString();

                top_name = string.Empty;
                if (res_contre > 1)
                {
                    top_name = res_contre + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[4].Text = top_name;
                }
                else if (top_contre >= 0)
                {
                    id_joueur = T[i].Joueurs[top_contre].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_contre].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[4].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[4].Text = top_name;
                }

                valeurs[i].texts[4].Text = contre.ToString();

                top_name = string.Empty;
                if (res_bp > 1)
                {
                    top_name = res_bp + " " + Localisation.GetStringFromResources("JOUEURS" + femme);
                    noms[i].texts[5].Text = top_name;
                }
                else if (top_bp >= 0)
                {
                    id_joueur = T[i].Joueurs[top_bp].ObjetJoueur.EtatCivil.IdJoueur;

                    List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                    string tag = "#j1";
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", T[i].Joueurs[top_bp].ObjetJoueur, ref hyperlink, false, false);
                    noms[i].texts[5].GetXamlHyperlink(tag, hyperlink);
                }
                else
                {
                    top_name = string.Empty;
                    noms[i].texts[5].Text = top_name;
                }

                valeurs[i].texts[5].Text = bp.ToString();

                // Team totals are rebuilt from the player lines after the evaluations are
                // computed.
                T[i].CalculerStat();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Makes sure the two jerseys differ by swapping a team's jersey and text colours: the away
    /// team first, then the home team, then the away team back, and finally blue against red with
    /// white text if no swap helped.
    /// </summary>
    void VerifierMaillot()
    {
        // Trace: home blue on white, away blue on yellow; the first swap makes away yellow on blue
        // and the check stops there. If every colour on both sides is white, no swap changes
        // anything and the last resort applies.
        if (T[0].CouleurMaillot == T[1].CouleurMaillot)
        {
            Color interversion = T[1].CouleurMaillot;
            T[1].CouleurMaillot = T[1].CouleurTexte;
            T[1].CouleurTexte = interversion;

            if (T[0].CouleurMaillot == T[1].CouleurMaillot)
            {
                interversion = T[0].CouleurMaillot;
                T[0].CouleurMaillot = T[0].CouleurTexte;
                T[0].CouleurTexte = interversion;

                if (T[0].CouleurMaillot == T[1].CouleurMaillot)
                {
                    interversion = T[1].CouleurMaillot;
                    T[1].CouleurMaillot = T[1].CouleurTexte;
                    T[1].CouleurTexte = interversion;

                    if (T[0].CouleurMaillot == T[1].CouleurMaillot)
                    {
                        T[0].CouleurMaillot = Color.blue;
                        T[1].CouleurMaillot = Color.red;
                        T[0].CouleurTexte = Color.white;
                        T[1].CouleurTexte = Color.white;
                    }
                }
            }
        }
    }

    void AfficherHommeDuMatch(ResultatMatch rm)
    {
        try
        {
            // The caption is always set; the player block below it is hidden only when no player
            // of the match is recorded.
            textBlock_homme_match.Text = Localisation.GetStringFromResources("HOMME_DU_MATCH" + femme);
            // A player id of 0 or below means no player of the match.
            if (rm.HommeDuMatch > 0)
            {
                Joueur _jhm = Joueurs_SVC.RechercherJoueurParId(rm.HommeDuMatch);
                pictureBox_homme_match.SetPath(Joueurs_SVC.RechercherLienPhoto(_jhm));

                List<AffichageDesHyperlinks> hyperlink = new List<AffichageDesHyperlinks>();

                string tag = "#j1";
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", _jhm, ref hyperlink, false, false);
                textBlock_homme_match_nom.GetXamlHyperlink(tag, hyperlink);

                // Searches both teams for the player of the match so the points, rebounds and
                // assists come from this match's lines.
                for (int i = 0; i <= 1; i++)
                {
                    for (int j = 0; j < T[i].Joueurs.Length; j++)
                    {
                        if (T[i].Joueurs[j] != null && T[i].Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur == rm.HommeDuMatch)
                        {
                            // A value of exactly 1 takes the singular key, so 1 gives "1" plus the
                            // singular label and 0 or 2 take the plural one.
                            textBlock_homme_match_pts.Text = T[i].Joueurs[j].Stats.Points + " " + (T[i].Joueurs[j].Stats.Points != 1 ? Localisation.GetStringFromResources("STATS_POINTS") : Localisation.GetStringFromResources("STATS_POINTS_SINGULAR"));
                            // The two rebound counts are added as numbers before the string is
                            // joined, so 3 defensive and 4 offensive give "7 " plus the label.
                            textBlock_homme_match_rebonds.Text = T[i].Joueurs[j].Stats.RebondsDef + T[i].Joueurs[j].Stats.RebondsOff + " " + (T[i].Joueurs[j].Stats.RebondsDef + T[i].Joueurs[j].Stats.RebondsOff != 1 ? Localisation.GetStringFromResources("STAT_REBOND") : Localisation.GetStringFromResources("STATS_REBOUNDS_SINGULAR"));
                            textBlock_homme_match_pd.Text = T[i].Joueurs[j].Stats.PassesDecisives + " " + (T[i].Joueurs[j].Stats.PassesDecisives != 1 ? Localisation.GetStringFromResources("CARRIERE_T_9") : Localisation.GetStringFromResources("STATS_ASSISTS_SINGULAR"));
                            // Ends both loops once found: j passes the end of the inner loop and i
                            // = 1 becomes 2 after the outer increment.
                            j = T[i].Joueurs.Length;
                            i = 1;
                        }
                    }
                }
            }
            else
            {
                // With no player of the match the whole block is hidden, caption included.
                grid_homme_match.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion Datagrid

    #region Auto stat
    /// <summary>
    /// Builds T, rm and the header and leader displays for the match and reports whether there were
    /// statistics to show. It returns false when the match has no stored statistics or when any
    /// step throws.
    /// </summary>
    public bool RemplirVariablesStats(int id_match)
    {
        try
        {
            // No statistic rows for the match means nothing was recorded, so the page reports
            // failure before any team is built.
            if (LibSVC.Statistiques.Statistiques_SVC.RechercherLesStatistiquesDUnMatch(id_match).Count == 0)
            {
                return false;
            }

            int id_home = _cm.EquipeHome;
            int id_away = _cm.EquipeAway;

            // Both teams are built only when both ids are above 0; otherwise T keeps whatever it
            // held, and null entries make the next call throw and this method return false.
            if (id_home > 0 && id_away > 0)
            {
                T[0] = new Equipe_stats(id_home, 0, id_match);
                T[1] = new Equipe_stats(id_away, 1, id_match);
            }

            // Runs right after both teams exist, before anything reads their colours.
            VerifierMaillot();

            // The full result is fetched before MatchParMatch, which reads its score.
            rm = Calendrier_SVC.RechercherResultatCompletMatch(id_match);
            MatchParMatch();

            // Team totals are computed before AfficherTops, which also recomputes them after the
            // evaluations.
            for (int i = 0; i <= 1; i++)
            {
                T[i].CalculerStat();
            }
            
            // The method passes rm on even though the field holds the same object.
            AfficherTops(rm);
            return true;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            return false;
        }
    }

    /// <summary>
    /// Refills both grids from T: Dac[0] receives the first displayed team and Dac[1] the second,
    /// and each row also goes into the matching list kept for Dispose.
    /// </summary>
    public void RemplirStat()
    {
        try
        {
            for (int i = 0; i <= 1; i++)
            {
                Dac[i].ClearRows();
            }

            int home = 0;
            int away = 1;

            // home and away here are indexes into T for the first and second grid; with
            // TAB_EXTERIEUR the away team, T[1], goes into Dac[0] to match _e1 and the tab
            // headers.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case (int)TYPE_AFFICHAGE_MATCH.TAB_MATCH:
                    home = 0;
                    away = 1;
                    break;

                case (int)TYPE_AFFICHAGE_MATCH.TAB_EXTERIEUR:
                    home = 1;
                    away = 0;
                    break;
            }

            int i_joueurs;
            _DataHome1 = new List<ListeJoueurMatch>();
            _DataAway1 = new List<ListeJoueurMatch>();
            // Only the first NbJoueurs slots are read, and null slots are skipped.
            for (i_joueurs = 0; i_joueurs < T[home].NbJoueurs; i_joueurs++)
            {
                if (T[home].Joueurs[i_joueurs] != null)
                {
                    ListeJoueurMatch jm = new ListeJoueurMatch(T[home].Joueurs[i_joueurs]);
                    AddRowDatagrid(Dac[0], jm);
                    _DataHome1.Add(jm);
                }
            }
            // After the rows are in, the first grid is set to sort on column 0, the name column,
            // in descending order.
            Dac[0].SetSorting(0, SortType.Descending);

            for (i_joueurs = 0; i_joueurs < T[away].NbJoueurs; i_joueurs++)
            {
                if (T[away].Joueurs[i_joueurs] != null)
                {
                    ListeJoueurMatch jm = new ListeJoueurMatch(T[away].Joueurs[i_joueurs]);
                    AddRowDatagrid(Dac[1], jm);
                    _DataAway1.Add(jm);
                }
            }
            Dac[1].SetSorting(0, SortType.Descending);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, "" + GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds one player row with cells in the column order set up in NomDatagrid; each cell gets its
    /// display text and a separate sort value.
    /// </summary>
    void AddRowDatagrid(Datagrid datagrid, ListeJoueurMatch element)
    {
        // The row keeps the ListeJoueurMatch, and the first cell links to the player.
        RowData row = datagrid.AddRow(element);
        row.AddCellHyperlink(element.ObjetJoueurMatch.ObjetJoueur);
        // The text is what is shown and the third argument is what the column sorts on; for the
        // made-and-attempted columns the text is a formatted string while sorting uses the made
        // count.
        row.AddCellText(element.Stats.Points.ToString(), false, element.Stats.Points);
        row.AddCellText(element.Stats._2pts, false, element.Stats.TirsReussis);
        // The percentage is shown rounded to one decimal, such as 47.36 shown as 47.4, formatted
        // with the current culture, but sorted on the unrounded value.
        row.AddCellText(Math.Round(element.Stats._Pourcentage2pts, 1).ToString(), false, element.Stats._Pourcentage2pts);
        row.AddCellText(element.Stats._3pts, false, element.Stats.TroisPtsReussi);
        row.AddCellText(Math.Round(element.Stats._Pourcentage3pts, 1).ToString(), false, element.Stats._Pourcentage3pts);
        row.AddCellText(element.Stats._Lf, false, element.Stats.LfReussis);
        row.AddCellText(Math.Round(element.Stats._PourcentageLf, 1).ToString(), false, element.Stats._PourcentageLf);
        row.AddCellText(element.Stats.RebondsDef.ToString(), false, element.Stats.RebondsDef);
        row.AddCellText(element.Stats.RebondsOff.ToString(), false, element.Stats.RebondsOff);
        row.AddCellText(element.Stats.Rebonds.ToString(), false, element.Stats.Rebonds);
        row.AddCellText(element.Stats.PassesDecisives.ToString(), false, element.Stats.PassesDecisives);
        row.AddCellText(element.Stats.Interceptions.ToString(), false, element.Stats.Interceptions);
        row.AddCellText(element.Stats.Contres.ToString(), false, element.Stats.Contres);
        row.AddCellText(element.Stats.BallesPerdues.ToString(), false, element.Stats.BallesPerdues);
        row.AddCellText(element.Stats.Fautes.ToString(), false, element.Stats.Fautes);
        row.AddCellText(element.Stats.FautesProvoquees.ToString(), false, element.Stats.FautesProvoquees);
        row.AddCellText(element.Stats.Evaluation.ToString(), false, element.Stats.Evaluation);
        row.AddCellText(element.Stats._MinuteStr, false, element.Stats.TempsDeJeu);
    }

    public void CreerGraphique()
    {
    }

    #endregion // auto stat

    #region Overrides

    /// <summary>
    /// Fixed identifier for this page, independent of the match shown.
    /// </summary>
    public override string ToString()
    {
        return "match_stats";
    }

    /// <summary>
    /// Builds the comparison view the first time its tab is selected; later selections reuse it,
    /// and other tabs need no work here.
    /// </summary>
    public void tabControl1_SelectionChanged(int index)
    {
        // The comparison tab is found from its content object in the Inspector.
        Tab comparaison_tab = tabControl1.GetTabFromTabObject(tabItemComparaisonObject);

        if(tabControl1.SelectedTab == comparaison_tab)
        {
            // Lazy creation keeps the comparison out of the initial load and builds it only once.
            if (_comparaisons == null)
            {
                GameObject go = Instantiate(GameController.This.Prefabs.PregameComparisonStatsTeams);
                _comparaisons = go.GetComponent<ComparisonStatisticsPregameController>();
                // The comparison controller gets null and this page; it is set up before layout
                // and filled only after it has been placed in the tab.
                _comparaisons.Init(null, this);

                RectTransform rt = go.transform as RectTransform;
                // Anchors from corner to corner with zero offsets stretch the view over the whole
                // tab content.
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.pivot = new Vector2(0.5f, 0.5f);

                rt.anchoredPosition = Vector2.zero;
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;

                // false keeps the stretched anchors relative to the new parent instead of
                // preserving the world position.
                go.transform.SetParent(comparaison_tab.TabContent.transform, false);
                _comparaisons.Remplir();
            }
        }
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Releases the comparison view and clears the row lists; the grids and T are left as they are.
    /// </summary>
    public void Dispose()
    {
        if (_comparaisons != null)
        {
            _comparaisons.Dispose();
        }

        // Set to null so a later visit to the comparison tab would build a new one.
        _comparaisons = null;

        if (_DataHome1 != null)
        {
            _DataHome1.Clear();
        }

        if (_DataAway1 != null)
        {
            _DataAway1.Clear();
        }
    }

    #endregion

    /// <summary>
    /// Always true: the page never blocks its removal from the central area.
    /// </summary>
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
