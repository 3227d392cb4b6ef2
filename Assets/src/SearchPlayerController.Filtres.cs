/*
 * Builds and removes the rows of a dynamic filter grid in liste_des_filtres, one row per filter.
 * Each row holds a type combo, an operator combo, a value combo, a minus button and a background,
 * all taken from the prefab pool. These controls are kept together in _itemsFilters, whose tuples
 * hold the three combos, the button, the grid row index, the background and the filter Id. The
 * filter data itself lives in StockageListeFiltres. Removing a row moves every lower row up by
 * one, and ArrangerLesBacks then recolours the backgrounds so that odd and even rows keep
 * alternating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Prefabs.Search;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.IHM;
using LibTRANSVERSE.Helper;
using UnityEngine;

public partial class SearchPlayerController : MonoBehaviour, IPageBPM, IDisposable
{
    /// <summary>
    /// Click handler for a row's minus button. The row to remove is found by the button's grid row,
    /// while the stored filter is removed by the Id kept in the button's Tag.
    /// </summary>
    private void ClicRemoveFiltre(RectTransform gameObjectTransform, System.Object gameObjectController, System.Object parent)
    {
        try
        {
            // Marks the filter set as changed before anything can fail, so a removal that stops
            // partway still counts as a change.
            _hasFilterChanged = true;

            ExtendedButton sender = (ExtendedButton)gameObjectController;

            GridElement component = sender.GetComponent<GridElement>();

            // This stays equal to the tuple's Item5, because both are lowered together whenever a
            // row above is removed.
            int row_index = component.row;

            // The Tag holds the filter Id that AfficherUnFiltre assigned to the button.
            int SupprId = Convert.ToInt32(sender.Tag);

            //Element de la liste sélectionné
            var item =
               _itemsFilters.Where(u => u.Item5 == row_index).FirstOrDefault();

            // Every stored filter with this Id is removed, even when no tuple matched the row.
            StockageListeFiltres.RemoveAll(u => u.Id == SupprId);

            //Recherche des éléments plus bas que lui et on les remonte l'un après l'autre
            var tt = _itemsFilters.Where(u => u.Item5 > row_index).OrderBy(u => u.Item5).ToList();
            // tt is a ToList snapshot, so removing and re-adding tuples in _itemsFilters inside
            // the loop does not disturb it. Example: removing row 1 of rows 0 to 3 moves the rows
            // at 2 and 3 to 1 and 2.
            for (int i = 0; i < tt.Count; i++)
            {
                // Each control's GridElement row is lowered so that the layout matches the row
                // index saved in the rebuilt tuple.
                if (tt[i].Item1 != null)
                {
                    GridElement component2 = tt[i].Item1.GetComponent<GridElement>();
                    component2.row--;
                }

                if (tt[i].Item2 != null)
                {
                    GridElement component2 = tt[i].Item2.GetComponent<GridElement>();
                    component2.row--;
                }

                if (tt[i].Item3 != null)
                {
                    GridElement component2 = tt[i].Item3.GetComponent<GridElement>();
                    component2.row--;
                }

                if (tt[i].Item4 != null)
                {
                    GridElement component2 = tt[i].Item4.GetComponent<GridElement>();
                    component2.row--;
                }

                if (tt[i].Item6 != null)
                {
                    GridElement component2 = tt[i].Item6.GetComponent<GridElement>();
                    component2.row--;
                }
                
                // A Tuple cannot be changed, so the old entry is swapped for a copy with Item5
                // minus one. The Id in Item7 is kept, and the list order changes, which does not
                // matter because lookups go by row or Id.
                _itemsFilters.Remove(tt[i]);
                
                _itemsFilters.Add(new Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>(tt[i].Item1, tt[i].Item2, tt[i].Item3, tt[i].Item4, tt[i].Item5 - 1, tt[i].Item6, tt[i].Item7));
            }
            
            // item is null when no tuple had this row; only the pooled-control cleanup is skipped
            // then.
            if (item != null)
            {
                if (item.Item1 != null)
                    GameController.This.Prefabs.DestroyPooledObject(item.Item1.gameObject);

                if (item.Item2 != null)
                    GameController.This.Prefabs.DestroyPooledObject(item.Item2.gameObject);

                if (item.Item3 != null)
                    GameController.This.Prefabs.DestroyPooledObject(item.Item3.gameObject);

                if (item.Item4 != null)
                    GameController.This.Prefabs.DestroyPooledObject(item.Item4.gameObject);

                if (item.Item6 != null)
                    GameController.This.Prefabs.DestroyPooledObject(item.Item6.gameObject);
            }

            // The grid row is removed at the old index after the lower rows are shifted, so the
            // remaining elements line up with the rows left in the grid.
            liste_des_filtres.Rows.RemoveAt(row_index);
            _itemsFilters.Remove(item);
            
            // The shift changes row parities, so the backgrounds are recoloured afterwards.
            ArrangerLesBacks();

        }
        catch (Exception ex)
        {
            // Exceptions are logged and not rethrown, and any steps already done stay applied.
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Sets each row's background to the alternate colour when its stored grid row is odd. If one
    /// background throws, the rows after it are left unchanged and the error is logged.
    /// </summary>
    private void ArrangerLesBacks()
    {
        try
        {
            for (int i = 0; i < _itemsFilters.Count; i++)
            {
                int row = _itemsFilters[i].Item6
                          .GetComponent<GridElement>().row;

                // Example: row 3 gives 3 % 2 == 1, so the alternate colour is used; row 2 uses the
                // normal colour.
                _itemsFilters[i].Item6.IsAlternateColor = !(row % 2 == 0);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    
    /// <summary>
    /// Adds one grid row of pooled controls for a filter. With null it creates and stores a new
    /// filter; otherwise it rebuilds the controls for an existing one and restores its type
    /// selection.
    /// </summary>
    private void AfficherUnFiltre(ListeFiltres filtre = null)
    {
        try
        { 
            //! Création d'un nouveau filtre
            int rows = liste_des_filtres.Rows.Count;
            // The new row's index is the old count; with 3 rows present it becomes row 3.
            liste_des_filtres.Rows.Add(new DefinitionGridRow(SizeTypes.Auto));

            MarginTypes textMargin = MarginTypes.MarginTextVerticalSmall;

            bool isNewFiltre = (filtre == null);

            RectangleBackController background;
            GridElement backgroundGridElem;

            //Background du filtre    
            background = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.RectangleBack)
                                       .GetComponent<RectangleBackController>();
            backgroundGridElem = background.GetComponent<GridElement>();
            backgroundGridElem.margin = MarginTypes.MarginSeparatorHorizontal;
            backgroundGridElem.row = rows;
            backgroundGridElem.column = 0;
            // The background spans 15 columns so it sits behind all four controls of the row.
            backgroundGridElem.columnSpan = 15;
            // The same odd-row rule as ArrangerLesBacks, applied at creation.
            background.IsAlternateColor = !(rows % 2 == 0);
            background.transform.SetParent(liste_des_filtres.transform, false);

            //Systeme de combobox
            ComboBox combotypefiltre =
                GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Combobox)
                              .GetComponent<ComboBox>();
            combotypefiltre.widthComboBox = 170;
            combotypefiltre.widthComboBoxType = ControlWidth.Custom;
            RectTransform rectOpeRatedType = (RectTransform)combotypefiltre.transform;
            rectOpeRatedType.anchorMin = new Vector2(0f, 0.5f);
            rectOpeRatedType.anchorMax = new Vector2(0f, 0.5f);
            rectOpeRatedType.pivot = new Vector2(0f, 0.5f);
            GridElement ygridOpeRatedType = combotypefiltre.GetComponent<GridElement>();
            ygridOpeRatedType.column = 0;
            ygridOpeRatedType.row = rows;
            ygridOpeRatedType.margin = textMargin;
            List<ComboBox.OptionData> itemList_combotypefiltre = new List<ComboBox.OptionData>();
            // Options are added in the order of CorrespondanceAffichageFiltre, so a combo index is
            // also an index into that list.
            for (int cbi = 0; cbi < CorrespondanceAffichageFiltre.Count; cbi++)
            {
                itemList_combotypefiltre.Add(new ComboBox.OptionData(CorrespondanceAffichageFiltre[cbi].NomCritere));
            }

            if (isNewFiltre)
            {
                // The Id is taken before the counter is incremented, so each new filter from this
                // controller gets a different Id.
                filtre = new ListeFiltres(_idFiltre);
                _idFiltre += 1;
                // A new filter defaults to the first criterion; an empty
                // CorrespondanceAffichageFiltre throws here and the error is logged.
                filtre.TypeFiltre = CorrespondanceAffichageFiltre[0].TypeCritere;
                itemList_combotypefiltre[0].isSelected = true;
            }

            combotypefiltre.ClearItems();
            combotypefiltre.AddItems(itemList_combotypefiltre);

            // Each control's name and Tag carry the filter Id, which links the row back to its
            // stored filter.
            combotypefiltre.name = "type_filtre_" + filtre.Id;
            combotypefiltre.Tag = filtre.Id;
            combotypefiltre.transform.SetParent(liste_des_filtres.transform, false);

            ComboBox combooperateur =
                GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Combobox)
                              .GetComponent<ComboBox>();
            combooperateur.widthComboBox = 130;
            combooperateur.widthComboBoxType = ControlWidth.Custom;
            RectTransform rectOpeRatedOp = (RectTransform)combooperateur.transform;
            rectOpeRatedOp.anchorMin = new Vector2(0f, 0.5f);
            rectOpeRatedOp.anchorMax = new Vector2(0f, 0.5f);
            rectOpeRatedOp.pivot = new Vector2(0f, 0.5f);
            GridElement ygridOpeRatedOp = combooperateur.GetComponent<GridElement>();
            ygridOpeRatedOp.column = 1;
            ygridOpeRatedOp.row = rows;
            ygridOpeRatedOp.margin = MarginTypes.MarginTextHorizontal;
            // The operator and value combos start with no options.
            List<ComboBox.OptionData> itemList_combooperateur = new List<ComboBox.OptionData>();

            combooperateur.ClearItems();
            combooperateur.AddItems(itemList_combooperateur);

            combooperateur.transform.SetParent(liste_des_filtres.transform, false);
            combooperateur.name = "operateur_filtre_" + filtre.Id;
            combooperateur.Tag = filtre.Id;
            combooperateur.transform.SetParent(liste_des_filtres.transform, false);

            //INPUT
            ComboBox comboinput =
                GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.Combobox)
                              .GetComponent<ComboBox>();
            comboinput.widthComboBox = 130;
            comboinput.widthComboBoxType = ControlWidth.Custom;
            RectTransform rectcomboinput = (RectTransform)comboinput.transform;
            rectcomboinput.anchorMin = new Vector2(0f, 0.5f);
            rectcomboinput.anchorMax = new Vector2(0f, 0.5f);
            rectcomboinput.pivot = new Vector2(0f, 0.5f);
            GridElement ygridcomboinput = comboinput.GetComponent<GridElement>();
            ygridcomboinput.column = 2;
            ygridcomboinput.row = rows;
            ygridcomboinput.margin = textMargin;
            comboinput.ClearItems();
            comboinput.AddItems(new List<ComboBox.OptionData>());
            comboinput.name = "valeur_filtre_" + filtre.Id;
            comboinput.Tag = filtre.Id;
            comboinput.transform.SetParent(liste_des_filtres.transform, false);

            var buttonRemove =
                GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ButtonMinus)
                              .GetComponent<ExtendedButton>();
            buttonRemove.Tag = filtre.Id;
            // The button's Tag and handler let ClicRemoveFiltre find both the row and the stored
            // filter.
            buttonRemove.LeftClick = ClicRemoveFiltre;
            RectTransform rectnotmotcle = (RectTransform)buttonRemove.transform;
            rectnotmotcle.anchorMin = new Vector2(0f, 0.5f);
            rectnotmotcle.anchorMax = new Vector2(0f, 0.5f);
            rectnotmotcle.pivot = new Vector2(0f, 0.5f);
            GridElement ygridButtonremove = buttonRemove.GetComponent<GridElement>();
            ygridButtonremove.column = 3;
            ygridButtonremove.row = rows;
            ygridButtonremove.margin = MarginTypes.MarginLeftControls;
            buttonRemove.transform.SetParent(liste_des_filtres.transform, false);
            
            if (isNewFiltre)
            {
                // Only new filters are added to storage; an existing filter is assumed to be
                // stored already.
                StockageListeFiltres.Add(filtre);
            }
            
            // This guard keeps a filter Id from getting a second tuple when its row is built
            // again.
            if (_itemsFilters.Where(u => u.Item7 == filtre.Id).Count() == 0)
            {
                _itemsFilters.Add(new Tuple<ComboBox, ComboBox, ComboBox, ExtendedButton, int, RectangleBackController, int>(combotypefiltre, combooperateur, comboinput, buttonRemove, rows, background, filtre.Id));
            }
            
            //Mise à jour de l'input du filtre en fonction des valeurs précédentes
            if (!isNewFiltre)
            {
                // FindIndex returns -1 for a type that is not in the list, and that case falls
                // back to the first criterion.
                combotypefiltre.SelectedIndex =
                    CorrespondanceAffichageFiltre.FindIndex(u => u.TypeCritere == filtre.TypeFiltre);
                if (combotypefiltre.SelectedIndex == -1)
                {
                    combotypefiltre.SelectedIndex = 0;
                }

                // The type-change handler is called directly here, before listeners are attached
                // below, so the other combos follow the restored type.
                ComboFiltre_SelectionChanged(combotypefiltre, null);
            }

            //On reset les events de changement de valeur
            combotypefiltre.onValueChanged.RemoveAllListeners();
            combooperateur.onValueChanged.RemoveAllListeners();
            comboinput.onValueChanged.RemoveAllListeners();
            
            // The combos come from a pool, so their listeners are cleared first; otherwise
            // handlers from a reused control would pile up.
            combotypefiltre.onValueChanged.AddListener(ComboFiltre_SelectionChanged);
            combooperateur.onValueChanged.AddListener(ComboOperateur_SelectionChanged);
            comboinput.onValueChanged.AddListener(ComboValeur_SelectionChanged);
            
            // The plus button stays visible up to 20 stored filters. Adding the 21st hides it and
            // shows the maximum-reached message.
            if (StockageListeFiltres.Count < 21)
            {
                button_plus.gameObject.SetActive(true);
                textblock_trop_filtres.gameObject.SetActive(false);
            }
            else
            {
                button_plus.gameObject.SetActive(false);
                textblock_trop_filtres.gameObject.SetActive(true);
                textblock_trop_filtres.Text = Localisation.GetStringFromResources("LISTE_MAXIMUM");
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
