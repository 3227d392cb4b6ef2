/*
 * Builds the body of a kind-98 message about a player's draft pick. It looks up the pick (Info4),
 * the player (Info2) and the team (Info3). It fills the round and position into a sex-suffixed
 * localized text and adds "#j1" and "#t1" links for the player and team. The player and team ids
 * are sent to MessagingScript with image kinds 0 and 1.
 */
using LibLOCA;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    public class MessageEmailType98 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// 0x62 is 98 in decimal.
        /// </summary>
        public const int Type = 0x62;

        public MessageEmailType98(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string str = string.Empty;
            List<AffichageDesHyperlinks> lstHyperlink = new List<AffichageDesHyperlinks>();
            try
            {
                string suffixeSexe = string.Empty;
                DraftPick draftPickObj = Drafts_SVC.rechercherDraftPickById(base.Info4);
                LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(base.Info2);
                LibMETIER.Equipes.Equipe equipe = Equipes_SVC.RechercherEquipeParId(base.Info3);
                // The suffix is added to MESSAGE_98_0, so each suffix needs its own resource
                // entry.
                suffixeSexe = Design_SVC.RechercherStringSexe(((JoueurEtatCivil) joueur.EtatCivil).Sexe);
                // Concatenating with string.Empty turns the tour and position values into text for
                // the #tour and #position placeholders.
                str = Localisation.GetStringFromResources("MESSAGE_98_0" + suffixeSexe).Replace("#tour", draftPickObj.tour + string.Empty).Replace("#position", draftPickObj.position + string.Empty);
                int[] codes = new int[] { ((JoueurEtatCivil) joueur.EtatCivil).IdJoueur, equipe.IdEquipe };
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref lstHyperlink, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref lstHyperlink, true, false);
                // The player id goes with kind 0 and the team id with kind 1.
                control.SetImages(codes, new int[] { 0, 1 });
            }
            catch (Exception exception)
            {
                // A failed lookup or cast stops the method here, so the caller gets whatever text
                // and links were set up to that point.
                Monitoring.Exception(exception, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return base.GetDefaultTextBlock(str, lstHyperlink, TextAlignmentOptions.MidlineLeft);
        }
    }
}
