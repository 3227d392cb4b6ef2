/*
 * Builds the body of message type 43 from the player id in Info_comple and the team id in Info2.
 * The localized text is picked by the player's sex, #j1 and #t1 are bound to player and team
 * hyperlinks, and both ids are sent to the control for pictures. Any exception is logged, and the
 * partial text still goes to GetDefaultTextBlock.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType43 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 43;

        public MessageEmailType43(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                String sexe_court = String.Empty;

                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info2);

                sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The resource key is "MESSAGE_43_0" followed by the string RechercherStringSexe
                // returns, so the resources need one entry for each sex value that can occur.
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_43_0" + sexe_court);

                int[] ids_images = new int[2] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste_hyperliens, true, false);

                control.SetImages(ids_images, new int[2] { 0, 1 });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            return GetDefaultTextBlock(s, liste_hyperliens);
        }
    }

}
