/*
 * Shows a CellDataHyperlink's bound object as hyperlink text inside a datagrid cell. The data
 * arrives through SetValue(CellData, RowData) or is applied in Start, which also hooks
 * OnSizeTextChanged to text size changes when the datagrid has style resources. The private
 * SetValue picks a link builder by the bound object's runtime type, and hides the text when the
 * data is hidden, unbound, of an unknown type, or gives an empty link name. When the text is wider
 * than its column, OnSizeTextChanged tries in turn to re-lay out auto-width columns, to switch to
 * the short name, to cut the text with "...", and finally to hide the cell.
 */
using Assets.Scripts.UIElements;
using LibSVC;
using LibSVC.Competitions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Matchs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using LibMETIER.Coachs;

public class CellHyperlink : Cell
{
    public ExtendedTextController textcomponent;
    public CellDataHyperlink associatedData;

    /// <summary>
    /// Becomes true only at the end of Start, so callers can tell whether Start has already applied
    /// the value.
    /// </summary>
    public bool HasStartBeenCalled;
    void Awake()
    {
    }
    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            textcomponent.OnDimensionChanged = OnSizeTextChanged;

            OnResolutionChanged(Screen.width, Screen.height);
        }
        // associatedData must already be assigned when Start runs, because SetValue reads it
        // without a null check.
        SetValue();

        HasStartBeenCalled = true;
    }

    void SetValue()
    {
        if (associatedData.IsVisible && associatedData.bindedObject != null)
        {
            textcomponent.gameObject.SetActive(true);
            List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
            // Default link name handed to the builders; a branch that clears it makes the text
            // hidden further down.
            string hyperlinkName = "#link";

            if (associatedData.bindedObject is Joueur)
            {
                AffichageDesHyperlinks.AjouterUnJoueur(hyperlinkName, (Joueur)associatedData.bindedObject, ref liens,false, associatedData.ShortName);
            }
            else if (associatedData.bindedObject is Equipe)
            {
                // A team with an id of zero or less gets no link, and the empty name hides the
                // text.
                if (((Equipe)(associatedData.bindedObject)).IdEquipe > 0)
                {
                    AffichageDesHyperlinks.AjouterUneEquipe(hyperlinkName, (Equipe)associatedData.bindedObject, ref liens, false, associatedData.ShortName);
                }
                else
                {
                    hyperlinkName = string.Empty;
                }
            }
            else if (associatedData.bindedObject is Competition)
            {
                AffichageDesHyperlinks.AjouterUneCompetition(hyperlinkName, (Competition)associatedData.bindedObject, ref liens, false, associatedData.ShortName);
            }
            else if (associatedData.bindedObject is PhaseCompetition)
            {
                PhaseCompetition phase = (PhaseCompetition)associatedData.bindedObject;
                // The phase only carries its competition id, so the competition is looked up and
                // the phase id is passed alongside it.
                Competition caPhase = Competitions_SVC.RechercherCompetitionParId(phase.IdCompetition);
                AffichageDesHyperlinks.AjouterUneCompetitionPhase(hyperlinkName, caPhase, phase.Id, ref liens, false, associatedData.ShortName);
            }
            else if (associatedData.bindedObject is ResultatMatch)
            {
                AffichageDesHyperlinks.AjouterUnScore(hyperlinkName, (ResultatMatch)associatedData.bindedObject, ref liens, false);
            }
            else if (associatedData.bindedObject is Coach)
            {
                AffichageDesHyperlinks.AjouterUnCoach(hyperlinkName, (Coach)associatedData.bindedObject, ref liens,false,associatedData.ShortName);
            }
            else if (associatedData.bindedObject is Tuple<string, List<AffichageDesHyperlinks>>)
            {
                // A prebuilt tuple supplies both the link name and the link list, so no builder is
                // called.
                Tuple<string, List<AffichageDesHyperlinks>> tuple = (Tuple<string, List<AffichageDesHyperlinks>>)associatedData.bindedObject;
                hyperlinkName = tuple.Item1;
                liens = tuple.Item2;
            }
            else if (associatedData.bindedObject is string)
            {
                // A plain string becomes the name with an empty link list.
                hyperlinkName = Convert.ToString(associatedData.bindedObject);
            }
            else
            {
                hyperlinkName = string.Empty;
            }

            // An empty name hides the text, so nothing is drawn for unsupported or skipped
            // objects.
            if (hyperlinkName.Length > 0)
            {
                textcomponent.gameObject.SetActive(true);
                textcomponent.GetXamlHyperlink(hyperlinkName, liens);
            }
            else
            {
                textcomponent.gameObject.SetActive(false);
            }
        }
        else
        {
            textcomponent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Met à jour la taille de l'icône association (si jamais il n'y avait pas tous les élements pour 
    /// afficher l'icône lors de l'appel OnResolutionChanged)
    /// </summary>
    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
       
    }
    /// <summary>
    /// Margins plus the text's current rect width; for example, margins of 5 and 5 around an
    /// 80-wide text give 90.
    /// </summary>
    public override float CalculateWidth()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return margins.Left + margins.Right + ((RectTransform)textcomponent.transform).rect.width;
    }
    public override float CalculateHeight()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return margins.Top + margins.Bottom + ((RectTransform)textcomponent.transform).rect.height;
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        associatedData = (CellDataHyperlink)cellData;

        SetValue();
    }
    public override string ToString()
    {
        return associatedData.bindedObject != null ? associatedData.bindedObject.ToString() : "CellHyperlink";
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        float giventWidth = cellWidth;
        float giventHeight = cellHeight;

        RectTransform transform = textcomponent.transform as RectTransform;
        // Left and Right pin the text to the middle of that edge; Center keeps the prefab's
        // anchors.
        switch (associatedData.textAlignment)
        {
            case TextAlignment.Left:
                transform.anchorMin = new Vector2(0f, 0.5f);
                transform.anchorMax = new Vector2(0f, 0.5f);
                transform.pivot = new Vector2(0f, 0.5f);
                break;
            case TextAlignment.Right:
                transform.anchorMin = new Vector2(1f, 0.5f);
                transform.anchorMax = new Vector2(1f, 0.5f);
                transform.pivot = new Vector2(1f, 0.5f);
                break;
            case TextAlignment.Center:
            default:
                break;
        }
        // Margins are applied over the full cell area after the anchors are set.
        Thickness.ApplyMarginToRectTransform(textcomponent.transform as RectTransform, margins, 0, cellWidth, 0, cellHeight, cellWidth, cellHeight, null, null);
    }

    /// <summary>
    /// On change la taille du texte (calcul uniquement si de taille Auto)
    /// </summary>
    /// <param name="text"></param>
    private void OnSizeTextChanged(ExtendedTextController text)
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Overflow is counted only beyond a 1-unit tolerance: a 100-wide column, a preferred width
        // of 95 and margins of 4+4 give -3, which counts as overflow.
        if ((parentDatagrid.Columns[ColumnIndex].ActualWidth - textcomponent.m_TextMeshPro.preferredWidth - margins.Left - margins.Right) < -1)
        {
            // For an auto-width column the datagrid is asked to recompute its columns, and the
            // row-height check below is skipped.
            if (parentDatagrid.Columns[ColumnIndex].Width == SizeTypes.Auto)
            {
                parentDatagrid.SetColumnsDirty();
                return;
            }
            else if (!associatedData.ShortName)
            {
                associatedData.ShortName = true;
                SetValue();
            }
            else //On calcul la taille du texte afin de le tronquer s'il ne rentre pas dans la cellule.
            {
                // Example: a preferred width of 120 for 20 characters gives 6 per character; with
                // a 100-wide column and margins of 4+4 the overflow is 28, so 5 letters must go.
                float overFlowWidth = textcomponent.m_TextMeshPro.preferredWidth + margins.Left + margins.Right - parentDatagrid.Columns[ColumnIndex].ActualWidth;

                float widthText = textcomponent.Text.Length > 0 ? Math.Abs(textcomponent.m_TextMeshPro.preferredWidth / textcomponent.Text.Length) : 1;
                // Two extra characters are removed to make room for "...", so the example above
                // keeps 13 characters.
                int nbLetters = Convert.ToInt32(Math.Ceiling(overFlowWidth / widthText));

                // When the cut would leave nothing meaningful, the cell is hidden instead.
                if (nbLetters + 2 < textcomponent.Text.Length)
                {
                    string newValue = textcomponent.Text.Substring(0, textcomponent.Text.Length - nbLetters - 2) + "...";

                    // Only the plain text inside the tagged text is replaced, which keeps the
                    // surrounding markup.
                    textcomponent.SetText(textcomponent.TextWithTags.Replace(textcomponent.Text, newValue));
                }
                else
                {
                    associatedData.IsVisible = false;
                    SetValue();
                }
            }
        }
        // An auto-height row whose non-empty text is more than 1 unit taller than the space left
        // after margins makes the cell report a size change.
        if (parentRow.Height == SizeTypes.Auto && (parentRow.ActualHeight - margins.Top - margins.Bottom - textcomponent.m_TextMeshPro.preferredHeight) < -1 && textcomponent.Text != null && textcomponent.Text.Length > 0 && textcomponent.TextMeshPro.text.Length > 0)
        {
            OnSizeChanged();
        }
    }

    public override string ClassName
    {
        get { return "CellHyperlink"; }
    }
}
