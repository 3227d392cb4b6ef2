/*
 * Builds the text for a calendar item involving two teams looked up from Info1 and Info2. It
 * registers both as links, and passes their ids to the controller for the two images.
 */
using LibMETIER.Competitions;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_7 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageCalendrier
    {
        #region Variables

        /// <summary>
        /// Type d'information
        /// </summary>
        public const int Type = 7;

        #endregion Variables

        #region Constructeurs

        public InformationChampionnat_7(InformationChampionnat mess) : base(mess)
        {
        }
        #endregion Constructeurs

        #region Méthodes

        /// <summary>
        /// If a lookup or dereference throws, the exception is logged and the possibly empty text
        /// is still returned.
        /// </summary>
        public override UnityEngine.GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            string contenu = string.Empty;
            List<AffichageDesHyperlinks> hyperlinkslist = new List<AffichageDesHyperlinks>();

            try
            {
                string declinaison = string.Empty;

                LibMETIER.Equipes.Equipe EquipeA = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info1);
                LibMETIER.Equipes.Equipe EquipeB = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);

                // Only the first team's sex picks the resource key, e.g. "INFO_LIGUE_7_0" followed
                // by that suffix.
                declinaison = LibSVC.Design.Design_SVC.RechercherStringSexe(EquipeA.Sexe);

                contenu = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_7_0" + declinaison);

                int[] news_id = new int[2];
                news_id[0] = EquipeA.IdEquipe;
                news_id[1] = EquipeB.IdEquipe;
                // Both images show teams, so both type entries are 1, matching the team type used
                // in the other items.
                int[] type_image_info = new int[2];
                type_image_info[0] = 1;
                type_image_info[1] = 1;

                // These fixed tags have to match the placeholders in the localized text, or the
                // team names will not be linked.
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", EquipeA, ref hyperlinkslist);
                AffichageDesHyperlinks.AjouterUneEquipe("#t2", EquipeB, ref hyperlinkslist);

                control.SetImages(news_id, type_image_info);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }

            return GetDefaultTextBlock(contenu, hyperlinkslist, TextAlignmentOptions.MidlineLeft);
        }

        #endregion Méthodes
    }
}
