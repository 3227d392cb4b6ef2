/*
 * Produces a league news item made of a single clickable link. Its visible text is the localized
 * INFO_LIGUE_CALENDRIER2 string, and clicking it calls
 * GameController.This.afficher_calendrier_ligue_autre.
 */
using LibLOCA;
using LibMETIER.Competitions;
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
    public class InformationChampionnat_5 : HeritageInformationChampionnat, IMessageCalendrier
    {
        public const int Type = 5;

        public InformationChampionnat_5(InformationChampionnat mess) : base(mess)
        {
        }
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
                // The body is only the marker. The hyperlink added next supplies the visible text
                // in its place.
                lien = "#link";
                hyperliens.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER2"), new ClickEventHyperlink(GameController.This.afficher_calendrier_ligue_autre), 0));
            }
            catch (Exception exce)
            {
                // If creating the link throws, the error is logged and the returned text holds the
                // marker without a matching hyperlink.
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return this.GetDefaultTextBlock(lien, hyperliens);
        }
    }
}
