/*
 * Static UI helpers. They fetch or add components, animate CanvasGroup opacity and scale in
 * coroutines, build a competition phase tooltip, and pick minimum hyperlink column widths from the
 * screen width. The coroutines advance by Time.deltaTime each frame and must be run with
 * StartCoroutine; the other methods return at once.
 */
using System.Collections; 
using UnityEngine;
using UnityEngine.UI; 

using Assets.Scripts.UIElements; 

using LibCONSTANTES.IHM; 
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;

using LibSVC;

using UnityEngine.EventSystems; 

public class UtilsUI
{

    /// <summary>
    /// Full opening length in seconds; AnimationTooltip spends half of it on each of its two
    /// phases.
    /// </summary>
    private const float pulseDuration = 0.25f;
    

    public static T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();

        return comp;
    }

    /// <summary>
    /// Runs two phases of equal length. First alpha fades between 0 and 1 while the scale grows
    /// from 1 to 1.2. Then the scale eases back to 1 with alpha held. Example with no pulse:
    /// opening takes 0.125 s per phase, 0.25 s in all; closing halves each phase to 0.0625 s.
    /// </summary>
    public static IEnumerator AnimationTooltip(bool open, CanvasGroup cg, bool scale_up = true, float pulse = -1, GameObject objectToDeactive = null)
    {
        // Only exactly -1 means no pulse was given; any other value is used as the phase length.
        float duration = pulse != -1 ? pulse : pulseDuration / 2.0f;

        float fromAlpha = 0;
        float toAlpha = 1;

        if (open && cg != null)
        {
            cg.gameObject.SetActive(true);
        }

        if (!open)
        {
            duration = duration / 2.0f;
            fromAlpha = 1;
            toAlpha = 0;
        }

        for (float i = 0; i < (duration); i += Time.deltaTime)
        {
            // If the CanvasGroup is destroyed mid-animation, Unity compares it equal to null and
            // the loop stops.
            if (cg == null)
            {
                break; 
            }

            if (scale_up)
            {
                cg.transform.localScale = new Vector3(1, 1, 1) * Mathf.SmoothStep(1, 1.2f, i / duration);
            }
            cg.alpha = Mathf.SmoothStep(fromAlpha, toAlpha, i / duration);

            yield return null;
        }

        if (cg != null)
        {
            cg.alpha = toAlpha;
        }

        for (float i = 0; i < (duration); i += Time.deltaTime)
        {
            if (cg == null)
            {
                break; 
            }

            if (scale_up)
            {
                cg.transform.localScale = new Vector3(1, 1, 1) * Mathf.SmoothStep(1.2f, 1, i / duration);
            }
            yield return null;
        }

        // The scale is reset to 1 even when scale_up is false. Closing hides the group itself;
        // opening hides objectToDeactive instead, when given.
        if (cg != null)
        {
            cg.transform.localScale = new Vector3(1, 1, 1);

            if (!open)
            {
                cg.gameObject.SetActive(false); 
            }
            else if(objectToDeactive != null)
            {
                objectToDeactive.gameObject.SetActive(false); 
            }

        }
    }

    public static IEnumerator FadeIn(CanvasGroup group, float alpha, float duration)
    {

        float time = 0;
        // Starts from the group's current alpha, so a fade can begin mid-way. Time is added before
        // the first Lerp, so the first frame already shows progress, and the exact target is set
        // after the loop.
        float originalAlpha = group.alpha;

        while (time < duration)
        {
            time += Time.deltaTime;
            group.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
            yield return new WaitForEndOfFrame();
        }

        group.alpha = alpha;
    }

    public static IEnumerator FadeOut(CanvasGroup group, float alpha, float duration)
    {

        float time = 0;
        float originalAlpha = group.alpha;

        while (time < duration)
        {
            time += Time.deltaTime;
            group.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
            yield return new WaitForEndOfFrame();
        }

        group.alpha = alpha;
    }

    public static void UpdateGridSizeInsideScrollViewer(ExtendedGrid arg0)
    {
    }
 

/// <summary>
/// Builds the tooltip from the phase's non-empty texts in a fixed order: description, organisers,
/// format, final qualification, then relegations and promotions. Each text is followed by two
/// &lt;BR&gt; tags. The tooltip is always assigned, even when empty, and the result tells whether
/// any text was added.
/// </summary>
public static bool InitialiserBulleAidePhaseCompetition(ExtendedButton bulle_aide, PhaseCompetition phaseCompetition)
    {
        string bulleAide = string.Empty;

        Competition compet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(phaseCompetition.IdCompetition);

        if (phaseCompetition.DescriptionPhase.Length > 0)
        {
            bulleAide += phaseCompetition.DescriptionPhase + @"<BR><BR>";
        }

        // The organisers text needs the competition looked up by IdCompetition and the start year
        // from Calculs.GetAnneeDebut.
        string descriptionOrganisateurs = phaseCompetition.DescriptionOrganisateurs(compet, LibSVC.Calculs.GetAnneeDebut());

        if (descriptionOrganisateurs.Length > 0)
        {
            bulleAide += descriptionOrganisateurs + @"<BR><BR>";
        }

        if (phaseCompetition.DescriptionFormat.Length > 0)
        {
            bulleAide += phaseCompetition.DescriptionFormat + @"<BR><BR>";
        }
        
        if (phaseCompetition.DescriptionQualificationFin.Length > 0)
        {
            bulleAide += phaseCompetition.DescriptionQualificationFin + @"<BR><BR>";
        }

        if (phaseCompetition.DescriptionRelegationsPromotions.Length > 0)
        {
            bulleAide += phaseCompetition.DescriptionRelegationsPromotions + @"<BR><BR>";
        }

        bulle_aide.Tooltip = bulleAide;

        return (bulleAide.Length > 0);
    }

    /// <summary>
    /// Bands are checked from the widest screen down with strict comparisons, so exactly 1700 falls
    /// into the next band. Example: JOURNEE at 1366 px is not above 1400 but is above 1200, giving
    /// 80.
    /// </summary>
    public static float GetMinWidthForHyperlinkColumn(Links_CONSTANTES.TYPE_HYPERLINK type_lien, double screen_width)
    {
        float min_width = 220;

        switch (type_lien)
        {
            case Links_CONSTANTES.TYPE_HYPERLINK.JOUEURS:
            case Links_CONSTANTES.TYPE_HYPERLINK.LIGUE:
                if (screen_width > 1700) min_width = 150;
                else if (screen_width > 1400) min_width = 130;
                else if (screen_width > 1200) min_width = 115;
                else min_width = 100;
                break;

            case Links_CONSTANTES.TYPE_HYPERLINK.DIVISION:
            case Links_CONSTANTES.TYPE_HYPERLINK.MASSE:

                if (screen_width > 1700) min_width = 125;
                else if (screen_width > 1400) min_width = 115;
                else if (screen_width > 1200) min_width = 105;
                else min_width = 95;
                break;

            case Links_CONSTANTES.TYPE_HYPERLINK.POULE:
                if (screen_width > 1700) min_width = 150;
                else if (screen_width > 1400) min_width = 130;
                else if (screen_width > 1200) min_width = 115;
                else min_width = 100;
                break;

            case Links_CONSTANTES.TYPE_HYPERLINK.PERIODE:
            case Links_CONSTANTES.TYPE_HYPERLINK.JOURNEE:
                if (screen_width > 1700) min_width = 100;
                else if (screen_width > 1400) min_width = 90;
                else if (screen_width > 1200) min_width = 80;
                else min_width = 70;
                break;
            default:
                if (screen_width > 1700) min_width = 180;
                else if (screen_width > 1400) min_width = 170;
                else if (screen_width > 1200) min_width = 150;
                else min_width = 130; 
                break;
        }

        return min_width;
    }


}
