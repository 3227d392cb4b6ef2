/*
 * Shows one team's roster composition in a datagrid and lets the user edit each player's post,
 * role and, outside the pre-match view, playing time. Init must run first: it stores the team and
 * builds the grid columns and labels. Remplir then loads the next match and competition rules,
 * rebuilds the team filter checkboxes, merges stored compositions with the squad and inserts one
 * ListeJoueursRoster row per player that passes Filter. Post and role edits go through
 * ChangementDePoste and ChangementDeRole, which move conflicting players to the editor's old slot
 * and then call OrdonnerLesLignes to recount, refresh and save. Slider edits are capped by the
 * team's remaining time and saved when released. _compositions holds every loaded composition,
 * _Data only the displayed rows, and prendreEnCompteLeSelectedIndex mutes the edit handlers during
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Tactiques;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class TeamRosterController : MonoBehaviour, LibMETIER.IHM.IPageBPM, IDisposable
{
    /// <summary>
    /// Game object whose GridElement margin Init resets to the default in the pre-match view.
    /// </summary>
    public GameObject grid_content;
    public ExtendedButton button_assistant;
    public ExtendedButton avertissement_composition;
    public ExtendedTextController valeur_minutes_restantes;
    public ExtendedTextController localisation_nb_joueurs;
    public ExtendedTextController localisation_minutes_restantes;
    public ExtendedTextController localisation_leaders_offensifs;
    public ExtendedTextController localisation_defenseurs;
    public ExtendedTextController localisation_6eme_hommes;
    public ExtendedTextController textBlock_titre_filtres_equipes;
    public ExtendedButton button_filters_teams;
    public ExtendedButton BoutonValiderFiltres;
    public GameObject grid_filtres_equipes;
    public Datagrid dataGrid1;
    public ExtendedGrid liste_des_filtres;
    public ExtendedTextController valeur_6eme_hommes;
    public ExtendedTextController valeur_leaders_offensifs;
    public ExtendedTextController valeur_defenseurs;
    public ExtendedTextController valeur_nb_joueurs;
    public Image back_rouge_6_eme_homme;
    public Image back_rouge_defenseurs;
    public Image back_rouge_leaders_offensifs;
    public Image back_rouge_minutes_restantes;
    public Image back_rouge_nb_joueurs;
    /// <summary>
    /// The team shown. Init sets it, and every later method reads it, so Remplir and RemplirBack
    /// must not run before Init.
    /// </summary>
    Equipe _equipe;
    /// <summary>
    /// Set by rect_Checked whenever a filter checkbox changes, and cleared when the filter panel
    /// opens. CacherFiltres rebuilds the rows only when it is true.
    /// </summary>
    bool _shouldWeRefreshOnFiltersClosed;
    /// <summary>
    /// While false, ChangementDePoste, ChangementDeRole and slider_temps_ValueChanged ignore
    /// events. OrdonnerLesLignes clears it during its refresh.
    /// </summary>
    bool prendreEnCompteLeSelectedIndex = true;
    /// <summary>
    /// Every composition loaded for the team, including players hidden by the filters.
    /// CompterNombreDeMinutesRestantes totals its TempsJeu values.
    /// </summary>
    public List<CompositionEquipe> _compositions;
    /// <summary>
    /// Rows actually inserted in the grid, rebuilt by RemplirLesJoueurs. Role counters, per-player
    /// slider limits and PersisterLaComposition() cover only these rows.
    /// </summary>
    public List<ListeJoueursRoster> _Data { get; set; }
    Competition _prochainCompetition;
    CalendrierMatch _prochainMatch;
    /// <summary>
    /// Minutes in one game, taken from the competition rules. Team time budgets are 5 times this
    /// value, expressed in milliseconds.
    /// </summary>
    private int min_max_par_joueur = 40;
    /// <summary>
    /// Maximum number of selected players, replaced by the competition's NombreDeJoueursAutorises.
    /// MajInformations shows it as the target in the player counter.
    /// </summary>
    private int _nbJoueursMax = 12;
    /// <summary>
    /// Stored by Init from its argument.
    /// </summary>
    private bool _afficherHyperlink = true;
    private bool _isPrematch = true;
    /// <summary>
    /// One entry per filter checkbox, pairing a team with its checkbox. The first entry is always
    /// the page's own team; club teams add their associated teams after it.
    /// </summary>
    private List<Tuple<Equipe, ExtendedCheckbox>> _filtresEquipes;
    private RosterDatas _listePostes = new RosterDatas(true);
    /// <summary>
    /// Role codes 0 to 3, each with its localized label. MajInformations treats 1 as offensive
    /// leader, 2 as defender and 3 as sixth man.
    /// </summary>
    private List<Tuple<string, byte>> _listeRoles = new List<Tuple<string, byte>> { new Tuple<string, byte>(Localisation.GetStringFromResources("ROLE_0"), 0), new Tuple<string, byte>(Localisation.GetStringFromResources("ROLE_1"), 1), new Tuple<string, byte>(Localisation.GetStringFromResources("ROLE_2"), 2), new Tuple<string, byte>(Localisation.GetStringFromResources("ROLE_3"), 3) };

    #region BPM

    /// <summary>
    /// Builds the page layout once, before Remplir is called. In the pre-match view, the page
    /// background image is hidden and the playing-time columns are not created.
    /// </summary>
    public void Init(Equipe equipe, bool afficher_hyperlink, bool is_prematch)
    {
        try
        {
            if (is_prematch)
            {
                (GetComponent<Image>()).enabled = false;
                grid_content.GetComponent<GridElement>().margin = MarginTypes.Default;
            }

            // The warning backgrounds start orange, except remaining minutes, which is red.
            // MajInformations later switches the player-count background between red and orange.
            back_rouge_6_eme_homme.color = GameController.This.StylesResources.ColorOrangeOpacity;
            back_rouge_defenseurs.color = GameController.This.StylesResources.ColorOrangeOpacity;
            back_rouge_leaders_offensifs.color = GameController.This.StylesResources.ColorOrangeOpacity;
            back_rouge_minutes_restantes.color = GameController.This.StylesResources.ColorRedOpacity;
            back_rouge_nb_joueurs.color = GameController.This.StylesResources.ColorOrangeOpacity;

            _isPrematch = is_prematch;
            _equipe = equipe;
            _afficherHyperlink = afficher_hyperlink;

            // Texte des grids
            string id = LibSVC.Design.Design_SVC.RechercherStringSexe(_equipe.Sexe);
            // Header and tooltip arrays are read by index, so entry n of headers and entry n of
            // tips belong to the same column.
            string[] headers =
            {
                Localisation.GetStringFromResources("COMPOSITION_POSTE"),
                Localisation.GetStringFromResources("COMPOSITION_ROLE"),
                Localisation.GetStringFromResources("COMPOSITION_NOM"),
                Localisation.GetStringFromResources("LISTE_COLONNE_NAT"),
                Localisation.GetStringFromResources("COMPOSITION_POSTE"),
                Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
                Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"),
                Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"),
                Localisation.GetStringFromResources("COMPOSITION_MOR"),
                Localisation.GetStringFromResources("COMPOSITION_TEMPS_DE_JEU_ABREV"),
                string.Empty,
                string.Empty,
                string.Empty
            };
            string[] tips =
            {
                Localisation.GetStringFromResources("COMPOSITION_POSTE"),
                Localisation.GetStringFromResources("COMPOSITION_ROLE"),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR"+id),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR"+id),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR"+id),
                Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR"+id),
                Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X"+id),
                Localisation.GetStringFromResources("FATIGUE_JOUEUR"+id),
                Localisation.GetStringFromResources("FORME_JOUEUR"+id),
                Localisation.GetStringFromResources("COMPOSITION_TEMPS_DE_JEU"+id),
                string.Empty,
                string.Empty,
                string.Empty
            };


            dataGrid1.gameController = GameController.This;
            // Column order must match the order of cells added in InsererLeJoueur.
            // RefreshValuesRow reads cells 0 and 1 as the post and role comboboxes and cells 9 and
            // 10 as the slider and time text.
            dataGrid1.ClearColumns();
            dataGrid1.AddColumn("columnPosition", headers[0], tips[0], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnRole", headers[1], tips[1], true, SizeTypes.Auto, 0, 140, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_nom_joeur", headers[2], tips[2], true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 200, true, SortType.Ascending);
            dataGrid1.AddColumn("columnFlag", headers[3], tips[3], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnPosition", headers[4], tips[4], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnHeight", headers[5], tips[5], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnLevel", headers[6], tips[6], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("columnTiredness", headers[7], tips[7], true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            dataGrid1.AddColumn("columnShape", headers[8], tips[8], true, SizeTypes.Auto, 0, 40, true, SortType.Descending);
            // Outside the pre-match view, the slider and time-text columns sit at indexes 9 and
            // 10. In the pre-match view they are skipped and the state column moves up to index 9.
            if (!_isPrematch)
            {
                dataGrid1.AddColumn("temps_de_jeu_slider_column", headers[9], tips[9], true, Assets.Scripts.UIElements.SizeTypes.Custom, 0, 160, true, SortType.Descending);
                dataGrid1.AddColumn("columnPlayingTimeString", headers[10], tips[10], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            }
            dataGrid1.AddColumn("columnState", headers[11], tips[11], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);
            dataGrid1.AddColumn("colonne_informations_supplementaires", headers[12], tips[12], true, SizeTypes.Auto, 0, 0, true, SortType.Ascending);


            localisation_nb_joueurs.Text = Localisation.GetStringFromResources("COMPOSITION_NB_JOUEURS" + id) + Localisation.GetColon();
            localisation_minutes_restantes.Text = Localisation.GetStringFromResources("COMPOSITION_MINUTES") + Localisation.GetColon();
            localisation_leaders_offensifs.Text = Localisation.GetStringFromResources("COMPOSITION_LEADERS" + id) + Localisation.GetColon();
            localisation_defenseurs.Text = Localisation.GetStringFromResources("COMPOSITION_DEFENSEURS" + id) + Localisation.GetColon();
            localisation_6eme_hommes.Text = Localisation.GetStringFromResources("COMPOSITION_6HOMME" + id) + Localisation.GetColon();

            textBlock_titre_filtres_equipes.Text = Localisation.GetStringFromResources("COMPOSITION_EQUIPES_A_AFFICHER");
            button_filters_teams.SetText(Localisation.GetStringFromResources("BUTTON_TEAMS"), true);
            BoutonValiderFiltres.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            
            // The team filter panel starts hidden. button_filters_teams_Click toggles it.
            grid_filtres_equipes.gameObject.SetActive(false);

            button_assistant.SetText(Localisation.GetStringFromResources("ASSISTANT"), true);
            InitialiserAssistant();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Load order matters here. The competition must be known before the minutes limit is computed,
    /// the filter checkboxes must exist before rows are filtered, and the compositions must be
    /// loaded before rows are built.
    /// </summary>
    public void Remplir()
    {
        try
        {
            InitialiserLaProchaineCompetition();
            InitialiserLeNombreDeMinutesMax();
            InitialiserLesEquipes();
            InitialiserLaListeDeJoueurs();
            RemplirLesJoueurs();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores the filter list before Remplir, so InitialiserLesEquipes copies the saved checked
    /// states onto the new checkboxes. The saved grid state (its sort) is applied only after the
    /// rows exist.
    /// </summary>
    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        try
        {
            _filtresEquipes = ((List<Tuple<Equipe, ExtendedCheckbox>>)state.VariablesToRemember["_filtresEquipes"]);
            Remplir();
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid1"]);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Saves the grid state and the filter list under the keys that RemplirBack reads back.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        LibMETIER.IHM.StateUserControl state = new LibMETIER.IHM.StateUserControl();

        state.AddVariableToRemember("dataGrid1", new StateDatagridUC(dataGrid1.SaveDatagridsState()));
        state.AddVariableToRemember("_filtresEquipes", _filtresEquipes);
        return state;
    }

    /// <summary>
    /// True only while the page's team id equals the game's current team id or national team id.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return Partie_Memoire.Equipe_id == _equipe.IdEquipe || Partie_Memoire.EquipeNationaleId == _equipe.IdEquipe;
    }

    #endregion

    #region tout fini

    /// <summary>
    /// Rebuilds the filter checkboxes from scratch. The checked state of each team is copied from
    /// the previous list, matched by IdEquipe, so the choices survive a refill or a restore.
    /// </summary>
    private void InitialiserLesEquipes()
    {
        try
        {
            List<Tuple<Equipe, ExtendedCheckbox>> sav = new List<Tuple<Equipe, ExtendedCheckbox>>();
            if (_filtresEquipes != null && _filtresEquipes.Count > 0)
                sav = new List<Tuple<Equipe, ExtendedCheckbox>>(_filtresEquipes);

            _filtresEquipes = new List<Tuple<Equipe, ExtendedCheckbox>>();
            liste_des_filtres.Rows.Clear();

            int i = 0;
            bool isChecked = true;
            // The team's own checkbox defaults to checked. It is disabled, so the user cannot
            // uncheck it.
            var rect = sav.Where(u => u.Item1.IdEquipe == _equipe.IdEquipe).FirstOrDefault();
            if (rect != null)
                isChecked = rect.Item2.IsChecked;

            GameObject option = Instantiate(GameController.This.Prefabs.Checkbox);
            RectTransform rcTrans = option.transform as RectTransform;
            rcTrans.anchorMin = new Vector2(0, 0.5f);
            rcTrans.anchorMax = new Vector2(0, 0.5f);
            rcTrans.pivot = new Vector2(0, 0.5f);
            GridElement gridElement = option.GetComponent<GridElement>();
            gridElement.margin = MarginTypes.MarginTextVerticalSmall;
            gridElement.row = i;
            var rectToggle = option.GetComponent<ExtendedCheckbox>();
            rectToggle.IsChecked = isChecked;
            rectToggle.IsEnabled = false;
            rectToggle.Text = Localisation.GetStringFromResources("EQUIPE_PREMIERE");
            // Tag 0 marks the own-team checkbox. Associated team checkboxes carry their IdEquipe
            // as tag.
            rectToggle.Tag = 0;
            rectToggle.CheckedChanged.AddListener(rect_Checked);
            // add the row and the cell for the row
            liste_des_filtres.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));
            option.transform.SetParent(liste_des_filtres.transform);
            _filtresEquipes.Add(new Tuple<Equipe, ExtendedCheckbox>(_equipe, rectToggle));

            // Only club teams have associated teams. Those teams are listed by display name in
            // alphabetical order, each on grid row i + 1, after the own-team row 0.
            if (_equipe is EquipeClub)
            {
                var equipesAssociees = EquipesClubs_SVC.RechercherToutesLesEquipesAssociees((EquipeClub)_equipe)
                                                        .Select(u => new { Equipe = u, NomEquipe = EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage((EquipeClub)_equipe, u) })
                                                        .OrderBy(u => u.NomEquipe).ToList();
                for (i = 0; i < equipesAssociees.Count; i++)
                {
                    // Associated teams start unchecked unless the previous list had them checked.
                    isChecked = false;
                    var rectt = sav.Where(u => u.Item1.IdEquipe == equipesAssociees[i].Equipe.IdEquipe).FirstOrDefault();
                    if (rectt != null)
                        isChecked = rectt.Item2.IsChecked;

                    GameObject option2 = Instantiate(GameController.This.Prefabs.Checkbox);
                    RectTransform rcTrans2 = option2.transform as RectTransform;
                    rcTrans2.anchorMin = new Vector2(0, 0.5f);
                    rcTrans2.anchorMax = new Vector2(0, 0.5f);
                    rcTrans2.pivot = new Vector2(0, 0.5f);
                    GridElement gridElement2 = option2.GetComponent<GridElement>();
                    gridElement2.margin = MarginTypes.MarginTextVerticalSmall;
                    gridElement2.row = i + 1;
                    var rectToggle2 = option2.GetComponent<ExtendedCheckbox>();
                    rectToggle2.IsChecked = isChecked;
                    rectToggle2.IsEnabled = true;
                    rectToggle2.Text = equipesAssociees[i].NomEquipe;
                    rectToggle2.Tag = equipesAssociees[i].Equipe.IdEquipe;
                    rectToggle2.CheckedChanged.AddListener(rect_Checked);
                    // add the row and the cell for the row
                    liste_des_filtres.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));
                    option2.transform.SetParent(liste_des_filtres.transform);
                    _filtresEquipes.Add(new Tuple<Equipe, ExtendedCheckbox>(equipesAssociees[i].Equipe, rectToggle2));
                }
            }
            // With a single team there is nothing to filter, so the filter button is hidden.
            // Otherwise the button's badge shows how many teams are checked.
            if (_filtresEquipes.Count == 1)
                button_filters_teams.gameObject.SetActive(false);
            else
                RefreshNotifications();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void rect_Checked(ExtendedCheckbox arg0, bool arg1)
    {
        _shouldWeRefreshOnFiltersClosed = true;
    }

    /// <summary>
    /// Finds the team's next match and its competition, then takes the allowed squad size from the
    /// competition rules.
    /// </summary>
    private void InitialiserLaProchaineCompetition()
    {
        try
        {
            _prochainMatch = Calendrier_SVC.RechercherProchainMatchEquipe(_equipe.IdEquipe);
            // With no next match, a CalendrierMatch with zero identifiers and the current game
            // date is built. This keeps _prochainMatch non-null for the competition lookup and for
            // button_assistant_Click.
            if (_prochainMatch == null)
                _prochainMatch = new CalendrierMatch(0, 0, 0, 0, Partie_Memoire.DateActuelle, 0, 0, 0, 0, 0, 0, 0, 0);
            _prochainCompetition = Competitions_SVC.RechercherCompetitionDepuisLesParametres
                (_prochainMatch.IdCompetition, _prochainMatch.Type_competition, _prochainMatch.Pays_id, _equipe.Sexe);
            _nbJoueursMax = _prochainCompetition.Regles.NombreDeJoueursAutorises;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Game length equals quarter length times number of quarters. For example, 10-minute quarters
    /// × 4 quarters gives 40 minutes, and 12 × 4 gives 48. When no competition was found, the
    /// length is 40.
    /// </summary>
    private void InitialiserLeNombreDeMinutesMax()
    {
        try
        {
            if (_prochainCompetition != null)
                min_max_par_joueur = _prochainCompetition.Regles.QuartTempsDuree * _prochainCompetition.Regles.NbQuartTemps;
            else
                min_max_par_joueur = 40;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Merges the stored compositions with the current squad. Each composition gets a JoueurMatch
    /// built for the next match's competition and phase, and every squad player without a
    /// composition receives a new default one.
    /// </summary>
    private void InitialiserLaListeDeJoueurs()
    {
        try
        {
            _compositions = Tactiques_SVC.RechercherLesCompositionsDeLEquipe(_equipe.IdEquipe);
            for (int i = 0; i < _compositions.Count; i++)
            {
                _compositions[i].JoueurObjetMatch = new JoueurMatch(Joueurs_SVC.RechercherJoueurParId(_compositions[i].IdJoueur),
                                                _equipe.IdEquipe, _prochainMatch != null ? _prochainMatch.IdCompetition : 0,
                                                _prochainMatch != null ? _prochainMatch.IdPhase : 0, 0, _compositions[i]);
            }


            List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(_equipe.IdEquipe);

            // A player who appears in more than one composition loses every one of those entries
            // here. The loop below then adds such a player back with a new default composition.
            for (int i = 0; i < _compositions.Count; i++)
            {
                if (_compositions.Where(u => u.IdJoueur == _compositions[i].IdJoueur).Count() > 1)
                {
                    List<CompositionEquipe> doublons = _compositions.Where(u => u.IdJoueur == _compositions[i].IdJoueur).ToList();
                    _compositions.RemoveAll(u => u.IdJoueur == _compositions[i].IdJoueur);
                }
            }
            // For a club, the player list is extended by the service with players from its
            // associated teams. Those players are then visible through the team filters.
            if (_equipe is EquipeClub)
                EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(_joueurs, (EquipeClub)_equipe);


            for (int i = 0; i < _joueurs.Count; i++)
            {
                var index = _compositions.FindIndex(u => u.IdJoueur == ((JoueurEtatCivil)_joueurs[i].EtatCivil).IdJoueur); //Si on a pas trouvé, on ajoute le joueur à la composition
                if (index == -1)
                {
                    // New compositions are created with the constructor values shown, and their
                    // playing time starts at zero.
                    CompositionEquipe composition = new CompositionEquipe(_equipe.IdEquipe, ((JoueurEtatCivil)_joueurs[i].EtatCivil).IdJoueur, 0, 0, 7, 0);
                    composition.JoueurObjetMatch = new JoueurMatch(_joueurs[i], _equipe.IdEquipe,
                                                _prochainMatch != null ? _prochainMatch.IdCompetition : 0,
                                                _prochainMatch != null ? _prochainMatch.IdPhase : 0, 0, composition);
                    _compositions.Add(composition);
                }
            }

            // Si la composition n'existe pas pour tous les joueurs, on lance l'assistant
            if (_compositions.Count(u => u.TempsJeu > 0) == 0 && _compositions.Count >= 5)
                button_assistant_Click(false);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds every grid row and _Data from _compositions, then recomputes the summary panel.
    /// </summary>
    private void RemplirLesJoueurs()
    {
        try
        {
            using (new WaitCursor())
            {
                dataGrid1.ClearRows();
                _Data = new List<ListeJoueursRoster>();

                //On affiche pas les warnings sur les minutes/leaders/defenseurs/
                this.back_rouge_6_eme_homme.gameObject.SetActive(false);
                this.back_rouge_defenseurs.gameObject.SetActive(false);
                this.back_rouge_leaders_offensifs.gameObject.SetActive(false);
                this.back_rouge_minutes_restantes.gameObject.SetActive(false);
                back_rouge_nb_joueurs.gameObject.SetActive(false);

                // Compositions are ordered by Poste ascending, then by playing time descending.
                // Rows are therefore inserted by post with the most-used players first, and the
                // grid is sorted on column 0 afterwards.
                _compositions = _compositions.OrderBy(u => u.Poste).ThenByDescending(j => j.TempsJeu).ToList();

                for (int i = 0; i < _compositions.Count; i++)
                {
                    InsererLeJoueur(_compositions[i]);
                }
                MajInformations();
                dataGrid1.SetSorting(0, SortType.Ascending);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the row object with callbacks into this page, skips it if Filter rejects it, then
    /// adds the cells in column order. Only rows that pass Filter are added to _Data.
    /// </summary>
    private void InsererLeJoueur(CompositionEquipe _compositionEquipe)
    {
        try
        {
            ListeJoueursRoster row =
                new ListeJoueursRoster(_compositionEquipe, this._listePostes, _equipe, min_max_par_joueur,
                    ChangementDePoste, ChangementDeRole, null, RefreshValuesRow);
            if (!Filter(row))
                return;

            RowData _rowNouveauJoueur = dataGrid1.AddRow(row, row.BackgroundBrush);
            // The row keeps a reference to its grid row. OnPositionChanged, OnRoleChanged and
            // RefreshValuesRow use it to reach the combobox cells.
            row.AssociatedRow = _rowNouveauJoueur;

            _rowNouveauJoueur.AddCellCombobox(row.PostesPossiblesString, row.PosteIndex, null, OnPositionChanged,
                ControlWidth.Custom, 80, true);
            _rowNouveauJoueur.AddCellCombobox(row.RolesPossiblesString, row.RoleIndex, null, OnRoleChanged,
                ControlWidth.Custom, 100, true, true, 150);
            _rowNouveauJoueur.AddCellHyperlink(row.ObjetJoueur, true, 0, false);
            _rowNouveauJoueur.AddCellImageFlag(row.PaysObjet, Styles.LogoSize.Normal, true);
            _rowNouveauJoueur.AddCellText(row.PosteString, false, row.ObjetJoueur.Aptitudes.AptitudePrincipale);
            _rowNouveauJoueur.AddCellText(row.Taille, false, ((JoueurEtatCivil)row.ObjetJoueur.EtatCivil).Taille);
            _rowNouveauJoueur.AddCellStars(row.Level, row.ShowLevel, row.TooltipLevel, row.TextErrorLevel);
            _rowNouveauJoueur.AddCellPercentageChart(Convert.ToSingle(row.Fatigue) * 100, row.FatigueColor, row.Fatigue, 0, 0);
            _rowNouveauJoueur.AddCellPercentageChart(Convert.ToSingle(row.Forme) * 100, row.FormeColor, row.Forme, 0, 0);
            if (!_isPrematch)
            {
                _rowNouveauJoueur.AddCellSlider(row.TempsDeJeu, 0.0f, row.MaximumTempsDeJeu, row, row.TempsDeJeu,
                    slider_temps_LostMouseCapture, slider_temps_ValueChanged);
                _rowNouveauJoueur.AddCellText(row.TempsDeJeuString, false, row.TempsDeJeu);
            }
            _rowNouveauJoueur.AddCellStatePlayer(row.ObjetJoueur);
            // The last cell shows a warning button if the row has a warning text, otherwise a help
            // button if it has extra information, otherwise an empty text. This keeps the cell
            // count the same for every row.
            if (row.InformationsSupplementairesAvertissement.Length > 0)
                _rowNouveauJoueur.AddCellButtonWarning(row.InformationsSupplementairesAvertissement,
                    Styles.LogoSize.Normal);
            else if (row.InformationsSupplementaires.Length > 0)
                _rowNouveauJoueur.AddCellButtonHelp(row.InformationsSupplementaires,
                    Styles.LogoSize.Normal);
            else
                _rowNouveauJoueur.AddCellText(string.Empty, false);


            _Data.Add(row);
            // Reapplies the composition's stored playing time through the row's NouveauTempsDeJeu.
            MajNbMinutesJoueurs(row.CompositionObjet.TempsJeu, row);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The role combobox's option tag is the row object. The cell's sort value is updated first so
    /// sorting on column 1 follows the new index. The row's RoleIndex then receives the same index.
    /// </summary>
    private void OnRoleChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        var rosterObjectData = (ListeJoueursRoster)arg1.Tag;
        ((CellDataCombobox)rosterObjectData.AssociatedRow.Cells[1]).SortValue = arg0.SelectedIndex;
        rosterObjectData.RoleIndex = Convert.ToByte(arg0.SelectedIndex);
    }

    /// <summary>
    /// Same as OnRoleChanged, for the post combobox in cell 0.
    /// </summary>
    private void OnPositionChanged(ComboBox arg0, ComboBox.OptionData arg1)
    {
        var rosterObjectData = (ListeJoueursRoster)arg1.Tag;
        ((CellDataCombobox)rosterObjectData.AssociatedRow.Cells[0]).SortValue = arg0.SelectedIndex;
        rosterObjectData.PosteIndex = Convert.ToByte(arg0.SelectedIndex);
    }


    private void OrdonnerLesLignes()
    {
        try
        {
            // Clearing this flag makes the role, position and slider handlers ignore events raised
            // while the summary is recomputed and the rows are refreshed, so a refresh cannot
            // start a new swap or clamp. It is set back before the rows are saved.
            prendreEnCompteLeSelectedIndex = false;

            MajInformations();

            RefreshValues();
            prendreEnCompteLeSelectedIndex = true;
            // Only outside the pre-match view is the whole displayed composition written back
            // through the service.
            if (!_isPrematch)
                PersisterLaComposition();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Refreshes every grid row from its row object. Cells change only where the stored and
    /// displayed values differ.
    /// </summary>
    private void RefreshValues()
    {
        for (int i = 0; i < dataGrid1.Rows.Count; i++)
        {
            RefreshValuesRow(dataGrid1.Rows[i]);
        }
    }

    /// <summary>
    /// Appelée lors d'un refresh logique du poste/role
    /// </summary>
    public void RefreshValuesRow(RowData rowToRefresh, bool refreshListRoles = false)
    {
        var data = ((ListeJoueursRoster)rowToRefresh.AssociatedObject);

        // The post combobox is rewritten only when the row's PosteIndex differs from the one
        // shown. This happens, for example, on the other player involved in a post swap.
        if (data.PosteIndex != ((CellDataCombobox)rowToRefresh.Cells[0]).SelectedIndex)
        {
            ((CellDataCombobox)rowToRefresh.Cells[0]).SortValue = data.PosteIndex;
            ((CellDataCombobox)rowToRefresh.Cells[0]).SelectedIndex = data.PosteIndex;
            ((CellDataCombobox)rowToRefresh.Cells[0]).RefreshButton();
        }

        // When refreshListRoles is true, the role items are replaced by the row's current list and
        // only the sort value is reset. Otherwise the selection is corrected only if it differs.
        if (refreshListRoles)
        {
            ((CellDataCombobox)rowToRefresh.Cells[1]).Items = data.RolesPossiblesString;
            ((CellDataCombobox)rowToRefresh.Cells[1]).SortValue = data.RoleIndex;
            ((CellDataCombobox)rowToRefresh.Cells[1]).RefreshButton();
        }
        else if (data.RoleIndex != ((CellDataCombobox)rowToRefresh.Cells[1]).SelectedIndex)
        {
            ((CellDataCombobox)rowToRefresh.Cells[1]).SortValue = data.RoleIndex;
            ((CellDataCombobox)rowToRefresh.Cells[1]).SelectedIndex = data.RoleIndex;
            ((CellDataCombobox)rowToRefresh.Cells[1]).RefreshButton();
        }

        // Cells 9 and 10 exist only outside the pre-match view, as set up in Init and
        // InsererLeJoueur.
        if (!_isPrematch)
        {
            ((CellDataSlider)rowToRefresh.Cells[9]).SetValue(data.TempsDeJeu, 0, data.MaximumTempsDeJeu, data.TempsDeJeu);
            ((CellDataText)rowToRefresh.Cells[10]).SetValues(data.TempsDeJeuString, false, data.TempsDeJeu);
        }
    }


    /// <summary>
    /// Sends every displayed composition to the service in one call. Compositions hidden by the
    /// filters are not included.
    /// </summary>
    private void PersisterLaComposition()
    {
        Tactiques_SVC.PersisterLesCompositions(_Data.Select(u => u.CompositionObjet).ToList());
    }

    /// <summary>
    /// Saves one player's composition. The slider release handler uses this so a single slider
    /// change does not rewrite the whole roster.
    /// </summary>
    private void PersisterLaComposition(ListeJoueursRoster composition)
    {
        Tactiques_SVC.PersisterComposition(composition.CompositionObjet);
    }

    /// <summary>
    /// Met à jour les informations des 4 grosses infos : Leaders, 6ème hommes, ...
    /// </summary>
    private void MajInformations()
    {
        try
        {
            // Counts over displayed rows only. Role 1 counts leaders, role 3 sixth men, role 2
            // defenders, and any Poste up to 6 counts as a selected player.
            int _nbLeaders = _Data.Count(u => u.CompositionObjet.Role == 1);
            int _nb6emeHomme = _Data.Count(u => u.CompositionObjet.Role == 3);
            int _nbDefenseurs = _Data.Count(u => u.CompositionObjet.Role == 2);
            int _nbJoueurs = _Data.Count(u => u.CompositionObjet.Poste <= 6);

            // Avertissement de composition
            avertissement_composition.gameObject.SetActive(false);

            // Valeurs
            valeur_6eme_hommes.Text = _nb6emeHomme + " / " + 1;
            valeur_leaders_offensifs.Text = _nbLeaders + " / " + 2;
            valeur_defenseurs.Text = _nbDefenseurs + " / " + 1;
            valeur_nb_joueurs.Text = _nbJoueurs + " / " + _nbJoueursMax;

            // Warning
            if (_nb6emeHomme < 1)
                this.back_rouge_6_eme_homme.gameObject.SetActive(true);
            else
                this.back_rouge_6_eme_homme.gameObject.SetActive(false);
            if (_nbLeaders < 2)
                this.back_rouge_leaders_offensifs.gameObject.SetActive(true);
            else
                this.back_rouge_leaders_offensifs.gameObject.SetActive(false);
            if (_nbDefenseurs < 1)
                this.back_rouge_defenseurs.gameObject.SetActive(true);
            else
                this.back_rouge_defenseurs.gameObject.SetActive(false);
            // Player count example with _nbJoueursMax 12: 4 or 13 players give a red background, 5
            // to 11 give orange, and exactly 12 hides it.
            if (_nbJoueurs < 5 || _nbJoueurs > _nbJoueursMax)
            {
                back_rouge_nb_joueurs.gameObject.SetActive(true);
                back_rouge_nb_joueurs.color = GameController.This.StylesResources.ColorRedOpacity;
            }
            else if (_nbJoueurs < _nbJoueursMax)
            {
                back_rouge_nb_joueurs.gameObject.SetActive(true);
                back_rouge_nb_joueurs.color = GameController.This.StylesResources.ColorOrangeOpacity;
            }
            else
            {
                back_rouge_nb_joueurs.gameObject.SetActive(false);
            }

            // Calcul du temps de jeu restant && Faire l'analyse de la composition
            MajNbMinutesRestantes();
            VerifierLaComposition();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The service returns a success flag and a message. On failure the message becomes the tooltip
    /// of the composition warning button. The last argument is true outside the pre-match view.
    /// </summary>
    private void VerifierLaComposition()
    {
        Tuple<bool, string> _verife = Tactiques_SVC.VerifierLaComposition(_Data.Select(u => u.CompositionObjet).ToList(), _prochainCompetition, _equipe.Sexe, !_isPrematch);
        if (_verife.Item1)
        {
            avertissement_composition.gameObject.SetActive(false);
        }
        else
        {
            avertissement_composition.gameObject.SetActive(true);
            avertissement_composition.Tooltip = _verife.Item2;
        }
    }

    /// <summary>
    /// A red background appears whenever the remaining minutes are not exactly zero, including
    /// negative values, but never in the pre-match view. In that view the value and its label are
    /// hidden.
    /// </summary>
    private void MajNbMinutesRestantes()
    {
        int valeur = CompterNombreDeMinutesRestantes();
        valeur_minutes_restantes.Text = valeur + string.Empty;
        if (valeur == 0 || _isPrematch)
            back_rouge_minutes_restantes.gameObject.SetActive(false);
        else
            back_rouge_minutes_restantes.gameObject.SetActive(true);
        if (_isPrematch)
        {
            valeur_minutes_restantes.gameObject.SetActive(false);
            localisation_minutes_restantes.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Players at post 7 are forced to zero time. Other players are capped at the time left once
    /// every other displayed row is counted. For example, in a 40-minute game with others totalling
    /// 11,400,000, the cap is 600,000, which is ten minutes.
    /// </summary>
    public void slider_temps_ValueChanged(SliderController slider, float value)
    {
        try
        {
            if (prendreEnCompteLeSelectedIndex)
            {
                ListeJoueursRoster row = (ListeJoueursRoster)slider.Tag;
                if (row.CompositionObjet.Poste == 7)
                {
                    slider.Value = 0;
                }
                else
                {
                    int reste = CompterNombreDeMsRestantesPourCeJoueur(row);
                    if (slider.Value > reste)
                        slider.Value = reste;
                }
                // The clamped slider value becomes the player's new time, and the
                // remaining-minutes display is recomputed immediately. Saving waits for
                // slider_temps_LostMouseCapture.
                int nouvelleValeur = Convert.ToInt32(slider.Value);
                MajNbMinutesJoueurs(nouvelleValeur, row);
                MajNbMinutesRestantes();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void MajNbMinutesJoueurs(double valeur, ListeJoueursRoster compo)
    {
        try
        {
            compo.NouveauTempsDeJeu(valeur);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns the team budget minus the time of every displayed row except this player's. It uses
    /// the same milliseconds unit as TempsJeu. For 40 minutes the budget is 5 × 40 × 60 × 1000 =
    /// 12,000,000.
    /// </summary>
    private int CompterNombreDeMsRestantesPourCeJoueur(ListeJoueursRoster compo)
    {
        int nbMinutesRestantes = 0;
        try
        {
            for (int i = 0; i < _Data.Count; i++)
            {
                if (_Data[i].CompositionObjet.IdJoueur != compo.CompositionObjet.IdJoueur)
                    nbMinutesRestantes += _Data[i].CompositionObjet.TempsJeu;
            }
            nbMinutesRestantes = 5 * min_max_par_joueur * 60 * 1000 - nbMinutesRestantes;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return Convert.ToInt32(nbMinutesRestantes);
    }

    /// <summary>
    /// [Rapide] Compte le nombre de minutes restantes
    /// </summary>
    /// <returns></returns>
    private int CompterNombreDeMinutesRestantes()
    {
        double nbMinutesRestantes = 0;
        try
        {
            for (int i = 0; i < _compositions.Count; i++)
            {
                nbMinutesRestantes += _compositions[i].TempsJeu;
            }
            nbMinutesRestantes = 5 * min_max_par_joueur * 60 * 1000 - nbMinutesRestantes;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return Convert.ToInt32(Math.Floor(nbMinutesRestantes / (60 * 1000)));
    }

    /// <summary>
    /// Appelée lorsque le joueur a fini de changer la valeur du temps de jeu sur le slider
    /// </summary>
    /// <returns></returns>
    private void slider_temps_LostMouseCapture(SliderController slider)
    {
        VerifierLaComposition();
        PersisterLaComposition((ListeJoueursRoster)slider.Tag);
        RefreshSort();
    }


    #endregion

    #region Roles

    /// <summary>
    /// Remplis les roles, en utilisant la combobox passée en paramètre
    /// </summary>
    /// <param name="cb"></param>
    /// <param name="compo"></param>
    private void RemplirRoles(ComboBox cb, byte role_du_joueur, byte posteDuJoueur, CompositionEquipe compo)
    {
        try
        {
            cb.Tag = compo;
            cb.ClearItems();

            List<ComboBox.OptionData> options = new List<ComboBox.OptionData>();

            for (int i = 0; i < _listeRoles.Count; i++)
            {
                if (_listeRoles[i].Item2 != 3 || posteDuJoueur > 5)
                {
                    options.Add(new ComboBox.OptionData(_listeRoles[i].Item1) { isSelected = (_listeRoles[i].Item2 == role_du_joueur) });
                }
            }

            cb.AddItems(options);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// Before giving the player the new role, other players holding it are moved to this player's
    /// old role until the count allowed by RechercherLeNombreDeRole is respected. For example, with
    /// a limit of 1, the current holder and this player swap roles.
    /// </summary>
    public void ChangementDeRole(ListeJoueursRoster joueur_qui_a_change_de_role, byte nouveau_role)
    {
        try
        {
            if (prendreEnCompteLeSelectedIndex)
            {
                byte role_actuel = joueur_qui_a_change_de_role.CompositionObjet.Role;

                while (_Data.Where(u => u.CompositionObjet.Role == nouveau_role && u.CompositionObjet.IdJoueur != joueur_qui_a_change_de_role.CompositionObjet.IdJoueur).Count() > LibCONSTANTES.Tactiques.Tactiques_CONSTANTES.RechercherLeNombreDeRole(nouveau_role) - 1)
                {
                    ListeJoueursRoster compoEchange = _Data.Where(u => u.CompositionObjet.Role == nouveau_role && u.CompositionObjet.IdJoueur != joueur_qui_a_change_de_role.CompositionObjet.IdJoueur).FirstOrDefault();

                    ChangerRole(compoEchange, compoEchange.CompositionObjet.Role, role_actuel);
                }

                // The row is refreshed and, outside the pre-match view, the composition is saved
                // through OrdonnerLesLignes once the role has been applied.
                ChangerRole(joueur_qui_a_change_de_role, role_actuel, nouveau_role);
                OrdonnerLesLignes();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void ChangerRole(ListeJoueursRoster compoJoueur, byte role_actuel, byte nouveau_role)
    {
        try
        {
            compoJoueur.NouveauRole(nouveau_role);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Postes

    /// <summary>
    /// Remplis les postes, en utilisant la combobox passée en paramètre
    /// </summary>
    /// <param name="comboBox_poste"></param>
    private void RemplirPostes(ComboBox comboBox_poste, byte poste, CompositionEquipe compo)
    {
        try
        {
            comboBox_poste.Tag = compo;
            comboBox_poste.ClearItems();
            int i = -1;
            comboBox_poste.SelectedIndex = (i);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Appelée lors d'un changement de poste
    /// </summary>
    /// <param name="joueur_qui_a_change_de_poste"></param>
    /// <param name="nouveau_poste"></param>
    public void ChangementDePoste(ListeJoueursRoster joueur_qui_a_change_de_poste, byte nouveau_poste)
    {
        try
        {
            if (prendreEnCompteLeSelectedIndex)
            {
                byte poste_actuel = joueur_qui_a_change_de_poste.CompositionObjet.Poste;
                //On vérifie que le poste n'est pas libre ou n'appartient pas au joueur
                if (nouveau_poste <= 5)
                {
                    ListeJoueursRoster compoEchange = _Data.Where(u => u.CompositionObjet.Poste == nouveau_poste && u.CompositionObjet.IdJoueur != joueur_qui_a_change_de_poste.CompositionObjet.IdJoueur).FirstOrDefault();
                    if (compoEchange != null && compoEchange.CompositionObjet != null)
                        ChangerPoste(compoEchange, compoEchange.CompositionObjet.Poste, poste_actuel);
                }

                ChangerPoste(joueur_qui_a_change_de_poste, poste_actuel, nouveau_poste);
                // OrdonnerLesLignes refreshes and saves the changes, and RefreshSort then
                // reapplies the grid's current sort so the rows move to their new places.
                OrdonnerLesLignes();
                RefreshSort();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Post 7 removes the player from the selection, so time and role are reset to 0. Role 3 is
    /// kept only on posts 6 and up, so a player moving below post 6 with role 3 falls back to role
    /// 0.
    /// </summary>
    private void ChangerPoste(ListeJoueursRoster compoJoueur, byte poste_actuel, byte nouveau_poste)
    {
        try
        {
            compoJoueur.NouveauPoste(nouveau_poste);
            if (nouveau_poste == 7)
            {
                compoJoueur.NouveauTempsDeJeu(0);
                compoJoueur.NouveauRole(0);
            }
            else if (nouveau_poste < 6 && compoJoueur.CompositionObjet.Role == 3)
                compoJoueur.NouveauRole(0);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Assistant

    private void InitialiserAssistant()
    {
        button_assistant.Tooltip = Localisation.GetStringFromResources("ASSISTANT_COMPO");
    }

    /// <summary>
    /// Utilisée par le bouton de l'UI
    /// </summary>
    public void button_assistant_Click()
    {
        button_assistant_Click(true);
    }

    /// <summary>
    /// Asks the service to build a composition for the next match, then reloads _compositions from
    /// storage. This relies on InitialiserLaProchaineCompetition having set _prochainMatch.
    /// </summary>
    private void button_assistant_Click(bool remplir)
    {
        try
        {
            Tactiques_SVC.CreerComposition(_equipe.IdEquipe, _prochainMatch, true, true);
            _compositions = Tactiques_SVC.RechercherLesCompositionsDeLEquipe(_equipe.IdEquipe);
            for (int i = 0; i < _compositions.Count; i++)
            {
                _compositions[i].JoueurObjetMatch = new JoueurMatch(Joueurs_SVC.RechercherJoueurParId(_compositions[i].IdJoueur),
                                                _equipe.IdEquipe, _prochainMatch.IdCompetition, _prochainMatch.IdPhase, 0, _compositions[i]);
            }
            // For the UI button, rows are rebuilt, refreshed and saved, checked and re-sorted. The
            // automatic call from InitialiserLaListeDeJoueurs skips this step because Remplir
            // fills the rows itself.
            if (remplir)
            {
                RemplirLesJoueurs();
                OrdonnerLesLignes();
                VerifierLaComposition();
                RefreshSort();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region Filters
    /// <summary>
    /// The button's Tag records whether the panel is open: 0 means closed and 1 means open. Opening
    /// clears the change flag so only changes made while the panel is open cause a refill.
    /// </summary>
    public void button_filters_teams_Click()
    {
        try
        {
            if (Convert.ToInt32(button_filters_teams.Tag) == 0)
            {
                button_filters_teams.Tag = 1;
                _shouldWeRefreshOnFiltersClosed = false;
                grid_filtres_equipes.gameObject.SetActive(true);
            }
            else
                CacherFiltres();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void BoutonValiderFiltres_Click()
    {
        CacherFiltres();
    }

    /// <summary>
    /// Closing the panel rebuilds the rows only if a checkbox changed, then updates the
    /// checked-team count on the filter button.
    /// </summary>
    private void CacherFiltres()
    {
        grid_filtres_equipes.gameObject.SetActive(false);
        button_filters_teams.Tag = 0;
        if (_shouldWeRefreshOnFiltersClosed)
            RemplirLesJoueurs();
        RefreshNotifications();
    }

    /// <summary>
    /// The badge shows how many teams are checked. It is red when none are checked and green
    /// otherwise.
    /// </summary>
    private void RefreshNotifications()
    {
        int nb = _filtresEquipes.Count(u => u.Item2.IsChecked);
        button_filters_teams.SetNotification(nb.ToString(), nb == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen,
            GameController.This.StylesResources.ColorTextSwitched);
    }

    #endregion

    #region DATAGRID
    /// <summary>
    /// Reapplies the saved sort column and direction, if any, after values have changed in place.
    /// </summary>
    public void RefreshSort()
    {
        try
        {
            var sort = dataGrid1.SaveDatagridsState();
            if (sort.Item2.HasValue)
                dataGrid1.Sort(sort.Item1, sort.Item2.Value);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Non-club teams show every row. For clubs, a row is shown if the player belongs to this team,
    /// holds a post up to 6, or has this team as his disposition team. Any other player is shown
    /// only if his team's checkbox is checked.
    /// </summary>
    public bool Filter(object obj)
    {
        var u = obj as ListeJoueursRoster;
        if (u != null)
        {
            if (_equipe is EquipeClub)
            {
                if (((JoueurEtatCivil)u.ObjetJoueur.EtatCivil).IdEquipe == _equipe.IdEquipe || u.CompositionObjet.Poste <= 6
                    || ((JoueurEtatCivil)u.ObjetJoueur.EtatCivil).IdEquipeDisposition == _equipe.IdEquipe)
                    return true;

                var filtre = _filtresEquipes.Where(t => t.Item1.IdEquipe == ((JoueurEtatCivil)u.ObjetJoueur.EtatCivil).IdEquipe).FirstOrDefault();
                if (filtre != null && filtre.Item2.IsChecked)
                    return true;
                return false;
            }
            else
                return true;
        }
        // Objects other than ListeJoueursRoster are never shown.
        return false;
    }
    #endregion DATAGRID

    public override string ToString()
    {
        return "tactiques_equipe";
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void Dispose()
    {
    }
}
