/*
 * Builds the body of a kind-84 message about one player. The player id comes from Info2. The
 * player's sex selects a suffixed localization key, and the Info_comple code picks between two
 * texts. The player gets a "#j1" link and a "#link" entry is bound to afficher_satisfaction. The
 * player id is sent to the caller's MessagingScript with image kind 0.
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

    public class MessageEmailType84 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 0x54;

        public MessageEmailType84(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                int codeMessageCompl = Convert.ToInt32(base.Info_comple);
                // The player lookup must succeed, because its EtatCivil is cast and read on the
                // next line. A failed lookup or cast lands in the catch and leaves str empty.
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(base.Info2);
                string sexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil) joueur.EtatCivil).Sexe);
                if (codeMessageCompl == 0)
                {
                    // The key is the base key plus the sex suffix from Design_SVC, so each suffix
                    // needs its own resource entry.
                    str = Localisation.GetStringFromResources("MESSAGE_84_0" + sexe);
                }
                else if (codeMessageCompl == 1)
                {
                    str = Localisation.GetStringFromResources("MESSAGE_84_1" + sexe);
                }
                int[] codes = new int[] { ((JoueurEtatCivil) joueur.EtatCivil).IdJoueur, -1 };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref lstHyperlink, false, false);
                // The label is read from MESSAGE_82_2, and the fourth argument here is -1.
                AffichageDesHyperlinks hyperlinkMessageDetail = new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("MESSAGE_82_2"), new ClickEventHyperlink(GameController.This.afficher_satisfaction), -1, 0, true, true);
                lstHyperlink.Add(hyperlinkMessageDetail);
                // Kind 0 goes with the player id in the first slot, and -1 fills the second slot.
                control.SetImages(codes, new int[] { 0, -1 });
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
