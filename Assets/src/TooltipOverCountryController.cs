/*
 * Fills a country tooltip with that country's flag at normal logo size and its name, logging any
 * failure through Monitoring instead of throwing.
 */
using System;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipOverCountryController : MonoBehaviour, IPageTooltip
{
    public ExtendedImageController image_pays;

    public ExtendedTextController contenu_tooltip;

    public void Remplir(Pays pays)
    {
        try
        {
            image_pays.SetDefaultSizeLogo(Styles.LogoSize.Normal);
            image_pays.SetupFlag(pays, true);
            contenu_tooltip.Text = pays.NomPays;
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
