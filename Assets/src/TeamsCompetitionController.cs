/*
 * Displays the teams of one competition, either as a sortable table or, for club competitions,
 * also on a world map. It also saves and restores that view for page navigation. Update(int, bool)
 * loads the competition and rebuilds the table columns. Remplir then fills the grid rows and
 * _Data, and for club competitions it builds the map through RemplirCarte, which reads _Data. The
 * two radio handlers swap between the grid and the map, while GetState and RemplirBack store and
 * restore the radio choices and grid state under matching keys. Update(int, bool) must run first,
 * because Remplir and GetIdCompetition rely on the competition it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UIElements;

public class TeamsCompetitionController : MonoBehaviour, LibMETIER.IHM.IPageBPM, LibMETIER.IHM.IPageCompetition
{
    public Datagrid dataGrid1;
    public ExtendedCheckbox radio_tableau;
    public ExtendedCheckbox radio_carte;
    public GameObject stackpanel_radios;
    public GameObject gridCarte;

    /// <summary>
    /// Competition loaded by Update. Its runtime type selects the club or the international branch
    /// in Remplir.
    /// </summary>
    private LibMETIER.Competitions.Competition _competition;
    /// <summary>
    /// Map created by the last RemplirCarte call. Earlier maps are removed by clearing the children
    /// of gridCarte.
    /// </summary>
    private MapController carte_uc;
    /// <summary>
    /// Row objects in insertion order, rebuilt by each Remplir. RemplirCarte and
    /// VerifierLeNombreDeDonnees both read this list.
    /// </summary>
    public List<ListTeam> _Data;

    #region Méthodes

    /// <summary>
    /// Unity calls the parameterless Update each frame, so this empty one does nothing. The public
    /// overload below must be called explicitly to load a competition.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// Permet de remplir le tableau des équipes
    /// </summary>
    public void Update(int id_competition, bool refresh = true)
    {
        try
        {
            _competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            #region Radio button
            radio_tableau.Text = Localisation.GetStringFromResources("ONGLET_TABLEAU");
            radio_carte.Text = Localisation.GetStringFromResources("ONGLET_CARTE");
            #endregion
            #region Tableau
            // header and title hold the two texts passed for each column at the same index. Index
            // 0 is the logo column and has empty texts.
            string[] header = new string[5] {
                string.Empty,
                Localisation.GetStringFromResources("LISTE_COLONNE_NOM"),
                Localisation.GetStringFromResources("PAYS_ABREV"),
                Localisation.GetStringFromResources("EQUIPE_COACH"),
                Localisation.GetStringFromResources("EQUIPE_DETAIL_VILLE")
            };
            string[] title = new string[5]
            {
                string.Empty,
		        Localisation.GetStringFromResources("RECHERCHER_CLUB_NOM_EQUIPE"),
		        Localisation.GetStringFromResources("PAYS"),
                Localisation.GetStringFromResources("EQUIPE_COACH_ABREV"),
                Localisation.GetStringFromResources("EQUIPE_DETAIL_VILLE")
            };
            dataGrid1.gameController = GameController.This;
            // Columns are cleared before they are added, so repeated calls do not stack duplicate
            // columns. Their order must match the order of cells added in AddRow.
            dataGrid1.ClearColumns();
            dataGrid1.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            dataGrid1.AddColumn("columnLogo", header[0], title[0], false, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 0f, true, SortType.Ascending);
            dataGrid1.AddColumn("columnNameTeam", header[1], title[1], true, Assets.Scripts.UIElements.SizeTypes.Star);
            dataGrid1.AddColumn("columnFlag", header[2], title[2], true, Assets.Scripts.UIElements.SizeTypes.Auto);
            dataGrid1.AddColumn("columnCoach", header[3], title[3], true, Assets.Scripts.UIElements.SizeTypes.Auto, 0f, 120);
            dataGrid1.AddColumn("columnVille", header[4], title[4], true, Assets.Scripts.UIElements.SizeTypes.Auto,0f,100);
            // With refresh false, only the columns are rebuilt and the rows are left for a later
            // Remplir or RemplirBack.
            if (refresh) Remplir();
            #endregion

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Update"));
        }
    }

    /// <summary>
    /// Remplir
    /// </summary>
    public void Remplir()
    {
        try
        {
            // Only club and international competitions are handled. For any other type, or when no
            // competition is loaded, the grid and _Data are left as they were.
            if(_competition is CompetitionClub)
            {
                dataGrid1.ClearRows();
                _Data = new List<ListTeam>();

                CompetitionClub compClub = (CompetitionClub)_competition;

                // An empty team id list is filled from the calendar and stored back on the
                // competition object, so later calls reuse it without another lookup.
                if (compClub.ListEquipes.Count == 0) compClub.ListEquipes = Competitions_SVC.RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier(_competition);
                // Each id is resolved to its team and ordered by short name. For example, ids for
                // teams named C, A and B produce rows A, B, C.
                var lstEquipesDeLaCompetition = compClub.ListEquipes.Select(u => new { EquipeObjet = EquipesClubs_SVC.RechercherEquipeParId(u) }).OrderBy(u => u.EquipeObjet.NomCourtEquipe).ToList();
                for (int i = 0; i < lstEquipesDeLaCompetition.Count; i++)
                {
                    ListTeam lel = new ListTeam(lstEquipesDeLaCompetition[i].EquipeObjet);
                    AddRow(lel);
                    _Data.Add(lel);
                }
                // Column 1 is the team name column, so the grid is sorted by name in ascending
                // order.
                dataGrid1.Sort(1, SortType.Ascending);

                //Charge la carte si données
                if (_Data.Count > 0) RemplirCarte();

                VerifierLeNombreDeDonnees();
            }
            else if(_competition is CompetitionInternationale)
            {
                dataGrid1.ClearRows();
                _Data = new List<ListTeam>();

                CompetitionInternationale compInt = (CompetitionInternationale)_competition;
                // Unlike the club branch, the team list is read from the calendar on every call
                // and is not stored on the competition.
                List<int> equipesDeLaCompetition = Competitions_SVC.RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier(_competition);
                var lstEquipesDeLaCompetition = equipesDeLaCompetition.Select(u => new { EquipeObjet = EquipesNationales_SVC.RechercherEquipeNationaleParId(u) }).OrderBy(u => u.EquipeObjet.NomCourtEquipe).ToList();
                for (int i = 0; i < lstEquipesDeLaCompetition.Count; i++)
                {
                    ListTeam lel = new ListTeam(lstEquipesDeLaCompetition[i].EquipeObjet);
                    AddRow(lel);
                    _Data.Add(lel);
                }
                dataGrid1.Sort(1, SortType.Ascending);
                 // Right after this check, the table is forced on and the radio panel is hidden,
                 // because no map is built for international competitions.
                 VerifierLeNombreDeDonnees();
                radio_tableau.IsChecked = true;
                stackpanel_radios.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
        }
    }

    /// <summary>
    /// Ajout lignes
    /// </summary>
    /// <param name="lel"></param>
    private void AddRow(ListTeam lel)
    {
        try
        {
            // Cells are added in the same order as the five columns declared in Update: logo, name
            // link, flag, coach link, then city.
            RowData rd = dataGrid1.AddRow(lel);
            rd.AddCellImageTeam(lel.EquipeObjet, Styles.LogoSize.Normal, true);
            rd.AddCellHyperlink(lel.EquipeObjet, true);
            rd.AddCellImageFlag(lel.PaysObjet, Styles.LogoSize.Normal, true);
            rd.AddCellHyperlink(lel.CoachObjet, true);
            rd.AddCellText(lel.NomVille, false, lel.NomVille);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AddRow"));
        }
    }

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        try
        {
            // Rows are rebuilt first so that the saved grid state is applied to a filled grid. The
            // keys read below must match those written by GetState.
            Remplir();
            radio_carte.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_carte"]);
            radio_tableau.IsChecked = Convert.ToBoolean(state.VariablesToRemember["radio_tableau"]);
            dataGrid1.RestoreStateDatagrid((StateDatagridUC)state.VariablesToRemember["dataGrid1"]);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirBack"));
        }
    }

    /// <summary>
    /// Captures both radio states and the grid state under the three keys that RemplirBack reads.
    /// </summary>
    public LibMETIER.IHM.StateUserControl GetState()
    {
        LibMETIER.IHM.StateUserControl _state = new LibMETIER.IHM.StateUserControl();
        _state.AddVariableToRemember("radio_carte", radio_carte.IsChecked);
        _state.AddVariableToRemember("radio_tableau", radio_tableau.IsChecked);
        _state.AddVariableToRemember("dataGrid1", new StateDatagridUC(dataGrid1.SaveDatagridsState()));
        return _state;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Hides the table/map switch when there are no teams and shows it otherwise.
    /// </summary>
    private void VerifierLeNombreDeDonnees()
    {
        if (_Data.Count == 0) stackpanel_radios.gameObject.SetActive(false);
        else stackpanel_radios.gameObject.SetActive(true);
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    /// <summary>
    /// Reads _competition directly, so Update must have loaded a competition before this is called.
    /// </summary>
    public int GetIdCompetition()
    {
        return _competition.Id;
    }

    private void RemplirCarte()
    {
        try
        {
            // Any previous map under gridCarte is removed before the new one is created.
            GameController.This.Prefabs.ClearChildren(gridCarte);
            // When the map radio is not checked, the map container stays hidden while it is
            // rebuilt.
            if (!radio_carte.IsChecked) gridCarte.gameObject.SetActive(false);

            //Pays présents dans la liste des équipes
            var lstPaysTeams = _Data.GroupBy(u => u.EquipeObjet.PaysId).Select(u => new { paysObjet = u.Key == 5 || u.Key == 157 || u.Key == 158 ? Pays_SVC.RechercherPaysParId(116) : Pays_SVC.RechercherPaysParId(u.Key) }).ToList();

            //Ajouter les pays des pays composants
            List<Pays> lstPaysFinal = new List<Pays>();
            for (int i = 0; i < lstPaysTeams.Count; i++)
            {
                // A country is added unless Contains finds it already listed, followed by each id
                // in its PaysQuiComposent that has no country with the same Id in the list yet.
                if (!lstPaysFinal.Contains(lstPaysTeams[i].paysObjet))
                {
                    lstPaysFinal.Add(lstPaysTeams[i].paysObjet);
                    foreach (int paysComposant in lstPaysTeams[i].paysObjet.PaysQuiComposent)
                    {
                        if (lstPaysFinal.Count(u => u.Id == paysComposant) == 0) lstPaysFinal.Add(Pays_SVC.RechercherPaysParId(paysComposant));
                    }
                }
            }

            //Pays du continent si pas de pays choisi
            if (_competition is CompetitionClub && _competition.ChampionnatPays == 0 && _competition.IdContinent != 0)
            {
                List<Pays> _paysDuContinent = Pays_SVC.RechercherPaysParContinent(_competition.IdContinent, true);
                for (int i = 0; i < _paysDuContinent.Count; i++)
                {
                    if (lstPaysFinal.Count(u => u.Id == _paysDuContinent[i].Id) == 0) lstPaysFinal.Add(_paysDuContinent[i]);
                }
            }

            // A new map is instantiated from the MapWorld prefab on each call.
            carte_uc = UnityEngine.Object.Instantiate(GameController.This.Prefabs.MapWorld).GetComponent<MapController>();
            List<LibMETIER.Equipes.Clubs.EquipeClub> lst_equipes_a_afficher = new List<LibMETIER.Equipes.Clubs.EquipeClub>();
            // Every team is cast to EquipeClub. RemplirCarte is only called from the club branch
            // of Remplir.
            lst_equipes_a_afficher.AddRange(_Data.Select(u => (LibMETIER.Equipes.Clubs.EquipeClub)u.EquipeObjet));
            carte_uc.Init(lstPaysFinal, null, lst_equipes_a_afficher, true, 1, null, true, false);
            carte_uc.DisplayTooltipCountry = false;
            carte_uc.Remplir();
            carte_uc.RemplirCarte(true);
            // Anchors from 0 to 1 with zero offsets stretch the map over its parent. SetParent
            // with worldPositionStays false keeps these local layout values.
            RectTransform rectTransform = carte_uc.transform as RectTransform;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            carte_uc.transform.SetParent(gridCarte.transform, false);
            carte_uc.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirCarte"));
        }
    }

    /// <summary>
    /// Only a checked value acts here. The unchecked event is ignored, because checking the other
    /// radio runs its own handler, which swaps the two views.
    /// </summary>
    public void radio_tableau_Checked(bool value)
    {
        try
        {
            if (dataGrid1 != null && value)
            {
                dataGrid1.gameObject.SetActive(true);
                gridCarte.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("radio_tableau_Checked"));
        }
    }

    /// <summary>
    /// Mirror of radio_tableau_Checked: shows the map container and hides the grid when checked.
    /// </summary>
    public void radio_carte_Checked(bool value)
    {
        try
        {
            if (gridCarte != null && value)
            {
                gridCarte.gameObject.SetActive(true);
                dataGrid1.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("radio_carte_Checked"));
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
