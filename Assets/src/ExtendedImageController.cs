/*
 * Shows an image in a RawImage and sizes it from a texture, a file path, or a texture already on
 * the RawImage, then copies the chosen size to a LayoutElement or GridElement found on the same
 * object. Callers pick the source with SetPath or SetPathNull; each of these stores the source and
 * calls RefreshSize, which hides the image when nothing loads. Pointer events become tooltips,
 * cursor changes and the LeftClick, RightClick, MouseEnter and MouseLeave callbacks, each of which
 * receives Tag. The Setup methods fill Tag with an entity id and can attach GameController
 * handlers and load the matching image in one call.
 */
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ExtendedImageController : UIBehaviour, IUIComponent, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public RawImage imageComponent;
    /// <summary>
    /// Per-axis size modes, used only when KeepRatio is off or both wanted sizes are zero or less:
    /// Custom takes the wanted size, any other mode takes the image's own pixel size.
    /// </summary>
    public Assets.Scripts.UIElements.SizeTypes Width;
    public Assets.Scripts.UIElements.SizeTypes Height;
    public bool KeepRatio;
    public float WantedWidth;
    public float WantedHeight;
    /// <summary>
    /// Only a string or a GameObject produces a tooltip on hover; any other type is ignored there,
    /// although it still makes OnPointerExit hide the tooltip.
    /// </summary>
    public object Tooltip;
    public object Tag;
    public ClickEventHyperlink LeftClick;
    public ClickEventHyperlink RightClick;
    public ClickEventHyperlink MouseEnter;
    public ClickEventHyperlink MouseLeave;
    public ComponentPriority Priority
    {
        get { return ComponentPriority.Low; }
    }

    private Texture2D _texture;

    /// <summary>
    /// The empty string marks the state in which no path is set, which RefreshSize checks for.
    /// </summary>
    private string _path = string.Empty;

    public DimensionChanged OnDimensionChanged;

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();

        if (OnDimensionChanged != null)
        {
            OnDimensionChanged(this);
        }
    }

    public void SetPath(string path)
    {
        _path = path;
        // Clearing the texture lets RefreshSize load from the path, because a stored texture would
        // take precedence.
        _texture = null;
        imageComponent.gameObject.SetActive(true);
        RefreshSize();
    }

    public void SetPath(Texture2D texture)
    {
        _path = string.Empty;
        _texture = texture;
        imageComponent.gameObject.SetActive(true);
        RefreshSize();
    }

    public void SetColor(Color color)
    {
        imageComponent.color = color;
    }

    public void SetPathNull()
    {
        _path = string.Empty;
        _texture = null;
        // Clearing the RawImage's texture as well means RefreshSize cannot fall back to showing
        // the old image.
        imageComponent.texture = null;
        imageComponent.gameObject.SetActive(false);
        RefreshSize();
    }

    /// <summary>
    /// Sets both wanted sizes to the same style value, making a square bounding box, but does not
    /// resize anything by itself: RefreshSize or a SetPath call must follow, and only KeepRatio or
    /// Custom modes use these values.
    /// </summary>
    public void SetDefaultSizeLogo(Styles.LogoSize size = Styles.LogoSize.Normal)
    {
        switch (size)
        {
            case Styles.LogoSize.Small:
                WantedHeight = GameController.This.StylesResources.HauteurMaxLogosSmall;
                WantedWidth = GameController.This.StylesResources.HauteurMaxLogosSmall;
                break;
            case Styles.LogoSize.Medium:
                WantedHeight = GameController.This.StylesResources.HauteurMaxLogosMedium;
                WantedWidth = GameController.This.StylesResources.HauteurMaxLogosMedium;
                break;
            case Styles.LogoSize.Normal:
                WantedHeight = GameController.This.StylesResources.HauteurMaxLogos;
                WantedWidth = GameController.This.StylesResources.HauteurMaxLogos;
                break;
        }
    }

    public void RefreshSize()
    {
        // Source priority: a texture already on the RawImage, used only when neither a stored
        // texture nor a path is set, then the stored texture, then a load from the path.
        Texture img;

        if (imageComponent.texture != null && _texture == null && _path == string.Empty)
        {
            img = imageComponent.texture;
        }
        else
        {
            img = _texture != null ? _texture : ImageExtensions.LoadImage(_path);
        }

        if (img != null)
        {
            imageComponent.gameObject.SetActive(true);
            float newWidth = 0;
            float newHeight = 0;

            // Ratio mode needs at least one positive wanted size; a size of zero or less falls
            // through to the per-axis modes below.
            if (KeepRatio && (WantedHeight > 0 || WantedWidth > 0))
            {
                var vect = ImageExtensions.GetBestRatioForImage(img.width, img.height, WantedWidth, WantedHeight);
                newWidth = vect.x;
                newHeight = vect.y;

                // Only ratio mode writes preferred sizes to a LayoutElement; the per-axis branch
                // leaves any LayoutElement untouched.
                LayoutElement layout = GetComponent<LayoutElement>();
                if (layout != null)
                {
                    layout.preferredWidth = newWidth;
                    layout.preferredHeight = newHeight;

                }
            }
            else
            {
                // Example: a 200x100 image with Width Custom, WantedWidth 50 and Height Auto
                // becomes 50x100, because this branch never keeps the aspect ratio.
                switch (Width)
                {
                    case Assets.Scripts.UIElements.SizeTypes.Auto:
                    case Assets.Scripts.UIElements.SizeTypes.Preferred:
                    default:
                        newWidth = img.width;
                        break;
                    case Assets.Scripts.UIElements.SizeTypes.Custom:
                        newWidth = WantedWidth;
                        break;
                }

                switch (Height)
                {
                    case Assets.Scripts.UIElements.SizeTypes.Auto:
                    case Assets.Scripts.UIElements.SizeTypes.Preferred:
                    default:
                        newHeight = img.height;
                        break;
                    case Assets.Scripts.UIElements.SizeTypes.Custom:
                        newHeight = WantedHeight;
                        break;
                }
            }

            // The size goes on the RawImage's own RectTransform, not on this component's
            // transform.
            var t = (imageComponent.transform as RectTransform);
            t.sizeDelta = new Vector2(newWidth, newHeight);

            Assets.Scripts.UIElements.GridElement layoutElement = GetComponent<Assets.Scripts.UIElements.GridElement>();
            if (layoutElement != null)
            {
                layoutElement.WantedHeight = newHeight;
                layoutElement.WantedWidth = newWidth;
            }

            // The texture is assigned after sizing, so the RawImage's earlier texture is replaced
            // only when a source was found.
            imageComponent.texture = img;
        }
        else
        {
            imageComponent.gameObject.SetActive(false);
        }
       
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Errors from the tooltip or callback calls are logged and swallowed, so a failing handler
        // does not propagate out of the pointer event.
        try
        {
            if(Tooltip != null)
            {
                if (Tooltip is string)
                {
                    GameController.This.ShowTooltip(Convert.ToString(Tooltip), transform as RectTransform);
                }
                else if (Tooltip is GameObject)
                {
                    GameController.This.ShowTooltip((GameObject)Tooltip, transform as RectTransform);
                }
            }

            if (MouseEnter != null)
            {
                MouseEnter(transform as RectTransform, this, Tag);
            }

            // The hand cursor only appears when a left-click handler exists, and OnPointerExit
            // resets it under the same condition.
            if (LeftClick != null)
            {
                GameController.This.StylesResources.SetCursor(CursorState.Hand);
            }
            
        }
        catch(Exception ex)
        {
            Debug.LogError("Exception pointer enter : " + ex.Message);
        }
        
    }    

    /// <summary>
    /// This handler has no exception guard, unlike OnPointerEnter.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (Tooltip != null)
        {
            GameController.This.HideTooltip(true);
        }

        if (LeftClick != null)
        {
            GameController.This.StylesResources.SetDefaultCursor();
        }

        if (MouseLeave != null)
        {
            MouseLeave(transform as RectTransform, this, Tag);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only the left and right buttons are handled; a middle click does nothing.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (LeftClick == null) { return; }

            LeftClick(transform as RectTransform, this, Tag);
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (RightClick == null) {  return; }

            RightClick(transform as RectTransform, this, Tag);
        }
    }


    #region IUIComponent Members

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    #endregion

    /// <summary>
    /// Tag becomes a boxed 0; MouseEnter, MouseLeave and Tooltip are kept.
    /// </summary>
    public void ResetLinks()
    {
        Tag = 0;
        LeftClick = null;
        RightClick = null;
    }

    /// <summary>
    /// The Setup methods overwrite handlers only when addLinks is true, so with false the earlier
    /// handlers remain but now receive the new Tag.
    /// </summary>
    public void SetupTeam(Equipe team, bool setPath = false, bool addLinks = true)
    {
        Tag = team.IdEquipe;

        if (addLinks)
        {
            LeftClick = GameController.This.afficher_equipe_detail_Hyperlink;
            RightClick = GameController.This.clic_droit_equipe;
            MouseEnter = GameController.This.AfficherBulleAideEquipeHyperlink;
            MouseLeave = GameController.This.CacherBulleAideEquipe;
        }

        if (setPath)
        {
            SetPath(Equipes_SVC.GetLinkLogo(team));
        }
    }

    public void SetupCompetition(LibMETIER.Competitions.Competition competition, bool setPath = false, bool addLinks = true)
    {
        Tag = competition.Id;

        if (addLinks)
        {
            LeftClick = GameController.This.afficher_ligue_Hyperlink;
            RightClick = GameController.This.clic_droit_competition;
            MouseEnter = GameController.This.AfficherBulleAideChampionnat;
            MouseLeave = GameController.This.CacherBulleAideCompetition;
        }

        if (setPath)
        {
            SetPath(LibSVC.Competitions.Competitions_SVC.GetLienLogo(competition));
        }
    }

    public void SetupPlayer(Joueur player, bool setPath = false, bool addLinks = true)
    {
        Tag = player.EtatCivil.IdJoueur;

        if (addLinks)
        {
            LeftClick = GameController.This.afficher_joueur_detail_Hyperlink;
            RightClick = GameController.This.clic_droit_joueur;
            MouseEnter = GameController.This.AfficherBulleAideJoueur;
            MouseLeave = GameController.This.CacherBulleAideJoueur;
        }

        if (setPath)
        {
            SetPath(LibSVC.Joueurs.Joueurs_SVC.RechercherLienPhoto(player));
        }
    }

    public void SetupCoach(LibMETIER.Coachs.Coach coach, bool setPath = false, bool addLinks = true)
    {
        Tag = coach.IdCoach;

        if (addLinks)
        {
            LeftClick = GameController.This.afficher_coach_detail_Hyperlink;
            RightClick = GameController.This.clic_droit_coach;
            MouseEnter = GameController.This.AfficherBulleAideCoach;
            MouseLeave = GameController.This.CacherBulleAideCoach;
        }

        if (setPath)
        {
            SetPath(LibSVC.Coachs.Coachs_SVC.GetLinkImage(coach));
        }
    }

    /// <summary>
    /// Unlike the other Setup methods, this one attaches no click or hover handlers; it only sets
    /// the country name as a string tooltip.
    /// </summary>
    public void SetupFlag(Pays country, bool setPath = false)
    {
        Tag = country.Id;
        Tooltip = country.NomPays;

        if (setPath)
        {
            SetPath(LibSVC.Geographie.Pays_SVC.GetDrapeauLink(country));
        }
    }

    /// <summary>
    /// Raised from OnRectTransformDimensionsChange with this controller, after the base handler has
    /// run.
    /// </summary>
    public delegate void DimensionChanged(ExtendedImageController text);
}
