/*
 * Shows a team's squad in a data grid where each player's current club shirt number can be picked
 * from a 0–99 drop-down. Init builds the columns from localized texts, then Remplir loads the
 * players into rows and keeps one ListEditJersey per row in _Data. Picking a number saves it
 * through Joueurs_SVC and gives the player's previous number to any teammate who held the chosen
 * one. It then updates the sort values of the rows involved and re-applies the grid's sort.
 * GetState and RemplirBack save the grid state and restore it when the page is filled again.
 */
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Awake must run before Init, and Init must set _equipe before Remplir reads it. The change
/// handlers rely on each grid row and its _Data entry being built together in Remplir.
/// </summary>
public class TeamJerseysController : UnityEngine.MonoBehaviour, IPageBPM, IDisposable
{
    /// <summary>
    /// One entry per grid row, added in row order; used to find the row of a teammate whose number
    /// clashes with a new choice.
    /// </summary>
    List<ListEditJersey> _Data;
    Equipe _equipe;

    public Datagrid dataGrid4;

    public bool HasToBeRefreshed { get; set; }
    public bool HasToBeRefreshedBack { get; set; }

    /// <summary>
    /// Marks the page as needing a fill and removes any columns already in the grid before Init
    /// adds its own.
    /// </summary>
    void Awake()
    {
        HasToBeRefreshed = true;
        HasToBeRefreshedBack = false;

        dataGrid4.gameController = GameController.This;
        dataGrid4.ClearColumns();
    }

    public void Init(Equipe equipe)
    {
        try
        {
            _equipe = equipe;
            // This suffix picks the variant of each tooltip key that matches the team's Sexe,
            // while the header keys are the same for all teams.
            string textSexe = Design_SVC.RechercherStringSexe(_equipe.Sexe);

            string[] columns = new string[]
            {
                LibLOCA.Localisation.GetStringFromResources("SHIRTS_COLUMN"),
                LibLOCA.Localisation.GetStringFromResources("COMPOSITION_NOM"),
                LibLOCA.Localisation.GetStringFromResources("SHIRTS_FAVORITE"),
                LibLOCA.Localisation.GetStringFromResources("COMPOSITION_POSTE"),
                LibLOCA.Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
                LibLOCA.Localisation.GetStringFromResources("LISTE_NAT"),
                LibLOCA.Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR")
            };

            string[] columnsInformation = new string[]
            {
                LibLOCA.Localisation.GetStringFromResources("SHIRTS_EXPLANATION" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("SHIRTS_FAVORITE_EXPLANATION" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR" + textSexe),
                LibLOCA.Localisation.GetStringFromResources("NIVEAU_ESTIME_JOUEUR_DESCRIPTION_X" + textSexe)
            };

            // Columns are added in the order Remplir adds cells to each row, so the favorite
            // column (columns[2]) comes second although its header is third in the arrays. Column
            // 0 must stay the jersey combobox, because SetSorting(0, ...) and the handlers'
            // Cells[0] depend on it.
            dataGrid4.AddColumn("columnJersey", columns[0], columnsInformation[0], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnFavoriteJersey", columns[2], columnsInformation[2], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnName", columns[1], columnsInformation[1], true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnPosition", columns[3], columnsInformation[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
            dataGrid4.AddColumn("columnHeight", columns[4], columnsInformation[4], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
            dataGrid4.AddColumn("columnNationality", columns[5], columnsInformation[5], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
            dataGrid4.AddColumn("columnStars", columns[6], columnsInformation[6], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public void Dispose()
    {
        if (_Data != null)
            _Data.Clear();
    }

    /// <summary>
    /// Rebuilds every row from scratch, so _Data is replaced rather than appended to. Both refresh
    /// flags are cleared only if the fill ends without an exception.
    /// </summary>
    public void Remplir()
    {
        try
        {
            using (new WaitCursor())
            {
                dataGrid4.ClearRows();
                _Data = new List<ListEditJersey>();

                // Each player id is resolved to a full player, and the players are then ordered by
                // current number, so rows start in shirt order.
                var players = _equipe.ListeJoueurs.Select(Joueurs_SVC.RechercherJoueurParId).ToList().OrderBy(u => u.EtatCivil.NumeroActuelEnClub);
                foreach (var player in players)
                {
                    // The same ListEditJersey becomes the row's associated object and the tag of
                    // every drop-down option, which is how the change handler finds the row again.
                    ListEditJersey l = new ListEditJersey(player);

                    RowData rd = dataGrid4.AddRow(l, null);
                    rd.AddCellCombobox(GetItems(player.EtatCivil.NumeroActuelEnClub, l), player.EtatCivil.NumeroActuelEnClub, null, NumeroMaillotChanged, ControlWidth.Custom, 100, true, true, 0);
                    rd.AddCellText(l.NumeroFavori, false, player.EtatCivil.NumeroFavori, false);
                    rd.AddCellHyperlink(player, true);
                    rd.AddCellText(l.Poste, false, player.Aptitudes.GetAptitudePrincipale(), true);
                    rd.AddCellText(l.Taille, false, player.EtatCivil.Taille, true);
                    rd.AddCellImageFlag(l.PaysObjet, Styles.LogoSize.Normal);
                    rd.AddCellStars(l.Valuelevel, l.ShowLevel, l.TooltipLevel, l.TextErrorLevel);

                    _Data.Add(l);
                }
                // Sorts on the jersey column so the grid lists players by shirt number.
                dataGrid4.SetSorting(0, SortType.Ascending);
            }

            HasToBeRefreshed = false;
            HasToBeRefreshedBack = false;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// The chosen option's tag gives back the row's ListEditJersey. Nothing happens when the chosen
    /// number equals the current one. Otherwise the player is saved with the new number first, and
    /// then any clash with a teammate is resolved.
    /// </summary>
    void NumeroMaillotChanged(ComboBox combobox, ComboBox.OptionData arg0)
    {
        try
        {
            ListEditJersey joueurListe = (ListEditJersey)arg0.Tag;

            int maillot = int.Parse(arg0.text);
            if (maillot < 100)
            {
                byte ancien_maillot = joueurListe.ObjetJoueur.EtatCivil.NumeroActuelEnClub;
                if (maillot != ancien_maillot)
                {
                    // The cast to byte is safe for the value because the check above keeps it
                    // below 100.
                    SetJerseyPlayer(joueurListe.ObjetJoueur, (byte)maillot);
                    NumeroMaillotChanged(joueurListe, ancien_maillot, (byte)maillot);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// 255 lies outside the 0–99 option range, so no option is selected for this player afterwards.
    /// As a sort value, it also places the player after every numbered player in ascending order.
    /// </summary>
    void RemoveJerseyNumber(Joueur player)
    {
        player.EtatCivil.NumeroActuelEnClub = 255;
        Joueurs_SVC.UpdateNumeroMaillot(player);
    }

    void SetJerseyPlayer(Joueur player, byte jerseyNumber)
    {
        player.EtatCivil.NumeroActuelEnClub = jerseyNumber;
        Joueurs_SVC.UpdateNumeroMaillot(player);
    }

    /// <summary>
    /// Builds the 100 options "0" to "99" and marks as selected the one equal to the current
    /// number. A current number of 100 or more leaves every option unselected.
    /// </summary>
    List<ComboBox.OptionData> GetItems(byte numeroActuelEnClub, object tag)
    {
        List<ComboBox.OptionData> l = new List<ComboBox.OptionData>();
        for (int i = 0; i < 100; i++)
        {
            l.Add(new ComboBox.OptionData(i.ToString(), null, tag) { isSelected = i == numeroActuelEnClub });
        }
        return l;
    }

    /// <summary>
    /// Refills the rows, then re-applies a grid state captured earlier by GetState.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();
            dataGrid4.RestoreStateDatagrid((StateDatagridUC)state);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        return new StateDatagridUC(dataGrid4.SaveDatagridsState());
    }

    /// <summary>
    /// Walks all rows once. A teammate holding the newly chosen number gets the chosen player's old
    /// number, or loses their number when the old one was 100 or more. The chosen player's own row
    /// only gets its sort value updated, because the caller has already saved that player. For
    /// example, if A wears 7 and B wears 10 and A picks 10, B is saved with 7 and B's drop-down is
    /// rebuilt with 7 selected.
    /// </summary>
    void NumeroMaillotChanged(ListEditJersey joueurListe, byte ancien_maillot, byte nouveau_maillot)
    {
        try
        {
            for (int i = 0; i < _Data.Count; i++)
            {
                if (_Data[i].ObjetJoueur.EtatCivil.IdJoueur != joueurListe.ObjetJoueur.EtatCivil.IdJoueur
                    && _Data[i].ObjetJoueur.EtatCivil.NumeroActuelEnClub == nouveau_maillot)
                {
                    CellDataCombobox cc = (CellDataCombobox)dataGrid4.Rows.Where(u => u.AssociatedObject == _Data[i]).FirstOrDefault().Cells[0];
                    if (cc != null)
                    {
                        // The caller only gets here when the two numbers differ, so the choice
                        // depends on whether the old number is one of the 0–99 options.
                        if (ancien_maillot < 100 && ancien_maillot != nouveau_maillot)
                        {
                            cc.Items = GetItems(ancien_maillot, _Data[i]);
                            cc.SortValue = ancien_maillot;
                            SetJerseyPlayer(_Data[i].ObjetJoueur, ancien_maillot);
                        }
                        else
                        {
                            cc.Items = GetItems(ancien_maillot, _Data[i]);
                            cc.SortValue = 255;
                            RemoveJerseyNumber(_Data[i].ObjetJoueur);
                        }
                        // The on-screen combobox exists only when the cell has a game object
                        // attached. When it does, it is redrawn so the new selection shows.
                        if (cc.gameObjectAssociated != null)
                        {
                            ((CellCombobox)cc.gameObjectAssociated).RefreshCombobox();
                        }
                    }
                }
                else if (_Data[i].ObjetJoueur.EtatCivil.IdJoueur == joueurListe.ObjetJoueur.EtatCivil.IdJoueur)
                {
                    CellDataCombobox cc = (CellDataCombobox)dataGrid4.Rows.Where(u => u.AssociatedObject == _Data[i]).FirstOrDefault().Cells[0];
                    cc.SortValue = nouveau_maillot;
                    if (cc.gameObjectAssociated != null)
                    {
                        ((CellCombobox)cc.gameObjectAssociated).RefreshCombobox();
                    }
                }
            }

            // Sort values have changed, so the current sort is re-applied to move the affected
            // rows.
            RefreshSort();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Saving the grid state and restoring it straight away re-applies the active sort and the
    /// other saved settings to the current rows.
    /// </summary>
    public void RefreshSort()
    {
        try
        {
            dataGrid4.RestoreStateDatagrid(dataGrid4.SaveDatagridsState());
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
