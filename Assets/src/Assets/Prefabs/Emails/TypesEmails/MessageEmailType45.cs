/*
 * Builds the body of message type 45: player from Info2, team from Info3, #j1 and #t1 bound to
 * their hyperlinks, and localized text picked by the player's sex. Both ids are sent to the
 * control for pictures. Errors are logged and the partial text is still returned.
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
    public class MessageEmailType45 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 45;

        public MessageEmailType45(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                String sexe_court = String.Empty;

                // Unlike the types that parse the player id out of Info_comple, this one takes the
                // player id from Info2 and the team id from Info3 as they are.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info2);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info3);

                // The links are added before the text here, but the text and list only meet in
                // GetDefaultTextBlock at the end, so this order does not change the result.
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste_hyperliens, true, false);

                sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_45_0" + sexe_court);

                int[] ids_images = new int[2] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };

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
