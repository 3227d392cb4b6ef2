/*
 * Draws a circular percentage gauge from a background ring, a filled ring and a centred text
 * label. Whenever the RectTransform's size changes, RefreshSizeContent picks one of three ring
 * sprites by size and shrinks the rings and text to fit. SetPercentage either sets the fill at
 * once or starts a coroutine that moves it toward the target over the duration set in
 * StylesResources. On hover the Tooltip is shown through GameController when it is a string or a
 * GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PercentageChartController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image background = null;
    public Image filledPercentage = null;
    public Text textValue = null;
    public System.Object Tooltip = null;

    // Cercle petit qui a un épaisseur de barre de 6 pixels
    public Sprite CircleSmall_Stroke_6px = null;
    // Cercle taille moyenne qui a un épaisseur de barre de 30 pixels
    public Sprite CircleBigMiddleSize_Stroke_30px = null;
    // Cercle taille grande qui a un épaisseur de barre de 60 pixels
    public Sprite CircleBigSize_Stroke_60px = null;

    void Awake()
    {
        // Without a GameController, styling and the initial sizing are skipped, so the colours and
        // sprites keep their existing values.
        if (GameController.This != null)
        {
            textValue.color = GameController.This.StylesResources.ColorText;
            background.color = GameController.This.StylesResources.PercentageChartBackgroundColor;
            filledPercentage.fillAmount = 0;
            RectTransform rt = transform as RectTransform;
            // Writes the current rect size back as sizeDelta. This also runs RefreshSizeContent,
            // so the sprites match the starting size.
            SetSize(rt.rect.width, rt.rect.height);
        }
    }

    void Start()
    {

    }


    void Update()
    {

    }

    /// <summary>
    /// Unity calls this when the rect's dimensions change, so layout-driven resizes also pick a new
    /// sprite without a call to SetPercentage or SetSize.
    /// </summary>
    void OnRectTransformDimensionsChange()
    {
        RefreshSizeContent();
    }

    /// <summary>
    /// percentage is on a 0 to 100 scale. For example, 42.6 gives a fillAmount of 0.426 and the
    /// label "43%".
    /// </summary>
    public void SetPercentage(float percentage, Color color, bool animate = true, bool displayValue = true, bool setColorOnText = false)
    {
        if (!animate)
            filledPercentage.fillAmount = percentage / 100f;
        else
            StartCoroutine(Animate(percentage / 100f));
        // The colour is applied immediately, even while the fill is still animating.
        filledPercentage.color = color;

        if (displayValue)
        {
            textValue.text = System.Math.Round(percentage) + "%";
            if (setColorOnText)
                textValue.color = color;
            textValue.gameObject.SetActive(true);
        }
        else
            textValue.gameObject.SetActive(false);
    }

    public void SetSize(float width, float height)
    {
        (transform as RectTransform).sizeDelta = new Vector2(width, height);
        RefreshSizeContent();
    }

    private void RefreshSizeContent()
    {
        RectTransform rtParent = transform as RectTransform;
        float width = rtParent.rect.width;
        float height = rtParent.rect.height;
        // A band is chosen only when both sides fit within it. A 30 by 100 gauge fails the first
        // two bands and lands in the 150 band.
        if ((width <= 35) && (height <= 35))
        {
            // The rings are inset by 5 in every band. The text inset grows with the band: 5, 35,
            // 50, then 80.
            background.sprite = CircleSmall_Stroke_6px;
            filledPercentage.sprite = CircleSmall_Stroke_6px;
            (background.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (filledPercentage.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (textValue.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            textValue.fontSize = 16;
        }
        else if ((width <= 80) && (height <= 80))
        {
            // For a 60 by 60 gauge the rings become 55 by 55 and the text box 25 by 25.
            background.sprite = CircleBigMiddleSize_Stroke_30px;
            filledPercentage.sprite = CircleBigMiddleSize_Stroke_30px;
            (background.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (filledPercentage.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (textValue.transform as RectTransform).sizeDelta = new Vector2(width - 35, height - 35);
            textValue.fontSize = 16;
        }
        else if ((width <= 150) && (height <= 150))
        {
            // This band reuses the 30 pixel sprite but gives the text a larger inset than the
            // middle band.
            background.sprite = CircleBigMiddleSize_Stroke_30px;
            filledPercentage.sprite = CircleBigMiddleSize_Stroke_30px;
            (background.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (filledPercentage.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (textValue.transform as RectTransform).sizeDelta = new Vector2(width - 50, height - 50);
            textValue.fontSize = 16;
        }
        else
        {
            background.sprite = CircleBigSize_Stroke_60px;
            filledPercentage.sprite = CircleBigSize_Stroke_60px;
            (background.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (filledPercentage.transform as RectTransform).sizeDelta = new Vector2(width - 5, height - 5);
            (textValue.transform as RectTransform).sizeDelta = new Vector2(width - 80, height - 80);
            textValue.fontSize = 16;
        }
    }

    System.Collections.IEnumerator Animate(float percentage)
    {
        float time = 0f;
        // Starts from the current fill, so a new animation continues from wherever the fill
        // stands.
        float originalValue = filledPercentage.fillAmount;
        // The setting is divided by 1000 and read as milliseconds. For example, 500 gives half a
        // second.
        float duration = GameController.This.StylesResources.DurationChartAnimations / 1000f;
        while (time < duration)
        {
            time += Time.deltaTime;
            // Mathf.Lerp clamps its factor to 1, so overshooting time on the last frame cannot
            // pass the target.
            filledPercentage.fillAmount = Mathf.Lerp(originalValue, percentage, time / duration);
            // Yielding until the end of the frame advances the fill once per frame.
            yield return new WaitForEndOfFrame();
        }
        // Sets the exact target, including when the duration is zero or negative and the loop
        // never runs.
        filledPercentage.fillAmount = percentage;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Tooltip calls are made only when both the controller and its styles exist.
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            // The gauge's own RectTransform is passed as the anchor for the tooltip.
            DisplayTooltip(transform as RectTransform);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            HideTooltip();
        }
    }

    // Methods

    // Afficher une infobulle
    void DisplayTooltip(RectTransform transform)
    {
        // Tooltips of any other type are ignored.
        if (Tooltip != null)
        {
            if (Tooltip is string)
                GameController.This.ShowTooltip(System.Convert.ToString(Tooltip), transform, 0);
            else if (Tooltip is GameObject)
                GameController.This.ShowTooltip((UnityEngine.GameObject)Tooltip, transform, 0);
        }
    }

    // Masquer une infobulle
    void HideTooltip()
    {
        // Hiding is skipped when no tooltip is set.
        if (Tooltip != null)
            GameController.This.HideTooltip(true);
    }
}
