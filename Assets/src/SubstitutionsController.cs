/*
 * Drives the in-match substitution panel for one team. A grid lists every player with a position
 * combobox and live stats, and the user chooses who fills the five starting slots. Init builds the
 * columns and calls Remplir, which rebuilds the rows when the roster order changes and otherwise
 * only refreshes values through UpdateDatas. Picking a slot swaps ranks between rows, re-sorts the
 * grid and calls button_valider_Click. Once slots 0 to 4 each hold exactly one player, that method
 * stores the differences from the current roster as pending changes on the match score.
 * RefreshTextWarning turns the grid state into a red error band and a yellow pending band, and its
 * result decides whether the panel may close.
 */
using LibMETIER.IHM;
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Design;
using UnityEngine;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibCONSTANTES.IHM;
using UnityEngine.UI;

public class SubstitutionsController : MonoBehaviour, IPageBPM, IPageMatch, IDisposable
{
    #region attributes 

    #region attributes of the UI controller
    public ExtendedTextController titleWindow;
    public Image backgroundWarning;
    public Image backgroundError;
    public ExtendedTextController textError;
    public Datagrid datagrid;
    public ExtendedTextController textWarning;
    public ExtendedButton button_reset;
    public ComboBox combobox_button_substitution;
    /// <summary>
    /// When true, the next Remplir rebuilds every row even if the roster order is unchanged;
    /// Remplir resets it to false after a rebuild.
    /// </summary>
    public bool forcer_rafraichissement;
    #endregion

    #region attributes of the controlled object

    /// <summary>
    /// The six combobox entries, in order: combobox index 0 to 4 are the five starting slots and
    /// index 5 means the bench, so each row's SelectedIndex doubles as its slot.
    /// </summary>
    private List<Tuple<string, byte>> _listePostes;
    private MatchJoue _match;
    /// <summary>
    /// Row elements in roster order, filled during a rebuild; ComboBox_SelectionChanged searches it
    /// to find the player who already holds a slot.
    /// </summary>
    private List<ListeJoueurMatchJoue> _Data { get; set; }
    private int _indexEquipe;
    /// <summary>
    /// Pending (player id, slot) pairs built by button_valider_Click; the same list object is
    /// stored on the match score.
    /// </summary>
    private List<TupleSubstitutePlayer> _nouveauxPostes;
    /// <summary>
    /// Player ids in roster order at the last rebuild; Remplir compares them with the live roster
    /// to decide between a full rebuild and a value-only update.
    /// </summary>
    private List<int> _orderPlayers;
    /// <summary>
    /// Suffix appended to resource keys so that labels match the team's sex.
    /// </summary>
    private string femme;
    private float _wantedWidth = 500;
    private float _wantedHeight = 500;

    #endregion

    public float WantedWidth { get => _wantedWidth; set => _wantedWidth = value; }
    public float WantedHeight { get => _wantedHeight; set => _wantedHeight = value; }

    #endregion

    #region Initializations
    /// <summary>
    /// Must run before any other member, because Remplir and the handlers dereference _match and
    /// the lists created here.
    /// </summary>
    public void Init(MatchJoue _mj, int index_equipe)
    {
        _match = _mj;
        _indexEquipe = index_equipe;
        titleWindow.SetText(Localisation.GetStringFromResources("GAME_SUBSTITUTION"), true, true);
        // Registers CloseBloc, so closing the block runs the same validation and commit as the
        // validate button.
        GetComponent<BlocGameController>().MethodToCallOnClose = CloseBloc;

        button_reset.SetText(Localisation.GetStringFromResources("BOUTON_RESET"), true);


        _listePostes = new List<Tuple<string, byte>>()
        {
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_1") , 1),
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_2") , 2),
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_3") , 3),
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_4") , 4),
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_5") , 5),
            new Tuple<string, byte>(Localisation.GetStringFromResources("POSTE_6") , 6),

        };

        // Starts with no pending changes; this only resets the local list, and the match score
        // keeps whatever it already holds until a commit or a reset.
        _nouveauxPostes = new List<TupleSubstitutePlayer>();

        textWarning.Text = Localisation.GetStringFromResources("MATCH_REMPLACEMENT_EN_ATTENTE");
        textWarning.gameObject.SetActive(false);
        backgroundWarning.gameObject.SetActive(false);

        // The suffix is taken from the team at index 0, not from _indexEquipe, and is used for
        // every gendered key on this panel.
        femme = Design_SVC.RechercherStringSexe(_mj.Equipes[0].ObjetEquipe.Sexe);
        datagrid.gameController = GameController.This;
        // Columns are added in a fixed order that gives the cell indices used later: 0 position
        // combobox, 1 jersey, 2 name, 3 state, 4 natural position, 5 points, 6 fouls, 7 fatigue, 8
        // hot or cold, 9 comments.
        datagrid.ClearColumns();
        datagrid.AddColumn("columnPosition", Localisation.GetStringFromResources("LIST_MATCH_1"), Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme), false, Assets.Scripts.UIElements.SizeTypes.Custom, 90, 0, true, SortType.Ascending, true);
        datagrid.AddColumn("columnJersey", Localisation.GetStringFromResources("SHIRTS_COLUMN"), Localisation.GetStringFromResources("SHIRTS_COLUMN"), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 40, true, SortType.Ascending, true);
        datagrid.AddColumn("columnName", Localisation.GetStringFromResources("COMPOSITION_NOM"), Localisation.GetStringFromResources("COMPOSITION_NOM"), false, Assets.Scripts.UIElements.SizeTypes.Star, 0, 160, true, SortType.Ascending, true);
        datagrid.AddColumn("columnState", String.Empty, String.Empty, false, Assets.Scripts.UIElements.SizeTypes.Custom, 40, 0, true, SortType.Ascending, true);
        datagrid.AddColumn("columnPositionPlayer", Localisation.GetStringFromResources("LIST_MATCH_1"), Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 85, true, SortType.Ascending, true);
        datagrid.AddColumn("columnPoints", Localisation.GetStringFromResources("CARRIERE_3"), Localisation.GetStringFromResources("CARRIERE_T_3"), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 40, true, SortType.Ascending, true);
        datagrid.AddColumn("columnFouls", Localisation.GetStringFromResources("STATS_FAUTES"), Localisation.GetStringFromResources("STATS_FAUTES"), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        datagrid.AddColumn("columnShape", Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"), Localisation.GetStringFromResources("FATIGUE_JOUEUR" + femme), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 40, true, SortType.Ascending, true);
        datagrid.AddColumn("columnHotCold", String.Empty, String.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 30, true, SortType.Ascending, true);
        datagrid.AddColumn("columnComments", Localisation.GetStringFromResources("GAME_COMMENT_PLAYER"), Localisation.GetStringFromResources("GAME_COMMENT_PLAYER_TOOLTIP" + femme), false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 120, true, SortType.Ascending, true);
        Remplir();
    }

    #endregion

    #region Filling

        public void Remplir()
    {
        try
        {
            // Width of the fouls cell: 54 under five-foul rules and 65 otherwise, later multiplied
            // by 1.5, so the image gets 81 or 97.5.
            float column_width = _match.CompetitionDuMatch.Regles.Faute_max == 5 ? 54 : 65;
            // A full rebuild happens when it is forced, on the first call, when the grid is empty,
            // or when the live player ids differ from _orderPlayers in content or order. For
            // example, a roster reordered from [7, 3, ...] to [3, 7, ...] triggers a rebuild.
            if (forcer_rafraichissement || _orderPlayers == null || datagrid.Rows.Count == 0 || !_orderPlayers.SequenceEqual(_match.Equipes[_indexEquipe].Joueurs.Select(u => u.ObjetJoueur.EtatCivil.IdJoueur).ToList()))
            {
                // A rebuild discards any combobox choices that were not committed, because every
                // row is recreated from its roster index.
                datagrid.ClearRows();
                _orderPlayers = new List<int>();
                _Data = new List<ListeJoueurMatchJoue>();
                for (int i = 0; i < _match.Equipes[_indexEquipe].Joueurs.Count; i++)
                {
                    // Roster indices 0 to 4 become ranks 0 to 4; every later player gets rank 5,
                    // so all bench players share one rank.
                    ListeJoueurMatchJoue element = new ListeJoueurMatchJoue(_match.Equipes[_indexEquipe].Joueurs[i], i < 5 ? i : 5);
                    List<ComboBox.OptionData> data_content = new List<ComboBox.OptionData>();
                    int idx = i;
                    if (idx > 4)
                    {
                        idx = 5;
                    }
                    for (int t = 0; t < _listePostes.Count; t++)
                    {
                        // Each option carries the row element as its tag, which
                        // ComboBox_SelectionChanged reads back to know which player changed.
                        data_content.Add(new ComboBox.OptionData(_listePostes[t].Item1, null, element, null) { isSelected = t == idx });
                    }

                    RowData row = datagrid.AddRow(element);
                    // The element keeps its row, so that rank changes can update its combobox cell
                    // without searching the grid.
                    element.AssociatedRow = row;

                    bool enableCombobox = ShouldComboboxBeEnabled(element);
                    // The combobox must be the first cell, because the validation and swap code
                    // read Cells[0] as a combobox.
                    row.AddCellCombobox(data_content, idx, null, ComboBox_SelectionChanged, ControlWidth.Custom, 70, true, enableCombobox);

                    row.AddCellText(element.ObjetJoueurMatchJoue.Maillot.ToString());
                    row.AddCellText(element.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.NomComplet, false, null, true);
                    row.AddCellStatePlayer(element.ObjetJoueurMatchJoue, 0, 0);
                    row.AddCellText(Joueurs_SVC.GetPosteString(element.ObjetJoueurMatchJoue.ObjetJoueur.Aptitudes), false, null, true);
                    row.AddCellText(element.ObjetJoueurMatchJoue.Stats.Points.ToString());
                    row.AddCellImage(GetTextureFouls(element.ObjetJoueurMatchJoue, _match), element.ObjetJoueurMatchJoue.Stats.Fautes, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 20, column_width * 1.5f);
                    // Fatigue is rounded to a whole percent, so 73.6 shows as "74%".
                    row.AddCellText(Math.Round(element.ObjetJoueurMatchJoue.Fatigue, 0).ToString() + "%", false, null, true, element.ObjetJoueurMatchJoue.Brush_Fatigue);
                    row.AddCellImage(GetTextureHotCold(element.ObjetJoueurMatchJoue, _match), null, Assets.Scripts.UIElements.SizeTypes.Custom, Assets.Scripts.UIElements.SizeTypes.Custom, 20, 20);
                    row.AddCellText(GetCommentsPlayer(element.ObjetJoueurMatchJoue, _match, femme), false, null, true);
                    // The ids are recorded in the same order as the rows, which the comparison in
                    // the rebuild condition relies on.
                    _orderPlayers.Add(element.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.IdJoueur);
                    _Data.Add(element);
                }

                forcer_rafraichissement = false;


                SetSubstitutionButtonState();
            }
            else
            {
                UpdateDatas();
            }

            // Runs on both the rebuild path and the update path so the error and pending bands
            // always match the current grid.
            RefreshTextWarning();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    private bool ShouldComboboxBeEnabled(ListeJoueurMatchJoue element)
    {
        // Starters can always be moved. A bench player's combobox is locked only when that player
        // is both expelled and has Blesse equal to 2.
        return element.RangJoueur < 5 || (!(element.ObjetJoueurMatchJoue.IsExpulse && element.ObjetJoueurMatchJoue.Blesse == 2));
    }

    /// <summary>
    /// Reads the pending list of the user's team (_match.UserId), not _indexEquipe, and shows half
    /// its size on the button badge.
    /// </summary>
    public void SetSubstitutionButtonState()
    {
        try
        {
            if (_match.Score.Changement[_match.UserId].Count > 0)
            {
                // Every two pending entries count as one substitution, so four entries show "2".
                combobox_button_substitution.SetNotification(_match.Score.Changement[_match.UserId].Count == 0 ? null : (_match.Score.Changement[_match.UserId].Count / 2).ToString(), GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
                string femme = Design_SVC.RechercherStringSexe(_match.Equipes[_match.UserId].ObjetEquipe.Sexe);
                int switchableAmount = _match.Score.Changement[_match.UserId].Count / 2;
                // With more than one substitution, the plural tooltip has #nb replaced by the
                // count; otherwise the singular tooltip is used.
                if (switchableAmount > 1)
                {
                    combobox_button_substitution.Tooltip = Localisation.GetStringFromResources("GAME_SUBSTITUTION_TOOLTIP_PENDING_X" + femme).Replace("#nb", switchableAmount.ToString());
                }
                else
                {
                    combobox_button_substitution.Tooltip = Localisation.GetStringFromResources("GAME_SUBSTITUTION_TOOLTIP" + femme);
                }
            }
            else
            {
                // With nothing pending, the badge is removed and the neutral tooltip, without the
                // sex suffix, is restored.
                combobox_button_substitution.SetNotification(null, null, null);
                combobox_button_substitution.Tooltip = Localisation.GetStringFromResources("GAME_SUBSTITUTION_TOOLTIP");
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    /// <summary>
    /// Hides the substitution combobox button only when validation passes; on failure it stays
    /// visible and the error band explains why.
    /// </summary>
    public void CloseBloc(RectTransform rect, object controller, object tag)
    {
        if (button_valider_Click())
        {
            combobox_button_substitution.Hide();
        }
    }

    /// <summary>
    /// Morale of 80 or more shows the on-fire icon and 20 or less the cold icon; values between
    /// give null, leaving the cell empty.
    /// </summary>
    public static Texture GetTextureHotCold(JoueurMatchJoue element, MatchJoue game)
    {
        if (element.Moral >= 80)
        {
            return GameController.This.Sprites.Game_player_onfire.texture;
        }
        if (element.Moral <= 20)
        {
            return GameController.This.Sprites.Game_player_cold.texture;
        }
        return null;
    }

    public static string GetCommentsPlayer(JoueurMatchJoue element, MatchJoue game, string femme)
    {
        return element.GetCommentsPlayer(femme);
    }

    /// <summary>
    /// Picks the foul gauge that matches the competition's foul limit: a limit of 6 uses the
    /// six-step sprites, and any other limit uses the five-step ones.
    /// </summary>
    public static Texture GetTextureFouls(JoueurMatchJoue element, MatchJoue _match)
    {
        switch (_match.CompetitionDuMatch.Regles.Faute_max)
        {
            case 6:
                switch (element.Stats.Fautes)
                {
                    // Foul counts with no matching case fall to default and show the zero-foul
                    // sprite, for example 7 fouls under six-foul rules.
                    default:
                    case 0: return GameController.This.Sprites.foul_0_6.texture;
                    case 1: return GameController.This.Sprites.foul_1_6.texture;
                    case 2: return GameController.This.Sprites.foul_2_6.texture;
                    case 3: return GameController.This.Sprites.foul_3_6.texture;
                    case 4: return GameController.This.Sprites.foul_4_6.texture;
                    case 5: return GameController.This.Sprites.foul_5_6.texture;
                    case 6: return GameController.This.Sprites.foul_6_6.texture;
                }
            default:
            case 5:
                switch (element.Stats.Fautes)
                {
                    // Same fallback on the five-foul scale: any count other than 0 to 5 shows
                    // foul_0_5.
                    default:
                    case 0: return GameController.This.Sprites.foul_0_5.texture;
                    case 1: return GameController.This.Sprites.foul_1_5.texture;
                    case 2: return GameController.This.Sprites.foul_2_5.texture;
                    case 3: return GameController.This.Sprites.foul_3_5.texture;
                    case 4: return GameController.This.Sprites.foul_4_5.texture;
                    case 5: return GameController.This.Sprites.foul_5_5.texture;
                }
        }
    }

    #endregion

    #region Filling (updating) and refreshing datas

    /// <summary>
    /// Mise à jour des données sans modification des joueurs
    /// </summary>
    public void UpdateDatas()
    {
        try
        {

            // Skipped while the panel is hidden, so values are only pushed to visible cells.
            if (this.gameObject.activeInHierarchy)
            {
                for (int i = 0; i < datagrid.Rows.Count; i++)
                {
                    ListeJoueurMatchJoue element = (ListeJoueurMatchJoue)datagrid.Rows[i].AssociatedObject;
                    // Cell indices here must match the column order set in Init and the cell order
                    // added in Remplir. Jersey, name and natural position are not refreshed.
                    CellDataCombobox cell = (CellDataCombobox)datagrid.Rows[i].Cells[0];

                    bool enableCombobox = ShouldComboboxBeEnabled(element);
                    // The combobox is redrawn only when its enabled state actually flips, which
                    // avoids a redraw of every row on each update.
                    if (enableCombobox != cell.IsEnabled)
                    {
                        cell.IsEnabled = enableCombobox;
                        cell.RefreshButton();
                    }

                    ((CellDataState)datagrid.Rows[i].Cells[3]).SetValue(element.ObjetJoueurMatchJoue, true);
                    ((CellDataImage)datagrid.Rows[i].Cells[6]).SetValues(GetTextureFouls(element.ObjetJoueurMatchJoue, _match), true);
                    ((CellDataText)datagrid.Rows[i].Cells[7]).SetValues(Math.Round(element.ObjetJoueurMatchJoue.Fatigue, 0).ToString() + "%", false, element.ObjetJoueurMatchJoue.Fatigue, element.ObjetJoueurMatchJoue.Brush_Fatigue, true);
                    ((CellDataText)datagrid.Rows[i].Cells[5]).SetValues(element.ObjetJoueurMatchJoue.Stats.Points.ToString(), false, element.ObjetJoueurMatchJoue.Stats.Points, true);
                    ((CellDataImage)datagrid.Rows[i].Cells[8]).SetValues(GetTextureHotCold(element.ObjetJoueurMatchJoue, _match), true);
                    ((CellDataText)datagrid.Rows[i].Cells[9]).SetValues(GetCommentsPlayer(element.ObjetJoueurMatchJoue, _match, femme), false, null, true);

                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }

    #endregion

    #region Button events

    public void StopRefresh()
    {
        
    }

    /// <summary>
    /// Commits the grid to the match only when the five starting slots are each taken exactly once.
    /// Then, valid or not, it refreshes the button and returns the RefreshTextWarning result.
    /// </summary>
    public bool button_valider_Click(bool displayPopups = true)
    {
        try
        {
            // Only rows whose combobox cell has a created game object are counted.
            List<CellCombobox> postes = datagrid.Rows.Where(u => u.Cells[0].gameObjectAssociated != null).Select(u => (CellCombobox)u.Cells[0].gameObjectAssociated).ToList();
            // The nested checks require exactly one combobox on each of indices 0 to 4. If any
            // slot is empty or doubled, nothing is committed and the previous pending list stays
            // on the match.
            if (postes.Where(u => (u.comboBoxController.SelectedIndex == 0)).Count() == 1)
            {
                if (postes.Where(u => (u.comboBoxController.SelectedIndex == 1)).Count() == 1)
                {
                    if (postes.Where(u => (u.comboBoxController.SelectedIndex == 2)).Count() == 1)
                    {
                        if (postes.Where(u => (u.comboBoxController.SelectedIndex == 3)).Count() == 1)
                        {
                            if (postes.Where(u => (u.comboBoxController.SelectedIndex == 4)).Count() == 1)
                            {
                                _nouveauxPostes = new List<TupleSubstitutePlayer>();
                                for (int i = 0; i < datagrid.Rows.Count; i++)
                                {
                                    ListeJoueurMatchJoue element = (ListeJoueurMatchJoue)datagrid.Rows[i].AssociatedObject;
                                    int id = Convert.ToInt32(element.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.IdJoueur);
                                    byte poste = (byte)((CellDataCombobox)datagrid.Rows[i].Cells[0]).SelectedIndex;
                                    // The roster rank is capped to 5 in the same way as in
                                    // Remplir, so a bench player left on the bench gives no entry.
                                    int currentIndexPoste = _match.Equipes[_indexEquipe].RechercherRangJoueurAPartirDeLId(id);
                                    if (currentIndexPoste > 4)
                                    {
                                        currentIndexPoste = 5;
                                    }
                                    // Only differences are recorded. A bench player at rank 8 set
                                    // to slot 2 adds (id, 2), and the starter displaced to the
                                    // bench adds (id, 5), which is one substitution on the badge.
                                    if (poste != currentIndexPoste)
                                    {
                                        _nouveauxPostes.Add(new TupleSubstitutePlayer(id, poste));
                                    }
                                }
                                // Replaces the team's whole pending list, so earlier entries that
                                // no longer apply disappear.
                                _match.Score.Changement[_indexEquipe] = _nouveauxPostes;
                            }
                        }
                    }
                }
            }

            SetSubstitutionButtonState();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return RefreshTextWarning();
    }

    /// <summary>
    /// Returns false when the lineup cannot be accepted. It shows the first problem found in red
    /// and a yellow band when the user's team has pending changes.
    /// </summary>
    private bool RefreshTextWarning()
    {
        bool retour = true;
        string message = string.Empty;
        try
        {
            if (datagrid.Rows.Count > 0)
            {
                List<CellCombobox> postes = datagrid.Rows.Where(u => u.Cells.Count > 0 && u.Cells[0].gameObjectAssociated != null).Select(u => (CellCombobox)u.Cells[0].gameObjectAssociated).ToList();
                if (postes.Count > 0)
                {
                    // Fails when any of slots 0 to 4 is held by zero or by more than one player.
                    if (postes.Where(u => (u.comboBoxController.SelectedIndex == 0)).Count() != 1 || postes.Where(u => (u.comboBoxController.SelectedIndex == 1)).Count() != 1 || postes.Where(u => (u.comboBoxController.SelectedIndex == 2)).Count() != 1 || postes.Where(u => (u.comboBoxController.SelectedIndex == 3)).Count() != 1 || postes.Where(u => (u.comboBoxController.SelectedIndex == 4)).Count() != 1)
                    {
                        message = Localisation.GetStringFromResources("COMPOSITION_MANQUE_JOUEUR_CINQ" + femme);
                        retour = false;
                    }
                }

                if (message.Length == 0)
                {
                    // Scans the first five grid rows, which hold the lineup once rows are sorted
                    // by slot. The loop stops at the first message, so only one player is
                    // reported. With fewer than five rows the indexer throws, and the catch logs
                    // it and hides the warning.
                    for (int i = 0; i < 5 && message.Length == 0; i++)
                    {
                        ListeJoueurMatchJoue element = (ListeJoueurMatchJoue)datagrid.Rows[i].AssociatedObject;
                        // A starter whose fouls reach the limit, or who is expelled, blocks
                        // closing. The message names the player and writes the foul count as an
                        // ordinal for the current culture.
                        if (element.ObjetJoueurMatchJoue.Stats.Fautes >= _match.Score.ReglesDuMatch.Faute_max || element.ObjetJoueurMatchJoue.IsExpulse)
                        {
                            message = Localisation.GetStringFromResources("GAME_SUBSTITUTION_DISQUALIFIED" + femme).Replace("#j1", element.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.NomComplet).ReplaceOrdinalNumber(element.ObjetJoueurMatchJoue.Stats.Fautes, Localisation.CurrentCulture);
                            message += " " + Localisation.GetStringFromResources("GAME_SUBSTITUTION_CHANGE_NEEDED" + femme);
                            retour = false;
                        }
                        else if (element.ObjetJoueurMatchJoue.Blesse == 2)
                        {
                            message = Localisation.GetStringFromResources("GAME_SUBSTITUTION_INJURY" + femme).Replace("#j1", element.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.NomComplet);
                            message += " " + Localisation.GetStringFromResources("GAME_SUBSTITUTION_CHANGE_NEEDED" + femme);
                            retour = false;
                        }
                    }
                }
            }
            if (message.Length > 0)
            {
                textError.Text = message;
                backgroundError.color = GameController.This.StylesResources.ColorRedOpacity;
                textError.gameObject.SetActive(true);
                backgroundError.gameObject.SetActive(true);
            }
            else
            {
                textError.gameObject.SetActive(false);
                backgroundError.gameObject.SetActive(false);
            }
            // The yellow band depends only on the stored pending list for the user's team, not on
            // whether the grid is currently valid.
            if (_match.Score.Changement[_match.UserId].Count > 0)
            {
                textWarning.Text = Localisation.GetStringFromResources("MATCH_REMPLACEMENT_EN_ATTENTE");
                textWarning.gameObject.SetActive(true);
                backgroundWarning.color = GameController.This.StylesResources.ColorYellowOpacity;
                backgroundWarning.gameObject.SetActive(true);
            }
            else
            {
                backgroundWarning.gameObject.SetActive(false);
                textWarning.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            backgroundWarning.gameObject.SetActive(false);
            textWarning.gameObject.SetActive(false);

        }

        return retour;
    }

    /// <summary>
    /// Drops all pending changes for this team and forces a rebuild so every combobox returns to
    /// its roster rank. The flag is cleared again here because Remplir leaves it set if it throws
    /// before finishing a rebuild.
    /// </summary>
    public void button_reset_Click()
    {
        _nouveauxPostes = new List<TupleSubstitutePlayer>();
        _match.Score.Changement[_indexEquipe] = _nouveauxPostes;
        forcer_rafraichissement = true;
        Remplir();
        forcer_rafraichissement = false;
    }

    #endregion

    #region Logic for the Datagrid

    /// <summary>
    /// Validates without committing, so closing through this path keeps the last committed pending
    /// list.
    /// </summary>
    public bool CanWeCloseTheWindow(ComboBox combobox)
    {
        return RefreshTextWarning();
    }

    /// <summary>
    /// Handles a slot pick: it swaps the picked player with whoever holds that starting slot,
    /// re-sorts the grid by slot, and then recommits through button_valider_Click.
    /// </summary>
    private void ComboBox_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            // The option tag is the row element set in Remplir.
            ListeJoueurMatchJoue element = (ListeJoueurMatchJoue)item.Tag;
            ((CellDataCombobox)element.AssociatedRow.Cells[0]).SortValue = comboBox.SelectedIndex;

            // On souhaite déplacer le joueur à la poste indiqué dans la liste
            int nouveau_poste = comboBox.SelectedIndex;
            // Uses the working rank as edited on this panel, not the roster rank, so repeated
            // edits chain correctly.
            int poste_actuel = element.RangJoueur;

            JoueurMatchJoue player = element.ObjetJoueurMatchJoue;


            // Nothing moves when a starter picks their own slot or a bench player picks the bench
            // again.
            if ((nouveau_poste <= 4 && nouveau_poste == poste_actuel) || (nouveau_poste > 4 && poste_actuel > 4))
            {
                return;
            }

            // S'il est un poste de 1 à 5
            if (nouveau_poste < 5)
            {
                // On recherche celui qui est actuellement sur ce poste
                ListeJoueurMatchJoue other = _Data.Where(u => u.RangJoueur == nouveau_poste && u.ObjetJoueurMatchJoue.ObjetJoueur.EtatCivil.IdJoueur != player.ObjetJoueur.EtatCivil.IdJoueur).FirstOrDefault();

                // Swap example: a bench player at rank 5 picks slot 2, so the player holding 2
                // takes rank 5 and the mover takes 2. A starter moving from 1 to 3 sends the
                // holder of 3 to slot 1. Moving a starter to the bench takes no one back, which
                // leaves a slot empty for RefreshTextWarning to report.
                if (other != null)
                {
                    ChangerPoste(other, other.RangJoueur, poste_actuel);
                }
            }
            ChangerPoste(element, poste_actuel, nouveau_poste);

            // Sorting on the combobox column keeps starters in rows 0 to 4, which
            // RefreshTextWarning reads by position.
            datagrid.Sort(0, SortType.Ascending);

            // Recomputes the pending list after every valid change, so the match always reflects
            // the grid once the lineup is complete.
            button_valider_Click(false);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Moves a row to a new slot: it sets the element's rank and the combobox's sort value and
    /// selection, then redraws it. Nothing is written when both the combobox and the rank already
    /// show the new slot.
    /// </summary>
    private void ChangerPoste(ListeJoueurMatchJoue element, int poste_actuel, int nouveau_poste)
    {
        if (nouveau_poste != ((CellDataCombobox)element.AssociatedRow.Cells[0]).SelectedIndex || nouveau_poste != element.RangJoueur)
        {
            element.RangJoueur = nouveau_poste;
            ((CellDataCombobox)element.AssociatedRow.Cells[0]).SortValue = nouveau_poste;
            ((CellDataCombobox)element.AssociatedRow.Cells[0]).SelectedIndex = nouveau_poste;
            ((CellDataCombobox)element.AssociatedRow.Cells[0]).RefreshButton();
        }
    }

    #endregion

    #region Refresh player rows asynchronously
    /// <summary>
    /// Refreshes only when the panel is active and GameSimulationController.DoitOnRafraichir allows
    /// it. After a long simulation it rebuilds fully, which loses uncommitted combobox edits;
    /// otherwise it only updates values.
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        if (this.isActiveAndEnabled && GameSimulationController.DoitOnRafraichir(maj_ihm, after_long_simulation, delay_compared_to_simulation, this._match))
        {
            if (after_long_simulation)
            {
                forcer_rafraichissement = true;
                Remplir();
                SetSubstitutionButtonState();
            }
            else
            {
                UpdateDatas();
            }
        }
    }

    /// <summary>
    /// Forces a full rebuild, for use after the roster has been changed elsewhere.
    /// </summary>
    public void UpdateGUIAfterChanges()
    {
        forcer_rafraichissement = true;
        Remplir();
    }
    #endregion

    #region Default functions implemented from IPageBPM
    /// <summary>
    /// The page type is the fixed identifier returned by ToString.
    /// </summary>
    public string GetTypePage()
    {
        return this.ToString();
    }

    public override string ToString()
    {
        return "page_match_change_roster";
    }

    /// <summary>
    /// Releases the match and clears the rows; any later call to Remplir or a handler would find
    /// _match null.
    /// </summary>
    public void Dispose()
    {
        _match = null;
        datagrid.ClearRows();
    }

    public void RemplirBack(StateUserControl state)
    {
    }

    /// <summary>
    /// Always returns a new, empty state, and RemplirBack ignores what it receives, so the page
    /// keeps nothing between displays.
    /// </summary>
    public StateUserControl GetState()
    {
        return new StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    public void Resizing()
    {

    }

    public void HasBeenResized()
    {

    }

    #endregion
}
