/*
 * Builds the content panel for a championship information of type 10, which refers to a calendar
 * match by its id in Info1. It loads the match and both teams, links #t1 to the home team, #t2 to
 * the away team and #d1 to the match date, and shows both team pictures. Errors are logged, and
 * the text built up to that point is returned.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LibMETIER.IHM;

using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibSVC.Geographie;

using LibMETIER.Messagerie;
using LibSVC.Design;
using LibSVC.Calendriers;
using TMPro;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_10 : HeritageInformationChampionnat, IMessageCalendrier
    {
        public const int Type = 10;

        public InformationChampionnat_10(LibMETIER.Competitions.InformationChampionnat mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string texte = string.Empty;
            List<AffichageDesHyperlinks> MyProperties = new List<AffichageDesHyperlinks>();

            try
            {
                LibMETIER.Calendrier.CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(this.Info1);
                LibMETIER.Equipes.Equipe equipeHome = Equipes_SVC.RechercherEquipeParId((int)match.EquipeHome);
                LibMETIER.Equipes.Equipe equipeDest = Equipes_SVC.RechercherEquipeParId((int)match.EquipeAway);
                // The resource text is used as is, so it must contain the #t1, #t2 and #d1 keys
                // registered below.
                texte = Localisation.GetStringFromResources("INFO_LIGUE_10_0");

                int[] id = new int[] { match.EquipeHome, match.EquipeAway, 0 };

                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipeHome, ref MyProperties);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", equipeDest, ref MyProperties);

                // #d1 is plain text with no linked object. It holds the short-date ("d") form of
                // the match date in the current culture.
                AffichageDesHyperlinks dateMatch = new AffichageDesHyperlinks("#d1", match.DateDuMatch.ToString("d", Localisation.CurrentCulture), null, 0);
                MyProperties.Add(dateMatch);

                // Both entries use type 1, the same value the transfer types use for a team
                // picture. Each id must be positive or SetImages skips it.
                control.SetImages(new int[] { match.EquipeHome, match.EquipeAway }, new int[] { 1, 1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(texte, MyProperties, TextAlignmentOptions.Left);
        }

    }
}
