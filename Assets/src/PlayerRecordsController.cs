/*
 * Shows a player's records on two tabs, one for records within a single match and one for totals,
 * each backed by a child controller created from a prefab. Update(id, refresh) builds the tab
 * headers and both children. Remplir fills only the visible tab, and
 * grid_principale_SelectionChanged fills the other tab the first time it is shown. GetState and
 * RemplirBack save and restore the selected tab and the state of each child that had already been
 * filled. The one-argument Update reuses the existing children, so the two-argument Update must
 * run first.
 */
using LibMEMOIRE.Partie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using LibMETIER.Dates;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibLOCA;

public class PlayerRecordsController : MonoBehaviour, IPageBPM, IPageJoueur
{
    public TabControl grid_principale;

    public GameObject tabitem_un_match;
    public GameObject tabitem_total;

    /// <summary>
    /// True only while Update(id, refresh) builds the tabs, so that
    /// grid_principale_SelectionChanged ignores any selection change in that window instead of
    /// filling a child that is not attached yet.
    /// </summary>
    private bool _isInit;

    private int _idJoueur;
    private Joueur _joueur;

    private PlayerRecordsTotalsController recordsTotaux;
    private PlayerRecordsGameController recordsSurUnMatch;

    private DateTime _dateRafraichissement;

    private void Update()
    {
    }

    /// <summary>
    /// Creates new child controllers on every call. The children get refresh false so they do not
    /// fill themselves, and loading stays under this controller's Remplir.
    /// </summary>
    public void Update(int id_joueur, bool refresh = true)
    {
        try
        {
            _isInit = true;

            _idJoueur = id_joueur;
            _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

            grid_principale.SetHeaders(new List<string>()
            {
                Localisation.GetStringFromResources("COMPETITION_RECORD_GAME"),
                Localisation.GetStringFromResources("COMPETITION_RECORD_TAB_TOTAL")
            }, null);

            // Each child is instantiated, pointed at the player, stretched, then parented into its
            // tab. Passing false to SetParent keeps the child's local transform instead of
            // preserving its world position.
            recordsSurUnMatch = Instantiate(GameController.This.Prefabs.PlayerRecordsGame).GetComponent<PlayerRecordsGameController>();
            recordsSurUnMatch.Update(id_joueur, false);
            GameController.This.Prefabs.ResetTransformStretch(recordsSurUnMatch.gameObject);
            recordsSurUnMatch.transform.SetParent(grid_principale.GetTabFromTabObject(tabitem_un_match).TabContent.transform, false);


            recordsTotaux = Instantiate(GameController.This.Prefabs.PlayerRecordsTotals).GetComponent<PlayerRecordsTotalsController>();
            recordsTotaux.Update(id_joueur, false);
            GameController.This.Prefabs.ResetTransformStretch(recordsTotaux.gameObject);
            recordsTotaux.transform.SetParent(grid_principale.GetTabFromTabObject(tabitem_total).TabContent.transform, false);
            _isInit = false;

            // With refresh false, a caller such as the state-restore path can load content through
            // RemplirBack instead.
            if (refresh)
            {
                Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SetSelectedIndex(byte selected_index = 0)
    {
        grid_principale.SelectedIndex = selected_index;
    }

    public void Remplir()
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // Only the visible tab is loaded: index 0 fills the per-match records, and any other
            // index fills the totals.
            if (grid_principale.SelectedIndex == 0)
            {
                recordsSurUnMatch.Remplir();
            }
            else
            {
                recordsTotaux.Remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirBack(StateUserControl state)
    {
        try
        {
            _dateRafraichissement = DateMetier.CreerCopieDate(Partie_Memoire.DateActuelle);

            // For each child, saved state takes priority. Otherwise the child is filled if its tab
            // is selected or if it already held data. The null checks cover the case where Update
            // has not built the children.
            if (recordsTotaux != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsTotaux"))
                {
                    recordsTotaux.RemplirBack((StateUserControl)state.VariablesToRemember["recordsTotaux"]);
                }
                else if (grid_principale.SelectedIndex == 1 || recordsTotaux.AEeteRempli)
                {
                    recordsTotaux.Remplir();
                }
            }

            if (recordsSurUnMatch != null)
            {
                if (state.VariablesToRemember.ContainsKey("recordsSurUnMatch"))
                {
                    recordsSurUnMatch.RemplirBack((StateUserControl)state.VariablesToRemember["recordsSurUnMatch"]);
                }
                else if (grid_principale.SelectedIndex == 0 || recordsSurUnMatch.AEeteRempli)
                {
                    recordsSurUnMatch.Remplir();
                }
            }

            // The saved index is a boxed int, hence Convert. If the key is absent, the lookup
            // throws and the exception is only logged.
            grid_principale.SelectedIndex = Convert.ToInt32(state.VariablesToRemember["grid_principale"]);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public StateUserControl GetState()
    {
        StateUserControl stateUserControl = new StateUserControl();

        // Only children that were filled are saved, so RemplirBack restores those and leaves the
        // others to be filled on first display.
        if (recordsTotaux != null && recordsTotaux.AEeteRempli)
        {
            stateUserControl.AddVariableToRemember("recordsTotaux", recordsTotaux.GetState());
        }

        if (recordsSurUnMatch != null && recordsSurUnMatch.AEeteRempli)
        {
            stateUserControl.AddVariableToRemember("recordsSurUnMatch", recordsSurUnMatch.GetState());
        }

        stateUserControl.AddVariableToRemember("grid_principale", grid_principale.SelectedIndex);

        return stateUserControl;
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    /// <summary>
    /// Unlike the two-argument overload, this reuses the existing tabs and reloads the visible one
    /// and any tab already filled; it requires Update(id, refresh) to have run first.
    /// </summary>
    public void Update(int id_joueur)
    {
        _idJoueur = id_joueur;
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
        // Both flags are read before the children are re-pointed. Remplir reloads the visible tab,
        // and these flags reload the hidden tab only if it already had content. Example: with
        // index 1 selected and the per-match tab filled, Remplir reloads totals and then the
        // per-match tab is refilled.
        bool unMatchARecharger = recordsSurUnMatch.AEeteRempli && grid_principale.SelectedIndex != 0;
        // Remplir treats any index other than 0 as totals, so totals are hidden exactly when the
        // index is 0.
        bool totauxARecharger = recordsTotaux.AEeteRempli && grid_principale.SelectedIndex == 0;
        recordsSurUnMatch.Update(id_joueur, false);
        recordsTotaux.Update(id_joueur, false);
        Remplir();
        if (unMatchARecharger)
        {
            recordsSurUnMatch.Remplir();
        }
        if (totauxARecharger)
        {
            recordsTotaux.Remplir();
        }
    }

    public int GetIdJoueur()
    {
        return _idJoueur;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public override string ToString()
    {
        return "records_joueur";
    }

    /// <summary>
    /// Decides from grid_principale.SelectedIndex, not the index argument. Each tab is filled only
    /// the first time it is shown after building, and later switches reuse its content.
    /// </summary>
    public void grid_principale_SelectionChanged(int index)
    {
        try
        {
            if (!_isInit)
            {
                if (grid_principale.SelectedIndex == 0)
                {
                    if (recordsSurUnMatch != null && !recordsSurUnMatch.AEeteRempli)
                    {
                        recordsSurUnMatch.Remplir();
                    }
                }
                else if (grid_principale.SelectedIndex == 1)
                {
                    if (recordsTotaux != null && !recordsTotaux.AEeteRempli)
                    {
                        recordsTotaux.Remplir();
                    }
                }
            }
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
