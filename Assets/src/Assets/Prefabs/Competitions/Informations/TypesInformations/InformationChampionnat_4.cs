/*
 * Shows the type 4 calendar news item in the competition information view by handing its text and
 * link list to the inherited GetDefaultTextBlock, which returns the GameObject to display.
 */
using LibMETIER.Competitions;
using LibLOCA;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    /// <summary>
    /// Calendar news item of type 4; the try block is empty, so it always returns an empty text
    /// with no links.
    /// </summary>
    public class InformationChampionnat_4 : HeritageInformationChampionnat, IMessageCalendrier
    {
        public const int Type = 4;

        /// <summary>
        /// No field of the wrapped message is read by this item.
        /// </summary>
        public InformationChampionnat_4(InformationChampionnat mess) : base(mess)
        {
        }
        /// <summary>
        /// The controller is never used, so unlike the other items no pictures are set for this
        /// one.
        /// </summary>
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
            }
            catch (Exception exce)
            {
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            // Both the text and the link list are still in their initial empty state when passed
            // to the builder.
            return this.GetDefaultTextBlock(lien, hyperliens);
        }
    }
}
