/*
 * Produces the content for league news items of type 3. The try block holds no statements, so the
 * method returns the default text block built from an empty string and an empty hyperlink list.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.IHM;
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
    public class InformationChampionnat_3 : HeritageInformationChampionnat, IMessageTransfert
    {
        /// <summary>
        /// Type number identifying which kind of league news this class renders.
        /// </summary>
        public const int Type = 3;

        public InformationChampionnat_3(InformationChampionnat mess) : base(mess)
        {
        }
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
            }
            catch (Exception exce)
            {
                // Logs with the class name and method name, as the other news types do.
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return this.GetDefaultTextBlock(lien, hyperliens);
        }
    }
}
