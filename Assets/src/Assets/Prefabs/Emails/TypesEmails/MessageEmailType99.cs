/*
 * Builds the body of a kind-99 message. The round number in Info3 is carried both by a "#click"
 * hyperlink bound to afficher_drafts and by an image code of kind 2 sent to MessagingScript.
 */
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Messagerie;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType99 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// 0x63 is 99 in decimal.
        /// </summary>
        public const int Type = 0x63;

        public MessageEmailType99(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                int tour = base.Info3;
                str = Localisation.GetStringFromResources("MESSAGE_99_0");
                // The round is passed as the hyperlink's first numeric argument, so the click
                // handler receives it.
                AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#click", Localisation.GetStringFromResources("MESSAGE_99_1"), new ClickEventHyperlink(GameController.This.afficher_drafts), tour, 0, true, true);
                lstHyperlink.Add(hyperlinkMessageDetail);
                int[] codes = new int[] { tour };
                // The single round value pairs with kind 2, and the second kind, -1, has no
                // matching code.
                control.SetImages(codes, new int[] { 2, -1 });
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
