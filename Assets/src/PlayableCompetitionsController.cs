/*
 * Shows the club competitions that can be made playable in a datagrid, one row per competition,
 * and lets the user pick which ones are simulated and how. Continental competitions (country id 0)
 * come first, then each country in name order, each group sorted by sex then division. Init sets
 * up one of two modes. In game creation, SetCompetitionChoisie locks the chosen league. In game
 * editing, the starting simulation types are snapshotted so the save button can compare against
 * them. Remplir must run after Init and before any other call, because RemplirTreeView copies
 * _Data and SetCompetitionChoisie reads listeChampionnats, and both are only filled from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class PlayableCompetitionsController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// True in game creation; in that mode every row whose simulation type is nonzero is shown
    /// checked and disabled.
    /// </summary>
    private bool _isCreationPartie;
    /// <summary>
    /// Rebuilt by each RemplirTreeView from the service, keeping only competitions that can be
    /// playable and are allowed by the game version options.
    /// </summary>
    private List<CompetitionClub> listeChampionnats;
    /// <summary>
    /// Null until Remplir runs, and while it is null RemplirTreeView adds no rows.
    /// </summary>
    private List<Pays> _listePays;
    /// <summary>
    /// Competition whose row, and every row tied to it, is forced to type 1 and disabled; set from
    /// the managed team's league in editing, or from the chosen competition in creation.
    /// </summary>
    private CompetitionClub _competitionBloquee;
    /// <summary>
    /// Maps competition id to its simulation type as read in Init; the save compares each row
    /// against this, and a duplicate id would make Add throw inside Init.
    /// </summary>
    private Dictionary<int, byte> _typeSimulationInitiaux;

    /// <summary>
    /// One entry per grid row in display order, replaced on every RemplirTreeView.
    /// </summary>
    public List<ListPlayableCompetition> _Data { get; set; }

    public GameObject grid_content;
    public ExtendedTextController label4;
    public ExtendedButton image_valider;
    public ExtendedTextController textblock_modification;
    public GameObject grid_modification;
    public ExtendedButton button_unselect_all;
    public ExtendedTextController textblock_vitesse_simulation;
    public Datagrid datagrid_competitions_jouables;
    public ExtendedImageController image_vitesse_simulation;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void Awake()
    {
        datagrid_competitions_jouables.gameController = GameController.This;

        datagrid_competitions_jouables.ClearColumns();

        // Both arrays are index-aligned with the AddColumn calls below, short titles first and
        // long titles second.
        string[] columnsTitlesShort = new[]
        {string.Empty, string.Empty, string.Empty, string.Empty, Localisation.GetStringFromResources("LIGUE_DIVISION"), string.Empty, Localisation.GetStringFromResources("COMPETITION_NOM"), string.Empty, Localisation.GetStringFromResources("NEW_GAME_SIMULATION_SHORT"), string.Empty};
        string[] columnsTitlesLong = new[]
        {string.Empty, string.Empty, string.Empty, Localisation.GetStringFromResources("PAYS"), Localisation.GetStringFromResources("LIGUE_DIVISION"), string.Empty, Localisation.GetStringFromResources("COMPETITION_NOM"), string.Empty, Localisation.GetStringFromResources("NEW_GAME_SIMULATION_LONG"), string.Empty};

        // Column order must match the AddCell order in getTreeViewChampionnat, and column 0 must
        // stay the checkbox because RefreshBoxesDatagrid reads Cells[0] as one.
        datagrid_competitions_jouables.AddColumn("columnBox", columnsTitlesShort[0], columnsTitlesLong[0], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
        datagrid_competitions_jouables.AddColumn("columnSex", columnsTitlesShort[1], columnsTitlesLong[1], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
        datagrid_competitions_jouables.AddColumn("columnCountryFlag", columnsTitlesShort[2], columnsTitlesLong[2], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
        datagrid_competitions_jouables.AddColumn("columnCountryName", columnsTitlesShort[3], columnsTitlesLong[3], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 300f, true, SortType.Ascending, true);
        datagrid_competitions_jouables.AddColumn("columnDivision", columnsTitlesShort[4], columnsTitlesLong[4], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
        datagrid_competitions_jouables.AddColumn("columnLogoCompetition", columnsTitlesShort[5], columnsTitlesLong[5], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending, true);
        // Only the competition name column uses Star sizing, so it takes up the remaining width.
        datagrid_competitions_jouables.AddColumn("columnCompetition", columnsTitlesShort[6], columnsTitlesLong[6], false, Assets.Scripts.UIElements.SizeTypes.Star, 0f, 1f, true, SortType.Ascending, true);
    }

    public void Init(bool isCreationPartie)
    {
        _isCreationPartie = isCreationPartie;

        // Creation mode keeps the modify text and the unselect-all button; the validate button
        // gets a label here but no click handler.
        if (isCreationPartie)
        {
            GetComponent<Image>().enabled = false;
            grid_content.GetComponent<GridElement>().margin = MarginTypes.Default;
            textblock_modification.Text = Localisation.GetStringFromResources("NEW_GAME_PLAYABLE_MODIFY");
            image_valider.SetText(Localisation.GetStringFromResources("VALIDER"), true);
        }
        else
        {
            // Editing mode hides bulk unselect and the modification area, since locked and pending
            // rows are handled by the save logic instead.
            GetComponent<Image>().enabled = false;
            grid_content.GetComponent<GridElement>().margin = MarginTypes.Default;
            button_unselect_all.gameObject.SetActive(false);
            grid_modification.gameObject.SetActive(false);
            // Snapshot of every competition's type before any edit, including competitions that
            // will not get a row.
            _typeSimulationInitiaux = new Dictionary<int, byte>();
            List<CompetitionClub> champs = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);

            for (int j = 0; j < champs.Count; j++)
            {
                _typeSimulationInitiaux.Add(champs[j].Id, champs[j].TypeDeSimulation);
            }

            // A positive team id means a team is managed, and its league (when ChampionnatId is
            // positive) is locked so it cannot be made non-playable.
            if (Partie_Memoire.Equipe_id > 0)
            {
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                if (equipe.ChampionnatId > 0)
                {
                    _competitionBloquee = CompetitionsClubs_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                }
            }

            image_valider.SetText(Localisation.GetStringFromResources("SAVE"), true);
            // Only editing mode wires a save action; creation mode leaves validation to other
            // code.
            image_valider.LeftClick = SauvegarderLesNouveauxTypesDeSimulation;
        }

        label4.Text = Localisation.GetStringFromResources("CHOISIR_EQUIPE_C");
        button_unselect_all.SetText(Localisation.GetStringFromResources("BUTTON_UNSELECT_ALL"), true);
        textblock_vitesse_simulation.Text = Localisation.GetStringFromResources("NEW_GAME_SIMULATION_SPEED") + Localisation.GetColon();
    }

    private void SauvegarderLesNouveauxTypesDeSimulation(RectTransform transform, object controller, object tag)
    {
        try
        {
            List<Competition> competitionsAModifier = new List<Competition>();

            // Each row is looked up by competition id in the Init snapshot; an id missing from it
            // throws, and the catch below stops the whole save.
            for (int i = 0; i < _Data.Count; i++)
            {
                byte typeInitial = _typeSimulationInitiaux[_Data[i].CurrentCompetition.Id];

                // A row is handled when its type changed, or when it has a pending change to
                // playable but is now 0, or a pending change to non-playable but is now nonzero.
                // Rows with no difference and no conflicting pending event are skipped.
                if (_Data[i].TypeSimulation != typeInitial ||
                    (_Data[i].CompetitionJouableAPartirDeLaProchaineSaison && _Data[i].TypeSimulation == 0) ||
                    (_Data[i].CompetitionNonJouableAPartirDeLaProchaineSaison && _Data[i].TypeSimulation != 0))
                {
                    switch (_Data[i].TypeSimulation)
                    {
                        // Type 0 cancels a pending change to playable if there is one; otherwise
                        // it schedules the change to non-playable, unless one is already pending.
                        case 0:
                            if (_Data[i].CompetitionJouableAPartirDeLaProchaineSaison)
                            {
                                Competitions_SVC.AnnulerLEvenementPassageCompetitionJouable(_Data[i].CurrentCompetition.Id);
                            }
                            else if (!_Data[i].CompetitionNonJouableAPartirDeLaProchaineSaison)
                            {
                                Competitions_SVC.FairePasserUneCompetitionNonJouable(_Data[i].CurrentCompetition.Id);
                            }

                            break;
                        // Types 1 to 3 first cancel any pending change to non-playable. Example: a
                        // row that started at 0 and is now 1 with nothing pending calls
                        // FairePasserUneCompetitionJouable(id, 1).
                        case 1:
                        case 2:
                        case 3:
                            if (_Data[i].CompetitionNonJouableAPartirDeLaProchaineSaison)
                            {
                                Competitions_SVC.AnnulerLEvenementPassageCompetitionNonJouable(_Data[i].CurrentCompetition.Id);
                            }

                            // Competitions that were not playable go through the scheduled change
                            // to playable, while ones already playable only change type, gathered
                            // for one batch update.
                            if (typeInitial == 0)
                            {
                                if (!_Data[i].CompetitionJouableAPartirDeLaProchaineSaison)
                                {
                                    Competitions_SVC.FairePasserUneCompetitionJouable(_Data[i].CurrentCompetition.Id, _Data[i].TypeSimulation);
                                }
                            }
                            else
                            {
                                // The type is written onto the competition object before it is
                                // batched. Example: initial 2 changed to 3 sets TypeDeSimulation
                                // to 3 and adds the competition to the list.
                                _Data[i].CurrentCompetition.TypeDeSimulation = _Data[i].TypeSimulation;
                                competitionsAModifier.Add(_Data[i].CurrentCompetition);
                            }

                            break;
                    }
                }
            }

            // One service call covers every batched type change, and it is skipped when none are
            // batched.
            if (competitionsAModifier.Count > 0)
            {
                Competitions_SVC.MettreAJourLesTypesDeSimulationDesCompetitions(competitionsAModifier);
            }

            // The grid is rebuilt from freshly loaded competitions so that rows show what was just
            // saved.
            RemplirTreeView();

            // The confirmation popup only appears if nothing above threw.
            GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("SAUVEGARDE_PARAMETRES"), Localisation.GetStringFromResources("POPUP_INFO"));
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SetCompetitionChoisie(CompetitionClub competition, int id_equipe_choisie)
    {
        try
        {
            // A fresh copy of every competition, including ones with no row, passed to the service
            // alongside each filtered list.
            List<CompetitionClub> toutesLesCompetitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);

            // Resets the displayed competitions: the chosen one gets type 1 and all others 0, and
            // a null competition sets every one to 0.
            for (int i = 0; i < listeChampionnats.Count; i++)
            {
                // On bloque la compétition choisie
                if (competition != null && listeChampionnats[i].Id == competition.Id)
                {
                    listeChampionnats[i].TypeDeSimulation = 1;
                }
                else
                {
                    listeChampionnats[i].TypeDeSimulation = 0;
                }
            }

            _competitionBloquee = competition;

            // On détermine les compétitions jouables liées à la compétition choisie
            List<CompetitionClub> listeDeToutesLesCompetitions = listeChampionnats.Where(u => u.ChampionnatPays > 0).OrderByDescending(u => u.Division).ThenBy(u => u.Reputation).ToList();

            NouvellePartie_SVC.DeterminerLesCompetitionsJouables(id_equipe_choisie, listeDeToutesLesCompetitions, toutesLesCompetitions);

            // On détermine les compétitions jouables non liées à la compétition choisie
            listeDeToutesLesCompetitions = listeChampionnats.Where(u => u.ChampionnatPays == 0).OrderByDescending(u => u.Division).ThenBy(u => u.Reputation).ToList();

            NouvellePartie_SVC.DeterminerLesCompetitionsJouables(id_equipe_choisie, listeDeToutesLesCompetitions, toutesLesCompetitions);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void Remplir()
    {
        try
        {
            // Countries are loaded and sorted once here, and RemplirTreeView reuses this list on
            // later rebuilds.
            _listePays = Pays_SVC.RechercherTousLesPays(false);
            _listePays.Sort(ComparaisonPays.TrierPaysParNomAsc);
            // Must be non-null before RemplirTreeView, which copies the previous list.
            _Data = new List<ListPlayableCompetition>();
            RemplirTreeView();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        // An empty state, and RemplirBack ignores the state it receives anyway.
        return new StateUserControl();
    }

    /// <summary>
    /// Passed to each row as its change callback, so the star rating follows every type change, and
    /// it also runs after each rebuild.
    /// </summary>
    private void TypeSimulationChanged()
    {
        try
        {
            // Weights per simulation type: 50 for type 1, 200 for type 2, 350 for type 3; type 0
            // adds nothing.
            double vitesseEtapeS = 50;
            double vitesse_par_match = 350;
            double vitesse_integrale = 200;

            double vitesse = 0;

            for (int i = 0; i < _Data.Count; i++)
            {
                // The largest team count over all phases, halved, stands for matches per round; a
                // competition with no phases adds 0.
                int nbEquipesMax = 0;
                for (int j = 0; j < _Data[i].CurrentCompetition.Regles.ListePhases.Count; j++)
                {
                    if (_Data[i].CurrentCompetition.Regles.ListePhases[j].NombreEquipesTotal > nbEquipesMax)
                    {
                        nbEquipesMax = _Data[i].CurrentCompetition.Regles.ListePhases[j].NombreEquipesTotal;
                    }
                }

                switch (_Data[i].TypeSimulation)
                {
                    case 1:
                        // Example: a 20-team competition at type 2 adds 20 / 2 * 200 = 2000.
                        vitesse += nbEquipesMax / 2d * vitesseEtapeS;
                        break;
                    case 3:
                        vitesse += nbEquipesMax / 2d * vitesse_par_match;
                        break;
                    case 2:
                        vitesse += nbEquipesMax / 2d * vitesse_integrale;
                        break;
                }
            }

            // The total maps to a star percentage: up to 5000 gives 100, each further 3000 band
            // drops 10, and above 32000 gives 0. Example: 9000 falls in the up-to-11000 band, so
            // 80.
            if (vitesse <= 5000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(100).texture);
            }
            else if (vitesse <= 8000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(90).texture);
            }
            else if (vitesse <= 11000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(80).texture);
            }
            else if (vitesse <= 14000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(70).texture);
            }
            else if (vitesse <= 17000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(60).texture);
            }
            else if (vitesse <= 20000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(50).texture);
            }
            else if (vitesse <= 23000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(40).texture);
            }
            else if (vitesse <= 26000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(30).texture);
            }
            else if (vitesse <= 29000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(20).texture);
            }
            else if (vitesse <= 32000)
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(10).texture);

            }
            else
            {
                image_vitesse_simulation.SetPath(GameController.This.Sprites.GetStarSpriteFromPercentage(0).texture);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button_unselect_all_Click()
    {
        try
        {
            // Only enabled rows are cleared; locked rows keep their check. Unlike a checkbox
            // click, this does not cascade to other divisions.
            for (int i = 0; i < _Data.Count; i++)
            {
                if (_Data[i].IsEnabled)
                {
                    _Data[i].IsChecked = false;
                }
            }

            // Pushes the changed IsChecked values into the checkbox cells.
            RefreshBoxesDatagrid();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RefreshBoxesDatagrid()
    {
        try
        {
            // Every row's associated object is the ListPlayableCompetition passed to AddRow, and
            // disabled rows are not redrawn.
            for (int i = 0; i < datagrid_competitions_jouables.Rows.Count; i++)
            {
                ListPlayableCompetition girItem = (ListPlayableCompetition) datagrid_competitions_jouables.Rows[i].AssociatedObject;
                if (girItem.IsEnabled)
                {
                    CellDataCheckbox _cellData = (CellDataCheckbox) datagrid_competitions_jouables.Rows[i].Cells[0];
                    if (_cellData != null)
                    {
                        _cellData.IsChecked = girItem.IsChecked;
                    }

                    _cellData.RefreshCheckbox();
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirTreeView()
    {
        try
        {
            // Previous rows are kept so a row the user checked while its type was 0 stays checked
            // after a rebuild.
            List<ListPlayableCompetition> old_boxes = new List<ListPlayableCompetition>(_Data);
            _Data = new List<ListPlayableCompetition>();

            // Rows are cleared even when _listePays is null, which leaves the grid empty.
            datagrid_competitions_jouables.ClearRows();

            if (_listePays != null)
            {
                // Reloads the competitions on every rebuild, so type changes made to earlier
                // competition objects are replaced by what the service returns.
                listeChampionnats = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.CetteCompetitionPeutElleEtreJouable && Options_Memoire.AutorisationsVersionsDuJeu.EstCeQueCetteCompetitionEstJouable(u.Id)).ToList();

                _listePays.Sort(ComparaisonPays.TrierPaysParNomAsc);

                // Only competitions with TypeAssociation 0 get a row; associated ones are named
                // inside their parent's label.
                List<CompetitionClub> liste_championnats_europe = listeChampionnats.Where(u => u.ChampionnatPays == 0 && u.TypeAssociation == 0).ToList();
                if (liste_championnats_europe.Count > 0)
                {
                    // Sorting by sex then division puts each league's tiers together, top tier
                    // first.
                    liste_championnats_europe = liste_championnats_europe.OrderBy(u => u.Sexe).ThenBy(y => y.Division).ToList();
                    for (int j = 0; j < liste_championnats_europe.Count; j++)
                    {
                        getTreeViewChampionnat(liste_championnats_europe[j], old_boxes, liste_championnats_europe);
                    }
                }

                // Countries come after continental competitions, in name order, and countries with
                // no listed competition add no rows.
                foreach (Pays _pays in _listePays)
                {
                    List<CompetitionClub> liste_championnats_pays = listeChampionnats.Where(u => u.ChampionnatPays == _pays.Id && u.TypeAssociation == 0).ToList();
                    if (liste_championnats_pays.Count > 0)
                    {
                        liste_championnats_pays = liste_championnats_pays.OrderBy(u => u.Sexe).ThenBy(y => y.Division).ToList();
                        for (int j = 0; j < liste_championnats_pays.Count; j++)
                        {
                            getTreeViewChampionnat(liste_championnats_pays[j], old_boxes, liste_championnats_pays);
                        }
                    }
                }
            }

            // The star rating is recomputed from the new _Data.
            TypeSimulationChanged();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void getTreeViewChampionnat(CompetitionClub _champ, List<ListPlayableCompetition> old_boxes, List<CompetitionClub> competitions)
    {
        try
        {
            // Pour l'affichage dans le libelle à droite de la case à cocher
            string conferences_affiliees = string.Empty;
            int nb = 0;

            // Builds the label suffix from associated competitions that are in listeChampionnats.
            // Example: associated A and B give "Name (+ A, B)", and an associated id not in the
            // list is skipped.
            for (int i = 0; i < _champ.CompetitionsAssociees.Count; i++)
            {
                CompetitionClub conf_affiliee = listeChampionnats.Where(u => u.Id == _champ.CompetitionsAssociees[i].IdCompetition).FirstOrDefault();
                if (conf_affiliee != null)
                {
                    conferences_affiliees += nb == 0 ? "(+ " : ", ";
                    conferences_affiliees += conf_affiliee.NomCompetition;
                    nb++;
                }
            }

            conferences_affiliees += nb > 0 ? ")" : string.Empty;

            string label = _champ.NomCompetition;

            if (conferences_affiliees.Length > 0)
            {
                label = label + " " + conferences_affiliees;
            }

            bool isenabled = true;
            bool tmp = false;

            // A row is locked to type 1 when it is the locked competition, or a higher tier
            // (smaller Division) of the same country and sex, or lists the locked competition as
            // associated. It is also locked when it is a continental division and a lower tier of
            // the same sex in its group already has a nonzero type.
            if (_competitionBloquee != null)
            {
                if ((_champ.Id == _competitionBloquee.Id) || (_champ.ChampionnatPays == _competitionBloquee.ChampionnatPays && _champ.Division < _competitionBloquee.Division && _champ.Sexe == _competitionBloquee.Sexe) || (_champ.CompetitionsAssociees.Where(u => u.IdCompetition == _competitionBloquee.Id).Count() > 0) || (_champ.ChampionnatPays == 0 && _champ.Division > 0 && competitions.Where(u => u.ChampionnatPays == 0 && u.Division > 0 && u.Division > _champ.Division && u.Sexe == _champ.Sexe && u.TypeDeSimulation != 0).Count() > 0))

                {
                    isenabled = false;
                    tmp = true;
                    _champ.TypeDeSimulation = 1;
                }
            }

            // Any competition with a nonzero type starts checked, and in creation mode it cannot
            // be unchecked.
            if (_champ.TypeDeSimulation != 0)
            {
                tmp = true;

                if (_isCreationPartie)
                {
                    isenabled = false;
                }
            }
            else if (old_boxes.Where(u => u.CurrentCompetition.Id == _champ.Id).FirstOrDefault() != null)
            {
                ListPlayableCompetition retenu = old_boxes.Where(u => u.CurrentCompetition.Id == _champ.Id).FirstOrDefault();

                if (retenu.IsChecked && retenu.IsEnabled)
                {
                    tmp = true;
                    isenabled = true;
                    _champ.TypeDeSimulation = 1;
                }
            }

            // The row item takes the final enabled and checked flags and the current type, and
            // TypeSimulationChanged as its callback.
            ListPlayableCompetition data = new ListPlayableCompetition(_champ, _isCreationPartie, isenabled, tmp, label, _champ.TypeDeSimulation, TypeSimulationChanged);
            RowData row = datagrid_competitions_jouables.AddRow(data, null);
            // The checkbox cell carries the row item as its data, which CheckBox_Click reads back
            // through the cell's Tag.
            row.AddCellCheckbox(string.Empty, data.IsChecked, null, null, data, CheckBox_Click, 0f, data.IsEnabled);
            // The cells are added in the same order as the columns created in Awake.
            row.AddCellImageSex(data.CurrentCompetition.Sexe);
            row.AddCellImageFlag(data.PaysObjet);
            row.AddCellText(data.PaysObjet.NomPays, false, data.PaysObjet.NomPays);
            row.AddCellText(data.DivisionAffichage, false, data.DivisionAffichage);
            row.AddCellImageCompetition(data.CurrentCompetition);
            row.AddCellText(data.CurrentCompetition.NomCompetition, false, data.CurrentCompetition.NomCompetition);

            // _Data stays in the same order as the grid rows.
            _Data.Add(data);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void CheckBox_Click(ExtendedCheckbox checkbox, bool newValue)
    {
        try
        {
            // The checkbox's Tag is its cell data, and the cell's Tag is the row item set when the
            // cell was added.
            CellDataCheckbox _cellData = (CellDataCheckbox) checkbox.Tag;
            ListPlayableCompetition current = (ListPlayableCompetition) _cellData.Tag;

            current.IsChecked = newValue;

            CompetitionClub cp = (CompetitionClub) current.CurrentCompetition;

            if (cp != null)
            {
                // Cascades within the same country and sex. Example: checking division 3 checks
                // divisions 1 and 2, and unchecking division 2 unchecks 3, 4 and any lower tier.
                if (newValue)
                {
                    // Si un championnat est coché, alors on coche les divisions supérieures.
                    List<ListPlayableCompetition> results = _Data.Where(u => u.CurrentCompetition.ChampionnatPays == cp.ChampionnatPays && u.CurrentCompetition.Division < cp.Division && u.CurrentCompetition.Sexe == cp.Sexe).ToList();
                    for (int i = 0; i < results.Count; i++)
                    {
                        // The cascade also changes disabled rows, but RefreshBoxesDatagrid only
                        // redraws enabled ones.
                        results[i].IsChecked = true;
                    }
                }
                else
                {
                    // Si un championnat est décoché, alors on décoche les divisions inférieures.
                    List<ListPlayableCompetition> results = _Data.Where(u => u.CurrentCompetition.ChampionnatPays == cp.ChampionnatPays && u.CurrentCompetition.Division > cp.Division && u.CurrentCompetition.Sexe == cp.Sexe).ToList();
                    for (int i = 0; i < results.Count; i++)
                    {
                        results[i].IsChecked = false;
                    }
                }
            }

            // Syncs all enabled checkbox cells, including ones changed by the cascade.
            RefreshBoxesDatagrid();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rafraichit la page nouvelle partie
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        // A full reload of countries and rows, whatever state is passed in.
        Remplir();
    }

    public bool CanStillBeDisplayed()
    {
        // The page can always stay displayed.
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public bool CanBeRemovedFromGridCenter()
    {
        // The page never blocks removal from the center grid.
        return true;
    }
}
