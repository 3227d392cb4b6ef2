/*
 * Drives the modding page, which lists mods found on disk and mods returned from the Steam
 * workshop in two data grids. Init sets localized titles, tooltips and grid columns, and Remplir,
 * called through the IPageBPM contract, then refreshes both lists. The local list is rebuilt
 * synchronously from Modding_SVC. The workshop list arrives later through a callback passed to the
 * Steam manager, after which a coroutine downloads preview images and only then adds the rows.
 * Buttons in each local row open an edit window or a duplicate window over the page, and each
 * handler finds its mod through the row's associated object.
 */
using LibLOCA;
using LibMETIER;
using LibMETIER.IHM;
using LibMETIER.Modding;
using LibSVC.Modding;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LibCONSTANTES.Options;
using Assets.Scripts.UIElements;

public class ModdingController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    #region Champs sérialisés (IHM)
    public ExtendedButton button_refresh_modding_local;
    public ExtendedButton button_refresh_modding_steam;

    public ExtendedButton textblock_creer_modding_local;
    public ExtendedTextController textblock_titre_modding_local;

    public ExtendedButton textblock_howto_modding_steam;
    public ExtendedTextController textblock_titre_modding_steam;

    public Datagrid dataGrid_local;
    public Datagrid dataGrid_steam;
    #endregion

    #region Champs locaux
    /// <summary>
    /// Guards RafraichirModdingLocal against being restarted from the refresh button. It starts
    /// true so the first click is accepted, and it is set back to true only once the row loop has
    /// finished without throwing.
    /// </summary>
    private bool _isRefreshLocalFinished = true;
    /// <summary>
    /// Set false when a workshop query starts, and set true in the callback once the list has been
    /// rebuilt.
    /// </summary>
    private bool _isRefreshSteamFinished = true;
    /// <summary>
    /// Handle of the running preview-download coroutine, kept so that a newer workshop result can
    /// stop it before the list is replaced.
    /// </summary>
    private Coroutine _loadImagesCoroutine;
    #endregion 

    #region Properties
    /// <summary>
    /// Entries shown in the local grid, replaced by a new list on every local refresh. The grid
    /// rows keep the same objects as their associated objects.
    /// </summary>
    public List<ListModLocal> _Data
    {
        get;
        set;
    }

    /// <summary>
    /// Workshop entries, replaced on each callback and read by index from LoadImagesFromWorkshop
    /// while previews download.
    /// </summary>
    public List<ListMod> _DataSteam
    {
        get;
        set;
    }
    #endregion

    /// <summary>
    /// Clears and declares the columns that the refresh methods later fill cell by cell, in the
    /// same order. Any exception is logged through Monitoring, which can leave the page partly set
    /// up.
    /// </summary>
    public void Init()
    {
        try
        {
            this.textblock_titre_modding_local.Text = Localisation.GetStringFromResources("MODDING_LOCAL_TITLE");
            this.textblock_titre_modding_steam.Text = Localisation.GetStringFromResources("MODDING_STEAM_TITLE");

            this.button_refresh_modding_local.Tooltip = Localisation.GetStringFromResources("BUTTON_TOOLTIP_REFRESH_MODDING");
            this.button_refresh_modding_steam.Tooltip = Localisation.GetStringFromResources("BUTTON_TOOLTIP_REFRESH_MODDING");

            // The Mods folder under the documents folder is wrapped in BOLD tags and substituted
            // for #path in the first paragraph. The paragraphs are joined with two BR tags.
            string path = "<BOLD>" + Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods") + "</BOLD>";
            string tooltipCreateMod = Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_1").Replace("#path", path)
                + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_2")
                + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_3").Replace("#folder", "<BOLD>Default</BOLD>")
                + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_4");

            this.textblock_creer_modding_local.Tooltip = tooltipCreateMod;
            
            string tooltipFindMod = Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION")
                + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION_1")
                + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION_2");
            this.textblock_howto_modding_steam.Tooltip = tooltipFindMod;

            dataGrid_local.gameController = GameController.This;
            dataGrid_steam.gameController = GameController.This;

            dataGrid_local.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");
            dataGrid_steam.TextDisplayedWhenNoDatas = Localisation.GetStringFromResources("PHASE_AUCUNE_DONNEE");

            // Clearing the columns and rows first keeps a repeated Init from doubling the columns.
            dataGrid_local.ClearColumns();
            dataGrid_steam.ClearColumns();
            dataGrid_local.ClearRows();
            dataGrid_steam.ClearRows();
            
            // Columns go preview, title, duplicate, publish, which is the order in which
            // RafraichirModdingLocal adds cells. Only the title column uses Star sizing; the
            // others are Auto.
            dataGrid_local.AddColumn("columnPreview", string.Empty, string.Empty, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending);
            dataGrid_local.AddColumn("columnTitle", string.Empty, string.Empty, false, SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending);
            dataGrid_local.AddColumn("columnDuplicate", string.Empty, string.Empty, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending);
            dataGrid_local.AddColumn("columnPublish", string.Empty, string.Empty, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending);

            // The workshop grid has only preview and title, matching the two cells added in
            // LoadImagesFromWorkshop.
            dataGrid_steam.AddColumn("columnPreview", string.Empty, string.Empty, false, SizeTypes.Auto, 0.0f, 0.0f, true, SortType.Ascending);
            dataGrid_steam.AddColumn("columnTitle", string.Empty, string.Empty, false, SizeTypes.Star, 0.0f, 0.0f, true, SortType.Ascending);
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #region Gestion tooltip
    private void MouseLeaveCreateMod(RectTransform rectTransform, object controller, object tag)
    {
        GameController.This.HideTooltip();
    }
    /// <summary>
    /// The tag carries the tooltip text. It is converted to a string and shown anchored to the
    /// hovered element, with 300 passed to ShowTooltip.
    /// </summary>
    private void MouseEnterCreateMod(RectTransform rectTransform, object controller, object tag)
    {
        GameController.This.ShowTooltip(Convert.ToString(tag), rectTransform, 300);
    }
    #endregion

    #region IHM : IPageBPM implementation
    public override string ToString()
    {
        return "modding";
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {

    }

    /// <summary>
    /// The local refresh has finished by the time this returns. The workshop refresh only starts a
    /// query, whose result arrives later through RafraichirListeSteam.
    /// </summary>
    public void Remplir()
    {
        this.RafraichirModdingLocal();
        this.RafraichirModdingSteam();
    }

    /// <summary>
    /// The given state is ignored and the page is refilled from scratch, which matches GetState
    /// returning an empty StateUserControl.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public LibMETIER.IHM.StateUserControl GetState()
    {
        return new StateUserControl();
    }
    #endregion

    #region IHM : Gestion des mods locaux
    public void RafraichirModdingLocal()
    {
        try
        {
            // The cleared flag and the disabled button block a second refresh from the button
            // until this one ends.
            this._isRefreshLocalFinished = false;

            this.button_refresh_modding_local.IsEnabled = false;

            // Each local ItemWorkshop is wrapped in a ListModLocal, which supplies the preview
            // path, title, button texts, tooltips and visibility used for the cells.
            List<ItemWorkshop> mods = Modding_SVC.RechercherTousLesModsLocaux(true, false);
            this.dataGrid_local.ClearRows();
            this._Data = new List<ListModLocal>();
            for (int i = 0; i < mods.Count; i++)
            {
                ListModLocal elem = new ListModLocal(mods[i]);
                // The row stores elem as its associated object, and the duplicate and publish
                // handlers read it back from the clicked cell.
                RowData row = this.dataGrid_local.AddRow(elem);
                row.AddCellImage(elem.PathPreview, null, SizeTypes.Custom, SizeTypes.Custom, 64, 64);
                row.AddCellText(elem.Title);
                // The duplicate and publish buttons can be hidden per mod through their visibility
                // values.
                row.AddCellButton(elem.BoutonDuplicateContent, null, elem.BoutonDuplicateTooltip, ButtonType.Normal, bouton_duplicate_Click, ControlWidth.Auto, 0, elem.VisibilityDuplicate);
                row.AddCellButton(elem.BoutonPublishContent, null, elem.BoutonPublishTooltip, ButtonType.Normal, bouton_publier_Click, ControlWidth.Auto, 0, elem.VisibilityPublish);
                this._Data.Add(elem);
            }

            this._isRefreshLocalFinished = true;

            this.button_refresh_modding_local.IsEnabled = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void button_refresh_modding_local_Click()
    {
        if (_isRefreshLocalFinished)
        {
            RafraichirModdingLocal();
        }
    }

    public void bouton_publier_Click(RectTransform rect, object controller, object tag)
    {
        try
        {
            // The clicked cell's parent row gives back the ListModLocal stored during
            // RafraichirModdingLocal.
            if (tag != null && tag is CellData)
            {
                ListModLocal modLocal = (ListModLocal)((CellDataButton)tag).parentRow.AssociatedObject;
                // A new EditMod prefab instance is created on every click, and its Init receives
                // this page as well as the mod item.
                EditModController page = GameObject.Instantiate<GameObject>(GameController.This.Prefabs.EditMod).GetComponent<EditModController>();
                page.Init(modLocal.Item, this);
                GameController.This.AddWindowOver(page.gameObject, page, false, true, false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void bouton_duplicate_Click(RectTransform rect, object controller, object tag)
    {
        try
        {
            if (tag != null && tag is CellData)
            {
                ListModLocal modLocal = (ListModLocal)((CellDataButton)tag).parentRow.AssociatedObject;
                // The duplicate window receives only the mod item, not this page.
                DuplicateModController page = GameObject.Instantiate<GameObject>(GameController.This.Prefabs.DuplicateMod).GetComponent<DuplicateModController>();
                page.Init(modLocal.Item);
                GameController.This.AddWindowOver(page.gameObject, page, false, true, false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shows, as an OK popup under the help title, the same four-paragraph creation text that Init
    /// builds for the tooltip.
    /// </summary>
    private void HpCreerMod_Click(RectTransform transform, object controller, object tag)
    {
        string path = "<BOLD>" + Options_CONSTANTES.dossierMesDocuments + "Mods</BOLD>";
        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_1").Replace("#path", path)
            + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_2")
            + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_3").Replace("#folder", "<BOLD>Default</BOLD>")
            + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_CREATE_DESCRIPTION_4"), Localisation.GetStringFromResources("AIDE_TITRE"));
    }
    #endregion

    #region IHM : Gestion des mods trouvés sur le workshop

    private void RafraichirModdingSteam()
    {
        this._isRefreshSteamFinished = false;
        
        // The query's result is delivered to RafraichirListeSteam as a list of ItemWorkshop. The
        // refresh flag cleared here is restored in that callback.
        GameController.This.Steam.RechercherTousLesModsSurSteam(new SteamManager.GetItemsFromWorkshop(RafraichirListeSteam), false);
    }

    private void RafraichirListeSteam(List<ItemWorkshop> items)
    {
        try
        {
            // A coroutine still working on an earlier result would keep indexing _DataSteam and
            // adding rows, so it is stopped before the list and grid are cleared.
            if (this._loadImagesCoroutine != null)
            {
                StopCoroutine(this._loadImagesCoroutine);
            }
            this.dataGrid_steam.ClearRows();
            this._DataSteam = new List<ListMod>();

            for (int i = 0; i < items.Count; i++)
            {
                // No rows are added here. The coroutine adds them once the previews have loaded,
                // so the workshop grid stays empty while downloads run.
                ListMod elem = new ListMod(items[i], true);
                this._DataSteam.Add(elem);
            }
            this._loadImagesCoroutine = StartCoroutine(LoadImagesFromWorkshop());

            this._isRefreshSteamFinished = true;
            button_refresh_modding_steam.IsEnabled = true;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Downloads previews one after another, yielding until each request completes, and then builds
    /// all grid rows in one pass. When the device reports no internet reachability, no download is
    /// attempted and the rows are built straight away.
    /// </summary>
    IEnumerator LoadImagesFromWorkshop()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            for (int i = 0; i < this._DataSteam.Count; i++)
            {
                // Items with a null or empty preview URL are skipped, which leaves their
                // PreviewSprite as it was.
                if (this._DataSteam[i].Item.m_szPreviewFile != null && this._DataSteam[i].Item.m_szPreviewFile.Length > 0)
                {
                    using (WWW www = new WWW(this._DataSteam[i].Item.m_szPreviewFile))
                    {
                        yield return (object)www;
                        // The sprite covers the whole downloaded texture, with its pivot at the
                        // bottom-left corner (0,0).
                        this._DataSteam[i].PreviewSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                    }
                }
            }
        }

        for (int i = 0; i < this._DataSteam.Count; i++)
        {
            ListMod elem = this._DataSteam[i];
            RowData row = this.dataGrid_steam.AddRow(elem);
            // The cell is given the sprite's texture rather than the sprite, displayed at a custom
            // size of 64 by 64.
            row.AddCellImage(elem.PreviewSprite.texture, null, SizeTypes.Custom, SizeTypes.Custom, 64, 64);
            row.AddCellText(elem.Title);
        }

        yield return null;
    }

    /// <summary>
    /// No in-progress check is made here, so each click starts a new workshop query.
    /// </summary>
    public void button_refresh_modding_steam_Click()
    {
        this.RafraichirModdingSteam();
    }

    /// <summary>
    /// Shows, as an OK popup under the help title, the same three-paragraph explanation that Init
    /// builds for the find-mod tooltip.
    /// </summary>
    private void HpFindMod_Click(RectTransform transform, object controller, object tag)
    {
        GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION")
            + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION_1")
            + "<BR><BR>" + Localisation.GetStringFromResources("MODDING_STEAM_FIND_EXPLANATION_2"), Localisation.GetStringFromResources("AIDE_TITRE"));
    }
    #endregion

    #region Méthodes Usines
    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
    #endregion
}
