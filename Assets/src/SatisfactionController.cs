/*
 * Shows satisfaction for the teams whose ids are held in Partie_Memoire.Equipe_id and
 * EquipeNationaleId, using one SatisfactionTeamController per team. With both ids set it fills a
 * two-tab layout, loading tab 0 at once and tab 1 only when that tab is first selected. With just
 * one id it replaces the tab layout by a single block stretched over its container, and with
 * neither it calls GameController.DisplayMessaging. GetState and RemplirBack save and restore the
 * selected tab and each child's state under fixed keys.
 */
using LibMETIER.IHM;
using System.Collections.Generic;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibBDD;
using UnityEngine.UI;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibMETIER.Joueurs;
using LibLOCA;
using LibMEMOIRE.Partie;

public class SatisfactionController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Children created by the last Remplir; resolution changes are forwarded to each of them.
    /// </summary>
    private List<SatisfactionTeamController> _fils;
    /// <summary>
    /// _equipe is the Equipe_id child in the two-tab layout or the only child in the single-team
    /// layout; _equipe2 is created only in the two-tab layout, for EquipeNationaleId.
    /// </summary>
    private SatisfactionTeamController _equipe;
    private SatisfactionTeamController _equipe2;
    /// <summary>
    /// False until the tab-1 child has been filled by a tab-1 selection; Remplir sets it back to
    /// false each time it builds the two tabs.
    /// </summary>
    private bool _hasTeam2BeenLoaded;

    public GameObject satisfactionTeamTemplate;
    public TabControl tabcontrol_1;
    public GameObject grid_tabcontrol;

    #region Interface
    public void Remplir()
    {        
        try
        {
            // Recreated on each call so that _fils holds only the children of this fill.
            _fils = new List<SatisfactionTeamController>();

            // Both ids above zero means two teams to show; an id of zero or less counts as no
            // team.
            if (Partie_Memoire.Equipe_id > 0 && Partie_Memoire.EquipeNationaleId > 0)
            {
                GameObject childTeam1 = Instantiate(satisfactionTeamTemplate);
                _equipe = childTeam1.GetComponent<SatisfactionTeamController>();
                _equipe.Init(Partie_Memoire.Equipe_id);
                // Each tab header is the short name of its team, looked up again by id.
                tabcontrol_1.TabObjects[0].Header = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).NomCourtEquipe;
                childTeam1.transform.SetParent(tabcontrol_1.TabObjects[0].TabContent.transform);
                _equipe.Remplir();
                _fils.Add(_equipe);

                GameObject childTeam2 = Instantiate(satisfactionTeamTemplate);
                _equipe2 = childTeam2.GetComponent<SatisfactionTeamController>();
                _equipe2.Init(Partie_Memoire.EquipeNationaleId);
                childTeam2.transform.SetParent(tabcontrol_1.TabObjects[1].TabContent.transform);
                tabcontrol_1.TabObjects[1].Header = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).NomCourtEquipe;
                // The tab-1 child is initialised but not filled here, so the first display loads
                // only one team's data.
                _hasTeam2BeenLoaded = false;
                _fils.Add(_equipe2);
            }
            else if (Partie_Memoire.EquipeNationaleId > 0 || Partie_Memoire.Equipe_id > 0)
            {
                // The tab layout is removed by destroying every child of its container before the
                // single block is added in its place.
                foreach (Transform childTransform in grid_tabcontrol.transform)
                {
                    Destroy(childTransform.gameObject);
                }

                GameObject content = Instantiate(GameController.This.Prefabs.Blocs);

                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    GameObject child1 = Instantiate(satisfactionTeamTemplate);
                    _equipe = child1.GetComponent<SatisfactionTeamController>();
                    _equipe.Init(Partie_Memoire.EquipeNationaleId);
                    child1.transform.SetParent(content.GetComponent<BlocController>().GetContent().transform);
                }
                else if (Partie_Memoire.Equipe_id > 0)
                {
                    GameObject child1 = Instantiate(satisfactionTeamTemplate);
                    _equipe = child1.GetComponent<SatisfactionTeamController>();
                    _equipe.Init(Partie_Memoire.Equipe_id);
                    child1.transform.SetParent(content.GetComponent<BlocController>().GetContent().transform);
                }

                _equipe.Remplir();
                _fils.Add(_equipe);

                content.transform.SetParent(grid_tabcontrol.transform);

                // Anchors 0 to 1 with zero offsets make the block stretch over the whole
                // container.
                RectTransform contentRectTransform = content.transform as RectTransform;
                contentRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
                contentRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
                contentRectTransform.pivot = new Vector2(0.5f, 0.5f);
                contentRectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
                contentRectTransform.offsetMin = new Vector2(0.0f, 0.0f);
                contentRectTransform.offsetMax = new Vector2(0.0f, 0.0f);
            }
            else
                GameController.This.DisplayMessaging(null, null);
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds from scratch with Remplir, then applies the saved tab and child states; a saved tab
    /// of -1, written when there were no tabs, selects nothing.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        try
        {
            Remplir();

            if (tabcontrol_1 != null && tabcontrol_1.TabObjects != null && tabcontrol_1.TabObjects.Length > 0)
            {
                int onglet_select = System.Convert.ToInt32(((Dictionary<string, object>)state.VariablesToRemember)["tabcontrol_1"]);
                if (onglet_select >= 0)
                {
                    tabcontrol_1.SelectTab(onglet_select);
                }
            }

            if (_equipe != null)
            {
                // A null entry means this child did not exist when the state was saved, so nothing
                // is restored for it.
                System.Object etat = ((Dictionary<string, object>)state.VariablesToRemember)["_equipe"];
                if (etat != null)
                {
                    _equipe.RemplirBack((StateUserControl)etat);
                }
            }

            if (_equipe2 != null)
            {
                System.Object etat = ((Dictionary<string, object>)state.VariablesToRemember)["_equipe2"];
                if (etat != null)
                {
                    _equipe2.RemplirBack((StateUserControl)etat);
                }
            }
        }
        catch (System.Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        StateUserControl vm = new StateUserControl();

        // The tab key is always written, as -1 when the tab control has no tabs, so RemplirBack
        // can read it without checking for the key.
        if (tabcontrol_1 != null && tabcontrol_1.TabObjects != null && tabcontrol_1.TabObjects.Length > 0)
        {
            vm.AddVariableToRemember("tabcontrol_1", tabcontrol_1.SelectedIndex);
        }
        else
        {
            vm.AddVariableToRemember("tabcontrol_1", -1);
        }

        if (_equipe != null)
        {
            vm.AddVariableToRemember("_equipe", _equipe.GetState());
        }
        else
        {
            vm.AddVariableToRemember("_equipe", null);
        }

        if (_equipe2 != null)
        {
            vm.AddVariableToRemember("_equipe2", _equipe2.GetState());
        }
        else
        {
            vm.AddVariableToRemember("_equipe2", null);
        }

        return vm;
    }

    /// <summary>
    /// The page stays valid only while at least one of the two ids is above zero, the same test
    /// that lets Remplir avoid the messaging fallback.
    /// </summary>
    public bool CanStillBeDisplayed()
    {
        return Partie_Memoire.Equipe_id > 0 || Partie_Memoire.EquipeNationaleId > 0;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        if (_fils != null)
        {
            for (int i = 0; i < _fils.Count; i++)
                _fils[i].ModifierLaTailleEnFonctionDeLaResolution(width, height);
        }
    }

    public override string ToString()
    {
        return "satisfaction";
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion

    /// <summary>
    /// Tab selection handler: only index 1 matters, and it fills the tab-1 child once; later
    /// selections leave that child's data as it is.
    /// </summary>
    public void TabControlSelectedIndexChanged(int index)
    {
        if (index == 1)
        {
            if (!_hasTeam2BeenLoaded)
            {
                if (_equipe2 != null)
                {
                    _equipe2.Remplir();
                    _hasTeam2BeenLoaded = true;
                }
            }
        }
    }
}
