/*
 * Builds the body of message type 41 from two ids stored on the message: the player from
 * Info_comple and the team from Info2. It appends the localized text for the player's sex, binds
 * the #j1 and #t1 tokens to player and team hyperlinks, and sends both ids to the messaging
 * control for the pictures. Any exception is logged, and the text built so far still goes to
 * GetDefaultTextBlock.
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
    public class MessageEmailType41 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 41;

        public MessageEmailType41(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                // Info_comple carries the player id as text. A value Convert.ToInt32 cannot parse
                // throws and ends in the catch below with an empty body.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info2);

                string sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_41_0" + sexe_court);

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
