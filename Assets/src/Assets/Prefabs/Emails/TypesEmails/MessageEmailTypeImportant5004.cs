/*
 * Builds the body of an email presenting a loan offer for a player, with links to the player
 * (Info2) and the team (Info3). Whether the offer can still be answered depends on a
 * "limite_reponse_pret" event keyed by the offer id held in Info_comple. With such an event,
 * "#offeryes" and "#offerno" become accept and refuse links that pass that id to the game
 * controller. Without one, they are replaced by fixed text and a space, so nothing can be clicked.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using System;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message de proposition de prêt
    /// </summary>
    public class MessageEmailTypeImportant5004 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5004;
        public MessageEmailTypeImportant5004(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// Permet de lancer templateEmail pour le Type 5004
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string txt = string.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(this.Info2);
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(this.Info3);
                string fe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The player id and the team id are passed as the images to show, in the same
                // order in both branches.
                int[] liste1 = new int[] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };

                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste);

                // Info_comple is converted to an int each time it is used; a non-numeric value
                // throws and is logged below, leaving the text empty.
                if (Evenement.rechercherEvenementsParArgIdEtFonction("limite_reponse_pret", System.Convert.ToInt32(this.Info_comple)).Count == 0)
                {
                    // With no event found, "#offeryes" becomes a fixed resource text and
                    // "#offerno" a single space, so the template keeps no placeholders.
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_0" + fe).Replace("#offeryes", LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_3")).Replace("#offerno", " ");
                    control.SetImages(liste1, new int[] { 0, 1, -1, -1 });
                }
                else 
                {
                    
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_0" + fe);
                    // The offer id is the argument handed to accepter_pret and to refuser_pret
                    // when a link is clicked.
                    AffichageDesHyperlinks liensOui = new AffichageDesHyperlinks("#offeryes", LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_1" + fe), GameController.This.accepter_pret, System.Convert.ToInt32(this.Info_comple), 0, true, true, null);
                    AffichageDesHyperlinks liensNon = new AffichageDesHyperlinks("#offerno", LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_2" + fe), GameController.This.refuser_pret, System.Convert.ToInt32(this.Info_comple), 0, true, true, null);
                    liste.Add(liensOui);
                    liste.Add(liensNon);
                    control.SetImages(liste1, new int[] { 0, 1, -1, -1 });
                }
            }
            catch (Exception e)
            {
                // Any failure is logged, and the text built so far is still returned as the email
                // body.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }
    }
}
