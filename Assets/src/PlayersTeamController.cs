/*
 * Builds a four-tab player page for one team and coordinates the child controllers placed in those
 * tabs: a player list, player statistics, contracts and shirts. Init stores the team id and
 * creates the children, so it must run before Remplir, RemplirBack or GetState. Remplir fills the
 * player list first and then passes the ids of the players it now holds to the statistics child,
 * so both tabs cover the same players. The page state is a dictionary with one entry per child
 * plus the selected tab index. GetState writes it and RemplirBack reads it back under the same
 * keys.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using LibLOCA;
using UnityEngine;
using UnityEngine.UI;
using LibSVC.Competitions;
using LibMETIER.Competitions;
using LibBDD;
using LibSVC.Joueurs;
using Assets.Scripts.UIElements;

public class PlayersTeamController : MonoBehaviour, IPageBPM, IDisposable
{
    /// <summary>
    /// Prefab cloned into the contracts tab; like TeamJerseysTemplate it is only instantiated when
    /// its tab is kept visible.
    /// </summary>
    public GameObject TeamContractsTemplate;
    public GameObject TeamJerseysTemplate;
    /// <summary>
    /// Child controllers, one per tab (0 player list, 1 statistics, 2 contracts, 3 shirts);
    /// _contrats and _maillots stay null when their tab is hidden, and each later method checks
    /// them for null before use.
    /// </summary>
    private SearchPlayerController _infos;
    private TeamStatsPlayersController _stats;
    private ContractsPlayersController _contrats;
    private TeamJerseysController _maillots;

    /// <summary>
    /// Id of the displayed team, set by Init; _equipe is the team object loaded from it.
    /// </summary>
    public int _idEquipe;
    private LibMETIER.Equipes.Equipe _equipe;
    public TabControl tabControl1;
    public PlayersTeamController()
    {
    }

    #region IHM

    /// <summary>
    /// Records the team id and builds the tabs; an exception is logged through Monitoring rather
    /// than thrown, so the caller gets no signal of a failure.
    /// </summary>
    public void Init(int id_equipe)
    {
        try
        {
            _idEquipe = id_equipe;
            InitialiserLesControles();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void InitialiserLesControles()
    {
        try
        {
            // The header order fixes the tab indices used below: 0 characteristics, 1 detailed
            // statistics, 2 contracts, 3 shirts.
            List<string> headers = new List<string> { Localisation.GetStringFromResources("JOUEUR_DETAIL_CARACTERISTIQUE"), Localisation.GetStringFromResources("STATISTIQUES_DETAILLEES_NOM"), Localisation.GetStringFromResources("CONTRATS_TITRE"), Localisation.GetStringFromResources("SHIRTS_TAB") };
            tabControl1.SetHeaders(headers);

            // This team object decides which optional tabs appear and is also read by ToString.
            _equipe = Equipes_SVC.RechercherEquipeParId(_idEquipe);

            GameObject infoObject = Instantiate(GameController.This.Prefabs.SearchPlayers);
            _infos = infoObject.GetComponent<SearchPlayerController>();
            _infos.Init(_idEquipe);
            // The stretch reset is applied before parenting, and SetParent with worldPositionStays
            // false keeps those local values, so the child lays out against its tab content.
            GameController.This.Prefabs.ResetTransformStretch(_infos.gameObject);
            _infos.transform.SetParent(tabControl1.TabObjects[0].TabContent.transform, false);
            _infos.gameObject.SetActive(true);

            GameObject statObject = Instantiate(GameController.This.Prefabs.TeamStatsPlayers);
            _stats = statObject.GetComponent<TeamStatsPlayersController>();
            // Init prepares the statistics child and Update binds it to this team; Remplir later
            // replaces its player list through UpdatePlayers.
            _stats.Init();

            _stats.Update(_idEquipe);

            GameController.This.Prefabs.ResetTransformStretch(_stats.gameObject);
            _stats.transform.SetParent(tabControl1.TabObjects[1].TabContent.transform, false);
            _stats.gameObject.SetActive(true);

            // The contracts tab is built only for an EquipeClub that is the team in
            // Partie_Memoire.Equipe_id and whose TypeRecrutement is not 2; any other case hides
            // tab 2 and leaves _contrats null.
            if (_equipe is EquipeClub && _equipe.IdEquipe == Partie_Memoire.Equipe_id && ((EquipeClub)_equipe).TypeRecrutement != 2)
            {
                GameObject contratsObject = Instantiate(TeamContractsTemplate);
                _contrats = contratsObject.GetComponent<ContractsPlayersController>();
                _contrats.Init(_equipe);
                GameController.This.Prefabs.ResetTransformStretch(_contrats.gameObject);
                _contrats.transform.SetParent(tabControl1.TabObjects[2].TabContent.transform, false);
                _contrats.gameObject.SetActive(true);
            }
            else
            {
                tabControl1.TabObjects[2].IsVisible = false;
            }

            // The shirts tab uses the same club and Equipe_id test without the TypeRecrutement
            // condition, so a club with TypeRecrutement 2 keeps this tab but loses the contracts
            // tab.
            if (_equipe is EquipeClub && _equipe.IdEquipe == Partie_Memoire.Equipe_id)
            {
                GameObject maillotsObject = Instantiate(TeamJerseysTemplate);
                _maillots = maillotsObject.GetComponent<TeamJerseysController>();
                _maillots.Init(_equipe);
                GameController.This.Prefabs.ResetTransformStretch(_maillots.gameObject);
                _maillots.transform.SetParent(tabControl1.TabObjects[3].TabContent.transform, false);
                _maillots.gameObject.SetActive(true);
            }
            else
            {
                tabControl1.TabObjects[3].IsVisible = false;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion
    #region IPageBPM

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Refreshes every tab; the statistics child is fed after the list child so that its data
    /// matches the rows the list now holds.
    /// </summary>
    public void Remplir()
    {
        try
        {
            if (_infos != null)
            {
                _infos.Remplir();
            }
            
            // On remplit la partie concernant les stats
            List<int> datajoueurs = new List<int>();
            // Collects the IdJoueur of each player held by the list child, in list order; three
            // listed players give three ids for UpdatePlayers.
            for (int l = 0; l < _infos.mj.Count; l++)
            {
                datajoueurs.Add((_infos.mj[l].EtatCivil as JoueurEtatCivil).IdJoueur);
            }
            
            _stats.UpdatePlayers(datajoueurs); // On passe la liste des joueurs actuellement affichée en paramètre à la classe Stats
            _stats.Remplir();

            // The statistics tab is disabled rather than hidden when it has no rows, and
            // RemplirBack checks IsEnabled when choosing the tab to reopen.
            if (_stats._listeStats.Count > 0)
            {
                tabControl1.TabObjects[1].IsEnabled = true;
            }
            else
            {
                tabControl1.TabObjects[1].IsEnabled = false;
            }

            // On remplit la partie concernant les contrats
            if (_contrats != null)
            {
                _contrats.Remplir();
            }

            // On remplit la partie concernant les maillots
            if (_maillots != null)
            {
                _maillots.Remplir();
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restores a page saved by GetState without calling Remplir; the list child is restored first
    /// because the statistics player ids are read from its restored list.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            _infos.RemplirBack((StateUserControl)((Dictionary<string, object>)state.VariablesToRemember)["_infos"]);
            // On remplit la partie concernant les contrats
            if (_contrats != null)
            {
                _contrats.RemplirBack((StateUserControl)((Dictionary<string, object>)state.VariablesToRemember)["_contrats"]);
            }

            if (_maillots!=null)
            {
                _maillots.RemplirBack((StateUserControl)((Dictionary<string, object>)state.VariablesToRemember)["_maillots"]);
            }

            if(_stats != null)
            {
                List<int> datajoueurs = new List<int>();
                for (int l = 0; l < _infos.mj.Count; l++)
                {
                    datajoueurs.Add((_infos.mj[l].EtatCivil as JoueurEtatCivil).IdJoueur);
                }

                _stats.UpdatePlayers(datajoueurs); // On passe la liste des joueurs actuellement affichée en paramètre à la classe Stats
                _stats.RemplirBack((StateUserControl)((Dictionary<string, object>)state.VariablesToRemember)["_stats"]);
            }

            // A saved index of -1, one past the tab count, or one whose tab is disabled falls back
            // to tab 0; a saved 1 while tab 1 is disabled reopens on tab 0.
            int tabControl1Index = Convert.ToInt32(((Dictionary<string, object>)state.VariablesToRemember)["tabControl1"]);
            if (tabControl1Index > -1 && tabControl1Index < tabControl1.TabObjects.Length)
            {
                Tab oTab = (Tab)tabControl1.TabObjects[tabControl1Index];
                if (oTab.IsEnabled)
                {
                    tabControl1.SelectTab(tabControl1Index);
                }
                else
                {
                    tabControl1.SelectTab(0);
                }
            }
            else
            {
                tabControl1.SelectTab(0);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Every key read by RemplirBack is written here, with null for a child that does not exist, so
    /// those dictionary lookups find their key.
    /// </summary>
    public StateUserControl GetState()
    {
        StateUserControl state = new StateUserControl();

        if (_contrats != null)
        {
            state.AddVariableToRemember("_contrats", _contrats.GetState());
        }
        else
        {
            state.AddVariableToRemember("_contrats", null);
        }

        if (_stats != null)
        {
            state.AddVariableToRemember("_stats", _stats.GetState());
        }
        else
        {
            state.AddVariableToRemember("_stats", null);
        }

        if (_infos != null)
        {
            state.AddVariableToRemember("_infos", _infos.GetState());
        }
        else
        {
            state.AddVariableToRemember("_infos", null);
        }

        if (_maillots != null)
        {
            state.AddVariableToRemember("_maillots", _maillots.GetState());
        }
        else
        {
            state.AddVariableToRemember("_maillots", null);
        }

        // Stored as an int and read back with Convert.ToInt32.
        state.AddVariableToRemember("tabControl1", tabControl1.SelectedIndex);

        return state;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// Page identifier: "joueurs" for the team in Partie_Memoire.Equipe_id, "joueurs_equipe" for
    /// any other team or when no team has been loaded.
    /// </summary>
    public override string ToString()
    {
        if(_equipe != null && _equipe.IdEquipe == Partie_Memoire.Equipe_id)
        {
            return "joueurs";
        }

        return "joueurs_equipe";
    }

    #endregion
    
    /// <summary>
    /// Disposes each existing child and clears its reference, so a second call finds only nulls and
    /// does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_infos != null)
        {
            _infos.Dispose();
        }

        _infos = null;

        if (_maillots != null)
        {
            _maillots.Dispose();
        }

        _maillots = null;

        if (_stats != null)
        {
            _stats.Dispose();
        }

        _stats = null;

        if (_contrats != null)
        {
            _contrats.Dispose();
        }

        _contrats = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
