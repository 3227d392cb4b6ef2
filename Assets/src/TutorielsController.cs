/*
 * Shows the tutorial popups of a page one at a time. AfficherLesTutorielsDeLaPage loads the page's
 * tutorials and, if any is not yet done, keeps the list and walks it in order until one can be
 * shown; otherwise the panel is hidden. Showing a tutorial fills the text and shows the close
 * button only for manually closed ones. It then either centres the frame or outlines a named
 * button, and fades the panel in. The close button marks that tutorial done, saves this through
 * the service and moves on to the next displayable one, hiding the panel when none remains.
 */
using Assets.Scripts.UIElements;
using Assets.Scripts;
using LibLOCA;
using LibSVC.Tutoriels;
using LibTRANSVERSE.Helper;
using System;
using LibMETIER.Tutoriels;
using UnityEngine;
using LibMEMOIRE.Partie;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class TutorielsController : MonoBehaviour
{
    public ExtendedButton bouton_valider;
    public GameObject bordureElement;
    public GameObject border_outline;
    public ExtendedTextController texte_tutoriel;

    private List<Tutoriel> _tutorielsAAfficher;

    /// <summary>
    /// The background choice from the last page request, reused when the final validation hides the
    /// panel.
    /// </summary>
    bool _hideBackground = true;
    public void AfficherLesTutorielsDeLaPage(string nom_page, bool hideBackground = true)
    {
        try
        {
            _hideBackground = hideBackground;
            var listes = Tutoriels_SVC.RechercherTousLesTutorielsDeLaPage(nom_page);
            if (listes.Count > 0 && listes.Count(u => !u.EstRealise) > 0)
            {
                AfficherLesTutoriels(listes);
            }
            else
            {
                CacherTutoriels(hideBackground);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void AfficherLesTutoriels(List<Tutoriel> _listes)
    {
        try
        {
            this._tutorielsAAfficher = _listes;

            RechercherLesTutorielsAAfficher();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    private bool RechercherLesTutorielsAAfficher()
    {
        bool tutorielAffiche = false;

        try
        {
            // The loop stops at the first tutorial actually shown. Tutorials already done, or
            // whose DateMinimum is after the current game date, are skipped and stay pending.
            for (int i = 0; i < this._tutorielsAAfficher.Count && !tutorielAffiche; i++)
            {
                if (!this._tutorielsAAfficher[i].EstRealise && Partie_Memoire.DateActuelle >= this._tutorielsAAfficher[i].DateMinimum)
                {
                    if (this.AfficherUnTutoriel(this._tutorielsAAfficher[i]))
                    {
                        tutorielAffiche = true;
                    }
                    else
                    {
                        // A tutorial that cannot be shown is flagged done here without calling
                        // ChangerLaRealisationDUnTutoriel, so later passes skip it. This covers an
                        // empty text, a component that cannot be outlined or an error.
                        this._tutorielsAAfficher[i].EstRealise = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        // bouton_valider_Click hides the panel when this is false.
        return tutorielAffiche;
    }
    private bool AfficherUnTutoriel(Tutoriel tutoriel)
    {
        bool resultat = true;

        try
        {
            string texte = Tutoriels_SVC.RechercherLeTexteDUnTutoriel(tutoriel);

            // An empty text hides the panel, including the background, and reports failure so the
            // caller moves on.
            if (texte.Length == 0)
            {
                resultat = false;
                CacherTutoriels();
            }
            else
            {
                this.bouton_valider.SetText(Localisation.GetStringFromResources("TUTORIELS_CLOSE_BUTTON"));

                switch (tutoriel.TypeFermeture)
                {
                    // The tutorial is stored on the button so the click handler knows which one to
                    // mark done.
                    case (byte)EnumTutorielTypeFermeture.MANUELLE:
                    {
                        this.bouton_valider.gameObject.SetActive(true);
                        this.bouton_valider.Tag = tutoriel;
                    }
                    break;
                    // Automatic and any unknown closing types hide the button.
                    case (byte)EnumTutorielTypeFermeture.AUTOMATIQUE:
                    default:
                    {
                        this.bouton_valider.gameObject.SetActive(false);
                    }
                    break;
                }

                this.SetText(texte);

                bool assocationPossible = true;
                // Association types other than AUCUN and COMPOSANT leave the frame and outline as
                // they were and still count as possible.
                switch (tutoriel.TypeAssociation)
                {
                    case (byte)EnumTutorielTypeAssociation.AUCUN:
                    {
                        AssociationAucune();
                    }
                    break;
                    case (byte)EnumTutorielTypeAssociation.COMPOSANT:
                    {
                        // The component is looked up by the tutorial's element name. If it is
                        // missing, or is not an active ExtendedButton, the frame is centred and
                        // the tutorial counts as not shown.
                        assocationPossible = EntourerUnComposant(GameController.This.RechercherComponentParNom(tutoriel.ElementAssocie));
                    }
                    break;
                }

                resultat = assocationPossible;

                if (assocationPossible)
                {
                    // The panel fades in only after a successful association.
                    this.RendreVisibleLInterface();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception counts as a failed display, and the caller then flags the tutorial
            // done.
            resultat = false;
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
        return resultat;
    }
    private void AssociationAucune()
    {
        // Puts the anchors and pivot at the parent's centre; the position itself is left
        // unchanged.
        RectTransform rect = this.bordureElement.transform as RectTransform;

        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.pivot = new Vector2(0.5f, 0.5f);

        this.border_outline.gameObject.SetActive(false);
    }
    private bool EntourerUnComposant(GameObject composant)
    {
        if (composant != null)
        {
            ExtendedButton composant_ExtendedButton = composant.GetComponent<ExtendedButton>();

            if (composant_ExtendedButton != null && composant_ExtendedButton.isActiveAndEnabled)
            {
                int margeAutour = 20;
                this.border_outline.gameObject.SetActive(false);
                RectTransform cRect = composant_ExtendedButton.gameObject.transform as RectTransform;

                RectTransform oRect = this.border_outline.transform as RectTransform;

                // The outline is 20 units larger than the button in each dimension, so a 100 by 40
                // button gets a 120 by 60 outline.
                float newWidth = cRect.rect.width + margeAutour;
                float newHeight = cRect.rect.height + margeAutour;
                oRect.sizeDelta = new Vector2(newWidth, newHeight);

                float newX = 0;
                float newY = 0;

                // Anchors and pivot are copied from the button, so the anchor tests below describe
                // the button's alignment.
                oRect.anchorMin = cRect.anchorMin;
                oRect.anchorMax = cRect.anchorMax;
                oRect.pivot = cRect.pivot;

                // These are world positions, and margeAutour / 2 is integer division giving 10.
                // For x, left and centre anchors shift by -10 and right by +10; for y, bottom
                // shifts by -10 and top and middle by +10. Stretched or other anchors leave that
                // coordinate at 0.
                if (oRect.anchorMin.x == 0 && oRect.anchorMax.x == 0)
                {
                    // Left
                    newX = cRect.position.x - margeAutour / 2;
                }
                else if (oRect.anchorMin.x == 1 && oRect.anchorMax.x == 1)
                {
                    newX = cRect.position.x + margeAutour / 2;
                    // Right
                }
                else if (oRect.anchorMin.x == 0.5f && oRect.anchorMax.x == 0.5f)
                {
                    newX = cRect.position.x - margeAutour / 2;
                    // middle
                }

                if (oRect.anchorMin.y == 0 && oRect.anchorMax.y == 0)
                {
                    newY = cRect.position.y - margeAutour / 2;
                    // Bottom
                }
                else if (oRect.anchorMin.y == 1 && oRect.anchorMax.y == 1)
                {
                    newY = cRect.position.y + margeAutour / 2;
                    // Top
                }
                else if (oRect.anchorMin.y == 0.5f && oRect.anchorMax.y == 0.5f)
                {
                    newY = cRect.position.y + margeAutour / 2;
                    // middle
                }


                oRect.position = new Vector3(newX, newY, cRect.position.z);

                this.border_outline.gameObject.SetActive(true);


                return true;
            }
            else
            {
                this.AssociationAucune();
            }
        }
        else
        {
            this.AssociationAucune();
        }
        return false;
    }
    private void CacherTutoriels(bool hideBackground = true)
    {
        // An inactive panel is not animated, but the cursor is reset in every case.
        if (this.gameObject.activeInHierarchy)
        {
            if (hideBackground)
            {
                GameController.This.HideBackgroundPopup();
            }
            this.gameObject.SetActive(true);
            StartCoroutine(UtilsUI.AnimationTooltip(false, this.GetComponent<CanvasGroup>()));
        }

        GameController.This.StylesResources.SetDefaultCursor();
    }
    public void SetText(string texte, int width = 400)
    {
        try
        {
            LayoutElement lE = this.texte_tutoriel.GetComponent<LayoutElement>();
            lE.preferredWidth = width;
            // Paragraphs are split on CRLF, then each paragraph on the platform newline and on
            // "<br>". The split is case-sensitive, so only the lowercase form matches. "&-&"
            // markers are removed from every line.
            string[] paragraphes = Regex.Split(texte, "\r\n");
            this.texte_tutoriel.Text = string.Empty;
            for (int i = 0; i < paragraphes.Length; i++)
            {
                string[] lignes = paragraphes[i].Split(new string[] { System.Environment.NewLine, "<BR>".ToLowerInvariant() }, StringSplitOptions.None);
                for (int j = 0; j < lignes.Length; j++)
                {
                    lignes[j] = lignes[j].Replace("&-&", string.Empty);
                    {
                        // The text was cleared above; each line is now passed to GetXamlHyperlink
                        // with a newline appended.
                        this.texte_tutoriel.GetXamlHyperlink(lignes[j] + System.Environment.NewLine);
                    }
                }
            }

            Assets.Scripts.UIElements.ExtendedGrid extendedGrid = this.bordureElement.GetComponent<Assets.Scripts.UIElements.ExtendedGrid>();
            if (extendedGrid != null)
            {
                extendedGrid.SetDirty();
            }

        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RendreVisibleLInterface(bool animer_entree = true)
    {
        // The background popup is hidden with false before the panel is activated and faded in.
        // animer_entree is passed through to the animation.
        GameController.This.HideBackgroundPopup(false);
        this.gameObject.SetActive(true);
        StartCoroutine(UtilsUI.AnimationTooltip(true, this.GetComponent<CanvasGroup>(), animer_entree));
    }
    #region Clicks
    public void bouton_valider_Click()
    {
        try
        {
            // Tag is set only for manually closed tutorials; anything else in it is ignored.
            if (bouton_valider.Tag != null && bouton_valider.Tag is Tutoriel)
            {
                Tutoriel objet = (Tutoriel)bouton_valider.Tag;
                objet.EstRealise = true;
                // Unlike a skip in RechercherLesTutorielsAAfficher, a validated tutorial is also
                // saved through the service.
                Tutoriels_SVC.ChangerLaRealisationDUnTutoriel(objet.Id, true);
                // The next pending tutorial of the same list replaces this one. When none can be
                // shown, the panel is hidden using the background choice of the page request.
                if (!RechercherLesTutorielsAAfficher())
                {
                    CacherTutoriels(_hideBackground);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
}
