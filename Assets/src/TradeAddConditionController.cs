/*
 * A Unity dialog that adds one condition, either a player or a draft pick, from team _idt to a
 * multi-team trade, sending it to a chosen partner team. Init localises the labels and builds the
 * destination list from the trade's other participants, keeping a parallel array of team ids. It
 * also defines the columns of both grids and offers the two condition types. Changing the type
 * fills the player grid or the pick grid. Validating reads the selected row's object, turns the
 * destination combo index into a team id and calls the trade's add method. Init must run before
 * any handler, since the handlers read _trade, _idt and _CorrespondanceEquipe, which only Init
 * sets.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TradeAddConditionController : MonoBehaviour
{
    public ComboBox comboBox1;
    public ExtendedTextController textBlock1;
    public ExtendedButton annuler_condition;
    public ExtendedButton valider_condition;
    public ExtendedTextController label_dest;
    public ComboBox comboBox_equipe;
    public Datagrid dataGrid_joueurs;
    public Datagrid dataGrid_picks;

    private Trade_NBA _trade;
    /// <summary>
    /// Team whose players and picks are listed; it is also passed as the giving side to
    /// AjouterJoueur and AjouterDraft.
    /// </summary>
    private int _idt;
    /// <summary>
    /// Suffix appended to several localisation keys for tooltips. It stays empty until Init derives
    /// it from the team's Sexe, so the base keys are used before then.
    /// </summary>
    private string femme = string.Empty;
    /// <summary>
    /// Runs parallel to comboBox_equipe's items: entry i holds the team id whose short name is
    /// shown as item i. It has one or two entries depending on how many other teams are in the
    /// trade.
    /// </summary>
    private int[] _CorrespondanceEquipe;
    /// <summary>
    /// Owner dialog, notified through fermerAjouterJoueur when this dialog closes, with true on a
    /// confirmed add and false on cancel.
    /// </summary>
    private SendTradeController _reference;

    /// <summary>
    /// Rebuilt from scratch on every remplirJoueurs call, holding the same objects that were
    /// attached to the player grid rows.
    /// </summary>
    public List<ListPlayerTeam> _Data { get; set; }
    public List<ListDatagridPicks> _DataPicks { get; set; }


    /// <summary>
    /// Sets up the dialog for one trade and one giving team. The whole body sits in a try block, so
    /// a failing lookup is logged and leaves the dialog only partly set up, for example with no
    /// grid columns.
    /// </summary>
    public void Init(Trade_NBA trade, int idt, SendTradeController _ref)
    {
        _trade = trade;
        _reference = _ref;
        _idt = idt;

        try
        {
            textBlock1.Text = Localisation.GetStringFromResources("TRADE_CONDITION_TITRE_AJOUTER");
            annuler_condition.SetText(Localisation.GetStringFromResources("TACTIQUE_ANNULER"));
            valider_condition.SetText(Localisation.GetStringFromResources("VALIDER"));

            // Validation starts disabled and is enabled when a player row is selected or when the
            // pick list is shown.
            valider_condition.IsEnabled = false;

            // Looks up the giving team by id, so an unknown id fails here before any destination
            // is built.
            femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(_idt).Sexe);

            #region DestinationChoice

            // Two slots by default for a three-team trade. The branches below shrink both arrays
            // to one slot when only one other team has a positive id.
            string[] choix = new string[2];
            _CorrespondanceEquipe = new int[2];
            int selection = 0;

            // Finds which of the trade's three slots is the giving team and lists the other slots
            // whose id is positive, in slot order. Example: Idt1 == idt, Idt2 = 5, Idt3 = 0 gives
            // choix = {name of 5} and _CorrespondanceEquipe = {5}.
            if (_trade.Idt1 == idt)
            {
                if (_trade.Idt2 > 0 && _trade.Idt3 > 0)
                {
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt2);
                    _CorrespondanceEquipe[0] = _trade.Idt2;
                    choix[1] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt3);
                    _CorrespondanceEquipe[1] = _trade.Idt3;
                    selection = 0;
                }
                else if (_trade.Idt2 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt2);
                    _CorrespondanceEquipe[0] = _trade.Idt2;
                    selection = 0;
                }
                else if(_trade.Idt3 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt3);
                    _CorrespondanceEquipe[0] = _trade.Idt3;
                    selection = 0;
                }
            }
            else if (_trade.Idt2 == idt)
            {
                if (_trade.Idt1 > 0 && _trade.Idt3 > 0)
                {
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt1);
                    _CorrespondanceEquipe[0] = _trade.Idt1;
                    choix[1] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt3);
                    _CorrespondanceEquipe[1] = _trade.Idt3;
                    selection = 0;
                }
                else if (_trade.Idt1 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt1);
                    _CorrespondanceEquipe[0] = _trade.Idt1;
                    selection = 0;
                }
                else if (_trade.Idt3 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt3);
                    _CorrespondanceEquipe[0] = _trade.Idt3;
                    selection = 0;
                }
            }
            else if(_trade.Idt3 == idt)
            {
                if (_trade.Idt2 > 0 && _trade.Idt1 > 0)
                {
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt1);
                    _CorrespondanceEquipe[0] = _trade.Idt1;
                    choix[1] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt2);
                    _CorrespondanceEquipe[1] = _trade.Idt2;
                    selection = 0;
                }
                else if (_trade.Idt2 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt2);
                    _CorrespondanceEquipe[0] = _trade.Idt2;
                    selection = 0;
                }
                else if (_trade.Idt1 > 0)
                {
                    choix = new string[1];
                    _CorrespondanceEquipe = new int[1];
                    choix[0] = Equipes_SVC.RechercherNomCourtEquipe(_trade.Idt1);
                    _CorrespondanceEquipe[0] = _trade.Idt1;
                    selection = 0;
                }
            }

            // Only the label caption is set here; the destination names themselves go into
            // comboBox_equipe further down.
            label_dest.Text = Localisation.GetStringFromResources("TRADE_DESTINATION") + Localisation.GetColon();

            #endregion

            // Both grids start hidden; one of them becomes visible only once a condition type is
            // applied through comboBox1_SelectionChanged.
            dataGrid_joueurs.gameObject.SetActive(false);
            dataGrid_picks.gameObject.SetActive(false);

            #region dataGrid Joueurs

            dataGrid_joueurs.gameController = GameController.This;
            dataGrid_joueurs.ClearColumns();

            // The column order must match the order of cells added per row in remplirJoueurs:
            // name, position, height, flag, age, salary, remaining years, level stars. A mismatch
            // would put values under the wrong headers.
            dataGrid_joueurs.AddColumn("columnName", Localisation.GetStringFromResources("LISTE_NOM"), Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + femme), true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 120f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnPosition", Localisation.GetStringFromResources("LISTE_POSTE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 85f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnHeight", Localisation.GetStringFromResources("LISTE_TAILLE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR" + femme), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 50f, true, SortType.Descending, true);
            dataGrid_joueurs.AddColumn("columnNationality", Localisation.GetStringFromResources("LISTE_NAT"), Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR" + femme), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnAge", Localisation.GetStringFromResources("LISTE_AGE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_AGE_JOUEUR" + femme), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnSalary", Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnYearsContract", Localisation.GetStringFromResources("TRADE_CONDITION_ADD_JOUEUR_ANNEE"), Localisation.GetStringFromResources("TRADE_CONDITION_ADD_JOUEUR_ANNEE_TOOL"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            dataGrid_joueurs.AddColumn("columnLevel", Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR"), Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X" + femme), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);

            #endregion

            #region dataGrid Picks

            dataGrid_picks.gameController = GameController.This;
            dataGrid_picks.ClearColumns();

            // The column order must match the cells added in remplirPicks: year, round, original
            // team logo, original team short name. The logo column has no header text.
            dataGrid_picks.AddColumn("columnYear", Localisation.GetStringFromResources("TRADE_DRAFT_ANNEE"), Localisation.GetStringFromResources("TRADE_DRAFT_ANNEE_TOOL"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, false);
            dataGrid_picks.AddColumn("columnRound", Localisation.GetStringFromResources("TRADE_DRAFT_TOUR"), Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL"), true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
            dataGrid_picks.AddColumn("columnTeamLogo", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, false);
            dataGrid_picks.AddColumn("columnTeam", Localisation.GetStringFromResources("TRADE_DRAFT_EQUIPE"), Localisation.GetStringFromResources("TRADE_DRAFT_EQUIPE_TOOL"), true, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 0f, true, SortType.Ascending, false);

            #endregion

            #region ComboBox combobox1

            // Item 0 is the player condition and item 1 the pick condition. Both
            // comboBox1_SelectionChanged and valider_condition_MouseDown branch on exactly these
            // indices, so reordering them would swap behaviour.
            comboBox1.ClearItems();
            string[] list_condition = new string[2];
            list_condition[0] = Localisation.GetStringFromResources("TRADE_JOUEUR");
            list_condition[1] = Localisation.GetStringFromResources("TRADE_PICK");
            List<ComboBox.OptionData> optionDataList1 = new List<ComboBox.OptionData>();

            for (int index = 0; index < list_condition.Length; ++index)
                optionDataList1.Add(new ComboBox.OptionData(list_condition[index])
                {
                    isSelected = index == 0
                });

            comboBox1.AddItems(optionDataList1);

            #endregion

            #region ComboBox comboBox2

            comboBox_equipe.ClearItems();
            List<ComboBox.OptionData> optionDataList2 = new List<ComboBox.OptionData>();

            // selection is 0 in every branch above, so the first listed destination starts
            // selected.
            for (int index = 0; index < choix.Length; ++index)
                optionDataList2.Add(new ComboBox.OptionData(choix[index])
                {
                    isSelected = index == selection
                });

            comboBox_equipe.AddItems(optionDataList2);

            #endregion
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Adds the selected player or pick to the trade and closes the dialog. Any missing choice
    /// instead shows an error popup and keeps the dialog open.
    /// </summary>
    public void valider_condition_MouseDown()
    {
        try
        {
            // Both a destination and a condition type are needed. The destination index is used
            // directly to read _CorrespondanceEquipe below.
            if (comboBox_equipe.SelectedIndex > -1 && comboBox1.SelectedIndex > -1)
            {
                if (comboBox1.SelectedIndex == 0)//Joueur
                {
                    if (dataGrid_joueurs.SelectedIndex > -1)
                    {
                        var jgt = (ListPlayerTeam)dataGrid_joueurs.SelectedRow.AssociatedObject;
                        // The player id comes from the row's attached object. The receiving team
                        // is the id at the same index as the selected destination name, for
                        // example index 1 with map {3, 7} sends the player to team 7.
                        _trade.AjouterJoueur(((JoueurEtatCivil)jgt.Joueur.EtatCivil).IdJoueur, _idt, _CorrespondanceEquipe[comboBox_equipe.SelectedIndex]);
                        // Closes only after the trade has been changed; if AjouterJoueur throws,
                        // the catch logs it and the dialog stays open.
                        _reference.fermerAjouterJoueur(true, gameObject);
                    }
                    else
                        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_MESSAGE_CHOICE_JOUEUR"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                }
                else
                {
                    if (dataGrid_picks.SelectedIndex > -1)
                    {
                        var pick = (ListDatagridPicks)dataGrid_picks.SelectedRow.AssociatedObject;
                        // The pick is identified by its DraftPick id, with the same source and
                        // destination mapping as the player case.
                        _trade.AjouterDraft(pick.DraftPickObjet.id, _idt, _CorrespondanceEquipe[comboBox_equipe.SelectedIndex]);
                        _reference.fermerAjouterJoueur(true, gameObject);
                    }
                    else
                        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_MESSAGE_CHOICE_DRAFT"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
                }
            }
            else
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_MESSAGE_CHOICE_NULL"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void annuler_condition_MouseDown()
    {
        // Closes with false and leaves the trade untouched.
        _reference.fermerAjouterJoueur(false, gameObject);
    }

    /// <summary>
    /// Rebuilds the matching grid on every change, so rows reflect the trade's current content each
    /// time the type is switched.
    /// </summary>
    public void comboBox1_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
        if (comboBox1.SelectedIndex == 0)
            remplirJoueurs();
        else
            remplirPicks();
    }

    /// <summary>
    /// Enables validation for any selection event without checking the index. Validation itself
    /// still checks dataGrid_joueurs.SelectedIndex.
    /// </summary>
    public void dataGrid_joueurs_SelectionChanged(int index, object associatedObject)
    {
        valider_condition.IsEnabled = true;
    }

    /// <summary>
    /// Shows the player grid, hides the pick grid and refills rows and _Data from the giving team's
    /// roster.
    /// </summary>
    private void remplirJoueurs()
    {
        dataGrid_picks.gameObject.SetActive(false);
        dataGrid_joueurs.gameObject.SetActive(true);

        // Clears old rows first so repeated calls do not duplicate players.
        dataGrid_joueurs.ClearRows();

        _Data = new List<ListPlayerTeam>();

        try
        {
            List<int> joueurs = Joueurs_SVC.RechercherJoueursIdEquipe(_idt);
            for (int i = 0; i < joueurs.Count; i++)
            {
                // Skips players already in this trade and players for whom
                // rechercherContratSigneJoueur returns a non-null result. An empty roster leaves
                // the grid empty.
                if (!_trade.IsJoueurPresent(joueurs[i]) && Contrats_SVC.rechercherContratSigneJoueur(joueurs[i]) == null)
                {
                    ListPlayerTeam jgt = new ListPlayerTeam(joueurs[i], 0, 0, false, false);
                    RowData rowData = dataGrid_joueurs.AddRow(jgt);

                    // Each text cell gets a display string and also an underlying value, such as
                    // the numeric age beside its string form.
                    rowData.AddCellText(jgt.NomComplet, false, jgt.NomComplet);
                    rowData.AddCellText(jgt.Poste, false, jgt.Joueur.Aptitudes.AptitudePrincipale);
                    rowData.AddCellText(jgt.Taille, false, ((JoueurEtatCivil)jgt.Joueur.EtatCivil).Taille);
                    rowData.AddCellImageFlag(jgt.PaysObjet, Styles.LogoSize.Normal);
                    rowData.AddCellText(jgt.Age.ToString(), false, jgt.Age);
                    rowData.AddCellText(jgt.SalaireAnnuelString, false, jgt.SalaireAnnuel);
                    rowData.AddCellText(jgt.AnneeRestante.ToString(), false, jgt.AnneeRestante);
                    rowData.AddCellStars(jgt.Level, jgt.ShowLevel, jgt.TooltipLevel, jgt.TextErrorLevel);

                    _Data.Add(jgt);
                }
            }
            // Sorts by the first column, the name, ascending once all rows are added.
            dataGrid_joueurs.SetSorting(0, SortType.Ascending);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shows the pick grid and enables validation at once, even when no pick is listed. Pressing
    /// validate without a selected row then shows the draft error popup.
    /// </summary>
    private void remplirPicks()
    {
        dataGrid_picks.gameObject.SetActive(true);
        dataGrid_joueurs.gameObject.SetActive(false);
        valider_condition.IsEnabled = true;

        // Clears previous rows so switching back and forth does not duplicate picks.
        dataGrid_picks.ClearRows();

        _DataPicks = new List<ListDatagridPicks>();

        try
        {
            List<DraftPick> picks = Drafts_SVC.rechercherDraftPickFromIdtNouveaux(_idt);
            for (int i = 0; i < picks.Count; i++)
            {
                // Keeps picks whose year is before the current game year plus 3, for example years
                // up to Y+2 when the current year is Y, and drops picks already in the trade.
                if (picks[i].annee < Partie_Memoire.DateActuelle.Year + 3 && !_trade.IsPickPresent(picks[i]))
                {
                    ListDatagridPicks pick = new ListDatagridPicks(picks[i]);
                    RowData rowData = dataGrid_picks.AddRow(pick);

                    rowData.AddCellText(pick.DraftPickObjet.annee.ToString(), false, pick.DraftPickObjet.annee);
                    rowData.AddCellText(pick.DraftPickObjet.tour.ToString(), false, pick.DraftPickObjet.tour);
                    rowData.AddCellImageTeam(pick.EquipeInitiale, Styles.LogoSize.Normal);
                    // The team columns show the pick's EquipeInitiale rather than the giving team.
                    rowData.AddCellText(pick.EquipeInitiale.NomCourtEquipe, false, pick.EquipeInitiale.NomCourtEquipe);

                    _DataPicks.Add(pick);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Returns a fixed identifier for this dialog instead of the default type name.
    /// </summary>
    public override string ToString()
    {
        return "ajouter_condition_trade";
    }
}
