/*
 * Builds the body of a kind-90 message. A positive Info_comple is used as a competition id: the
 * text gets a "#c1" competition link and the id is sent to MessagingScript with image kind 2. Zero
 * or a negative code gives an alternative text with no links and no images.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Messagerie;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType90 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// 0x5a is 90 in decimal.
        /// </summary>
        public const int Type = 0x5a;

        public MessageEmailType90(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                int codeMessageCompl = Convert.ToInt32(base.Info_comple);
                // The code does double duty. Any value above zero is both the "has competition"
                // flag and the competition id.
                if (codeMessageCompl > 0)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_90_0");
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(codeMessageCompl);
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref lstHyperlink, false, false);
                    // A single id is passed here, although three kinds are given. Only the first
                    // kind, 2, goes with this id.
                    int[] codes = new int[] { codeMessageCompl };
                    control.SetImages(codes, new int[] { 2, -1, -1 });
                }
                else
                {
                    str = Localisation.GetStringFromResources("MESSAGE_90_1");
                    // new int[2] holds two zeros, and both kinds are -1, so the zeros are
                    // placeholders.
                    int[] codes = new int[2];
                    control.SetImages(codes, new int[] { -1, -1 });
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
