/*
 * Builds the body of a kind-85 message about one player, chosen by Info2. It works like its
 * kind-84 counterpart: a sex-suffixed text is picked by the Info_comple code, the player gets a
 * "#j1" link, and a "#link" entry is bound to afficher_satisfaction. The player id is sent to
 * MessagingScript with image kind 0.
 */
namespace Assets.Prefabs.Emails.TypesEmails
{
    using LibLOCA;
    using LibMETIER.Joueurs;
    using LibMETIER.Messagerie;
    using LibSVC.Design;
    using LibSVC.Joueurs;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class MessageEmailType85 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 0x55;

        public MessageEmailType85(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                int codeMessageCompl = Convert.ToInt32(base.Info_comple);
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(base.Info2);
                // The sex suffix is added to the MESSAGE_85_0 and MESSAGE_85_1 keys below, so both
                // variants need an entry for each suffix.
                string sexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil) joueur.EtatCivil).Sexe);
                if (codeMessageCompl == 0)
                {
                    // A code of 0 picks the _0 text and 1 picks the _1 text. Any other code keeps
                    // str empty, but the links below are still registered.
                    str = Localisation.GetStringFromResources("MESSAGE_85_0" + sexe);
                }
                else if (codeMessageCompl == 1)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_85_1" + sexe);
                }
                int[] codes = new int[] { ((JoueurEtatCivil) joueur.EtatCivil).IdJoueur, -1 };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref lstHyperlink, false, false);
                // The label comes from MESSAGE_83_2, with 0 as the fourth argument.
                AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_83_2"), new ClickEventHyperlink(GameController.This.afficher_satisfaction), 0, 0, true, true);
                lstHyperlink.Add(hyperlinkMessageDetail);
                control.SetImages(codes, new int[] { 0, -1 });
            }
            catch (Exception exception)
            {
                // Any exception, such as from a missing player or a failed cast, is logged, and
                // the partial result is still returned.
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
