/*
 * Builds a Unity page listing players from Joueurs_SVC.RechercherTousLesJoueursJeunes, filtered by
 * sex, nationality, main position and, optionally, having no team. Remplir loads the players and
 * picks a default nationality and sex from the managed club or national team. It then builds a
 * continent/country picker, localizes the filter labels and fills the grid. The chosen nationality
 * and sex are static, so they are shared by every instance and outlive the page; Awake resets only
 * the sex. Choosing a country rebuilds the grid at once, while filter checkbox changes only set a
 * flag that is acted on when the filter panel closes. GetState and RemplirBack save and restore
 * the checkbox states and the grid's own state under matching keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibCONSTANTES;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using Assets.Scripts;
using UnityEngine;
using UnityUI = UnityEngine.UI;

public class ProspectsController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Static, so a country picked on one visit is kept for the next; 0 means none chosen yet and
    /// makes Remplir call ChoisirNationalite.
    /// </summary>
    private static int _nationaliteChoisie;
    /// <summary>
    /// Full player list loaded by Remplir; the filter, the country menu and the nationality choice
    /// all read from it, so Remplir must set it before any of them runs.
    /// </summary>
    private List<Joueur> _joueurs;
    /// <summary>
    /// Rows shown in the grid, rebuilt by every RemplirDataGrid; its count decides whether the grid
    /// or the empty-data message is visible.
    /// </summary>
    private List<ListPlayerSearch> _Data;
    /// <summary>
    /// Dirty flag set by the filter checkbox handlers; CacherFiltres rebuilds the grid only when it
    /// is true.
    /// </summary>
    private bool _shouldDatagridBeRefreshed;
    /// <summary>
    /// 255 means no sex chosen yet; otherwise 0 pairs with radio_masc and 1 with radio_fem, as
    /// SexeChanged and Remplir map them.
    /// </summary>
    private static byte _sexeChoisi = 255;
    /// <summary>
    /// Holds a copy of the game's current date, taken at each Remplir.
    /// </summary>
    private DateTime _dateRafraichissement;

    public Datagrid dataGridView1;

    public ExtendedButton ButtonFilters;
    public ExtendedTextController textBlock_erreur;
    public ExtendedCheckbox radio_fem, radio_masc;
    public ExtendedCheckbox checkbox_uniquement;
    public ExtendedCheckbox checkbox_1, checkbox_2, checkbox_3, checkbox_4, checkbox_5;
    public ExtendedTextController textblock_title_filters;
    public ExtendedButton ButtonValidateFilters;

    public GameObject panelFilters;
    public ComboBox ButtonCountries;
    
    private void Awake()
    {
        // The filter panel starts hidden, and bouton_filtres_Click toggles it from here.
        panelFilters.gameObject.SetActive(false);
        // The sex is re-derived on every new page, but _nationaliteChoisie keeps its static value
        // from earlier pages.
        _sexeChoisi = 255;
        ButtonValidateFilters.SetText(Localisation.GetStringFromResources("VALIDER"));
        textblock_title_filters.SetText(Localisation.GetStringFromResources("LISTE_FILTRE"), true);
        radio_fem.Text = Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_FEMME_PLURIEL");
        radio_masc.Text = Localisation.GetStringFromResources("TYPE_FILTRE_SEXE_HOMME_PLURIEL");
        checkbox_uniquement.Text = Localisation.GetStringFromResources("RECHERCHE_UNIQUEMENT_AGENTS_LIBRES");
        dataGridView1.gameController = GameController.This;
        dataGridView1.ClearColumns();
    }


    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) { }

    /// <summary>
    /// Checkboxes are restored before Remplir so its filtering uses them; the grid state is
    /// restored after it, because Remplir clears and rebuilds columns and rows. A missing key or
    /// failed cast throws, skips the remaining steps and is only logged.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            radio_fem.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_fem"]);
            radio_masc.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_masc"]);
            checkbox_uniquement.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_uniquement"]);
            checkbox_1.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_1"]);
            checkbox_2.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_2"]);
            checkbox_3.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_3"]);
            checkbox_4.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_4"]);
            checkbox_5.IsChecked = Convert.ToBoolean(state.VariablesToRemember["checkbox_5"]);
            Remplir();
            dataGridView1.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGridView1"]);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Keys must match those read in RemplirBack exactly, or restoring throws.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();
        state.AddVariableToRemember("radio_fem", radio_fem.IsChecked);
        state.AddVariableToRemember("radio_masc", radio_masc.IsChecked);
        state.AddVariableToRemember("checkbox_uniquement", checkbox_uniquement.IsChecked);
        state.AddVariableToRemember("checkbox_1", checkbox_1.IsChecked);
        state.AddVariableToRemember("checkbox_2", checkbox_2.IsChecked);
        state.AddVariableToRemember("checkbox_3", checkbox_3.IsChecked);
        state.AddVariableToRemember("checkbox_4", checkbox_4.IsChecked);
        state.AddVariableToRemember("checkbox_5", checkbox_5.IsChecked);
        state.AddVariableToRemember("dataGridView1", new StateDatagridUC(dataGridView1.SaveDatagridsState()));
        
        return state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// The order matters: players are loaded before ChoisirNationalite counts them, the radios are
    /// synced to the chosen sex, and the context menu and labels depend on _sexeChoisi.
    /// </summary>
    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            _joueurs = Joueurs_SVC.RechercherTousLesJoueursJeunes();

            if (_nationaliteChoisie == 0 || _sexeChoisi == 255)
                ChoisirNationalite();

			// Sync the radio buttons with a sex chosen in code, so the UI reflects it.
			if (_sexeChoisi == 0 && !radio_masc.IsChecked)
				radio_masc.IsChecked = true;

			else if (_sexeChoisi == 1 && !radio_fem.IsChecked)
				radio_fem.IsChecked = true;

            RemplirContextMenu();

            RemplirFiltres();

            RemplirDataGrid(FiltrerLesJoueurs());
        }
        catch (Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    void RemplirFiltres()
    {
        try
        {
            // The returned string is a suffix added to resource keys to pick the sex-specific
            // wording.
            string femme = Design_SVC.RechercherStringSexe(_sexeChoisi);
            LocaliserLesChampsDesPostes(femme);
        }
        catch (Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    List<Joueur> FiltrerLesJoueurs()
    {
        // Indexed by the player's main aptitude. Index 0 is always true, so a player whose main
        // aptitude is 0 always passes, while 1 to 5 follow checkbox_1 to checkbox_5. A value above
        // 5 throws IndexOutOfRangeException, which the callers catch and log. If every position
        // box is unticked, only aptitude-0 players remain.
        bool[] afficher_postes = { true, checkbox_1.IsChecked, checkbox_2.IsChecked, checkbox_3.IsChecked, checkbox_4.IsChecked, checkbox_5.IsChecked };
        bool afficher_uniquement_agents_libres = checkbox_uniquement.IsChecked;


        // A player is kept when the sex matches, Statut is 1, no signed contract is found, the
        // nationality matches, the main position is ticked and, when "free agents only" is ticked,
        // IdEquipe is 0. The contract lookup runs once per candidate.
        return _joueurs.Where(u => u.EtatCivil.Sexe == _sexeChoisi
            && u.Statut == 1
            && Contrats_SVC.rechercherContratSigneJoueur(u.EtatCivil.IdJoueur) == null
            && u.EtatCivil.Nationalite == _nationaliteChoisie
            && afficher_postes[(int)u.Aptitudes.GetAptitudePrincipale()]
            && (!afficher_uniquement_agents_libres || u.EtatCivil.IdEquipe == 0)).ToList();
    }

    /// <summary>
    /// A managed club takes precedence; the national team is consulted only when Equipe_id is not
    /// positive. Either is adopted only if at least one loaded player, of any sex, has its country.
    /// Example: a club in country 12 with no player of nationality 12 leaves both values unset, and
    /// the fallback below applies.
    /// </summary>
    private void ChoisirNationalite()
    {
        try
        {
            if (Partie_Memoire.Equipe_id > 0)
            {
                EquipeClub equipeJoueur = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                if (_joueurs.Count(u => u.EtatCivil.Nationalite == equipeJoueur.PaysId) > 0)
                {
                    _nationaliteChoisie = equipeJoueur.PaysId;
                    _sexeChoisi = equipeJoueur.Sexe;
                }
            }
            else
                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    EquipeNationale equipeActive = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);
                    if (_joueurs.Count(u => u.EtatCivil.Nationalite == equipeActive.PaysId) > 0)
                    {
                        _sexeChoisi = equipeActive.Sexe;
                        _nationaliteChoisie = equipeActive.PaysId;
                    }
                }

            // Fallback: male by default, then the first nationality group among players of that
            // sex, in _joueurs order.
            if (_nationaliteChoisie == 0 || _sexeChoisi == 255)
            {
                // Si le sexe n'a pas été choisi, on sélectionne le sexe masculin

                if (_sexeChoisi == 255)
                    _sexeChoisi = 0;

                // If no player has the chosen sex, FirstOrDefault returns null and the next line
                // throws; the exception is logged and the static values stay as they were.
                var liste_pays = _joueurs.Where(u => u.EtatCivil.Sexe == _sexeChoisi).GroupBy(u => u.EtatCivil.Nationalite).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();

                _nationaliteChoisie = liste_pays.FirstOrDefault().IdPays;
                // Always equal to _sexeChoisi, since the groups were built only from players of
                // that sex.
                _sexeChoisi = (byte)liste_pays.FirstOrDefault().Liste[0].EtatCivil.Sexe;
            }
        }
        catch (Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds a two-level menu: continents sorted by name, each holding the countries that have at
    /// least one player of the chosen sex. Countries are sorted by name before being grouped by
    /// continent; GroupBy keeps element order inside each group, so each continent's countries stay
    /// alphabetical. The other filters are ignored here.
    /// </summary>
    void RemplirContextMenu()
    {
        try
        {
            List<ComboBox.OptionData> options = new List<ComboBox.OptionData>();
            ComboBox.OptionData cityParent = null;
            ButtonCountries.ClearItems();

			var menu = _joueurs
                    .Where(u => u.EtatCivil.Sexe == _sexeChoisi)
                    .GroupBy(u => u.EtatCivil.Nationalite).Select(u => new { PaysObjet = Pays_SVC.RechercherPaysParId(u.Key), Joueurs = u.ToList() }).OrderBy(u => u.PaysObjet.NomPays)
                    .GroupBy(u => u.PaysObjet.IdContinentParent)
					.Select(u => new { ContinentObjet = Continents_SVC.RechercherContinentParId(u.Key), ListePays = u.ToList() })
                    .OrderBy(u => u.ContinentObjet.Nom).ToList();

            for (int i = 0; i < menu.Count; i++)
            {
                Continent continentObjet = menu[i].ContinentObjet;
                // Continent entries get no image and no click handler; only countries react to
                // clicks.
                ComboBox.OptionData continent = new ComboBox.OptionData(continentObjet.Nom, null, continentObjet);

                for (int j = 0; j < menu[i].ListePays.Count; j++)
                {
                    // The Pays object is stored as the option's Tag, which menuItem_Click casts
                    // back.
                    ComboBox.OptionData pays = new ComboBox.OptionData(menu[i].ListePays[j].PaysObjet.NomPays, LibTRANSVERSE.Helper.ImageExtensions.LoadImage(Pays_SVC.GetDrapeauLink(menu[i].ListePays[j].PaysObjet.Id)), menu[i].ListePays[j].PaysObjet, new ClickEventHyperlink(menuItem_Click), menu[i].ListePays[j].PaysObjet.Abrev);

                    // Marks the current nationality as selected and keeps its option for the
                    // UnSelect pass below.
                    if (menu[i].ListePays[j].PaysObjet.Id == _nationaliteChoisie)
                    {
                        cityParent = pays;
                        pays.isSelected = true;
                    }

                    continent.children.Add(pays);
                }
                if(continent.children.Count > 0)
                    options.Add(continent);
            }

            ButtonCountries.AddItems(options);

            // Each top-level option receives the selected country option, which is null when the
            // current nationality has no players of this sex.
            foreach (ComboBox.OptionData oneCountry in ButtonCountries.options)
                oneCountry.UnSelect(cityParent);

            ButtonCountries.Refresh();
        }
        catch(Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Receives the clicked OptionData as tag; its Tag is the Pays set in RemplirContextMenu. The
    /// grid is rebuilt at once, unlike filter changes, which wait for the panel to close.
    /// </summary>
    void menuItem_Click(UnityEngine.RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            ComboBox.OptionData boutonClique = (ComboBox.OptionData)tag;
            Pays paysExploration = (Pays)boutonClique.Tag;

            _nationaliteChoisie = paysExploration.Id;
            RemplirDataGrid(FiltrerLesJoueurs());
        }
        catch (Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Columns are cleared and re-added on every call so the header text follows the current sex
    /// suffix; the whole body runs under a wait cursor.
    /// </summary>
    void RemplirDataGrid(List<Joueur> joueursDatagrid)
    {
        try
        {
            using (new WaitCursor())
            {

                string femme = Design_SVC.RechercherStringSexe(_sexeChoisi);
                string[] headerHelpToolTipText = new string[]
                {
                    string.Empty,
                    Localisation.GetStringFromResources("JOUEUR_DETAIL_NOM_JOUEUR" + femme),
                    Localisation.GetStringFromResources("JOUEUR_DETAIL_AGE_JOUEUR" + femme),
                    Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITE_JOUEUR" + femme),
                    Localisation.GetStringFromResources("JOUEUR_DETAIL_POSTE_JOUEUR" + femme),
                    Localisation.GetStringFromResources("JOUEUR_DETAIL_TAILLE_JOUEUR" + femme),
                    Localisation.GetStringFromResources("LISTE_AFFICHAGE_EQUIPE"),
                    Localisation.GetStringFromResources("COLONNE_COTE_JOUEUR" + femme),
                    Localisation.GetStringFromResources("COLONNE_PROFIL_JOUEUR" + femme)
                };

                string[] headerHelpText = new string[]
                {
                    string.Empty,
                    Localisation.GetStringFromResources("LISTE_COLONNE_NOM"),
                    Localisation.GetStringFromResources("LISTE_COLONNE_AGE"),
                    Localisation.GetStringFromResources("LISTE_COLONNE_NAT"),
                    Localisation.GetStringFromResources("LISTE_COLONNE_POSTE"),
                    Localisation.GetStringFromResources("LISTE_COLONNE_TAILLE"),
                    Localisation.GetStringFromResources("LISTE_COLONNE_EQUIPE"),
                    Localisation.GetStringFromResources("COLONNE_COTE_JOUEUR_ABREV"),
                    Localisation.GetStringFromResources("COLONNE_PROFIL_JOUEUR_ABREV" + femme)
                };

                dataGridView1.ClearColumns();
                dataGridView1.AddColumn("columnShortList", string.Empty, null, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
                // Name and team columns use 200 as their last size argument, while the others use
                // 0.
                dataGridView1.AddColumn("columnName", headerHelpText[1], headerHelpToolTipText[1], true, Assets.Scripts.UIElements.SizeTypes.Star, 0, 200, true, SortType.Ascending, true);
                dataGridView1.AddColumn("columnAge", headerHelpText[2], headerHelpToolTipText[2], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
                dataGridView1.AddColumn("columnNationality", headerHelpText[3], headerHelpToolTipText[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, false);
                dataGridView1.AddColumn("columnPosition", headerHelpText[4], headerHelpToolTipText[4], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Ascending, true);
                dataGridView1.AddColumn("columnHeight", headerHelpText[5], headerHelpToolTipText[5], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, false);
                dataGridView1.AddColumn("columnTeam", headerHelpText[6], headerHelpToolTipText[6], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 200, true, SortType.Ascending, true);
                dataGridView1.AddColumn("columnValue", headerHelpText[7], headerHelpToolTipText[7], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0, 0, true, SortType.Descending, true);

                dataGridView1.ClearRows();
                _Data = new List<ListPlayerSearch>();

                if (joueursDatagrid.Count > 0)
                {
                    List<ProfilJoueur> lesProfilDesJoueurs = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();
                    // Each player's rating is computed once and the list is sorted in descending
                    // order, so the first entry holds the highest rating and the last the lowest.
                    var players = joueursDatagrid
                        .Select(u => new { JoueurObjet = u, Cote = Joueurs_SVC.CalculerCoteDuJoueur(u) })
                        .OrderByDescending(u => u.Cote).ToList();

                    // max holds the range (highest minus lowest), not the maximum. Ratings are
                    // scaled to 0–100 as (Cote − min) × 100 / range. Example: ratings 80, 60 and
                    // 50 give min 50 and range 30, so 80 → 100, 60 → 33.3 and 50 → 0. Indexing is
                    // safe because this branch runs only for a non-empty list.
                    double min = players[players.Count - 1].Cote, max = players[0].Cote - min;
                    Dictionary<byte, string[]> texts = JoueursSuivis_SVC.GetLocalizationForShortlistsButton();

                    for (int i = 0; i < players.Count; i++)
                    {
                        bool joueurSuivi = JoueursSuivis_SVC.isJoueurSuivi(players[i].JoueurObjet.EtatCivil.IdJoueur);
                        List<ProfilJoueur> unProfilDuJoueur = ProfilsJoueur_SVC.RechercherLeProfilDuJoueur(lesProfilDesJoueurs, players[i].JoueurObjet);

                        // When every rating is equal the range is 0, and each player gets 100
                        // instead of a division by zero.
                        ListPlayerSearch data = new ListPlayerSearch(players[i].JoueurObjet, joueurSuivi, max == 0 ? 100 : (players[i].Cote - min) * 100 / max, string.Empty);

                        RowData row = dataGridView1.AddRow(data);
                        // The localized button texts are looked up by the player's sex byte;
                        // entries 0 and 1 are the button's two labels.
                        row.AddCellButtonShortlist(data.Joueur.EtatCivil.IdJoueur, texts[data.Joueur.EtatCivil.Sexe][0], texts[data.Joueur.EtatCivil.Sexe][1], data.IsSuivi);
                        row.AddCellHyperlink(data.Joueur);
                        row.AddCellText(data.Joueur.EtatCivil.Age.ToString(), false, data.Joueur.EtatCivil.Age, false);
                        row.AddCellImageFlag(data.PaysObjet, Styles.LogoSize.Normal);
                        // Sorting values are passed beside the display text, so position sorts by
                        // aptitude and age and height sort numerically.
                        row.AddCellText(data.Poste, false, data.Joueur.Aptitudes.GetAptitudePrincipale(), true);
                        row.AddCellText(data.Taille, false, data.Joueur.EtatCivil.Taille, false);
                        row.AddCellHyperlink(data.EquipeObjet);
                        row.AddCellStars(data.CoteDuJoueur, true);

                        _Data.Add(data);
                    }
                }

                // Column 7 is columnValue, the eighth column added, counting from 0; the grid
                // opens sorted by rating, highest first.
                dataGridView1.SetSorting(7, SortType.Descending);

                RefreshNotifications();
                // Runs after _Data is fully built so the empty check sees the final count.
                VerifierLeNombreDeDonnees();
            }
        }
        catch (Exception e)
        {
			Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void VerifierLeNombreDeDonnees()
    {
        if (_Data.Count == 0)
        {
            dataGridView1.gameObject.SetActive(false);
            textBlock_erreur.gameObject.SetActive(true);
            textBlock_erreur.Text = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
        }
        else
        {
            dataGridView1.gameObject.SetActive(true);
            textBlock_erreur.gameObject.SetActive(false);
        }
    }

    private void RefreshNotifications()
    {
        // Counts every ticked radio and checkbox; a total of zero shows the badge in red, any
        // other total in green.
        int nombreFiltre = ((radio_fem.IsChecked ? 1 : 0) +
            (radio_masc.IsChecked ? 1 : 0) +
            (checkbox_uniquement.IsChecked ? 1 : 0) +
            (checkbox_1.IsChecked ? 1 : 0) +
            (checkbox_2.IsChecked ? 1 : 0) +
            (checkbox_3.IsChecked ? 1 : 0) +
            (checkbox_4.IsChecked ? 1 : 0) +
            (checkbox_5.IsChecked ? 1 : 0));

        ButtonFilters.SetNotification(nombreFiltre.ToString(), nombreFiltre == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    /// <summary>
    /// Uses sex-specific keys, replacing the unsuffixed free-agent label set in Awake.
    /// </summary>
    void LocaliserLesChampsDesPostes(string femme)
    {
        checkbox_1.Text = Localisation.GetStringFromResources("POSTE_MENEUR" + femme);
        checkbox_2.Text = Localisation.GetStringFromResources("POSTE_ARRIERE" + femme);
        checkbox_3.Text = Localisation.GetStringFromResources("POSTE_AILIER" + femme);
        checkbox_4.Text = Localisation.GetStringFromResources("POSTE_INTERIEUR" + femme);
        checkbox_5.Text = Localisation.GetStringFromResources("POSTE_PIVOT" + femme);
        checkbox_uniquement.Text = Localisation.GetStringFromResources("RECHERCHE_UNIQUEMENT_AGENTS_LIBRES" + femme);

    }

    /// <summary>
    /// The sex is read from the radios, not from newValue; if neither is checked the previous sex
    /// is kept. The country menu is not rebuilt here, only in Remplir, so the current nationality
    /// may have no players of the new sex and the grid can come up empty.
    /// </summary>
    public void SexeChanged(bool newValue)
    {
        if (radio_masc.IsChecked)
            _sexeChoisi = 0;
        else
            if (radio_fem.IsChecked)
                _sexeChoisi = 1;

        if (checkbox_5 != null)
        {
            string femme = Design_SVC.RechercherStringSexe(_sexeChoisi);
            LocaliserLesChampsDesPostes(femme);
        }

        _shouldDatagridBeRefreshed = true;
    }

    public void PosteChanged(bool newValue)
    {
        _shouldDatagridBeRefreshed = true;
    }

    public void AgentsLibresChanged(bool newValue)
    {
        _shouldDatagridBeRefreshed = true;
    }

	/// <summary>
	/// Tag 0 means the panel is closed. Opening it clears the dirty flag, so only changes made
	/// while it is open cause a rebuild on close.
	/// </summary>
	public void bouton_filtres_Click()
	{
        if (Convert.ToInt32(ButtonFilters.Tag) == 0)
        {
            panelFilters.gameObject.SetActive(true);
            ButtonFilters.Tag = 1;
            _shouldDatagridBeRefreshed = false;
            panelFilters.gameObject.SetActive(true);
        }
        else
        {
            CacherFiltres();
        }
    }

    /// <summary>
    /// Closing rebuilds the grid only if a filter changed since the panel opened, which avoids a
    /// costly rebuild when nothing changed.
    /// </summary>
    private void CacherFiltres()
    {
        panelFilters.gameObject.SetActive(false);
        ButtonFilters.Tag = 0;

        if (_shouldDatagridBeRefreshed)
            RemplirDataGrid(FiltrerLesJoueurs());
    }

    public void BoutonValider_Click()
    {
        CacherFiltres();
    }

    public override string ToString()
    {
        return "prospects";
    }
}
