/*
 * Shows a player's single-game records in two columns, all-time and current season, filtered by a
 * column of competition radio buttons and, once a competition is picked, a column of phase radio
 * buttons. Update loads the player and localized titles, then Remplir fetches both record lists
 * and rebuilds the competition radios. Checking a radio runs Competition_Checked or Phase_Checked,
 * which end in RafraichirLesRecords; that method keeps the best value of each statistic and writes
 * it through GetValeurAAfficher. The fields _idCompetitionSelectionnee and _phaseSelectionnee hold
 * a selection to restore, -1 meaning none, and are shared between Remplir, RemplirBack and the
 * phase builder. GetState and RemplirBack save and restore that selection for back navigation
 * under two matching keys.
 */
using Helper = LibTRANSVERSE.Helper;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibMETIER.Evenements;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Options;
using LibMETIER.Statistiques;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Options;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Composant d'affichage des records d'un joueur
/// </summary>
public class PlayerRecordsGameController : MonoBehaviour, IPageBPM, IPageJoueur
{
    #region Données

    /// <summary>
    /// Filtres de phases
    /// </summary>
    public Assets.Scripts.UIElements.ExtendedGrid filtres_phases;

    /// <summary>
    /// Filtres de compétitions
    /// </summary>
    public Assets.Scripts.UIElements.ExtendedGrid filtres_competitions;

    /// <summary>
    /// Titre de la grille
    /// </summary>
    public ExtendedTextController titre_page;

    /// <summary>
    /// Titre colonne record
    /// </summary>
    public ExtendedTextController titre_colonne_records;

    /// <summary>
    /// Titre colonne absolu
    /// </summary>
    public ExtendedTextController titre_colonne_absolu;

    /// <summary>
    /// Titre colonne saison actuelle
    /// </summary>
    public ExtendedTextController titre_colonne_saison_actuelle;

    /// <summary>
    /// Titre 3PTS réussis
    /// </summary>
    public ExtendedTextController titre_3pts_reussis;

    /// <summary>
    /// Titre 3PTS tentes
    /// </summary>
    public ExtendedTextController titre_3pts_tentes;

    /// <summary>
    /// Titre balles perdues
    /// </summary>
    public ExtendedTextController titre_balles_perdues;

    /// <summary>
    /// Titre contres
    /// </summary>
    public ExtendedTextController titre_contres;

    /// <summary>
    /// Titre evaluation
    /// </summary>
    public ExtendedTextController titre_evaluation;

    /// <summary>
    /// Titre interceptions
    /// </summary>
    public ExtendedTextController titre_interceptions;

    /// <summary>
    /// Titre LF reussis
    /// </summary>
    public ExtendedTextController titre_lf_reussis;

    /// <summary>
    /// Titre lf tentes
    /// </summary>
    public ExtendedTextController titre_lf_tentes;

    /// <summary>
    /// Titre minutes
    /// </summary>
    public ExtendedTextController titre_minutes;

    /// <summary>
    /// Titre passes decisives
    /// </summary>
    public ExtendedTextController titre_passes_decisives;

    /// <summary>
    /// Titre points
    /// </summary>
    public ExtendedTextController titre_points;

    /// <summary>
    /// Titre rebonds
    /// </summary>
    public ExtendedTextController titre_rebonds;

    /// <summary>
    /// Titre rebonds def
    /// </summary>
    public ExtendedTextController titre_rebonds_def;

    /// <summary>
    /// Titre rebonds off
    /// </summary>
    public ExtendedTextController titre_rebonds_off;

    /// <summary>
    /// Titre tirs reussis
    /// </summary>
    public ExtendedTextController titre_tirs_reussis;

    /// <summary>
    /// Titre tirs tentes
    /// </summary>
    public ExtendedTextController titre_tirs_tentes;

    /// <summary>
    /// Valeurs 3PTS reussis
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis;

    /// <summary>
    /// Valeurs 3PTS tentes
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_tentes;

    /// <summary>
    /// Valeurs balles perdues
    /// </summary>
    public ExtendedTextController valeurs_absolue_balles_perdues;

    /// <summary>
    /// Valeurs contres
    /// </summary>
    public ExtendedTextController valeurs_absolue_contres;

    /// <summary>
    /// Valeurs evaluation
    /// </summary>
    public ExtendedTextController valeurs_absolue_evaluation;

    /// <summary>
    /// Valeurs interceptions
    /// </summary>
    public ExtendedTextController valeurs_absolue_interceptions;

    /// <summary>
    /// Valeurs LF reussis
    /// </summary>
    public ExtendedTextController valeurs_absolue_lf_reussis;

    /// <summary>
    /// Valeurs lf tentes
    /// </summary>
    public ExtendedTextController valeurs_absolue_lf_tentes;

    /// <summary>
    /// Valeurs minutes
    /// </summary>
    public ExtendedTextController valeurs_absolue_minutes;

    /// <summary>
    /// Valeurs passes decisives
    /// </summary>
    public ExtendedTextController valeurs_absolue_passes_decisives;

    /// <summary>
    /// Valeurs points
    /// </summary>
    public ExtendedTextController valeurs_absolue_points;

    /// <summary>
    /// Valeurs rebonds
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds;

    /// <summary>
    /// Valeurs rebonds def
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds_def;

    /// <summary>
    /// Valeurs rebonds off
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds_off;

    /// <summary>
    /// Valeurs tirs reussis
    /// </summary>
    public ExtendedTextController valeurs_absolue_tirs_reussis;

    /// <summary>
    /// Valeurs tirs tentes
    /// </summary>
    public ExtendedTextController valeurs_absolue_tirs_tentes;

    /// <summary>
    /// Valseurs 3PTS reussis text
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_reussis_text;

    /// <summary>
    /// Valseurs 3PTS tentes text
    /// </summary>
    public ExtendedTextController valeurs_absolue_3pts_tentes_text;

    /// <summary>
    /// Valseurs balles perdues text
    /// </summary>
    public ExtendedTextController valeurs_absolue_balles_perdues_text;

    /// <summary>
    /// Valseurs contres text
    /// </summary>
    public ExtendedTextController valeurs_absolue_contres_text;

    /// <summary>
    /// Valseurs evaluation text
    /// </summary>
    public ExtendedTextController valeurs_absolue_evaluation_text;

    /// <summary>
    /// Valseurs interceptions text
    /// </summary>
    public ExtendedTextController valeurs_absolue_interceptions_text;

    /// <summary>
    /// Valseurs LF reussis text
    /// </summary>
    public ExtendedTextController valeurs_absolue_lf_reussis_text;

    /// <summary>
    /// Valseurs lf tentes text
    /// </summary>
    public ExtendedTextController valeurs_absolue_lf_tentes_text;

    /// <summary>
    /// Valseurs minutes text
    /// </summary>
    public ExtendedTextController valeurs_absolue_minutes_text;

    /// <summary>
    /// Valseurs passes decisives text
    /// </summary>
    public ExtendedTextController valeurs_absolue_passes_decisives_text;

    /// <summary>
    /// Valseurs points text
    /// </summary>
    public ExtendedTextController valeurs_absolue_points_text;

    /// <summary>
    /// Valseurs rebonds text
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds_text;

    /// <summary>
    /// Valseurs rebonds def text
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds_def_text;

    /// <summary>
    /// Valseurs rebonds off text
    /// </summary>
    public ExtendedTextController valeurs_absolue_rebonds_off_text;

    /// <summary>
    /// Valseurs tirs reussis text
    /// </summary>
    public ExtendedTextController valeurs_absolue_tirs_reussis_text;

    /// <summary>
    /// Valseurs tirs tentes text
    /// </summary>
    public ExtendedTextController valeurs_absolue_tirs_tentes_text;

    /// <summary>
    /// Valeurs 3PTS reussis
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis;

    /// <summary>
    /// Valeurs 3PTS tentes
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_tentes;

    /// <summary>
    /// Valeurs balles perdues
    /// </summary>
    public ExtendedTextController valeurs_saison_balles_perdues;

    /// <summary>
    /// Valeurs contres
    /// </summary>
    public ExtendedTextController valeurs_saison_contres;

    /// <summary>
    /// Valeurs evaluation
    /// </summary>
    public ExtendedTextController valeurs_saison_evaluation;

    /// <summary>
    /// Valeurs interceptions
    /// </summary>
    public ExtendedTextController valeurs_saison_interceptions;

    /// <summary>
    /// Valeurs LF reussis
    /// </summary>
    public ExtendedTextController valeurs_saison_lf_reussis;

    /// <summary>
    /// Valeurs lf tentes
    /// </summary>
    public ExtendedTextController valeurs_saison_lf_tentes;

    /// <summary>
    /// Valeurs minutes
    /// </summary>
    public ExtendedTextController valeurs_saison_minutes;

    /// <summary>
    /// Valeurs passes decisives
    /// </summary>
    public ExtendedTextController valeurs_saison_passes_decisives;

    /// <summary>
    /// Valeurs points
    /// </summary>
    public ExtendedTextController valeurs_saison_points;

    /// <summary>
    /// Valeurs rebonds
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds;

    /// <summary>
    /// Valeurs rebonds def
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds_def;

    /// <summary>
    /// Valeurs rebonds off
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds_off;

    /// <summary>
    /// Valeurs tirs reussis
    /// </summary>
    public ExtendedTextController valeurs_saison_tirs_reussis;

    /// <summary>
    /// Valeurs tirs tentes
    /// </summary>
    public ExtendedTextController valeurs_saison_tirs_tentes;

    /// <summary>
    /// Valseurs 3PTS reussis text
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_reussis_text;

    /// <summary>
    /// Valseurs 3PTS tentes text
    /// </summary>
    public ExtendedTextController valeurs_saison_3pts_tentes_text;

    /// <summary>
    /// Valseurs balles perdues text
    /// </summary>
    public ExtendedTextController valeurs_saison_balles_perdues_text;

    /// <summary>
    /// Valseurs contres text
    /// </summary>
    public ExtendedTextController valeurs_saison_contres_text;

    /// <summary>
    /// Valseurs evaluation text
    /// </summary>
    public ExtendedTextController valeurs_saison_evaluation_text;

    /// <summary>
    /// Valseurs interceptions text
    /// </summary>
    public ExtendedTextController valeurs_saison_interceptions_text;

    /// <summary>
    /// Valseurs LF reussis text
    /// </summary>
    public ExtendedTextController valeurs_saison_lf_reussis_text;

    /// <summary>
    /// Valseurs lf tentes text
    /// </summary>
    public ExtendedTextController valeurs_saison_lf_tentes_text;

    /// <summary>
    /// Valseurs minutes text
    /// </summary>
    public ExtendedTextController valeurs_saison_minutes_text;

    /// <summary>
    /// Valseurs passes decisives text
    /// </summary>
    public ExtendedTextController valeurs_saison_passes_decisives_text;

    /// <summary>
    /// Valseurs points text
    /// </summary>
    public ExtendedTextController valeurs_saison_points_text;

    /// <summary>
    /// Valseurs rebonds text
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds_text;

    /// <summary>
    /// Valseurs rebonds def text
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds_def_text;

    /// <summary>
    /// Valseurs rebonds off text
    /// </summary>
    public ExtendedTextController valeurs_saison_rebonds_off_text;

    /// <summary>
    /// Valseurs tirs reussis text
    /// </summary>
    public ExtendedTextController valeurs_saison_tirs_reussis_text;

    /// <summary>
    /// Valseurs tirs tentes text
    /// </summary>
    public ExtendedTextController valeurs_saison_tirs_tentes_text;

    /// <summary>
    /// Joueur
    /// </summary>
    private Joueur _joueur;

    /// <summary>
    /// Records du joueur
    /// </summary>
    private List<RecordsJoueur> _recordsDuJoueur;

    /// <summary>
    /// Records de la saison
    /// </summary>
    private List<RecordsJoueur> _recordsDeLaSaison;

    /// <summary>
    /// Competitions
    /// </summary>
    private List<Tuple<int, ExtendedCheckbox>> _competitions;

    /// <summary>
    /// Phases
    /// </summary>
    private List<Tuple<int, int, ExtendedCheckbox>> _phases;

    /// <summary>
    /// Id de la competition
    /// </summary>
    private int _idCompetitionSelectionnee = -1;

    /// <summary>
    /// Id de la phase
    /// </summary>
    private int _phaseSelectionnee = -1;

    /// <summary>
    /// Date du rafraichissement des données
    /// </summary>
    private DateTime _dateRafraichissement;

    /// <summary>
    /// Indique si le composant a été rempli
    /// </summary>
    public bool AEeteRempli;

    #endregion

    #region Méthodes d'unity

    /// <summary>
    /// méthode de mise à jour
    /// </summary>
    private void Update()
    {
    }

    #endregion

    #region Méthodes publiques

    /// <summary>
    /// méthode d'initialisation des données
    /// </summary>
    /// <param name="id_joueur"></param>
    /// <param name="refresh"></param>
    public void Update(int id_joueur, bool refresh = true)
    {
        // Recherche du joueur
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

        // Titres
        titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_RECORDS");

        // Column headers first, then one label per statistic; every row title comes from the
        // localization resources, so text changes belong in the resource files.
        titre_colonne_records.Text = Localisation.GetStringFromResources("RECORD_TITRE_COLONNE");
        titre_colonne_absolu.Text = Localisation.GetStringFromResources("RECORD_TITRE_ABSOLU");
        // The "#s" token is replaced with the season span built from the start year, so a start
        // year of N yields "N/N+1".
        titre_colonne_saison_actuelle.Text = Localisation.GetStringFromResources("PHASE_QUALIFICATION_ANTERIORITE").Replace("#s", LibSVC.Calculs.GetAnneeDebut() + "/" + (LibSVC.Calculs.GetAnneeDebut() + 1));

        titre_3pts_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_3_REUSSIS");
        titre_3pts_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_3_TENTES");
        // The career resource keys and the stats resource keys both feed row titles; each key must
        // match the statistic of its row.
        titre_balles_perdues.Text = Localisation.GetStringFromResources("CARRIERE_T_11");
        titre_contres.Text = Localisation.GetStringFromResources("CARRIERE_T_10");
        titre_evaluation.Text = Localisation.GetStringFromResources("CARRIERE_T_13");
        titre_interceptions.Text = Localisation.GetStringFromResources("CARRIERE_T_8");
        titre_lf_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_1_REUSSIS");
        titre_lf_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_1_TENTES");
        titre_minutes.Text = Localisation.GetStringFromResources("CARRIERE_T_12");
        titre_passes_decisives.Text = Localisation.GetStringFromResources("CARRIERE_T_9");
        titre_points.Text = Localisation.GetStringFromResources("STATS_POINTS");
        titre_rebonds.Text = Localisation.GetStringFromResources("CARRIERE_T_7");
        titre_rebonds_def.Text = Localisation.GetStringFromResources("STATS_REBONDS_DEF");
        titre_rebonds_off.Text = Localisation.GetStringFromResources("STATS_REBONDS_OFF");
        titre_tirs_reussis.Text = Localisation.GetStringFromResources("STATS_TIRS_REUSSIS");
        titre_tirs_tentes.Text = Localisation.GetStringFromResources("STATS_TIRS_TENTES");

        // Clearing the remembered selection makes a newly loaded player open on the
        // all-competitions radio instead of inheriting the previous player's filter.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;

        // With refresh false only the player and titles change, and the caller must run Remplir
        // later for the filters and values to appear.
        if (refresh)
        {
            Remplir();
        }
    }

    /// <summary>
    /// Mise à jour des données du joueur sans modifier les titres
    /// </summary>
    /// <param name="id_joueur"></param>
    public void Update(int id_joueur)
    {
        // Reloads the player without touching any title. Under C# overload rules, a call that
        // passes only an id binds here rather than to the overload with the optional flag, so
        // titles are set only when the flag is given explicitly.
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

        // Same reset as in the titled overload, so the rebuilt filters start from all
        // competitions.
        _idCompetitionSelectionnee = -1;
        _phaseSelectionnee = -1;

        // Rebuilds the filters at once; this overload has no option to defer filling.
        Remplir();
    }

    /// <summary>
    /// Désigne la plus longue string
    /// </summary>
    /// <returns></returns>
    private string GetLongestString()
    {
        // Gathers the 16 statistic row titles as they are currently displayed, so the result
        // depends on Update having set them in the active language.
        string[] langues = new string[]
        {
          titre_3pts_reussis.Text
        , titre_3pts_tentes.Text
        , titre_balles_perdues.Text
        , titre_contres.Text
        , titre_evaluation.Text
        , titre_interceptions.Text
        , titre_lf_reussis.Text
        , titre_lf_tentes.Text
        , titre_minutes.Text
        , titre_passes_decisives.Text
        , titre_points.Text
        , titre_rebonds.Text
        , titre_rebonds_def.Text
        , titre_rebonds_off.Text
        , titre_tirs_reussis.Text
        , titre_tirs_tentes.Text
        };

        // Sorts by character count, longest first. OrderByDescending is a stable sort, so on equal
        // lengths the title listed earliest in the array wins; with 16 entries the result is never
        // null.
        return langues.OrderByDescending(u => u.Length).FirstOrDefault();
    }

    /// <summary>
    /// Initialisation des composants de la recherche
    /// Méthode à appeler lors de l'initialisation de l'écran pour le positionnement des champs
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        // Nulling the list makes Remplir skip reading checkbox states, which would otherwise
        // overwrite the two values restored just below.
        _competitions = null;

        // The keys must match those written by GetState; Convert.ToInt32 turns the boxed stored
        // values back into ints.
        _phaseSelectionnee = Convert.ToInt32(state.VariablesToRemember["_phaseSelectionnee"]);
        _idCompetitionSelectionnee = Convert.ToInt32(state.VariablesToRemember["_idCompetitionSelectionnee"]);

        // Remplir then checks the restored competition, and the phase builder checks the restored
        // phase if that competition still has it.
        Remplir();
    }

    /// <summary>
    /// Indique si la page peut encore être affichée
    /// </summary>
    /// <returns></returns>
    public bool CanStillBeDisplayed()
    {
        // The page never reports itself as outdated, whatever the game date.
        return true;
    }

    /// <summary>
    /// Remplir le composant avec les données des records
    /// </summary>
    public void Remplir()
    {
        // Any exception in the rebuild is logged and swallowed, so the page stays on screen with
        // whatever radios were built before the failure.
        try
        {
            // When radios already exist, the user's current choice is copied into the selection
            // fields first, so a refresh keeps the same competition and phase even though every
            // radio is destroyed and recreated below.
            if (_competitions != null && _competitions.Count > 0)
            {
                // Only the first checked competition is taken; the shared toggle group should
                // leave at most one checked.
                Tuple<int, ExtendedCheckbox> competition = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault();
                if (competition != null)
                {
                    _idCompetitionSelectionnee = competition.Item1;

                    // The phase is read only when a competition is checked. If no phase radio is
                    // checked, _phaseSelectionnee keeps its earlier value.
                    Tuple<int, int, ExtendedCheckbox> phase = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault();
                    if (phase != null)
                    {
                        _phaseSelectionnee = phase.Item2;
                    }
                }
            }

            // Stores a copy of the current game date as the moment these lists were built, so
            // later changes to the game date do not alter it.
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Both lists are emptied before any radio is created. The radio builders test Count ==
            // 0 to decide which radio creates the toggle group, so this order matters.
            _competitions = new List<Tuple<int, ExtendedCheckbox>>();
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();

            #region Filtre par compétitions

            // Destroys the old competition radios and their grid rows; the row index of each new
            // radio is taken from Rows.Count, so the rows must start empty.
            GameController.This.Prefabs.ClearChildren(filtres_competitions.gameObject);
            filtres_competitions.Rows.Clear();

            // The phase column is cleared too, because its content belonged to the previously
            // checked competition and is rebuilt only when a competition is checked again.
            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            // The all-competitions radio uses id 0 and is created first, so it owns the toggle
            // group that the other competition radios join.
            ExtendedCheckbox radioTousLesMatchs = AjouterUneRadioCompetition(0);
            _competitions.Add(new Tuple<int, ExtendedCheckbox>(0, radioTousLesMatchs));

            // Season records are fetched first because the all-time calculation below receives
            // them as input.
            _recordsDeLaSaison = Records_Joueurs_SVC.RechercherLesRecordsDuJoueurDeLaSaison(_joueur.EtatCivil.IdJoueur);

            // Sorting by competition name sets the display order of the competition radios, and it
            // also decides ties later: the record met first in this order is the one shown. The
            // sort key looks up each record's competition once.
            _recordsDuJoueur = Records_Joueurs_SVC
                .CalculerTousLesRecordsDuJoueurPourLAffichage(_joueur.EtatCivil.IdJoueur, _recordsDeLaSaison)
                .OrderBy(u => Competitions_SVC.RechercherCompetitionParId(u.IdCompetition).NomCompetition)
                .ToList();

            // Drops a remembered competition in which this player has no records, for example one
            // restored from another player's page. Id 0 is kept, because the all-competitions
            // radio always exists.
            if (_idCompetitionSelectionnee > 0
                && _recordsDuJoueur.Where(u => u.IdCompetition == _idCompetitionSelectionnee).Count() == 0)
            {
                _idCompetitionSelectionnee = -1;
                _phaseSelectionnee = -1;
            }

            // Adds one radio per distinct competition, in name order. Records for competitions 7,
            // 3 and 7, sorted as 3, 7, 7, give the radios all, 3 and 7.
            for (int i = 0; i < _recordsDuJoueur.Count; i++)
            {
                if (_competitions.Where(u => u.Item1 == _recordsDuJoueur[i].IdCompetition).Count() == 0)
                {
                    ExtendedCheckbox radioCompetition = AjouterUneRadioCompetition(_recordsDuJoueur[i]);
                    _competitions.Add(new Tuple<int, ExtendedCheckbox>(_recordsDuJoueur[i].IdCompetition, radioCompetition));
                }
            }

            // Checking a radio is the only path to RafraichirLesRecords, through the
            // CheckedChanged listeners; Remplir itself writes no record values.
            if (_idCompetitionSelectionnee == -1)
            {
                radioTousLesMatchs.IsChecked = true;
            }
            else
            {
                // Restores the remembered competition when its radio exists, including id 0.
                // Otherwise it falls back to all competitions.
                Tuple<int, ExtendedCheckbox> competition = _competitions.Where(u => u.Item1 == _idCompetitionSelectionnee).FirstOrDefault();
                if (competition != null)
                {
                    competition.Item2.IsChecked = true;
                }
                else
                {
                    radioTousLesMatchs.IsChecked = true;
                }
            }

            #endregion

            // Set only when the whole rebuild ran without an exception.
            AEeteRempli = true;
        }
        catch (Exception ex)
        {
            // The log entry names this class and the current method.
            Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Récupère les données du contrôleur à sauvegarder pour un retour arrière
    /// </summary>
    /// <returns></returns>
    public StateUserControl GetState()
    {
        // Captures only the filter choice. Records are fetched again on restore, so no record data
        // is stored.
        StateUserControl state = new StateUserControl();

        // The competition id is 0 for all competitions or a real id. It assumes Remplir has built
        // the radios and one of them is checked.
        int idCompetitionSelectionnee = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
        int phaseSelectionnee = -1;
        // A phase is stored only for a real competition. With all competitions, -1 is saved, and
        // RemplirBack then leaves the phase unselected.
        if (idCompetitionSelectionnee > 0)
        {
            phaseSelectionnee = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
        }

        // These key names are read back by RemplirBack and must stay identical in both places.
        state.AddVariableToRemember("_phaseSelectionnee", phaseSelectionnee);
        state.AddVariableToRemember("_idCompetitionSelectionnee", idCompetitionSelectionnee);

        return state;
    }

    #endregion

    #region Méthodes privées

    /// <summary>
    /// Ajouter un bouton radio associé à un record
    /// </summary>
    /// <param name="record_joueur"></param>
    /// <returns></returns>
    private ExtendedCheckbox AjouterUneRadioCompetition(RecordsJoueur record_joueur)
    {
        // Convenience overload that keeps only the competition id of the record; the rest of the
        // record is not used.
        return AjouterUneRadioCompetition(record_joueur.IdCompetition);
    }

    /// <summary>
    /// Ajouter un bouton radio associé à une compétition
    /// </summary>
    /// <param name="id_competition"></param>
    /// <returns></returns>
    private ExtendedCheckbox AjouterUneRadioCompetition(int id_competition)
    {
        // Each radio is a fresh copy of the shared radio-button prefab; the component is read from
        // the instantiated copy.
        ExtendedCheckbox radio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>() as ExtendedCheckbox;

        // Adds a grid element if the prefab lacks one, so the grid can place every radio the same
        // way.
        Assets.Scripts.UIElements.GridElement gridElement = radio.GetComponent<Assets.Scripts.UIElements.GridElement>();
        if (gridElement == null)
        {
            gridElement = radio.gameObject.AddComponent<Assets.Scripts.UIElements.GridElement>();
        }
        gridElement.margin = MarginTypes.MarginTextVerticalSmall;
        // Reads the row count before the matching row is added at the end of this method, so
        // radios take rows 0, 1, 2... in creation order.
        gridElement.row = filtres_competitions.Rows.Count;

        // Id 0 is the all-competitions entry and has no competition to look up.
        if (id_competition == 0)
        {
            radio.Text = Localisation.GetStringFromResources("RECORD_TOUTES_COMPETITIONS_CONFONDUES");
        }
        else
        {
            radio.Text = Competitions_SVC.RechercherCompetitionParId(id_competition).NomCompetition;
        }

        // The object name only helps find the radio in the scene hierarchy; nothing in this code
        // looks it up.
        radio.name = "Radio_" + id_competition;

        // The first radio created after the list was emptied hosts a new ToggleGroup on its own
        // game object, and later radios join the group of _competitions[0]. That makes the column
        // act as one radio set, and destroying the radios also destroys the group.
        if (_competitions.Count == 0)
        {
            UnityEngine.UI.ToggleGroup toggleGroup = radio.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            radio.group = toggleGroup;
        }
        else
        {
            radio.group = _competitions[0].Item2.group;
        }

        // The tag carries the competition id that Competition_Checked reads back.
        radio.Tag = id_competition;
        // Every radio starts unchecked; Remplir checks exactly one after all of them exist.
        radio.IsChecked = false;

        // The listener is attached to each new instance, so the handler is wired once per radio.
        radio.CheckedChanged.AddListener(new UnityEngine.Events.UnityAction<ExtendedCheckbox, bool>(Competition_Checked));

        // The false argument keeps local layout values, so the grid positions the radio instead of
        // its old world position.
        radio.transform.SetParent(filtres_competitions.transform, false);

        filtres_competitions.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));

        return radio;
    }

    /// <summary>
    /// Sélection d'une compétition
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="value"></param>
    private void Competition_Checked(ExtendedCheckbox checkbox, bool value)
    {
        // Unchecking also raises the event; only the newly checked radio acts, so each change
        // refreshes once.
        if (value)
        {
            // The tag is the id set when the radio was created: 0 for all competitions, otherwise
            // a competition id.
            int id_competition = Convert.ToInt32(checkbox.Tag);

            // A real competition rebuilds the phase radios, and checking one of them leads to the
            // refresh through Phase_Checked. With all competitions there is no phase filter, so
            // the phase column is emptied and the values are refreshed here.
            if (id_competition > 0)
            {
                // Remplissage de la liste de phases (s'il y en a)
                RemplirLesPhasesDeLaCompetition(id_competition);
            }
            else
            {
                GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
                filtres_phases.Rows.Clear();

                RafraichirLesRecords();
            }
        }
    }

    /// <summary>
    /// Remplir la liste des phases de la compétition
    /// </summary>
    /// <param name="id_competition"></param>
    private void RemplirLesPhasesDeLaCompetition(int id_competition)
    {
        // Failures are logged and swallowed, leaving a partly built phase column.
        try
        {
            // The list is emptied before the first phase radio is created, so that radio creates
            // the phase toggle group.
            _phases = new List<Tuple<int, int, ExtendedCheckbox>>();

            GameController.This.Prefabs.ClearChildren(filtres_phases.gameObject);
            filtres_phases.Rows.Clear();

            // Phase id 255 marks "all phases". RafraichirLesRecords tests for this value, so the
            // two must agree.
            ExtendedCheckbox radioTousLesMatchs = AjouterUneRadioPhase(255, Localisation.GetStringFromResources("RECORD_TOUTES_PHASES_CONFONDUES"));
            _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, 255, radioTousLesMatchs));

            // Remplissage de la liste des phases actuelles
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            // Current phases come first, in the competition's own order, each only if the player
            // has a record in it.
            for (int i = 0; i < competition.Regles.ListePhases.Count; i++)
            {
                // The first test skips a phase already listed; the second keeps only phases where
                // the player has at least one record in this competition.
                if (_phases.Where(u => u.Item1 == id_competition
                                    && u.Item2 == competition.Regles.ListePhases[i].Id).Count() == 0
                    && _recordsDuJoueur.Where(u => u.IdCompetition == id_competition
                                                && u.IdPhase == competition.Regles.ListePhases[i].Id).Count() > 0)
                {
                    ExtendedCheckbox radioPhase = AjouterUneRadioPhase(competition.Regles.ListePhases[i].Id, competition.Regles.ListePhases[i].NomPhase);
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, competition.Regles.ListePhases[i].Id, radioPhase));
                }
            }

            // Remplissage de la liste des phases achivées
            List<PhaseCompetition> anciennesPhases = competition
                .Regles.ListeAnciennesPhases
                .OrderByDescending(u => u.DateDernierMatchHistoire)
                .ThenBy(u => u.Ordre)
                .ToList();

            // Same filter as for current phases, so a phase id already added from the current list
            // is not repeated.
            for (int i = 0; i < anciennesPhases.Count; i++)
            {
                if (_phases.Where(u => u.Item1 == id_competition
                                    && u.Item2 == anciennesPhases[i].Id).Count() == 0
                    && _recordsDuJoueur.Where(u => u.IdCompetition == id_competition
                                                && u.IdPhase == anciennesPhases[i].Id).Count() > 0)
                {
                    // Names of past phases come from the phases service rather than the phase
                    // object itself.
                    ExtendedCheckbox radioPhase = AjouterUneRadioPhase(anciennesPhases[i].Id
                        , Phases_SVC.RechercherNomDelaPhase(competition, anciennesPhases[i].Id, true));
                    _phases.Add(new Tuple<int, int, ExtendedCheckbox>(id_competition, anciennesPhases[i].Id, radioPhase));
                }
            }

            // Restores the selection remembered by Remplir or RemplirBack when it matches this
            // competition; any value from 0 upward counts as a request.
            if (_phaseSelectionnee > -1)
            {
                // Both ids must match, so a remembered phase from another competition falls back
                // to all phases.
                Tuple<int, int, ExtendedCheckbox> phase = _phases.Where(u => u.Item1 == _idCompetitionSelectionnee
                                                                      && u.Item2 == _phaseSelectionnee).FirstOrDefault();
                if (phase != null)
                {
                    // Checking here is what fires Phase_Checked, and so the values refresh.
                    phase.Item3.IsChecked = true;
                }
                else
                {
                    radioTousLesMatchs.IsChecked = true;
                }
            }
            else
            {
                radioTousLesMatchs.IsChecked = true;
            }

            // The remembered selection is used once. Later clicks on a competition open on all
            // phases instead of reapplying an old choice.
            _phaseSelectionnee = -1;
            _idCompetitionSelectionnee = -1;
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Ajouter un bouton radio associé à une phase
    /// </summary>
    /// <param name="id_phase"></param>
    /// <param name="nom_phase"></param>
    /// <returns></returns>
    private ExtendedCheckbox AjouterUneRadioPhase(int id_phase, string nom_phase)
    {
        // Built like the competition radios, but in the phase grid, with its own toggle group and
        // the phase listener.
        ExtendedCheckbox radio = GameObject.Instantiate(GameController.This.Prefabs.RadioButton).GetComponent<ExtendedCheckbox>() as ExtendedCheckbox;

        Assets.Scripts.UIElements.GridElement gridElement = radio.GetComponent<Assets.Scripts.UIElements.GridElement>();
        if (gridElement == null)
        {
            gridElement = radio.gameObject.AddComponent<Assets.Scripts.UIElements.GridElement>();
        }
        gridElement.margin = MarginTypes.MarginTextVerticalSmall;
        // The row index is taken before the matching row is added below, so phases fill rows 0, 1,
        // 2... in creation order.
        gridElement.row = filtres_phases.Rows.Count;

        radio.Text = nom_phase;

        // The name uses the phase label, not its id, and only labels the object in the scene.
        radio.name = "Radio_" + nom_phase;

        // The first phase radio after the list was emptied, the all-phases one, creates the group
        // shared by the rest of the column.
        if (_phases.Count == 0)
        {
            UnityEngine.UI.ToggleGroup toggleGroup = radio.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            radio.group = toggleGroup;
        }
        else
        {
            radio.group = _phases[0].Item3.group;
        }

        // The tag holds the phase id, but the refresh reads phases from the _phases list, not from
        // this tag.
        radio.Tag = id_phase;
        radio.IsChecked = false;

        // Every phase radio goes to the same handler; the phase to use is found again from the
        // checked states.
        radio.CheckedChanged.AddListener(new UnityEngine.Events.UnityAction<ExtendedCheckbox, bool>(Phase_Checked));

        radio.transform.SetParent(filtres_phases.transform, false);

        // One auto-sized row per radio keeps rows and radios paired one to one.
        filtres_phases.Rows.Add(new Assets.Scripts.UIElements.DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));

        return radio;
    }

    /// <summary>
    /// Sélection d'une phase
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="value"></param>
    private void Phase_Checked(ExtendedCheckbox checkbox, bool value)
    {
        // Only the newly checked radio refreshes; the event for the radio being unchecked is
        // ignored.
        if (value)
        {
            // The refresh reads the checked competition and phase from the radio lists, not from
            // this checkbox.
            RafraichirLesRecords();
        }
    }

    /// <summary>
    /// Rafraichir les données des records
    /// </summary>
    private void RafraichirLesRecords()
    {
        // Failures are logged and swallowed; labels already written keep their new values and the
        // rest keep their old ones.
        try
        {
            // The using block disposes the wait cursor when the refresh ends, even if an exception
            // is thrown.
            using (WaitCursor wait = new WaitCursor())
            {
                // The two lists collect the records that feed the season column and the all-time
                // column.
                List<RecordsJoueur> recordsActuels = new List<RecordsJoueur>();
                List<RecordsJoueur> recordsAnciens = new List<RecordsJoueur>();

                // Reads the checked competition radio; 0 means all competitions and takes both
                // lists whole.
                int idCompetitionSelectionnee = _competitions.Where(u => u.Item2.IsChecked).FirstOrDefault().Item1;
                if (idCompetitionSelectionnee == 0)
                {
                    // On a sélectionné toutes les compétitions. On prend dans le tas...
                    recordsActuels.AddRange(_recordsDeLaSaison);
                    // The all-time column uses the list from
                    // CalculerTousLesRecordsDuJoueurPourLAffichage, which was computed with the
                    // season records passed in.
                    recordsAnciens.AddRange(_recordsDuJoueur);
                }
                else
                {
                    // The checked phase decides between all listed phases (255) and a single one.
                    int idPhaseSelectionnee = _phases.Where(u => u.Item3.IsChecked).FirstOrDefault().Item2;
                    // With 255, every entry of _phases is used. Since _phases holds only phases
                    // that got a radio, records of a phase found in neither phase list of the
                    // competition are not counted.
                    for (int i = 0; i < _phases.Count; i++)
                    {
                        // Toutes les phases, ou seulement la phase sélectionnée
                        if ((idPhaseSelectionnee == 255) || _phases[i].Item3.IsChecked)
                        {
                            // Every _phases entry carries the current competition id, so matching
                            // on both ids keeps the records of this competition and phase only.
                            List<RecordsJoueur> recordsActuelsPourIdCompetition = _recordsDeLaSaison
                                .Where(u => u.IdCompetition == _phases[i].Item1
                                         && u.IdPhase == _phases[i].Item2)
                                .ToList();

                            recordsActuels.AddRange(recordsActuelsPourIdCompetition);

                            // The same filter on the all-time list feeds the other column.
                            List<RecordsJoueur> recordsAnciensPourIdCompetition = _recordsDuJoueur
                                .Where(u => u.IdCompetition == _phases[i].Item1
                                         && u.IdPhase == _phases[i].Item2)
                                .ToList();

                            recordsAnciens.AddRange(recordsAnciensPourIdCompetition);
                        }
                    }
                }

                // Each of the 16 statistics below keeps the record with the highest value,
                // skipping records that lack that statistic. Ties go to the first one in list
                // order, so with values 30, 41 and 41 the first 41 is shown; an empty list passes
                // null and shows 0.
                GetValeurAAfficher(valeurs_absolue_3pts_reussis, valeurs_absolue_3pts_reussis_text,
                    recordsAnciens.Where(u => u.Record3ptsReussis != null).OrderByDescending(u => u.Record3ptsReussis.Valeur).Select(
                    u => u.Record3ptsReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_3pts_tentes, valeurs_absolue_3pts_tentes_text,
                    recordsAnciens.Where(u => u.Record3ptsTentes != null).OrderByDescending(u => u.Record3ptsTentes.Valeur).Select(
                    u => u.Record3ptsTentes)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_balles_perdues, valeurs_absolue_balles_perdues_text,
                    recordsAnciens.Where(u => u.RecordBallesPerdues != null).OrderByDescending(u => u.RecordBallesPerdues.Valeur).Select(
                    u => u.RecordBallesPerdues)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_contres, valeurs_absolue_contres_text,
                    recordsAnciens.Where(u => u.RecordContres != null).OrderByDescending(u => u.RecordContres.Valeur).Select(
                    u => u.RecordContres)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_evaluation, valeurs_absolue_evaluation_text,
                    recordsAnciens.Where(u => u.RecordEvaluation != null).OrderByDescending(u => u.RecordEvaluation.Valeur).Select(
                    u => u.RecordEvaluation)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_interceptions, valeurs_absolue_interceptions_text,
                    recordsAnciens.Where(u => u.RecordInterceptions != null).OrderByDescending(u => u.RecordInterceptions.Valeur).Select(
                    u => u.RecordInterceptions)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_lf_reussis, valeurs_absolue_lf_reussis_text,
                    recordsAnciens.Where(u => u.RecordLfReussis != null).OrderByDescending(u => u.RecordLfReussis.Valeur).Select(
                    u => u.RecordLfReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_lf_tentes, valeurs_absolue_lf_tentes_text,
                    recordsAnciens.Where(u => u.RecordLfTentes != null).OrderByDescending(u => u.RecordLfTentes.Valeur).Select(
                    u => u.RecordLfTentes)
                    .FirstOrDefault());

                // Playing time goes through the same maximum; GetValeurAAfficher divides it by 60
                // because the row is labeled in minutes.
                GetValeurAAfficher(valeurs_absolue_minutes, valeurs_absolue_minutes_text,
                    recordsAnciens.Where(u => u.RecordTempsDeJeu != null).OrderByDescending(u => u.RecordTempsDeJeu.Valeur).Select(
                    u => u.RecordTempsDeJeu)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_passes_decisives, valeurs_absolue_passes_decisives_text,
                    recordsAnciens.Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).Select(
                    u => u.RecordPassesDecisives)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_points, valeurs_absolue_points_text,
                    recordsAnciens.Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).Select(
                    u => u.RecordPoints)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_rebonds, valeurs_absolue_rebonds_text,
                    recordsAnciens.Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).Select(
                    u => u.RecordRebonds)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_rebonds_def, valeurs_absolue_rebonds_def_text,
                    recordsAnciens.Where(u => u.RecordRebondsDefensifs != null).OrderByDescending(u => u.RecordRebondsDefensifs.Valeur).Select(
                    u => u.RecordRebondsDefensifs)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_rebonds_off, valeurs_absolue_rebonds_off_text,
                    recordsAnciens.Where(u => u.RecordRebondsOffensifs != null).OrderByDescending(u => u.RecordRebondsOffensifs.Valeur).Select(
                    u => u.RecordRebondsOffensifs)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_tirs_reussis, valeurs_absolue_tirs_reussis_text,
                    recordsAnciens.Where(u => u.RecordTirsReussis != null).OrderByDescending(u => u.RecordTirsReussis.Valeur).Select(
                    u => u.RecordTirsReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_absolue_tirs_tentes, valeurs_absolue_tirs_tentes_text,
                    recordsAnciens.Where(u => u.RecordTirsTentes != null).OrderByDescending(u => u.RecordTirsTentes.Valeur).Select(
                    u => u.RecordTirsTentes)
                    .FirstOrDefault());

                // The season column repeats the 16 picks over the season records, so its values
                // come from a separate list and need not match the all-time column.
                GetValeurAAfficher(valeurs_saison_3pts_reussis, valeurs_saison_3pts_reussis_text,
                    recordsActuels.Where(u => u.Record3ptsReussis != null).OrderByDescending(u => u.Record3ptsReussis.Valeur).Select(
                    u => u.Record3ptsReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_3pts_tentes, valeurs_saison_3pts_tentes_text,
                    recordsActuels.Where(u => u.Record3ptsTentes != null).OrderByDescending(u => u.Record3ptsTentes.Valeur).Select(
                    u => u.Record3ptsTentes)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_balles_perdues, valeurs_saison_balles_perdues_text,
                    recordsActuels.Where(u => u.RecordBallesPerdues != null).OrderByDescending(u => u.RecordBallesPerdues.Valeur).Select(
                    u => u.RecordBallesPerdues)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_contres, valeurs_saison_contres_text,
                    recordsActuels.Where(u => u.RecordContres != null).OrderByDescending(u => u.RecordContres.Valeur).Select(
                    u => u.RecordContres)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_evaluation, valeurs_saison_evaluation_text,
                    recordsActuels.Where(u => u.RecordEvaluation != null).OrderByDescending(u => u.RecordEvaluation.Valeur).Select(
                    u => u.RecordEvaluation)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_interceptions, valeurs_saison_interceptions_text,
                    recordsActuels.Where(u => u.RecordInterceptions != null).OrderByDescending(u => u.RecordInterceptions.Valeur).Select(
                    u => u.RecordInterceptions)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_lf_reussis, valeurs_saison_lf_reussis_text,
                    recordsActuels.Where(u => u.RecordLfReussis != null).OrderByDescending(u => u.RecordLfReussis.Valeur).Select(
                    u => u.RecordLfReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_lf_tentes, valeurs_saison_lf_tentes_text,
                    recordsActuels.Where(u => u.RecordLfTentes != null).OrderByDescending(u => u.RecordLfTentes.Valeur).Select(
                    u => u.RecordLfTentes)
                    .FirstOrDefault());

                // Season playing time is also divided by 60 downstream; GetValeurAAfficher detects
                // it by comparing the label reference.
                GetValeurAAfficher(valeurs_saison_minutes, valeurs_saison_minutes_text,
                    recordsActuels.Where(u => u.RecordTempsDeJeu != null).OrderByDescending(u => u.RecordTempsDeJeu.Valeur).Select(
                    u => u.RecordTempsDeJeu)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_passes_decisives, valeurs_saison_passes_decisives_text,
                    recordsActuels.Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).Select(
                    u => u.RecordPassesDecisives)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_points, valeurs_saison_points_text,
                    recordsActuels.Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).Select(
                    u => u.RecordPoints)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_rebonds, valeurs_saison_rebonds_text,
                    recordsActuels.Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).Select(
                    u => u.RecordRebonds)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_rebonds_def, valeurs_saison_rebonds_def_text,
                    recordsActuels.Where(u => u.RecordRebondsDefensifs != null).OrderByDescending(u => u.RecordRebondsDefensifs.Valeur).Select(
                    u => u.RecordRebondsDefensifs)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_rebonds_off, valeurs_saison_rebonds_off_text,
                    recordsActuels.Where(u => u.RecordRebondsOffensifs != null).OrderByDescending(u => u.RecordRebondsOffensifs.Valeur).Select(
                    u => u.RecordRebondsOffensifs)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_tirs_reussis, valeurs_saison_tirs_reussis_text,
                    recordsActuels.Where(u => u.RecordTirsReussis != null).OrderByDescending(u => u.RecordTirsReussis.Valeur).Select(
                    u => u.RecordTirsReussis)
                    .FirstOrDefault());

                GetValeurAAfficher(valeurs_saison_tirs_tentes, valeurs_saison_tirs_tentes_text,
                    recordsActuels.Where(u => u.RecordTirsTentes != null).OrderByDescending(u => u.RecordTirsTentes.Valeur).Select(
                    u => u.RecordTirsTentes)
                    .FirstOrDefault());
            }
        }
        catch (Exception ex)
        {
            Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Récupère le texte et la valeur à afficher pour les performances
    /// </summary>
    /// <param name="tb_valeur"></param>
    /// <param name="tb_text"></param>
    /// <param name="recordsJoueur"></param>
    private void GetValeurAAfficher(ExtendedTextController tb_valeur, ExtendedTextController tb_text,
        LibMETIER.Statistiques.StatistiquesRecordJoueur recordsJoueur)
    {
        // No record for this statistic shows 0; the match label is refreshed through SetText
        // without new text.
        if (recordsJoueur == null)
        {
            tb_valeur.Text = "0";
            tb_text.SetText();
        }
        else
        {
            // The minutes rows are recognized by reference. The value is divided by 60 and rounded
            // to one decimal, so 2130 shows as 35.5. ToString with no argument uses the current
            // culture, so the decimal separator may be a comma.
            if (tb_valeur == valeurs_absolue_minutes || tb_valeur == valeurs_saison_minutes)
            {

                tb_valeur.Text = Math.Round(recordsJoueur.Valeur / 60.0, 1).ToString();
            }
            else
            {
                // Every other statistic shows its raw integer value.
                tb_valeur.Text = recordsJoueur.Valeur.ToString();
            }

            // The match line is shown only when both teams are known: a positive team id and a
            // non-zero opponent id, where the opponent's sign only sets the order of the two
            // teams.
            if (recordsJoueur.IdEquipe > 0 && recordsJoueur.IdEquipeContre != 0)
            {
                // A year of 1900 or earlier, such as that of a default DateTime, is treated as no
                // date, and the match line is left empty.
                if (recordsJoueur.Date.Year > 1900)
                {
                    // Three spaces are added to the current text before the hyperlink text is
                    // built.
                    tb_text.Text += "   ";

                    // "#d" is replaced with the short date pattern of the current localization
                    // culture.
                    string valeur = Localisation.GetStringFromResources("RECORD_COMPLEMENT_DATE").Replace("#d", recordsJoueur.Date.ToString("d", Localisation.CurrentCulture));

                    List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
                    // The display option sets which team fills the #t1 and #t2 tokens. If the
                    // option matches neither case, no team links are added and the text is built
                    // with its tokens left as they are.
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case (int)OptionsAffichage_TYPEdata.NOM_EQUIPE:
                            // A negative opponent id swaps the slots, and Math.Abs recovers the
                            // real id. With IdEquipe 5 and IdEquipeContre -12, team 12 becomes #t1
                            // and team 5 becomes #t2.
                            if (recordsJoueur.IdEquipeContre < 0)
                            {
                                AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur.IdEquipe, ref hyperlinks, true);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t1", Math.Abs(recordsJoueur.IdEquipeContre), ref hyperlinks, true);
                            }
                            else
                            {
                                AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur.IdEquipe, ref hyperlinks, true);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur.IdEquipeContre, ref hyperlinks, true);
                            }
                            break;
                        case (int)OptionsAffichage_TYPEdata.DOMICILE_EXTERIEUR:
                            // This mode uses the opposite placement: a negative opponent id puts
                            // the player's team in #t1, and a positive one puts it in #t2.
                            if (recordsJoueur.IdEquipeContre < 0)
                            {
                                AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur.IdEquipe, ref hyperlinks, true);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t2", Math.Abs(recordsJoueur.IdEquipeContre), ref hyperlinks, true);
                            }
                            else
                            {
                                AffichageDesHyperlinks.AjouterUneEquipe("#t2", recordsJoueur.IdEquipe, ref hyperlinks, true);
                                AffichageDesHyperlinks.AjouterUneEquipe("#t1", recordsJoueur.IdEquipeContre, ref hyperlinks, true);
                            }
                            break;

                    }

                    // Builds the label from the localized pattern and the team links collected
                    // above.
                    tb_text.GetXamlHyperlink(valeur, hyperlinks);
                }
                else
                {
                    // A missing date empties the label, so text from an earlier selection is not
                    // left behind.
                    tb_text.Text = string.Empty;
                    tb_text.SetText();
                }
            }
            else
            {
                // An unknown team empties the label the same way.
                tb_text.Text = string.Empty;
                tb_text.SetText();
            }
        }
    }

    /// <summary>
    /// Modifier la taille en fonction de la résolution
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    #endregion

    #region IPageJoueur

    /// <summary>
    /// Retourne l'identifiant du joueur en cours d'affichage
    /// </summary>
    /// <returns></returns>
    public int GetIdJoueur()
    {
        // Requires one of the Update overloads to have run first, since _joueur is set only there.
        return _joueur.EtatCivil.IdJoueur;
    }

    #endregion

    #region IPageBPM

    /// <summary>
    /// Nom de la page
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Fixed identifier of this page, returned instead of the default type name.
        return "records_joueur";
    }

    /// <summary>
    /// Indique si la page peut être retirée de la grille centrale
    /// </summary>
    /// <returns></returns>
    public bool CanBeRemovedFromGridCenter()
    {
        // The page can always be taken out of the central grid.
        return true;
    }

    #endregion

}
