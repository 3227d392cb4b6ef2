/*
 * Wraps a workshop item as one row of a mod list, exposing its title, description, a preview path,
 * a preview sprite the caller can assign later, and a localized mod-type label. The base class
 * reads every text value from the wrapped item on each access. The local subclass always passes
 * false for the Steam flag. It works out the labels, tooltips and visibility of the publish and
 * duplicate buttons once, in its constructor. Both constructors log exceptions to Monitoring and
 * swallow them, so an instance can survive with fields left at their defaults.
 */
using System;
using LibLOCA;
using LibMETIER.Modding;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class ListMod
{
    #region Private fields
    /// <summary>
    /// Title, Description and PathPreview dereference this on every read, so a null item makes
    /// those getters throw NullReferenceException.
    /// </summary>
    protected ItemWorkshop _item;
    /// <summary>
    /// Stays null until a caller assigns PreviewSprite, since nothing in this class loads it.
    /// </summary>
    private Sprite _previewSprite;
    private bool _isSteam;
    #endregion

    #region Constructor
    public ListMod(ItemWorkshop item, bool isSteam)
    {
        try
        {
            _item = item;
            _isSteam = isSteam;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }
    #endregion

    #region Public properties
    public ItemWorkshop Item { get { return _item; } }
    public string Title { get { return _item.m_szTitle; } }
    public string Description { get { return _item.m_szDescription; } }
    public string PathPreview
    {
        get
        {
            // A null preview file gives an empty string rather than null.
            if (_item.m_szPreviewFile == null) return string.Empty;
            System.Uri result;
            if (_item.m_szPreviewFile.Length > 0 && System.Uri.TryCreate(_item.m_szPreviewFile, UriKind.Absolute, out result) && result.Scheme == System.Uri.UriSchemeHttp)
            {
                return result.AbsolutePath;
            }
            return _item.m_szPreviewFile;
        }
    }
    public bool IsSteam { get { return _isSteam; } }
    public Sprite PreviewSprite { get { return _previewSprite; } set { _previewSprite = value; } }
    /// <summary>
    /// Steam items get the localized Steam label and others get an empty string. The local subclass
    /// overrides this regardless of the flag.
    /// </summary>
    public virtual string TypeMod
    {
        get { return _isSteam ? Localisation.GetStringFromResources("MODDING_MOD_STEAM") : string.Empty; }
    }
    #endregion
}

public class ListModLocal : ListMod
{
    #region Constructor
    /// <summary>
    /// Passing false makes IsSteam false for every local mod.
    /// </summary>
    public ListModLocal(ItemWorkshop item) : base(item, false)
    {
        try
        {
            // Starting hidden with empty texts means the publish button stays that way whenever
            // Steam is not initialized.
            _buttonPublishContent = string.Empty;
            _buttonPublishTooltip = string.Empty;
            _visibilityPublishButton = false;
            if (LibMEMOIRE.Steam.Steam_Memoire.IsJeuSteamInitialized)
            {
                // A nonzero published id means the item is already on the workshop, so the button
                // is offered as an edit action.
                if (item.m_PublishedFileId != 0)
                {
                    _visibilityPublishButton = true;
                    _buttonPublishContent = Localisation.GetStringFromResources("MODDING_EDIT_BUTTON");
                    _buttonPublishTooltip = Localisation.GetStringFromResources("MODDING_EDIT_BUTTON_TOOLTIP");
                }
                else if (item.m_szTitle != "Default" && item.m_szTitle != Localisation.GetStringFromResources("MODDING_DEFAULT_MOD"))
                {
                    // Reached only for unpublished items whose title is neither the literal
                    // "Default" nor the localized default-mod name, so the default mod never gets
                    // a publish button.
                    _visibilityPublishButton = true;
                    _buttonPublishContent = Localisation.GetStringFromResources("MODDING_PUBLISH_BUTTON");
                    _buttonPublishTooltip = Localisation.GetStringFromResources("MODDING_PUBLIC_BUTTON_TOOLTIP");
                }
            }

            // This runs after the publish logic, so if a localisation lookup above throws, the
            // catch leaves the duplicate button hidden with null texts.
            _visibilityDuplicateButton = true;
            _buttonDuplicateContent = Localisation.GetStringFromResources("MODDING_DUPLICATE");
            _buttonDuplicateTooltip = Localisation.GetStringFromResources("MODDING_DUPLICATE_EXPLANATION");
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }
    #endregion

    #region Private fields
    private string _buttonPublishContent;
    private string _buttonPublishTooltip;
    private bool _visibilityPublishButton;

    private string _buttonDuplicateContent;
    private string _buttonDuplicateTooltip;
    private bool _visibilityDuplicateButton;
    #endregion

    #region Public properties
    public string BoutonPublishContent { get { return _buttonPublishContent; } }
    public string BoutonPublishTooltip { get { return _buttonPublishTooltip; } }
    public bool VisibilityPublish { get { return _visibilityPublishButton; } }

    public string BoutonDuplicateContent { get { return _buttonDuplicateContent; } }
    public string BoutonDuplicateTooltip { get { return _buttonDuplicateTooltip; } }
    public bool VisibilityDuplicate { get { return _visibilityDuplicateButton; } }

    /// <summary>
    /// Always the local label; the inherited Steam check is not used here.
    /// </summary>
    public override string TypeMod { get { return Localisation.GetStringFromResources("MODDING_MOD_LOCAL"); } }
    #endregion
}
