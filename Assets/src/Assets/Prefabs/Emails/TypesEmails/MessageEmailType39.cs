/*
 * Builds a type 39 message about a player and a team. Info_comple gives the player and Info2 the
 * team, and a sex-specific template is used with its #j1 and #t1 placeholders linked directly,
 * without renumbering. The control is given two pictures, and any exception is logged and the text
 * built so far is returned.
 */
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using LibLOCA;
using LibSVC.Joueurs;
using LibSVC.Messageries;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType39 : HeritageMessageEmail, IMessageTransfert
    {
        public const Int32 Type = 39;

        #region CONSTRUCTEUR
        public MessageEmailType39(MessageEmail mess) :
            base(mess)
        {
        }
        #endregion

        #region METHODES
        public override UnityEngine.GameObject GetContenuEmail(MessagingScript control)
        {
            String texte = String.Empty;
            List<AffichageDesHyperlinks> hyperlinks = new List<AffichageDesHyperlinks>();


            try
            {
                //récupère le joueur
                Joueur objJoueur = Joueurs_SVC.RechercherJoueurParId((Int32)Convert.ToInt32(this.Info_comple));
                Equipe objEquipe = Equipes_SVC.RechercherEquipeParId(this.Info2);
                String sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(objJoueur.EtatCivil.Sexe);

                // MESSAGE_39_0 plus the sex suffix is shown as is. Its #j1 and #t1 must match the
                // keys registered below.
                texte = Localisation.GetStringFromResources("MESSAGE_39_0" + sexe);

                Int32[] id_images = new Int32[2];
                id_images[0] = objJoueur.EtatCivil.IdJoueur;
                // The second picture takes its team id from the player's own EtatCivil record
                // rather than from the team looked up via Info2.
                id_images[1] = objJoueur.EtatCivil.IdEquipe;
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", objJoueur, ref hyperlinks);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", objEquipe, ref hyperlinks, true);

                control.SetImages(id_images, new int[]{0,1});
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte, hyperlinks);
        }
        #endregion
    }
}
