/*
 * Builds the body of message type 44 from the player id in Info_comple and the team id in Info2.
 * It picks the localized text by the player's sex, binds #j1 and #t1 to player and team
 * hyperlinks, and sends both ids to the control for pictures. Errors are logged and the partial
 * text is still returned.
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
    public class MessageEmailType44 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 44;

        public MessageEmailType44(MessageEmail mess) :base(mess)
        {

        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string s = string.Empty;

            List<AffichageDesHyperlinks> liste_hyperliens = new List<AffichageDesHyperlinks>();

            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(Info_comple));
                // The team comes from EquipesClubs_SVC rather than Equipes_SVC, so Info2 must be
                // an id that service resolves. A null result throws when IdEquipe is read below
                // and ends in the catch.
                Equipe equipe = EquipesClubs_SVC.RechercherEquipeParId(Info2);

                string sexe_court = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // This key has an extra "_0" segment before the sex string is appended.
                s = s + LibLOCA.Localisation.GetStringFromResources("MESSAGE_44_0_0" + sexe_court);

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
