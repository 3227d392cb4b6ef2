/*
 * Builds a message about the player whose id is in Info2 and links the player as "#j1". The
 * gendered text variant is chosen by appending the player's sex string to the resource key. Only
 * the player's id is passed to SetImages.
 */
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailTypeImportant5009 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5009;

        public MessageEmailTypeImportant5009(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string content = string.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                string sexe = string.Empty;
                Joueur j = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info2));
                // The returned suffix is concatenated to the resource key, so one key exists per
                // sex variant.
                sexe = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);

                content = LibLOCA.Localisation.GetStringFromResources("MESSAGE_103_0" + sexe);

                int[] ids = new int[] { j.EtatCivil.IdJoueur };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", j, ref hyperlinks);
                // If the player lookup throws, the body stays empty and no image is set.
                control.SetImages(ids, new int[] { 0, -1 });
            }
            catch (Exception e)
            { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail")); }

            return GetDefaultTextBlock(content, hyperlinks, TMPro.TextAlignmentOptions.TopLeft);
        }
    }
}
