/*
 * Builds the body of message type 48 from the player id in Info_comple and the team id in Info2.
 * It adds a localized text picked by the player's sex, binds #j1 and #t1 to player and team
 * hyperlinks, and sends both ids to the control for pictures. Errors are logged, and whatever text
 * exists by then is still returned.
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
    public class MessageEmailType48 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 48;

        public MessageEmailType48(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                Equipe ecurie = Equipes_SVC.RechercherEquipeParId(Info2);

                // Both ids are read before any text is added, so a null player or team throws here
                // and the message body stays empty.
                int id_joueur = joueur.EtatCivil.IdJoueur;
                int id_equipe = ecurie.IdEquipe;

                string sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The key is "MESSAGE_48_0" plus the sex string from RechercherStringSexe, so each
                // sex value needs its own resource entry.
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_48_0" + sexe_court);

                int[] ids_images = new int[2] { id_joueur, id_equipe };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperliens, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", ecurie, ref liste_hyperliens, true, false);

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
