using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LibMETIER.Geographie;
using System;
using LibTRANSVERSE.Helper;
using System.Linq;

public class CountryController : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public Color Stroke { get { return _colorStroke; } set { _colorStroke = value; } }
    public Color ColorCountry { get { return _colorCountry; } set { _colorCountry = value; } }
    public float StrokeThickness { get { return _strokeThickness; } set { _strokeThickness = value; } }
    public Image imageCountry;
    public object Tag;
    public Outline outline;
    #region Events
    public ClickEventHyperlink LeftClick;
    public ClickEventHyperlink MouseEnter;
    public ClickEventHyperlink MouseLeave;
    #endregion
    #region Attributs publiques

    /// <summary>
    /// rectangle pour le point le plus à gauche.
    /// Utilisé pour calculer la position du sprite du pays.
    /// </summary>
    public float xMin;

    /// <summary>
    /// rectangle pour le point le plus bas.
    /// Utilisé pour calculer la position du sprite du pays.
    /// </summary>
    public float yMin;

    /// <summary>
    /// rectangle pour le point le plus à droite.
    /// Utilisé pour calculer la position du sprite du pays.
    /// </summary>
    public float xMax;

    /// <summary>
    /// rectangle pour le point le plus en haut.
    /// Utilisé pour calculer la position du sprite du pays.
    /// </summary>
    public float yMax;
    #endregion
    #region Attributs privés

    /// <summary>
    /// couleur du tour de certains pays pour la recherche
    /// </summary>
    private Color _colorStroke;

    /// <summary>
    /// couleur du pays pour la recherche
    /// </summary>
    private Color _colorCountry;

    /// <summary>
    /// épaissir le tour du pays
    /// </summary>
    private float _strokeThickness;

    private Pays _pays;
    private AffichageIle _ile;
    private StateCountry _state;
    #endregion

    #region Attributs publiques
    public Pays PaysObjet
    {
        get
        {
            return _pays;
        }
    }

    public StateCountry State
    {
        get
        {
            return _state;
        }
    }
    #endregion
    #region Initialisation post-constructeur
    #region Awake
    /// <summary>
    /// Méthode appelée lorsque le composant est activé.
    /// </summary>
    private void Awake()
    {
        imageCountry.color = _colorCountry;
        outline.effectColor = _colorStroke;
        // Clicks and hovers only register on pixels at least 80% opaque, so transparent corners of
        // the sprite do not steal events from neighbouring countries.
        imageCountry.alphaHitTestMinimumThreshold = 0.8f;
    }
    #endregion
    #region Start
    /// <summary>
    /// Méthode appelée au démarrage
    /// </summary>
    private void Start()
    {
    }
    #endregion
    #region Update
    /// <summary>
    /// Méthode appelée chaque frame
    /// </summary>
    private void Update()
    {
    }
    #endregion
    #endregion
    #region Méthodes privées
    /// <summary>
    /// Définit l'image du pays
    /// </summary>
    /// <param name="pays"></param>
    /// <param name="state"></param>
    /// <param name="scale">
    /// facteur d'échelle 
    /// > 1 plus grand
    /// < 1 plus petit
    /// </param>
    public void SetImage(Pays pays, LibMETIER.Geographie.AffichageIle ile, StateCountry state, float scale = 1f)
    {
        try
        {
            _pays = pays;
            _ile = ile;

            // Sprites are matched by name with country id and island index; when no sprite
            // matches, the image is left with none.
            var nameLooked = $"country_{pays.Id}_island_{ile.IndexLigne}";
            var sp = GameController.This.Sprites.Countries.Where(u => u.name == nameLooked).FirstOrDefault();
            imageCountry.sprite = sp;
            name = $"Country {pays.NomPays}({pays.Id}) - island {ile.IndexLigne}";
            SetScale(scale);
            SetState(state);

            // The border colour is set after SetState and overrides the stroke given in the
            // inspector.
            _colorStroke = GameController.This.StylesResources.ColorBorderCountryMap;
            outline.effectColor = _colorStroke;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SetState(StateCountry state)
    {
        _state = state;

        // An unlisted state keeps the previous country colour.
        switch (_state)
        {
            case StateCountry.Disabled:
                _colorCountry = GameController.This.StylesResources.ColorCountryMapDisabled;
                break;
            case StateCountry.Normal:
                _colorCountry = GameController.This.StylesResources.ColorCountryMap;
                break;
            case StateCountry.Orange:
                _colorCountry = GameController.This.StylesResources.ColorOrange;
                break;
            case StateCountry.Yellow:
                _colorCountry = GameController.This.StylesResources.ColorYellow;
                break;
            case StateCountry.Green:
                _colorCountry = GameController.This.StylesResources.ColorGreen;
                break;
            default:
                break;
        }
        imageCountry.color = _colorCountry;
    }

    private void SetScale(float scale)
    {
        // A country with no image keeps its size.
        if (imageCountry.sprite == null)
            return;

        float scaleImageIle = _ile.ScaleImage;

        float wPays = imageCountry.sprite.texture.width;
        float hPays = imageCountry.sprite.texture.height;

        // Scale is divided by the island's image scale; for a 200-pixel texture, scale 1 and
        // ScaleImage 2, the sprite shows 100 wide.
        float wNew = scale / scaleImageIle;

        imageCountry.rectTransform.sizeDelta = new Vector2(wPays * wNew, hPays * wNew);
    }
    #endregion
    #region Methodes

    /// <summary>
    /// Changer la couleur lors du passage de la souris selon le statut du territoire
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The base colour is the fallback, so Disabled and unlisted states show no hover change.
        Color selectedColor = _colorCountry;

        switch (_state)
        {
            case StateCountry.Normal:
                selectedColor = GameController.This.StylesResources.ColorCountryMapHover;
                break;
            case StateCountry.Orange:
                selectedColor = GameController.This.StylesResources.ColorOrangeOpacity;
                break;
            case StateCountry.Yellow:
                selectedColor = GameController.This.StylesResources.ColorYellowIntermediateOpacity;
                break;
            case StateCountry.Green:
                selectedColor = GameController.This.StylesResources.ColorGreenIntermediateOpacity;
                break;
            case StateCountry.Disabled:
                selectedColor = _colorCountry;
                break;
            default:
                break;
        }

        imageCountry.color = selectedColor;

        // The hand cursor only appears on countries that react to a click.
        if (LeftClick != null)
        {
            GameController.This.StylesResources.SetCursor(CursorState.Hand);
        }

        if (MouseEnter != null)
        {
            MouseEnter(this.transform as RectTransform, this, Tag);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (LeftClick != null)
        {
            GameController.This.StylesResources.SetDefaultCursor();
        }

        if (MouseLeave != null)
        {
            MouseLeave(this.transform as RectTransform, this, Tag);
        }

        // The colour is rebuilt from the state on exit, undoing the hover colour.
        SetState(_state);
        imageCountry.color = _colorCountry;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (LeftClick != null)
        {
            LeftClick(this.transform as RectTransform, this, Tag);
        }
    }
    #endregion
}
