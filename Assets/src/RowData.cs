/*
 * RowData is the data model of one datagrid row: its cells, colours, sizes, selection and
 * visibility flags, and an optional Row built from a prefab. Each AddCell method builds a typed
 * cell, points the cell's parentRow back at this row and appends it to Cells, so the order of the
 * calls gives the column order that GetCellFromColumnIndex reads. CreateAssociatedGameObject
 * builds the visual row. SetValue, Select and UnSelect update the visual part only while
 * gameObjectAssociated is set, and Select and UnSelect pass on to every cell. Destroy hands the
 * game object back to the pool or destroys it at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.UIElements;

public class RowData
{
    //le row de datagrid qui est l'occurence du prefab
    public Row gameObjectAssociated = null;

    //Pour les marges des cellules, ajoutera des espaces sur le left ou le top de chaque cellule
    public MarginTypes Margin;

    //Couleur de l'arriere plan
    public Color backgroundColor;

    //si la couleur est personnalisée (ou si c'est la couleur par défaut) pour savoir si la laisser ou non quand on ajoute un nouveau joueur
    public Nullable<Color> customBackgroundColor = null;

    // conserve une reference vers un objet quelconque
    public object AssociatedObject = null;

    //la datagrid parente
    public Datagrid parentDatagrid;

    //identifie si la row est selectionnée, a acces au gameobject (sera synchronisé quand il sera affiché)
    [NonSerialized] public bool IsSelected = false;

    //identifie si la row est visible
    [NonSerialized] public bool IsVisible = true;

    //id de la row
    [NonSerialized] public int RowID = 0;

    // seter à 0 lorsque la row est récupérée dans la méthode Update, servira ensuite à se placer.
    [NonSerialized] public float valueY = 0;
    // la valeur maxY d unerow
    [NonSerialized] public float valueYMax = 0;

    //éléments des colonnes
    public List<CellData> Cells = new List<CellData>();

    //Hauteur désirée du composant
    public float CustomHeight = 0;

    //Hauteur minimale du composant
    public float MinHeight = 0;

    //s il a une hauteur car il peut etre un parent avec l autosize
    public SizeTypes Height = SizeTypes.Auto;

    //Hauteur véritable du composant
    [NonSerialized] public float ActualHeight = 0;

    //représentation des possibilités concernant le type de progression
    public enum CellProgressionType
    {
        Up,
        Same,
        Down
    }

    /// <summary>
    /// Deselectionne le rows
    /// </summary>
    public void UnSelect()
    {
        // The flag is cleared even without a game object, so a later SetValue shows the row as
        // unselected. parentDatagrid.SelectedRow is not changed here.
        IsSelected = false;
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.BorderSelection.gameObject.SetActive(false);
        }
        for (int i = 0; i < Cells.Count; i++)
        {
            Cells[i].UnSelect();
        }
    }

    /// <summary>
    /// Selectionne la row
    /// </summary>
    public void Select()
    {
        // Select needs the parentDatagrid field to be set, because it writes SelectedRow on it. It
        // does not unselect any other row itself.
        IsSelected = true;
        parentDatagrid.SelectedRow = this;
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.BorderSelection.color = parentDatagrid.gameController.StylesResources.DatagridColorBorderRowSelected;
            // With offsetMin y at -1 and offsetMax y at 1, the border reaches 1 unit below and 1
            // unit above the row's rect, with no change to its width.
            gameObjectAssociated.BorderSelection.rectTransform.offsetMin = new Vector2(0f, -1f);
            gameObjectAssociated.BorderSelection.rectTransform.offsetMax = new Vector2(0f, 1f);
            gameObjectAssociated.BorderSelection.gameObject.SetActive(true);
        }
        for (int i = 0; i < Cells.Count; i++)
        {
            Cells[i].Select();
        }
        // The event is raised last, after the row and all its cells are selected, so its handlers
        // see the final state.
        parentDatagrid.CallSelectionRowChanged();
    }

    /// <summary>
    /// Recupere la cellule associé a la datagrid en fonction de son index dans la collection
    /// </summary>
    /// <returns></returns>
    public CellData GetCellFromColumnIndex(int index)
    {
        // The index is the column position, which equals the order in which AddCell methods were
        // called. An index outside 0 to Cells.Count - 1 throws ArgumentOutOfRangeException from
        // the list.
        return Cells[index];
    }

    /// <summary>
    /// Cree l'occurence du prefab associé
    /// </summary>
    /// <param name="parentDatagrid"></param>
    public void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {
        // A pooled object is used when the datagrid asks for pooling; otherwise the RowDatagrid
        // prefab is instantiated. The parentDatagrid parameter hides the field of the same name,
        // and the field is not assigned here.
        Row associatedRow = parentDatagrid.UsePoolingForRows
            ? GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.RowDatagrid).GetComponent<Row>()
            : GameObject.Instantiate(GameController.This.Prefabs.RowDatagrid).GetComponent<Row>();
        // This back-link lets the Row component reach its data.
        associatedRow.associatedData = this;
        gameObjectAssociated = associatedRow;
        // For example, RowID 7 gives the name "Row 7".
        gameObjectAssociated.name = "Row " + RowID;
        // Passing false to SetParent keeps the prefab's local layout values instead of keeping its
        // world position under the new parent.
        gameObjectAssociated.rectTransform.SetParent(parentDatagrid.RowsParent.gameObject.transform, false);
        // The row is made active whatever active state it arrived in from the pool or the prefab.
        gameObjectAssociated.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reporte les valeurs de cette classe dans le gameobject associé
    /// </summary>
    public void SetValue()
    {
        // This does nothing until CreateAssociatedGameObject has run. The visual row is shown or
        // hidden to match IsVisible.
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.backgroundImage.color = backgroundColor;
            gameObjectAssociated.gameObject.SetActive(IsVisible);
            if (IsSelected)
            {
                // Calling Select here sets SelectedRow on the datagrid again and raises
                // CallSelectionRowChanged again each time SetValue runs on a selected row.
                Select();
            }
            else
            {
                UnSelect();
            }
        }
    }

    public void AddCellText(string txt, bool isBold = false, object sortedValue = null, bool useExtendedText = true, Color? colorText = null)
    {
        // Text cells use the MarginCellDatagrid margin and left alignment, unlike the other cell
        // kinds, which use MarginEcartControlsSmall or Default.
        CellDataText item = new CellDataText(txt, isBold, sortedValue, useExtendedText, MarginTypes.MarginCellDatagrid, TextAlignment.Left, colorText);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImage(string path, object sortValue, SizeTypes sizeTypeHeight, SizeTypes sizeTypeWidth, float wantedHeight, float wantedWidth, bool isVisible = true)
    {
        // The method takes height before width, but the constructor receives width first, so
        // wantedWidth and wantedHeight are swapped on purpose in this call.
        CellDataImage item = new CellDataImage(path, isVisible, sortValue, wantedWidth, wantedHeight, sizeTypeWidth, sizeTypeHeight, CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImage(Texture texture, object sortValue, SizeTypes sizeTypeHeight, SizeTypes sizeTypeWidth, float wantedHeight, float wantedWidth, bool isVisible = true, Color? color = null, object tooltip = null)
    {
        // A null color falls back to white. The tooltip is set after construction because this
        // constructor takes none.
        CellDataImage item = new CellDataImage(texture, isVisible, sortValue, color ?? Color.white, wantedWidth, wantedHeight, sizeTypeWidth, sizeTypeHeight, CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        item.Tooltip = tooltip;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImage(Texture texture, object sortValue = null, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        // The Default margin is used and the size comes from InitCellImage, which also recomputes
        // visibility.
        CellDataImage item = new CellDataImage(texture, true, sortValue, Color.white, CellDataImage.CellImageType.Default, MarginTypes.Default);
        InitCellImage(item, size);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImageTeam(LibMETIER.Equipes.Equipe equipe, Styles.LogoSize size = Styles.LogoSize.Normal, bool addLinks = true)
    {
        CellDataImage item;
        // Only a team with a positive IdEquipe gets its logo, with its short name as the sort
        // value. Any other team, null included, still adds a placeholder cell, so one cell per
        // column is kept.
        if (equipe != null && equipe.IdEquipe > 0)
        {
            item = new CellDataImage(LibSVC.Equipes.Equipes_SVC.GetLinkLogo(equipe), true, equipe.NomCourtEquipe, addLinks ? CellDataImage.CellImageType.TeamWithLink : CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        }
        else
        {
            item = new CellDataImage(string.Empty, false, null, CellDataImage.CellImageType.Default, MarginTypes.Default);
        }
        // InitCellImage runs after the constructor, so its sizes, Auto size types and file-based
        // visibility replace what the constructor was given.
        InitCellImage(item, size);
        // The team is stored even when it is null.
        item.bindedObject = equipe;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellProgression(CellProgressionType type, int progression)
    {
        CellDataImage item;
        // Up gets the green up sprite and Down the red down sprite. Both have the progression as
        // their sort value, so the column sorts by the amount of change.
        switch (type)
        {
            case CellProgressionType.Down:
                item = new CellDataImage(GameController.This.Sprites.Standings_Progression_DOWN.texture, true, progression, GameController.This.StylesResources.ColorRed, 15f, 10f, SizeTypes.Custom, SizeTypes.Custom, CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
                break;
            case CellProgressionType.Up:
                item = new CellDataImage(GameController.This.Sprites.Standings_Progression_UP.texture, true, progression, GameController.This.StylesResources.ColorGreen, 15f, 10f, SizeTypes.Custom, SizeTypes.Custom, CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
                break;
            default:
                // Same, or any value other than Up and Down, gives an empty, invisible placeholder
                // that still fills its column.
                item = new CellDataImage(string.Empty, false, null, CellDataImage.CellImageType.Default, MarginTypes.Default);
                break;
        }
        // The 15 by 10 Custom size from the constructor is followed by InitCellImage, which sets
        // the Normal logo size and Auto size types.
        InitCellImage(item, Styles.LogoSize.Normal);
        item.bindedObject = progression;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImageFlag(LibMETIER.Geographie.Pays country, Styles.LogoSize size = Styles.LogoSize.Normal, bool addLinks = true)
    {
        CellDataImage item;
        if (country != null)
        {
            item = new CellDataImage(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(country), true, country.NomPays, addLinks ? CellDataImage.CellImageType.FlagWithLink : CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        }
        else
        {
            item = new CellDataImage(string.Empty, false, null, CellDataImage.CellImageType.Default, MarginTypes.Default);
        }
        InitCellImage(item, size);
        item.bindedObject = country;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImageSex(byte sexe, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        CellDataImage item;
        item = new CellDataImage(LibSVC.Joueurs.Joueurs_SVC.RechercherLienSexe(sexe), true, null, CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        InitCellImage(item, size);
        item.bindedObject = sexe;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellLastGames(LastGameTable[] games)
    {
        CellDataLastGames item = new CellDataLastGames(games, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellImageCompetition(LibMETIER.Competitions.Competition competition, Styles.LogoSize size = Styles.LogoSize.Normal, bool addLinks = true)
    {
        CellDataImage item;
        if (competition != null)
        {
            item = new CellDataImage(LibSVC.Competitions.Competitions_SVC.GetLienLogo(competition), true, competition.NomCompetition, addLinks ? CellDataImage.CellImageType.CompetitionWithLink : CellDataImage.CellImageType.Default, MarginTypes.MarginEcartControlsSmall);
        }
        else
        {
            item = new CellDataImage(string.Empty, false, null, CellDataImage.CellImageType.Default, MarginTypes.Default);
        }
        InitCellImage(item, size);
        item.bindedObject = competition;
        item.parentRow = this;
        Cells.Add(item);
    }

    //Affecte des width et height en fonction du Logo size
    private void InitCellImage(CellDataImage item, Styles.LogoSize size)
    {
        // Each known size gives a square whose side is the matching logo height. A value other
        // than these three leaves customHeight and customWidth as the constructor set them.
        switch (size)
        {
            case Styles.LogoSize.Small:
                item.customHeight = GameController.This.StylesResources.HauteurMaxLogosSmall;
                item.customWidth = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                item.customHeight = GameController.This.StylesResources.HauteurMaxLogosMedium;
                item.customWidth = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                item.customHeight = GameController.This.StylesResources.HauteurMaxLogos;
                item.customWidth = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
        item.sizeTypeHeight = SizeTypes.Auto;
        item.sizeTypeWidth = SizeTypes.Auto;
        // The cell is visible only if it holds a texture or its Path names a file that exists on
        // disk. This overrides the visibility given to the constructor and checks the disk each
        // time a cell is built.
        item.IsVisible = item.Texture != null || System.IO.File.Exists(item.Path);
        item.parentRow = this;
    }

    public void AddCellHyperlink(object bindedValue, bool isVisible = true, TextAlignment textAlignment = TextAlignment.Left, bool isDataEditor = false)
    {
        CellDataHyperlink item = new CellDataHyperlink(bindedValue, isVisible, false, null, MarginTypes.MarginEcartControlsSmall, textAlignment, isDataEditor);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellButton(string content, object sortValue, object tooltip, ButtonType type, ClickEventHyperlink onClick, ControlWidth sizeTypeWidth, float wantedWidth, bool isVisible = true)
    {
        // Height is passed as 0 with SizeTypes.Auto, so only the width is set by the caller.
        CellDataButton item = new CellDataButton(content, isVisible, sortValue, onClick, tooltip, wantedWidth, 0f, sizeTypeWidth, SizeTypes.Auto, type, FontSizes.Small, MarginTypes.MarginEcartControlsSmall, null, null);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellMultipleButtons(List<CellDataMultipleButtons.ButtonInformations> buttons, object sortValue, bool isVisible = true)
    {
        CellDataMultipleButtons item = new CellDataMultipleButtons(sortValue, buttons, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellButtonShortlist(int idPlayer, string tooltipAdd, string tooltipRemove, bool isInTheShortlist, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        // These are the same square sizes as in InitCellImage. A size outside the three cases
        // leaves width and height at 0.
        float width = 0f;
        float height = 0f;
        switch (size)
        {
            case Styles.LogoSize.Small:
                height = GameController.This.StylesResources.HauteurMaxLogosSmall;
                width = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                height = GameController.This.StylesResources.HauteurMaxLogosMedium;
                width = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                height = GameController.This.StylesResources.HauteurMaxLogos;
                width = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
        CellDataButtonShortlist item = new CellDataButtonShortlist(idPlayer, tooltipAdd, tooltipRemove, isInTheShortlist, width, height, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellButtonHelp(string tooltip, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        float width = 0f;
        float height = 0f;
        switch (size)
        {
            case Styles.LogoSize.Small:
                height = GameController.This.StylesResources.HauteurMaxLogosSmall;
                width = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                height = GameController.This.StylesResources.HauteurMaxLogosMedium;
                width = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                height = GameController.This.StylesResources.HauteurMaxLogos;
                width = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
        CellDataButtonHelp item = new CellDataButtonHelp(tooltip, width, height, null, null, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellButtonHelp(ClickEventHyperlink OnMouseEnter, ClickEventHyperlink OnMouseLeave, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        float width = 0f;
        float height = 0f;
        switch (size)
        {
            case Styles.LogoSize.Small:
                height = GameController.This.StylesResources.HauteurMaxLogosSmall;
                width = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                height = GameController.This.StylesResources.HauteurMaxLogosMedium;
                width = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                height = GameController.This.StylesResources.HauteurMaxLogos;
                width = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
        // The null is cast to string so that the compiler picks the constructor overload that
        // takes a string tooltip.
        CellDataButtonHelp item = new CellDataButtonHelp((string)null, width, height, OnMouseEnter, OnMouseLeave, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellButtonWarning(string tooltip, Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        float width = 0f;
        float height = 0f;
        switch (size)
        {
            case Styles.LogoSize.Small:
                height = GameController.This.StylesResources.HauteurMaxLogosSmall;
                width = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                height = GameController.This.StylesResources.HauteurMaxLogosMedium;
                width = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                height = GameController.This.StylesResources.HauteurMaxLogos;
                width = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
        CellDataButtonWarning item = new CellDataButtonWarning(tooltip, width, height, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellCheckbox(string content, bool isChecked, object sortValue, object tooltip, object tag, UnityAction<ExtendedCheckbox, bool> checkedChanged, float wantedWidth = 0, bool isEnabled = true, bool isVisible = true)
    {
        CellDataCheckbox item = new CellDataCheckbox(content, isChecked, isVisible, sortValue, checkedChanged, tooltip, tag, wantedWidth, 0f, isEnabled, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellStars(double percentage, bool areStarsVisible = true, object tooltipOnStars = null, string textIfStarsNotDisplayed = null)
    {
        // The percentage is passed both as the value shown and as the sort value, so the column
        // sorts by percentage.
        CellDataImageStars item = new CellDataImageStars(percentage, areStarsVisible, percentage, textIfStarsNotDisplayed, tooltipOnStars, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellCombobox(List<ComboBox.OptionData> items, object sortValue = null, object tooltip = null, UnityAction<ComboBox, ComboBox.OptionData> onValueChanged = null, ControlWidth sizeTypeWidth = ControlWidth.Auto, float wantedWidth = 0, bool isVisible = true, bool isEnabled = true, int customWidthDropdown = 0)
    {
        CellDataCombobox item = new CellDataCombobox(isVisible, sortValue, items, onValueChanged, tooltip, wantedWidth, sizeTypeWidth, isEnabled, MarginTypes.MarginEcartControlsSmall);
        // CustomWidthDropdown is set after construction because the constructor has no parameter
        // for it. The default of 0 is passed on unchanged.
        item.CustomWidthDropdown = customWidthDropdown;
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellSlider(float value, float minValue, float maxValue, object tag, object sortValue, UnityAction<SliderController> OnReleased, UnityAction<SliderController, float> OnValuedChanged, bool isVisible = true)
    {
        CellDataSlider item = new CellDataSlider(value, minValue, maxValue, OnReleased, OnValuedChanged, tag, sortValue, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellPercentageChart(float percentage, Color color, object sortValue = null, float customWidth = 0f, float customHeight = 0f)
    {

        // A size of 0 means use the default logo height. For example, customWidth 0 with
        // customHeight 20 gives width HauteurMaxLogos and height 20.
        if (customHeight == 0f)
        {
            customHeight = GameController.This.StylesResources.HauteurMaxLogos;
        }
        if (customWidth == 0f)
        {
            customWidth = GameController.This.StylesResources.HauteurMaxLogos;
        }
        // The constructor takes height before width.
        CellDataPercentageChart item = new CellDataPercentageChart(percentage, color, sortValue, customHeight, customWidth, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellStatePlayer(LibMETIER.Joueurs.Joueur player, float customWidth = 0f, float customHeight = 0f)
    {

        // The same rule applies: a size of 0 falls back to HauteurMaxLogos. This overload takes a
        // player and the next one takes a match player.
        if (customHeight == 0f)
        {
            customHeight = GameController.This.StylesResources.HauteurMaxLogos;
        }
        if (customWidth == 0f)
        {
            customWidth = GameController.This.StylesResources.HauteurMaxLogos;
        }
        CellDataState item = new CellDataState(player, null, customHeight, customWidth, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    public void AddCellStatePlayer(LibMETIER.Matchs.Joue.JoueurMatchJoue player, float customWidth = 0f, float customHeight = 0f)
    {

        if (customHeight == 0f)
        {
            customHeight = GameController.This.StylesResources.HauteurMaxLogos;
        }
        if (customWidth == 0f)
        {
            customWidth = GameController.This.StylesResources.HauteurMaxLogos;
        }
        CellDataState item = new CellDataState(player, null, customHeight, customWidth, MarginTypes.MarginEcartControlsSmall);
        item.parentRow = this;
        Cells.Add(item);
    }

    /// <summary>
    /// Permet de sauter les rangées après les avoir crées afin de n'avoir des tailles correctes
    /// </summary>
    /// <param name="newHeight"></param>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        // Each cell gets the new size. The row's own game object is not touched here.
        if (Cells != null)
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                Cells[i].OnResolutionChanged(newWidth, newHeight);
            }
        }
    }

    public void Destroy()
    {
        if (gameObjectAssociated != null)
        {
            //on détruit ou non l'objet :
            //on ne doit pas détruire l'objet s'il est pooled de suite, faire un setactive(false) et attendre la suppressiond de la row
            if(gameObjectAssociated.tag.StartsWith("Pooled"))
            {
                GameController.This.Prefabs.DestroyPooledObject(gameObjectAssociated.gameObject);
            }
            //sinon, détruire directement
            else
            {
                // DestroyImmediate removes the object at once rather than at the end of the frame.
                // gameObjectAssociated keeps its reference afterwards.
                GameObject.DestroyImmediate(gameObjectAssociated.gameObject);
            }
        }
    }
}
