/*
 * Builds the body of a kind-91 message as a fixed localized text with no links. The team id parsed
 * from Info_comple and the current coach id from Partie_Memoire are sent to MessagingScript with
 * image kinds 1 and 3.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Messagerie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType91 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// 0x5b is 91 in decimal.
        /// </summary>
        public const int Type = 0x5b;

        public MessageEmailType91(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                // A null Info_comple converts to 0. Non-numeric text throws, which leaves str
                // empty through the catch.
                int idEquipe = Convert.ToInt32(base.Info_comple);
                str = Localisation.GetStringFromResources("MESSAGE_91_0");
                int[] codes = new int[] { idEquipe, Partie_Memoire.Coach_id };
                // The link list stays empty, so the returned block is the plain text.
                control.SetImages(codes, new int[] { 1, 3 });
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
