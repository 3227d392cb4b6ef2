/*
 * Lets the user pick which columns are shown, either through preset shortcut buttons or one
 * checkbox per column, and opens and closes the filter panel. A shortcut handler sets flags in
 * CorrespondanceTrue, keyed by column Index. RemplirCases then turns every column that has a
 * tooltip into an entry in _DataCases, sorted by caption. RemplirCasesGrid lays those entries out
 * as pooled checkboxes, and cb_Checked writes each toggle back into _DataCases. On the filter
 * side, filtre_Click toggles panel1 and rebuilds its rows from StockageListeFiltres when needed,
 * while CacherFiltres hides the panel and reloads the data only when _hasFilterChanged is set.
 */
using LibMETIER.IHM;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;

public partial class SearchPlayerController : MonoBehaviour, IPageBPM
{
    #region boutons raccourcis sélection
    //#########################################
    //    Handler des boutons raccourcis
    //#########################################

    public void button3_Click()
    {
        // Shortcut preset: shows the key columns (types 200, 202–204, 37, 1, 4, 5, 2) plus types
        // 24–27, 30 and 31.
        try
        {
            ResetDisplay();
            // The flag array is indexed by each column's Index field, not by its position in
            // _columns, and only the first column with a given Type is flagged.
            CorrespondanceTrue[_columns.Where(u => u.Type == 200).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 202).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 203).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 204).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 37).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 1).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 4).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 5).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 2).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 24).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 25).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 27).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 26).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 31).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 30).FirstOrDefault().Index] = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // This call sits outside the try, so the checkbox list is rebuilt even if a lookup above
        // fails part way; flags set before the failure still show.
        RemplirCases();
    }

    /// <summary>
    /// Uses the same nine key columns as button3_Click, then adds types 20–23, 28 and 33 in place
    /// of button3's extra set.
    /// </summary>
    public void button4_Click()
    {
        try
        {
            ResetDisplay();
            CorrespondanceTrue[_columns.Where(u => u.Type == 200).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 202).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 203).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 204).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 37).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 4).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 1).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 5).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 2).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 20).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 28).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 23).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 22).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 21).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 33).FirstOrDefault().Index] = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        RemplirCases();
    }

    /// <summary>
    /// Uses the same nine key columns, adding only types 6 and 38.
    /// </summary>
    public void button5_Click()
    {
        try
        {
            ResetDisplay();
            CorrespondanceTrue[_columns.Where(u => u.Type == 200).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 202).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 203).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 204).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 37).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 1).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 4).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 5).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 2).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 6).FirstOrDefault().Index] = true;
            CorrespondanceTrue[_columns.Where(u => u.Type == 38).FirstOrDefault().Index] = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        RemplirCases();
    }

    /// <summary>
    /// Flags every column by position u rather than by Index, so CorrespondanceTrue must hold at
    /// least _columns.Length entries; this handler has no try, so errors are not logged here.
    /// </summary>
    public void button6_Click()
    {
        for (int u = 0; u <= _columns.Length - 1; u++)
        {
            CorrespondanceTrue[u] = true;
        }
        RemplirCases();
    }
    #endregion boutons raccourcis

    #region GRID
    /// <summary>
    /// Builds the checkbox model from _columns and CorrespondanceTrue, then hands it to
    /// RemplirCasesGrid for display.
    /// </summary>
    private void RemplirCases()
    {
        try
        {
            // A fresh list replaces the old one, so cb_Checked always updates the entries of the
            // most recent rebuild.
            _DataCases = new List<ListeCasesRecherche>();
            List<ListeCasesRecherche> listeCas = new List<ListeCasesRecherche>();
            for (int u = 0; u <= _columns.Length - 1; u++)
            {
                // Columns with an empty Tooltip get no checkbox at all.
                if (_columns[u].Tooltip.Length > 0)
                {
                    string legende = _columns[u].UsualDisplay;
                    // Only one trailing period is dropped, e.g. "Qty." becomes "Qty" but "Qty.."
                    // becomes "Qty.".
                    if (legende.EndsWith("."))
                    {
                        legende = legende.Substring(0, legende.Length - 1);
                    }
                    ListeCasesRecherche data = new ListeCasesRecherche(_columns[u].Index, legende, CorrespondanceTrue[_columns[u].Index]);
                    listeCas.Add(data);
                }
            }

            // Tri de la liste par ordre alphabétique
            listeCas = listeCas.OrderBy(u => u.Legende).ToList();

            // Copies the sorted entries in order, so _DataCases and the grid rows share the same
            // alphabetical index.
            for (int u = 0; u < listeCas.Count; u++)
            {
                _DataCases.Add(listeCas[u]);
            }
            RemplirCasesGrid();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Clears existing children and row definitions, then adds one auto-sized row and one pooled
    /// checkbox per _DataCases entry, keeping the same order.
    /// </summary>
    private void RemplirCasesGrid()
    {
        try
        {
            GameController.This.Prefabs.ClearChildren(dataGridCases.gameObject);
            dataGridCases.Rows.Clear();
            MarginTypes margin = MarginTypes.MarginEcartControlsSmall;

            for (int i = 0; i < _DataCases.Count; i++)
            {
                dataGridCases.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0, 0, 0));
                var cb = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Checkbox).GetComponent<ExtendedCheckbox>();


                // Pooled checkboxes may still carry listeners from earlier use. The handler is
                // attached only after IsChecked and Text are set, so the initial state is not
                // routed to cb_Checked.
                cb.CheckedChanged.RemoveAllListeners();
                cb.IsChecked = _DataCases[i].Valeur;
                cb.Text = _DataCases[i].Legende;
                // The column Index is stored in Tag so cb_Checked can find the matching entry
                // again.
                cb.Tag = _DataCases[i].Index;
                cb.CheckedChanged.AddListener(cb_Checked);


                // Anchors and pivots the checkbox at the left middle with zero offsets, leaving
                // size and position to the GridElement settings.
                var rectCb = cb.transform as RectTransform;
                rectCb.anchorMin = new Vector2(0, 0.5f);
                rectCb.anchorMax = new Vector2(0, 0.5f);
                rectCb.pivot = new Vector2(0, 0.5f);
                rectCb.offsetMin = Vector2.zero;
                rectCb.offsetMax = Vector2.zero;

                var ge = (cb.GetComponent<Assets.Scripts.UIElements.GridElement>());
                ge.column = 0;
                // The row just added is always the last one, so this equals i.
                ge.row = dataGridCases.Rows.Count - 1;
                ge.margin = margin;

                // Passing false keeps the local layout values instead of preserving the world
                // position.
                cb.transform.SetParent(dataGridCases.transform, false);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Updates only the Valeur of the _DataCases entry; CorrespondanceTrue is not touched here.
    /// </summary>
    private void cb_Checked(ExtendedCheckbox checkbox, bool value)
    {
        //On cherche l'index de la case dans le tableau _DataCases
        int Index = Convert.ToInt32(checkbox.Tag);

        _DataCases.Where(u => u.Index == Index).FirstOrDefault().Valeur = value;
    }
    #endregion GRID

    #region filtres du modal
    /// <summary>
    /// Just hides the panel; CacherFiltres decides whether the data needs reloading.
    /// </summary>
    public void BoutonValider2_Click()
    {
        CacherFiltres();
    }

    /// <summary>Préremplit la panel1 avec les filtres stockés dans StockageListeFiltres (après le rechargement du panel1)</summary>
    private void AfficherFiltres()
    {
        try
        {
            // On vide le panel des filtres avant d'en ajouter de nouveaux.
            GameController.This.Prefabs.ClearChildren(liste_des_filtres.gameObject);
            // Row definitions and _itemsFilters are cleared along with the child objects, so the
            // rebuilt panel holds exactly one row per stored filter.
            liste_des_filtres.Rows.Clear();
            _itemsFilters.Clear();
            _hasFilterChanged = false; // Si jamais le panel était ouvert en étant caché, qu'on l'ouvre et ressort sans toucher à des filtres

            // On ajoute les filtres un par un
            for (int i = 0; i < StockageListeFiltres.Count; i++)
            {
                //On appelle les données de StockageListeFiltres.
                AfficherUnFiltre(StockageListeFiltres[i]);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void filtre_Click() // Bouton fliltre du menu burger
    {
        // On cache les panels ouverts (soit panel n°1, colonnes ou panel latéral, filtres)
        CacherLesFiltresOuverts(button_filtre);
        // IsSelected acts as the open/closed state of the filter panel, so a second click closes
        // it.
        if (!Convert.ToBoolean(button_filtre.IsSelected))
        {
            panel1.gameObject.SetActive(true);
            button_filtre.IsSelected = true;

            // && binds tighter than ||. The panel is rebuilt when the row count differs and more
            // than one filter is stored, or when one row and one stored filter exist and that row
            // has Custom height. For example, 3 stored filters and 1 row triggers a rebuild, while
            // 1 stored filter and 0 rows does not.
            if (liste_des_filtres.Rows.Count != StockageListeFiltres.Count 
                && StockageListeFiltres.Count > 1 
                || (liste_des_filtres.Rows.Count == StockageListeFiltres.Count 
                && liste_des_filtres.Rows.Count == 1 
                && liste_des_filtres.Rows[0].Height == SizeTypes.Custom))
            {
                AfficherFiltres();
            }
            // Reset after any rebuild, so merely opening the panel never counts as a filter
            // change.
            _hasFilterChanged = false; // Si jamais le panel était ouvert en étant caché, qu'on l'ouvre et ressort sans toucher à des filtres
        }
        else
        {
            CacherFiltres();
        }
    }

    /// <summary>
    /// Hides the panel and deselects its button, then reloads the main grid through
    /// RemplirDataGrid(false, null), but only if a filter was changed while the panel was open.
    /// </summary>
    private void CacherFiltres()
    {
        panel1.gameObject.SetActive(false);
        button_filtre.IsSelected = false;
        if (_hasFilterChanged)
        {
            // Des filtres ont changé, on a donc probablement besoin de recharger les données en fonction de ces filtres
            RemplirDataGrid(false, null);
        }
    }

    #region AjouterUnFiltre
    /// <summary>
    /// Passing null makes AfficherUnFiltre add a new, empty filter row rather than one built from
    /// stored data.
    /// </summary>
    public void image1_MouseDown() // Bouton '+'
    {
        try
        {
            // Ajoute un nouveau filtre vide.
            AfficherUnFiltre(null);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion AjouterUnFiltre
    #endregion filtres du modal
}
