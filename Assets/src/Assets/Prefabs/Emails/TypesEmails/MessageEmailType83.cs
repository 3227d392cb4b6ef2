/*
 * Builds the body of a kind-83 message about one team, chosen by Info2. The Info_comple code picks
 * between two localized texts. The team gets a "#t1" link, and a "#link" entry labelled with
 * MESSAGE_83_2 is bound to afficher_satisfaction. The team id and image kinds go to the caller's
 * MessagingScript before the base class builds the returned text block.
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

    public class MessageEmailType83 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// 0x53 is 83 in decimal, which matches the MESSAGE_83_* keys.
        /// </summary>
        public const int Type = 0x53;

        public MessageEmailType83(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                // Codes other than 0 and 1 leave str empty while the links are still added.
                int codeMessageCompl = Convert.ToInt32(base.Info_comple);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(base.Info2);
                if (codeMessageCompl == 0)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_83_0");
                }
                else if (codeMessageCompl == 1)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_83_1");
                }
                // The id comes from the looked-up team object. If the lookup yields no team, this
                // line throws and the catch below takes over.
                int[] codes = new int[] { equipe.IdEquipe, -1 };
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref lstHyperlink, true, false);
                AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_83_2"), new ClickEventHyperlink(GameController.This.afficher_satisfaction), 0, 0, true, true);
                lstHyperlink.Add(hyperlinkMessageDetail);
                control.SetImages(codes, new int[] { 1, -1 });
            }
            catch (Exception exception)
            {
                // The exception is logged, and an empty or partial text block is still returned
                // instead of failing the caller.
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
