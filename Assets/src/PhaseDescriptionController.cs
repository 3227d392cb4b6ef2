/*
 * Fills a phase description panel from a PhaseCompetition: the phase name, a plain description,
 * the format text, and three hyperlinked sections for qualification at the start, qualification at
 * the end and relegations/promotions. Init stores the phase and triggers Remplir, which fills the
 * fields in display order and hides the GameObject of each text whose content is empty. The
 * hyperlinked sections share one pattern. The phase builds the detailed text and fills a
 * LinkSentence list through ref, that list is converted to AffichageDesHyperlinks, and both go to
 * GetXamlHyperlink. Exceptions are logged through Monitoring instead of being thrown.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Competitions.Phases;
using LibMETIER.IHM;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class PhaseDescriptionController : MonoBehaviour
{
    /// <summary>
    /// Set by Init and read by every Remplir method, so Remplir must not run before Init.
    /// </summary>
    private PhaseCompetition _phase;

    public ExtendedTextController nom_phase;
    public ExtendedTextController description_phase;
    public ExtendedTextController description_qualif_debut;
    public ExtendedTextController description_format;
    public ExtendedTextController description_relegation;
    public ExtendedTextController description_qualif_fin;

    public void Init(PhaseCompetition phase)
    {
        _phase = phase;
        Remplir();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Remplir()
    {
        // A failure in the name, description or format steps stops the rest of Remplir. Each
        // section helper catches its own exceptions, so a failure inside one of them does not
        // prevent the following sections.
        try
        {
            nom_phase.Text = _phase.NomPhase;
            // An empty description hides the block. A null one throws on Length and is logged by
            // the catch below.
            if (_phase.DescriptionPhase.Length > 0)
            {
                description_phase.Text = _phase.DescriptionPhase;
            }
            else
            {
                description_phase.gameObject.SetActive(false);
            }

            RemplirQualificationDebut();

            if (_phase.DescriptionFormat.Length > 0)
            {
                // The format text goes through GetXamlHyperlink with a null hyperlink list. The
                // trailing <BR> matches what the other sections append.
                description_format.GetXamlHyperlink(_phase.DescriptionFormat + "<BR>", null);
            }
            else
            {
                description_format.gameObject.SetActive(false);
            }

            RemplirQualificationFin();

            RemplirRelegationsPromotions();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirRelegationsPromotions()
    {
        try
        {
            var links = new List<LinkSentence>();
            // The detailed text must be built before the conversion below, because this call is
            // what fills links through ref.
            var description_relegation_detaillee = _phase.DescriptionRelegationsPromotionsDetaillee(ref links);
            // Visibility is decided from the short DescriptionRelegationsPromotions, while the
            // text displayed is the detailed one built above.
            if (_phase.DescriptionRelegationsPromotions.Length > 0)
            {
                var hyperlinks_RelegationsPromotions = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(links, ref hyperlinks_RelegationsPromotions);
                description_relegation.GetXamlHyperlink(description_relegation_detaillee + "<BR>", hyperlinks_RelegationsPromotions);
            }
            else
            {
                description_relegation.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirQualificationFin()
    {
        try
        {
            var links = new List<LinkSentence>();
            var description_qualif_fin_detaillee = _phase.DescriptionQualificationFinDetaillee(ref links);
            // This section tests the detailed text itself for emptiness, not a separate short
            // description.
            if (description_qualif_fin_detaillee.Length > 0)
            {
                var hyperlinks_QualifFin = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(links, ref hyperlinks_QualifFin);
                description_qualif_fin.GetXamlHyperlink(description_qualif_fin_detaillee + "<BR>", hyperlinks_QualifFin);
            }
            else
            {
                description_qualif_fin.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void RemplirQualificationDebut()
    {
        try
        {
            var links = new List<LinkSentence>();
            var description_qualif_debut_detaillee = _phase.DescriptionQualificationDebutDetaillee(ref links);
            if (description_qualif_debut_detaillee.Length > 0)
            {
                var hyperlinks_QualifDebut = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(links, ref hyperlinks_QualifDebut);
                description_qualif_debut.GetXamlHyperlink(description_qualif_debut_detaillee + "<BR>", hyperlinks_QualifDebut);
            }
            else
            {
                description_qualif_debut.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
