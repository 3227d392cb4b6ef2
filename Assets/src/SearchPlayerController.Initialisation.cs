/*
 * Sets up the player search screen for one of several display modes: the current team, followed
 * players or selectable players. Init resets the per-call lists, stores the mode flags, and
 * renames or drops the cursus criterion depending on the competition's localisation key. It then
 * builds the grid columns in a fixed order, copies headers and tooltips from _columns by matching
 * index, and shows or hides buttons for the chosen mode. It also sorts the filter criteria behind
 * a leading "none" entry. When no column is marked visible, it turns on the first ten columns and
 * seeds stored sex, championship or nation filters from the current game's team. Any exception is
 * logged and swallowed, so a failure part-way leaves the screen partly configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using Assets.Scripts.UIElements;
using UnityEngine.UI;
using Assets.Prefabs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibMETIER.IHM;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using Assets.Scripts;
using Assets.Prefabs.Search;
using static LibLOCA.Localisation;

public partial class SearchPlayerController : MonoBehaviour, IPageBPM, IDisposable {

    /// <summary>
    /// afficher_mon_equipe carries a team id, with 0 meaning no team mode; equipesBloquees and
    /// desactiverFiltres only change which team and filter buttons end up visible.
    /// </summary>
    public void Init(int afficher_mon_equipe = 0, bool afficher_joueurs_suivis = false, bool afficher_selectionnables = false, List<Joueur> joueursBloques = null, List<Equipe> equipesBloquees = null, bool desactiverFiltres = false, bool disable_containing_border_style = false) {
        try {
            // Replaced on every call, so filter-row entries left over from an earlier Init are
            // discarded rather than accumulated.
            this._itemsFilters = new List<Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>>();

            // Used when the screen is embedded in another container: the screen's own background
            // image is turned off and the content grid falls back to the default margin.
            if (disable_containing_border_style){
                this.GetComponent<UnityEngine.UI.Image>().enabled = false;
                this.ContentBloc.GetComponent<GridElement>().margin = MarginTypes.Default;
            }

            // On affecte a CorrespondanceTrue le nombre de column si pas encore renseigné 
            // pour Memoriser quelles colonnes sont visibles, cette variable statique persiste 
            // après la fermeture de la fenetre

            if (CorrespondanceTrue == null) {
                // Allocated only when still null, so visibility choices survive later calls; its
                // length follows _columns, one flag per column.
                CorrespondanceTrue = new bool[this._columns.Length];
            }


            this._afficher_joueurs_suivis = afficher_joueurs_suivis;
            // Any non-zero id, including a negative one, turns team mode on, but the lookups
            // further down only run for ids above zero.
            this._afficher_mon_equipe = (afficher_mon_equipe == 0) ? false : true;
            this._afficherSelectionnables = afficher_selectionnables;

            this._joueursBloques = joueursBloques;

            // The result list starts empty on each Init; rows are filled elsewhere.
            this._Data = new List<ListPlayerSearch>();

            // FirstOrDefault yields null when no cursus criterion is registered, in which case
            // neither branch below changes anything.
            ListeCritereRecherche crit = CorrespondanceAffichageFiltre.Where(u => u.TypeCritere == (int)TypeCriteresRechercheJoueur.CURSUS).FirstOrDefault();
            //Definition du nom de compo FR pour les colonnes 
            Competition champCTQFR = Competitions_SVC.RechercherCompetitionParId((int)EnumCompetition.CoupeDeFrance);
            // Renaming needs the competition, the criterion and a non-empty localisation key; the
            // "#c1" placeholder in the localised text is replaced by the competition name.
            if (champCTQFR != null && crit != null && champCTQFR.Regles.CleLocaCursus.Length > 0)
            {
                crit.NomCritere = GetStringFromResources(champCTQFR.Regles.CleLocaCursus).Replace("#c1", champCTQFR.NomCompetition);
                // The matching column gets the same text as header, usual display and tooltip, and
                // the header loop below copies it into the grid.
                ListColumnSearch itemC = this._columns.Where(u => u.Type == (int)TypeCriteresRechercheJoueur.CURSUS).FirstOrDefault();
                if (itemC != null)
                {
                    itemC.Tooltip = crit.NomCritere;
                    itemC.UsualDisplay = crit.NomCritere;
                    itemC.Header = crit.NomCritere;
                }
            }
            else
            {
                // Without a usable localisation, the cursus criterion is taken out of the filter
                // choices so it cannot be picked with a blank name.
                if (crit != null)
                {
                    //Impossible de trouver Lca FR ou CTQ...
                    CorrespondanceAffichageFiltre.Remove(crit);
                }
            }

            this.dataGridView1.gameController = GameController.This;
            // Clearing first keeps a repeated Init from stacking a second set of columns onto the
            // grid.
            this.dataGridView1.ClearColumns();
            this.dataGridView1.TextDisplayedWhenNoDatas = GetStringFromResources("PHASE_AUCUNE_DONNEE");

            //On defini le sexe de l'équipe en mémoire
            if (Partie_Memoire.Equipe_id > 0) {
                // Only refreshed when a club is in memory; otherwise femme keeps whatever value it
                // already had.
                this.femme = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherSexeEquipe(Partie_Memoire.Equipe_id));
            }

            // Keeps the first four columns added below (selection, national call-up, state and
            // player name) fixed while the rest scroll.
            this.dataGridView1.FrozenColumns = 4;

            // The order of these AddColumn calls fixes each column's index, and the header loop
            // pairs grid column i with _columns[i], so any column added, removed or moved here
            // must be mirrored in _columns.
            this.dataGridView1.AddColumn("columnSelection", string.Empty, string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("colonne_appeler_equipe_nationale", string.Empty, string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("colonneStatePlayer", string.Empty, string.Empty, false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("column_name_player", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 130f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("column_age", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("column_flag", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
            // Position, height, value and the rating columns use custom widths (85, 55, 90 and
            // 42); the others size automatically, and the player and team name columns take 130 as
            // their last size argument.
            this.dataGridView1.AddColumn("column_position", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 85f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("column_Height", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 55f, 0f, true, SortType.Ascending, true);
            this.dataGridView1.AddColumn("column_name_team", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 130f, true, SortType.Ascending, true);
            // Level, potential and every numeric rating default to descending sort so the highest
            // values come first, while identity columns such as name, age and flag sort ascending.
            this.dataGridView1.AddColumn("column_level", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("column_potential", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_frequence", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_value", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 90f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_yearsInNBA", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_interestRenown", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_interestCity", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_3pts", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_2pts", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_lf", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_def_int", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_def_ext", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_int", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_rebond_def", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_rebond_off", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_dribble", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_passe", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_penetration", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_contre", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_tirInterieur", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_collectif", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_sangfroid", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_placement", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_influence", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_vitesse", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_endurance", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_detente", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_puissance", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_experience", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_creation", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_explosivite", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_acc", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_regularite", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Custom, 42f, 0f, true, SortType.Descending, true);
            this.dataGridView1.AddColumn("colonne_cursus", string.Empty, string.Empty, true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);

            int i;
            // Each ListColumnSearch learns its grid index here, and the grid header text is
            // applied through SetText after the display name is set.
            for (i = 0; i < this._columns.Length; i++) {
                this._columns[i].Index = i;
                this.dataGridView1.Columns[i].ColumnDisplayName = this._columns[i].Header;
                this.dataGridView1.Columns[i].SetText();
                // An empty tooltip is skipped so it does not overwrite the grid column's existing
                // tooltip.
                if (this._columns[i].Tooltip.Length > 0) { 
                    this.dataGridView1.Columns[i].Tooltip = this._columns[i].Tooltip;
                }        
            }
            ((Column)this.dataGridView1.GetColumnByName("colonne_appeler_equipe_nationale")).IsVisible = false;

            // In team mode the selection and filter buttons are hidden and the team id is kept in
            // _idAAfficher for the cursus header below.
            if (this._afficher_mon_equipe) {
                this.selection.gameObject.SetActive(false);
                this.button_filtre.gameObject.SetActive(false);
                this._idAAfficher = afficher_mon_equipe;

                var ee = Equipes_SVC.RechercherEquipeParId(afficher_mon_equipe);

                // The cursus is shown only for a club whose championship rules have a cursus;
                // national teams, unknown ids and other modes leave afficher_cursus at its
                // previous value.
                if (afficher_mon_equipe > 0 && ee is LibMETIER.Equipes.Clubs.EquipeClub) {
                    var compet = Competitions_SVC.RechercherCompetitionParId(((LibMETIER.Equipes.Clubs.EquipeClub)ee).ChampionnatId);
                    this.afficher_cursus = (compet != null && compet.Regles.AUnCursus);
                }
            }
            else if (afficher_joueurs_suivis) { 
                // Tag 1 makes SetTooltipBoutonSelection pick the "all" tooltip, even though the
                // button is then hidden in this mode.
                this.selection.Tag = 1;
                this.selection.gameObject.SetActive(false);
            }
            else if (afficher_selectionnables) { 
            }

            //SI l'écran est desactivé 
            if (desactiverFiltres)
            {
                // Applied after the mode checks, so it hides the filter button whatever mode was
                // chosen.
                this.button_filtre.gameObject.SetActive(false);
            }


            //LES EQUIPES
            //------------
            this._filtresEquipes = null;
            // Team filters are only built when a team is being shown or blocked teams were passed;
            // _filtresEquipes is nulled first so an older list is not reused when they are not
            // built.
            if (afficher_mon_equipe > 0 || (equipesBloquees != null && equipesBloquees.Count > 0)) { 
                this.InitialiserLesEquipes(afficher_mon_equipe, equipesBloquees);
            }
            else { 
                this.button_filters_teams.gameObject.SetActive(false);
            }

            //TRADUCTION
            //----------
            this.textBlock2.Text = GetStringFromResources("LISTE_AFFICHAGE");
            this.BoutonValider.SetText(GetStringFromResources("VALIDER"), true);
            this.button_display.SetText(GetStringFromResources("LISTE_AFFICHAGE"), true);
            // The display list, the team-filter grid and panel1 all start closed and are opened by
            // their buttons.
            this.listeafficher.gameObject.SetActive(false);
            this.button1.SetText(GetStringFromResources("LISTE_BOUTON_ATTAQUE"), true);
            this.button2.SetText(GetStringFromResources("LISTE_BOUTON_DEFENSE"), true);
            this.button3.SetText(GetStringFromResources("LISTE_BOUTON_PHYSIQUE"), true);
            this.button4.SetText(GetStringFromResources("LISTE_BOUTON_MENTAL"), true);
            this.button5.SetText(GetStringFromResources("LISTE_BOUTON_GENE"), true);
            this.button6.SetText(GetStringFromResources("LISTE_BOUTON_TOUT"), true);
            this.button_filtre.SetText(GetStringFromResources("LISTE_FILTRE"), true);
	        this.BoutonValider2.SetText(GetStringFromResources("VALIDER"), true);
            this.textBlock_titre_filtres.SetText(GetStringFromResources("LISTE_FILTRE"), true, true);
            this.textBlock_titre_filtres_equipes.Text = GetStringFromResources("COMPOSITION_EQUIPES_A_AFFICHER");
            this.button_filters_teams.SetText(GetStringFromResources("BUTTON_TEAMS"), true);
            this.BoutonValiderFiltres.SetText(GetStringFromResources("VALIDER"), true);
            this.grid_filtres_equipes.gameObject.SetActive(false);
            this.panel1.gameObject.SetActive(false);

            //Tri des filtres pour afficher lisiblement les filtres
            CorrespondanceAffichageFiltre = CorrespondanceAffichageFiltre.OrderBy(u => u.NomCritere).ToList();

            //On ajoute le filtre Aucun entrainement permettant de se passer du filtre
            CorrespondanceAffichageFiltre.Insert(0, new ListeCritereRecherche((int)TypeCriteresRechercheJoueur.AUCUN_FILTRE, GetStringFromResources("ENTRAINEMENT_AUCUN")));


            //On Redefini le nom du Cursus POUR la FR
            ListColumnSearch itemCT = this._columns.Where(u => u.Type == ListColumnSearch.TYPE_COLUMN_CURSUS).FirstOrDefault();
            // For a shown club with a cursus, the header is rebuilt with the championship
            // abbreviation, replacing the competition-name text set earlier, and pushed straight
            // into the grid column because the header loop has already run.
            if(itemCT != null) {
                if (afficher_cursus && _idAAfficher > 0) { 
                    EquipeClub ClubCT = EquipesClubs_SVC.RechercherEquipeParId(_idAAfficher);
                    Competition champCT = Competitions_SVC.RechercherCompetitionParId(ClubCT.ChampionnatId);
                    itemCT.Header = GetStringFromResources(champCT.Regles.CleLocaCursus).Replace("#c1", champCT.AbrevChamp);
                    itemCT.Tooltip = itemCT.Header;
                    Column itemCTCol = this.dataGridView1.GetColumnByName("colonne_cursus");
                    itemCTCol.ColumnDisplayName = itemCT.Header;
                    itemCTCol.Tooltip = itemCT.Tooltip;
                    itemCTCol.SetText();                   
                }
            }

            //On active toutes les colonnes a l'affichage si aucune n'est active
            int isRolledUp = 0;
            // Counts hidden columns; for example, if all N flags are false then isRolledUp reaches
            // N, which matches the length, and the reset branch runs.
            for (i = 0; i < CorrespondanceTrue.Length; i++)
            {
                if (!CorrespondanceTrue[i]) { isRolledUp += 1; }
            }
            if (isRolledUp == CorrespondanceTrue.Length) 
            {
                // Turns on indices 0 through 9, which requires CorrespondanceTrue to have at least
                // ten entries.
                for (i = 0; i <= 9; i++)
                {
                    CorrespondanceTrue[i] = true;
                }

                // Default filters are seeded only on this reset and only when the game has a club
                // or national team; each is skipped if a filter of that type is already stored, so
                // user-chosen filters are kept.
                if (Partie_Memoire.Equipe_id > 0 || Partie_Memoire.EquipeNationaleId > 0) {
                    ListeFiltres tmpFiltre = StockageListeFiltres.Where(u => u.TypeFiltre == (int)TypeCriteresRechercheJoueur.LE_SEXE).FirstOrDefault();
                    if (tmpFiltre == null) {
                        if (Partie_Memoire.Equipe_id > 0) { 
                            var club = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                            // The sex filter equals the club's sex, or the national team's sex
                            // when there is no club; _idFiltre then advances so each stored filter
                            // gets its own id.
                            StockageListeFiltres.Add(new ListeFiltres(_idFiltre, (int)TypeCriteresRechercheJoueur.LE_SEXE, (int)TypeFilters.EGAL, (int)club.Sexe));                        
                        }
                        else if (Partie_Memoire.EquipeNationaleId > 0) { 
                            StockageListeFiltres.Add(new ListeFiltres(_idFiltre, (int)TypeCriteresRechercheJoueur.LE_SEXE, (int)TypeFilters.EGAL, (int)Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).Sexe));
                        }
                        _idFiltre += 1;
                    }                

                    //#  CHAMPIONNAT
                    if (Partie_Memoire.Equipe_id > 0) {
                        tmpFiltre = StockageListeFiltres.Where(u => u.TypeFiltre == (int)TypeCriteresRechercheJoueur.CHAMPIONNAT).FirstOrDefault();
                        if (tmpFiltre == null) { 
                            var club = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                            // A championship filter is added only when the club has a championship
                            // id above zero, but _idFiltre advances either way, so an id can go
                            // unused.
                            if (club.ChampionnatId > 0){
                            StockageListeFiltres.Add(new ListeFiltres(_idFiltre, (int)TypeCriteresRechercheJoueur.CHAMPIONNAT, (int)TypeFilters.EGAL, club.ChampionnatId)); 
                            }
                            _idFiltre += 1;
                        }
                    }
                    // #NATION : Il ne faut pas exclure cet aspect uniquement si l'id de l'équipe est 0
                    if (Partie_Memoire.Equipe_id == 0 && Partie_Memoire.EquipeNationaleId > 0) {
                        tmpFiltre = StockageListeFiltres.Where(u => u.TypeFiltre == (int)TypeCriteresRechercheJoueur.PAYS).FirstOrDefault();
                        if (tmpFiltre == null) {
                            //On trie la liste pour qu'elle apparaisse pareil a celle des joueurs
                            List<Pays> sortedList = Pays_SVC.RechercherTousLesPays(true).OrderBy(j => j.NationaliteMasculine).ToList();
                            int nbitem = 1 + sortedList.Count;
                            IdPays = new int[nbitem];
                            int i2 = 1;
                            // Index 0 is reserved for "no country", so real countries start at 1;
                            // for example sorted ids [7, 3] give IdPays [0, 7, 3].
                            IdPays[0] = 0;
                            for (; i2 <= sortedList.Count; i2++) { IdPays[i2] = sortedList[i2 - 1].Id; }

                            var equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);

                            // The stored value is the country's position in IdPays, not its id:
                            // with IdPays [0, 7, 3] a team from country 3 stores 2, and an
                            // unmatched country stores -1 from FindIndex.
                            StockageListeFiltres.Add(new ListeFiltres(_idFiltre, (int)TypeCriteresRechercheJoueur.PAYS, (int)TypeFilters.EGAL, Array.FindIndex(IdPays, w => equipe.PaysId == w)));
                            _idFiltre += 1;
                        }
                    }
                }
            }

            //QUEL JOUEUR AFFICHER EN FONCTION DE LA SELECTION DU BOUTON
            this.selection.SetText(GetStringFromResources("LISTE_SELECTION"), true);
            // Called after any Tag change above, so the tooltip reflects the mode: 0 for the
            // default, 1 after the followed-players branch.
            SetTooltipBoutonSelection();
        }
        catch (Exception ex) {
            // The exception is logged with the class and method name and not rethrown, so every
            // step after the failing one is skipped without the caller knowing.
            Monitoring.Exception(ex, string.Concat(this.GetType(), " > ", MethodInfoHelper.GetCurrentMethod("Init")));
        }
    }

    /// <summary>
    /// Convert.ToInt32 turns a null Tag into 0, so an unset tag gets the default tooltip and any
    /// non-zero tag gets the "all" variant.
    /// </summary>
    private void SetTooltipBoutonSelection() {
        if (Convert.ToInt32(this.selection.Tag) == 0) {
            this.selection.Tooltip = GetStringFromResources("LIST_SELECTION_TOOLTIP");
        }
        else {
            this.selection.Tooltip = GetStringFromResources("LIST_SELECTION_TOOLTIP_ALL");
        }
    }

}
