/*
 * Builds the body of message type 49 from the player id in Info_comple alone. It adds a localized
 * text picked by the player's sex, binds #j1 to a player hyperlink, and sends the player id to the
 * control for its picture. Errors are logged and the partial text is returned.
 */
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType49 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 49;

        public MessageEmailType49(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                String sexe_court = String.Empty;

                // Convert.ToInt32 throws on text it cannot parse, which lands in the catch with an
                // empty body.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));

                sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_49_0" + sexe_court);

                // Only one id is passed, while the second array given to SetImages keeps two
                // entries, 0 and -1.
                int[] ids_images = new int[1] { joueur.EtatCivil.IdJoueur };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);

                control.SetImages(ids_images, new int[2] { 0, -1 });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            return GetDefaultTextBlock(s, liste_hyperliens);
        }
    }

}
