/*
 * Handles the team filters and filter values of SearchPlayerController. RafraichirValeursFiltre
 * copies the operator and value chosen in a filter's combo boxes into its ListeFiltres.
 * button_filters_teams_Click opens the team-filter panel, and it closes through
 * CacherFiltresEquipes. On closing, CacherFiltresEquipes shows the number of checked team filters
 * on the button's badge and refills the grid if the team filters changed. Dispose detaches the
 * checkbox listeners and empties the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.IHM;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC;
using LibTRANSVERSE.Helper;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public partial class SearchPlayerController : MonoBehaviour, IPageBPM, IDisposable
{
    public static Tuple<int, SortType?> sortDescriptions = null;

    /// <summary>
    /// Static, so the stored filters are shared by every controller instance and outlive any one of
    /// them.
    /// </summary>
    public static List<ListeFiltres> StockageListeFiltres = new List<ListeFiltres>();
    static int _idFiltre = 1;

    void RafraichirValeursFiltre(ListeFiltres filtre, ComboBox.OptionData item)
    {
        try
        {
            // The combo tuple is matched to this filter by Item7 equal to the filter Id. As the
            // following lines use them, Item1 is the filter-type combo, Item2 the operator combo
            // and Item3 the value combo.
            var filtres =
                _itemsFilters.Where(u => u.Item7 == filtre.Id).FirstOrDefault();
            var combo_operateur = filtres.Item2;
            var combo_filtres = filtres.Item1;
            var combo_value = filtres.Item3;


            // Index 0 of the filter-type combo means no filter is chosen. When all three combos
            // have a selection, the operator index is mapped through
            // CorrespondanceComboBoxOperateur and the value is stored as its combo index.
            if ((combo_filtres.SelectedIndex > 0) && combo_operateur.SelectedIndex >= 0 && combo_value.SelectedIndex >= 0)
            {
                filtre.TypeOperateur = filtre.CorrespondanceComboBoxOperateur[combo_operateur.SelectedIndex];
                filtre.TypeValeur = combo_value.SelectedIndex;
            }
            else if (((combo_filtres.SelectedIndex > 0) && !combo_operateur.isActiveAndEnabled) && combo_value.SelectedIndex >= 0)
            {
                // This case is reached when the operator combo is hidden or disabled. Filter type
                // 40 stores the Id of the Competition carried in the item's Tag, and any other
                // type stores the value combo's index.
                switch (filtre.TypeFiltre)
                {
                    case 40:
                        filtre.TypeValeur = ((Competition) item.Tag).Id;
                        break;
                    default:
                        filtre.TypeValeur = combo_value.SelectedIndex;
                        break;

                }
                
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}");
        }
    }

    void CacherFiltresEquipes()
    {
        grid_filtres_equipes.gameObject.SetActive(false);
        button_filters_teams.IsSelected = false;

        if (_filtresEquipes != null)
        {
            var nombreFiltresSelect = _filtresEquipes.Where(u => u.Item2.IsChecked).Count();

            // The badge shows the count of checked team filters, red when zero and green
            // otherwise; for example, 2 checked filters show "2" in green.
            button_filters_teams.SetNotification(nombreFiltresSelect.ToString(), nombreFiltresSelect == 0 ? GameController.This.StylesResources.ColorRed : GameController.This.StylesResources.ColorGreen, GameController.This.StylesResources.ColorTextSwitched);
        }

        // The grid is refilled only when _hasFilterTeamsChanged is set; otherwise closing the
        // panel leaves the rows as they are.
        if (_hasFilterTeamsChanged)
        {
            RemplirDataGrid(false);
        }
    }

    public void button_filters_teams_Click()
    {
        try
        {
            // Other open filter panels are closed first, then the team panel's own visibility
            // decides whether this click opens or closes it.
            CacherLesFiltresOuverts(button_filters_teams);
            if (!grid_filtres_equipes.isActiveAndEnabled)
            {
                button_filters_teams.IsSelected = true;
                grid_filtres_equipes.gameObject.SetActive(true);
                _hasFilterChanged = false;
            }
            else
            {
                CacherFiltresEquipes();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, $"{GetType()} > {MethodInfoHelper.GetCurrentMethod()}");
        }
    }

    public void BoutonValiderFiltres_Click()
    {
        CacherFiltresEquipes();
    }
    /// <summary>
    /// The returned key follows the display mode, and _afficher_mon_equipe takes precedence over
    /// _afficher_joueurs_suivis.
    /// </summary>
    public override string ToString()
    {
        if (_afficher_mon_equipe)
        {
            return "joueurs_team";
        }
        else if (_afficher_joueurs_suivis)
        {
            return "my_selection";
        }
        else
        {
            return "recherche_joueur";
        }
    }
    
    /// <summary>
    /// Both listener kinds are removed from each team filter checkbox before the list is cleared,
    /// so no handlers stay registered on those checkboxes.
    /// </summary>
    public void Dispose()
    {
        if (_filtresEquipes != null)
        {
            for (int i = 0; i < _filtresEquipes.Count; i++)
            {
                _filtresEquipes[i].Item2.onValueChanged.RemoveAllListeners();
                _filtresEquipes[i].Item2.CheckedChanged.RemoveAllListeners();
                
            }
            _filtresEquipes.Clear();
        }

        if (_Data != null)
        {
            _Data.Clear();
        }
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return false;
    }
}
