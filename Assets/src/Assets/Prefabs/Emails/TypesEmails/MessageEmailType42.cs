/*
 * Builds the body of message type 42. It looks up the player from Info_comple and the team from
 * Info2, appends the localized text for the player's sex, binds #j1 and #t1 to player and team
 * hyperlinks, and sends both ids to the control for pictures. It then adds a #link line whose
 * click calls afficher_transfert_liste with the player id. On an exception the text built so far
 * is still returned.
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
    public class MessageEmailType42 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 42;

        public MessageEmailType42(MessageEmail mess) :base(mess)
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
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_42_0" + sexe_court);

                int[] ids_images = new int[2] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste_hyperliens, true, false);

                control.SetImages(ids_images, new int[2] { 0, 1 });

                // The token is written into the text here, and the hyperlink carrying the same
                // "#link" string is added next. Both come after SetImages, so a failure anywhere
                // earlier leaves the message without this link.
                s = s + "<BR><BR>#link<BR>";
                liste_hyperliens.Add(new AffichageDesHyperlinks("#link",
                        LibLOCA.Localisation.GetStringFromResources("MESSAGE_42_1"),
                        new ClickEventHyperlink(GameController.This.afficher_transfert_liste),
                        (object)joueur.EtatCivil.IdJoueur, 0, true));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }

            return GetDefaultTextBlock(s, liste_hyperliens);
        }
    }

}
