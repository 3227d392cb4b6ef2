/*
 * Builds a single text block telling the player the position reached in a competition, with the
 * competition as a link and its image shown by the messaging control.
 */
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Messagerie;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Information sur la position de l'équipe dans une compétition
    /// </summary>
    public class MessageEmailType79 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 79;

        public MessageEmailType79(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte = string.Empty;
            List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
            try
            {
                // Info_comple holds the competition id, and Info2 the position substituted for
                // #p1; e.g. position 3 replaces #p1 with 3.
                int idCompetition = Convert.ToInt32(Info_comple);
                Competition competition = Competitions_SVC.RechercherCompetitionParId(idCompetition);
                int position = Info2;
                texte = Localisation.GetStringFromResources("MESSAGE_79_0").Replace("#p1", position.ToString());
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liens, false, false);
                int[] images = new int[] { competition.Id };
                control.SetImages(images, new int[] { 2, -1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            // Built after the try, so a failure still returns a block, with empty text if it
            // happened before the text was set.
            return GetDefaultTextBlock(texte, liens, TextAlignmentOptions.MidlineLeft);
        }
    }
}
