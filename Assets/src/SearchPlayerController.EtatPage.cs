/*
 * Builds the team-filter checkbox list, saves and restores the page state, and sets column
 * visibility and the selection toggle for the player search grid. InitialiserLesEquipes fills
 * _filtresEquipes with (team, checkbox) pairs taken from the object pool and laid out one per grid
 * row, and every checkbox change only raises _hasFilterTeamsChanged. GetState stores filters,
 * column flags, datagrid state, team checks and the selection tag under fixed keys, and
 * RemplirBack reads the same keys back, so both must stay in step. RemplirBack re-checks teams by
 * IdEquipe on checkboxes already in _filtresEquipes, so InitialiserLesEquipes must run first.
 * Remplir, RemplirBack and selection_Click all end in RemplirDataGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using LibMETIER.Equipes.Clubs;
using LibSVC;
using LibSVC.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes;
using LibMEMOIRE;
using LibMETIER.Options;
using LibTRANSVERSE;
using Assets.Scripts;
using LibMETIER.Dates;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System.Data;
using Assets.Scripts.UIElements;
using Assets.Prefabs.Search;

public partial class SearchPlayerController : MonoBehaviour, LibMETIER.IHM.IPageBPM, IDisposable {

    /// <summary>
    /// Rebuilds the team filter from scratch. With an id from 1 to 49999 the first team gets a
    /// checked, locked checkbox, followed by its associated club teams; any other id (0, negative,
    /// 50000 or more) falls back to one unchecked checkbox per blocked team. Exceptions are logged
    /// and swallowed, so a failure can leave the list partly built.
    /// </summary>
    private void InitialiserLesEquipes(int id_equipePremiere, List<Equipe> equipesBloquees)
    {
        try
        {
            // A new list replaces the old pairs; GetState and RemplirBack read whatever is built
            // here.
            _filtresEquipes = new List<Tuple<Equipe, ExtendedCheckbox>>();

            // On supprime les anciens checkboxes
            GameController.This.Prefabs.ClearChildren(this.liste_des_filtres_equipes.gameObject);
            // Rows are cleared along with the children because each checkbox added below appends
            // exactly one Auto row.
            liste_des_filtres_equipes.Rows.Clear();

            // Row index for the next checkbox, incremented before each extra one: the main team
            // sits on row 0 and its associated teams on 1, 2 and so on, while in the blocked-teams
            // branch the first checkbox gets row 1.
            int row = 0;

            // Si on a une équipe, une ID de l'équipe sur le checkbox qui permettra de recréer l'objet
            if (id_equipePremiere > 0 && id_equipePremiere < 50000)
            {
                Equipe equipePremiere = Equipes_SVC.RechercherEquipeParId(id_equipePremiere);

                // Checkboxes come from the shared object pool rather than being instantiated.
                ExtendedCheckbox Checkbox_equipe_principale = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Checkbox).GetComponent<ExtendedCheckbox>();

                // The main team is always shown checked and cannot be toggled by the user.
                Checkbox_equipe_principale.IsChecked = true;
                Checkbox_equipe_principale.IsEnabled = false;
                // A club team with an associated team (IdEquipeAssociee > 0) shows its short name;
                // any other team shows the localized EQUIPE_PREMIERE label.
                Checkbox_equipe_principale.Text = (equipePremiere is EquipeClub && ((EquipeClub)equipePremiere).IdEquipeAssociee > 0) ? equipePremiere.NomCourtEquipe : Localisation.GetStringFromResources("EQUIPE_PREMIERE");
                // The team id in Tag lets the checkbox be matched back to its team.
                Checkbox_equipe_principale.Tag = equipePremiere.IdEquipe;
                // Every checkbox in the list shares this handler.
                Checkbox_equipe_principale.CheckedChanged.AddListener(Checkbox_equipe_premiere_Checked);

                // Pins the checkbox to the left, vertically centred, with zero offsets; the same
                // layout is repeated for every checkbox below.
                RectTransform rt = Checkbox_equipe_principale.transform as RectTransform;
                rt.anchorMin = new Vector2(0, 0.5f);
                rt.anchorMax = new Vector2(0, 0.5f);
                rt.pivot = new Vector2(0, 0.5f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;

                var grid_element = Checkbox_equipe_principale.GetComponent<Assets.Scripts.UIElements.GridElement>();

                grid_element.column = 0;
                grid_element.row = row;
                grid_element.margin = MarginTypes.MarginEcartControlsSmall;

                // worldPositionStays is false so the local anchors and offsets set above are kept
                // as they are.
                Checkbox_equipe_principale.transform.SetParent(this.liste_des_filtres_equipes.transform, false);

                liste_des_filtres_equipes.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

                _filtresEquipes.Add(new Tuple<Equipe, ExtendedCheckbox>(equipePremiere, Checkbox_equipe_principale));

                // Cas d'un club associé, on récupère les équipes s'il y en a
                if (equipePremiere is EquipeClub)
                {
                    // Each associated team is paired with its display label relative to this club,
                    // and the list is ordered by that label, so rows follow label order.
                    var equipesClub = EquipesClubs_SVC.RechercherToutesLesEquipesAssociees(equipePremiere)
                        .Select(u => new { Equipe = u, NomEquipe = EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage((EquipeClub)equipePremiere, u) }).OrderBy(u => u.NomEquipe).ToList();

                    for (int i = 0; i < equipesClub.Count; i++)
                    {
                        row++;

                        ExtendedCheckbox Checkbox = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Checkbox).GetComponent<ExtendedCheckbox>();

                        // Associated teams start unchecked and stay toggleable.
                        Checkbox.IsChecked = false;
                        Checkbox.IsEnabled = true;
                        Checkbox.Text = equipesClub[i].NomEquipe;
                        Checkbox.Tag = equipesClub[i].Equipe.IdEquipe;
                        Checkbox.CheckedChanged.AddListener(Checkbox_equipe_premiere_Checked);

                        RectTransform rt2 = Checkbox.transform as RectTransform;
                        rt2.anchorMin = new Vector2(0, 0.5f);
                        rt2.anchorMax = new Vector2(0, 0.5f);
                        rt2.pivot = new Vector2(0, 0.5f);
                        rt2.offsetMin = Vector2.zero;
                        rt2.offsetMax = Vector2.zero;

                        var grid_element2 = Checkbox.GetComponent<Assets.Scripts.UIElements.GridElement>();

                        grid_element2.column = 0;
                        grid_element2.row = row;
                        grid_element2.margin = MarginTypes.MarginEcartControlsSmall;

                        Checkbox.transform.SetParent(this.liste_des_filtres_equipes.transform, false);

                        liste_des_filtres_equipes.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

                        _filtresEquipes.Add(new Tuple<Equipe, ExtendedCheckbox>(equipesClub[i].Equipe, Checkbox));
                    }
                }
            }
            else
            {
                // On vérifie si on peut montrer les checkboxes
                if (equipesBloquees != null)
                {
                    // Reached only without a valid main team; a null list leaves the filter empty.
                    for (int i = 0; i < equipesBloquees.Count; i++)
                    {
                        row++;

                        ExtendedCheckbox Checkbox = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Checkbox).GetComponent<ExtendedCheckbox>();

                        Checkbox.IsChecked = false;
                        Checkbox.IsEnabled = true;
                        Checkbox.Text = equipesBloquees[i].NomCourtEquipe;
                        Checkbox.Tag = equipesBloquees[i].IdEquipe;
                        Checkbox.CheckedChanged.AddListener(Checkbox_equipe_premiere_Checked);

                        RectTransform rt3 = Checkbox.transform as RectTransform;
                        rt3.anchorMin = new Vector2(0, 0.5f);
                        rt3.anchorMax = new Vector2(0, 0.5f);
                        rt3.pivot = new Vector2(0, 0.5f);
                        rt3.offsetMin = Vector2.zero;
                        rt3.offsetMax = Vector2.zero;

                        var grid_element3 = Checkbox.GetComponent<Assets.Scripts.UIElements.GridElement>();

                        grid_element3.column = 0;
                        grid_element3.row = row;
                        grid_element3.margin = MarginTypes.MarginEcartControlsSmall;

                        Checkbox.transform.SetParent(this.liste_des_filtres_equipes.transform, false);

                        liste_des_filtres_equipes.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));

                        _filtresEquipes.Add(new Tuple<Equipe, ExtendedCheckbox>(equipesBloquees[i], Checkbox));
                    }
                }
            }

            // Cacher le bouton au debut s'il n'y a pas d'équipes a afficher
            if (_filtresEquipes.Count <= 1)
            {
                // With zero or one pair there is nothing to choose between (for example a lone
                // main team with no associated teams), so the filter button is hidden.
                this.button_filters_teams.gameObject.SetActive(false);
            }
            else
            {
                this.button_filters_teams.gameObject.SetActive(true);
            }
        }
        catch (Exception sexc)
        {
            // The error is logged with the type and method name and not rethrown.
            Monitoring.Exception(sexc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesEquipes"));
        }
    }

    /// <summary>
    /// Only records that some checkbox changed; neither the sender nor the new value is used, so
    /// applying the filter is left to code that reads _hasFilterTeamsChanged.
    /// </summary>
    private void Checkbox_equipe_premiere_Checked(ExtendedCheckbox checkbox, bool value)
    {
        _hasFilterTeamsChanged = true;
    }

    public void Remplir()
    {
        // The current game date goes through DateMetier.CreerCopieDate to become the refresh date,
        // then the grid is filled without restored state.
        this._dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);
        this.RemplirDataGrid(false, null);
    }

    public bool CanStillBeDisplayed()
    {
        // Returns true unconditionally.
        return true;
    }

    public LibMETIER.IHM.StateUserControl GetState()
    {
        // Keys used here must match the ones RemplirBack reads.
        var state = new LibMETIER.IHM.StateUserControl();

        // Filtres datagrid
        List<ListeFiltres> copie = new List<ListeFiltres>();

        // Each entry is rebuilt with new ListeFiltres(...) into a new list, so the saved list is a
        // different list object from StockageListeFiltres.
        for (int i = 0; i < StockageListeFiltres.Count; i++)
        {
            copie.Add(new ListeFiltres(StockageListeFiltres[i]));
        }

        state.AddVariableToRemember("StockageListeFiltres", copie);
        // Clone gives a separate bool array, so later writes by CacherColonnesDatagrid to the live
        // flags do not reach the saved state.
        state.AddVariableToRemember("CorrespondanceTrue", CorrespondanceTrue.Clone());

        // Datagrid
        state.AddVariableToRemember("dataGridView1", new StateDatagridUC(dataGridView1.SaveDatagridsState()));

        // Filtre des équipes
        List<Tuple<Equipe, bool>> equipesSelectionnees = new List<Tuple<Equipe, bool>>();

        // If InitialiserLesEquipes has not run, an empty list is saved instead of null.
        if (_filtresEquipes != null)
        {
            for (int i = 0; i < _filtresEquipes.Count; i++)
            {
                // Saves each team with its checked state; the checkbox object itself is not kept.
                equipesSelectionnees.Add(new Tuple<Equipe, bool>(_filtresEquipes[i].Item1, _filtresEquipes[i].Item2.IsChecked));
            }
        }

        state.AddVariableToRemember("_filtresEquipes", equipesSelectionnees);

        // Existant
        state.AddVariableToRemember("selection", this.selection.Tag);

        return state;
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        // The saved tag may be a bool or an int; it is normalised to 1 or 0 below.
        this.selection.Tag = state.VariablesToRemember["selection"];

        // Si on a un bool(numéro de version 1) ou les joueurs suivis, on convertit avec 0 ou 1
        if (this.selection.Tag is bool || _afficher_joueurs_suivis)
        {
            // Following players forces 1. Example: saved false with _afficher_joueurs_suivis set
            // gives 1, saved true gives 1, saved false otherwise gives 0.
            if (Convert.ToBoolean(this.selection.Tag) || _afficher_joueurs_suivis)
            {
                this.selection.Tag = 1;
            }
            else
            {
                this.selection.Tag = 0;
            }
        }
        // Sinon ou a les Actions
        else
        {
            // Any integer other than 1, such as 0 or 2, becomes 0.
            this.selection.Tag = Convert.ToInt32(this.selection.Tag) == 1 ? 1 : 0;
        }

        // The button state follows the normalised tag.
        this.selection.IsSelected = Convert.ToInt32(this.selection.Tag) == 1;
        this.SetTooltipBoutonSelection();

        // Filters and column flags are taken straight from the state object, not copied.
        StockageListeFiltres = (List<ListeFiltres>)state.VariablesToRemember["StockageListeFiltres"];
        CorrespondanceTrue = (bool[])state.VariablesToRemember["CorrespondanceTrue"];

        // On remplit les équipes du filtre et on sélectionne les checkboxes si besoin
        List<Tuple<Equipe, bool>> equipesFiltres = (List<Tuple<Equipe, bool>>)state.VariablesToRemember["_filtresEquipes"];

        if (equipesFiltres != null && _filtresEquipes != null)
        {
            // Saved teams are matched to the current checkboxes by IdEquipe; saved teams absent
            // from the rebuilt list are skipped, and checkboxes with no saved entry keep their
            // current state.
            for (int i = 0; i < equipesFiltres.Count; i++)
            {
                Tuple<Equipe, ExtendedCheckbox> maTuple = _filtresEquipes.Where(u => u.Item1.IdEquipe == equipesFiltres[i].Item1.IdEquipe).FirstOrDefault();

                if (maTuple != null)
                {
                    maTuple.Item2.IsChecked = equipesFiltres[i].Item2;
                }
            }
        }

        // The grid is refilled last, after selection, filters and team checks are restored, with
        // the saved datagrid state.
        RemplirDataGrid(true, (StateDatagridUC)state.VariablesToRemember["dataGridView1"]);
    }

    /// <summary>
    /// Does nothing; resolution changes are not handled on this page.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Applies the CorrespondanceTrue flags to columns by index, then overrides the cursus and
    /// national-team call-up columns. The call-up column is shown only in select mode when the
    /// national team from Partie_Memoire exists and its squad is modifiable, and its flag is
    /// written back so a later GetState saves that choice.
    /// </summary>
    private void CacherColonnesDatagrid()
    {
        try
        {
            // Column i follows flag i, so the grid needs at least as many columns as there are
            // flags.
            for (int i = 0; i < CorrespondanceTrue.Length; i++)
            {
                dataGridView1.Columns[i].IsVisible = SearchPlayerController.CorrespondanceTrue[i];
            }

            // cas des cursus
            if (afficher_cursus)
            {
                // Cursus visibility comes only from afficher_cursus, overriding whatever the loop
                // set for that column.
                Column titulaireC = dataGridView1.GetColumnByName("colonne_cursus");
                titulaireC.IsVisible = true;
            }
            else
            {
                Column titulaireC = dataGridView1.GetColumnByName("colonne_cursus");
                titulaireC.IsVisible = false;
            }

            // Mode select
            if (this._afficherSelectionnables)
            {
                EquipeNationale nationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                // On peut l'afficher
                if (nationale != null && nationale.EstCeQueLEffectifEstModifiable)
                {
                    this.dataGridView1.GetColumnByName("colonne_appeler_equipe_nationale").IsVisible = true;

                    // The flag index is taken from the _columns entry of type
                    // DLC_APPELE_EQUIPE_NATIONALE, keeping CorrespondanceTrue in step with the
                    // visibility just set.
                    CorrespondanceTrue[this._columns.Where(u => u.Type == ColumnType.DLC_APPELE_EQUIPE_NATIONALE).FirstOrDefault().Index] = true;
                }
                // L'effectif n'est pas modifiable
                else
                {
                    this.dataGridView1.GetColumnByName("colonne_appeler_equipe_nationale").IsVisible = false;

                    CorrespondanceTrue[this._columns.Where(u => u.Type == ColumnType.DLC_APPELE_EQUIPE_NATIONALE).FirstOrDefault().Index] = false;
                }
            }
            // Mode lecture
            else
            {
                this.dataGridView1.GetColumnByName("colonne_appeler_equipe_nationale").IsVisible = false;
                CorrespondanceTrue[this._columns.Where(u => u.Type == ColumnType.DLC_APPELE_EQUIPE_NATIONALE).FirstOrDefault().Index] = false;
            }
        }
        catch (Exception sexc)
        {
            // Logged and swallowed; columns set before the failure keep their new visibility.
            Monitoring.Exception(sexc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CacherColonnesDatagrid"));
        }
    }
    
    #region Boutons

    /// <summary>
    ///  Le bouton choix entre l'affichage de tous les joueurs ou que ceux dans les filtres (mais exclus les joueurs libres qui seront filtrés avec les équipes)
    /// </summary>
    public void selection_Click()
    {
        // A tag of 0 switches to 1; any other value switches to 0.
        if (Convert.ToInt32(this.selection.Tag) == 0)
        {
            // Both branches close the display list and the filter panel before refilling, so
            // neither stays open over the new results.
            button_display.IsSelected = false;
            this.listeafficher.gameObject.SetActive(false);
            
            button_filtre.IsSelected = false;
            this.panel1.gameObject.SetActive(false);

            this.selection.Tag = 1;
            this.selection.IsSelected = true;

            // false with a null state means a fresh fill, not a restore.
            this.RemplirDataGrid(false, null);
        }
        else
        {
            button_display.IsSelected = false;
            this.listeafficher.gameObject.SetActive(false);

            button_filtre.IsSelected = false;
            this.panel1.gameObject.SetActive(false);

            this.selection.Tag = 0;
            this.selection.IsSelected = false;
           
            this.RemplirDataGrid(false, null);
        }

        // The tooltip is refreshed after the tag changes so it describes the new mode.
        this.SetTooltipBoutonSelection();
    }

    #endregion
    
    #region Datagrid
    /// <summary>
    /// Wraps the fill so that exceptions from RemplirDataGridCoroutine are logged instead of
    /// reaching Remplir, RemplirBack or the button handler.
    /// </summary>
    private void RemplirDataGrid(bool remplirBack, StateDatagridUC state = null)
    {
        try
        {
            this.RemplirDataGridCoroutine(remplirBack, state);
        }
        catch (Exception sexc)
        {
            Monitoring.Exception(sexc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirDataGrid"));
        }
    }
    #endregion
}
