/*
 * Builds the body of an email presenting a transfer offer for a player (Info2) from a team
 * (Info3), including the offered amount in the current currency. The offer id in Info_comple
 * serves two purposes: it locates the transfer that gives the amount, and it locates a
 * "limite_reponse_transfert" event. If that event exists, "#offeryes" and "#offerno" become accept
 * and refuse links that send the offer id to the game controller. If not, the placeholders are
 * filled with fixed text and a space, and only the amount is shown. Errors are logged and the
 * partial text is returned.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using System;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message de proposition de transfert
    /// </summary>
    public class MessageEmailTypeImportant5005 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 5005;
        public MessageEmailTypeImportant5005(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// Permet de lancer templateEmail pour le Type 5005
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
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste);

                Transfert transfert = Transfert_SVC.RechercheObjetTransfertById(System.Convert.ToInt32(this.Info_comple));
                // The amount is converted to the current currency, turned into a 64-bit integer,
                // formatted by Utils.Pointf and followed by the currency abbreviation. The result
                // fills "#valeur" in both branches.
                var montantstr = Utils.Pointf(System.Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(transfert.Montant))) + Devises_SVC.GetAbreviationDevise();

                // An offer id that is not numeric throws here or on the transfer lookup above, and
                // the email shows only the text built before that point.
                if (Evenement.rechercherEvenementsParArgIdEtFonction("limite_reponse_transfert", System.Convert.ToInt32(this.Info_comple)).Count == 0)
                {
                    // With no event left, "#offeryes" gets a fixed resource text and "#offerno" a
                    // single space, leaving no clickable answer.
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_52_0" + fe).Replace("#offeryes", LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_3")).Replace("#offerno", " ").Replace("#valeur", montantstr);
                    int[] liste1 = new int[] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };
                    control.SetImages(liste1, new int[] { 0, 1, -1, -1 });
                }
                else
                {
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_52_0" + fe).Replace("#valeur", montantstr);
                    // The answerable branch passes four ids to SetImages, the offer id twice after
                    // the player and team, using the same type array as the other branch.
                    int[] liste2 = new int[] { joueur.EtatCivil.IdJoueur, equipe.IdEquipe, System.Convert.ToInt32(this.Info_comple), System.Convert.ToInt32(this.Info_comple) };
                    // Both links carry the offer id, which accepter_transfert or refuser_transfert
                    // receives when clicked.
                    AffichageDesHyperlinks liensOui = new AffichageDesHyperlinks("#offeryes", LibLOCA.Localisation.GetStringFromResources("MESSAGE_52_1" + fe), GameController.This.accepter_transfert, System.Convert.ToInt32(this.Info_comple), 0, true, true, null);
                    AffichageDesHyperlinks liensNon = new AffichageDesHyperlinks("#offerno", LibLOCA.Localisation.GetStringFromResources("MESSAGE_52_2" + fe), GameController.This.refuser_transfert, System.Convert.ToInt32(this.Info_comple), 0, true, true, null);
                    liste.Add(liensOui);
                    liste.Add(liensNon);
                    control.SetImages(liste2, new int[] { 0, 1, -1, -1 });
                }
            }
            catch (Exception e)
            {
                // Logs the failure together with this type and method name; the caller still gets
                // a text block.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }
    }
}
