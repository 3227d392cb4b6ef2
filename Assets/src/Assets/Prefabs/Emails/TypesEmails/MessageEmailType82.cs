/*
 * Builds the body of a kind-82 message about one team. The Info_comple code picks the localized
 * text, and the team whose id is in Info2 gets a "#t1" link. A second link is labelled with
 * MESSAGE_82_2 and bound to afficher_satisfaction. The caller's MessagingScript gets the team id
 * for its images, and the base class turns the text and link list into the returned GameObject.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibLOCA;
    using LibMETIER.Messagerie;
    using LibSVC.Equipes;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class MessageEmailType82 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// 0x52 is 82 in decimal, which matches the MESSAGE_82_* keys read below.
        /// </summary>
        public const int Type = 0x52;

        public MessageEmailType82(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                // Only codes 0 and 1 pick a text. Any other value leaves str empty, but the links
                // and images below are still set.
                int codeMessageCompl = Convert.ToInt32(base.Info_comple);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);
                int idEquipe = base.Info2;
                if (codeMessageCompl == 0)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_82_0");
                }
                else if (codeMessageCompl == 1)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_82_1");
                }
                // The image id here is Info2 itself, not an id read back from the looked-up team.
                int[] codes = new int[] { idEquipe, -1 };
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref lstHyperlink, true, false);
                AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_82_2"), new ClickEventHyperlink(GameController.This.afficher_satisfaction), 0, 0, true, true);
                lstHyperlink.Add(hyperlinkMessageDetail);
                // The two arrays line up by position: the team id goes with kind 1, and the -1
                // placeholder goes with -1.
                control.SetImages(codes, new int[] { 1, -1 });
            }
            catch (Exception exception)
            {
                // Any exception is logged with the class and method name. The method still returns
                // a block built from whatever str and links were set before the failure.
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
