/*
 * Builds the body of the blocking message that offers a coach contract to the player's own coach,
 * and handles the two answers to it. Info_comple carries the offered contract's id. The contract
 * is looked up again on every render and on every click. While the contract exists and the message
 * is unanswered, the body carries accept and refuse links tagged with that id. Accepting signs the
 * contract. Refusing deletes it and records the interaction in memory and in storage, so the next
 * render shows the closed text. Message types 10002 to 10004 add nothing beyond the base content.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC.Contrats;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Messageries;
using System;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message d'offre d'emploi faite au coach du joueur (Info_comple : id du contrat coach proposé)
    /// </summary>
    public class MessageEmailTypeBloquant10001 : HeritageMessageEmail, IMessageTransfert
    {
        /// <summary>
        /// Message type code handled by this class, the same number as in the class name.
        /// </summary>
        public const int Type = 10001;
        public MessageEmailTypeBloquant10001(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// Permet de lancer templateEmail pour le Type 10001
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // Both start empty so that, if any lookup or conversion below throws, the catch still
            // falls through to GetDefaultTextBlock with whatever text and links were set before
            // the failure.
            string txt = string.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
            try
            {
                // Info_comple is converted to an int contract id; a value that does not convert
                // throws and ends in the catch, leaving an empty body.
                ContratCoach contrat = Contrats_SVC.RechercherContratCoachParId(System.Convert.ToInt32(this.Info_comple));
                // A refused offer is deleted and its message answered: no link is left to follow.
                if (contrat == null || this.InteractionEffectuee)
                {
                    // One closing text covers both cases, a vanished contract and an answered
                    // message, and no links or images are set.
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_50_3");
                }
                else
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
                    // #salaire becomes the salary converted into the current currency, formatted
                    // by Pointf, with the currency abbreviation appended; #d2 becomes the contract
                    // end date in the culture's short date pattern ("d").
                    txt = LibLOCA.Localisation.GetStringFromResources("MESSAGE_10001_0")
                        .Replace("#salaire", LibTRANSVERSE.Helper.Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double)contrat.Salaire, 0)) + Devises_SVC.GetAbreviationDevise())
                        .Replace("#d2", contrat.DateFinContrat.ToString("d", LibLOCA.Localisation.CurrentCulture));
                    AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liste);
                    // Both answer links carry contract.Id as their tag rather than the contract
                    // object, so each handler fetches the contract again when clicked and copes
                    // with it having been deleted meanwhile.
                    AffichageDesHyperlinks liensOui = new AffichageDesHyperlinks("#offeryes", LibLOCA.Localisation.GetStringFromResources("MESSAGE_10001_1"), AccepterOffreHyperlink, contrat.Id, 0, true, true, null);
                    AffichageDesHyperlinks liensNon = new AffichageDesHyperlinks("#offerno", LibLOCA.Localisation.GetStringFromResources("MESSAGE_10001_2"), RefuserOffreHyperlink, contrat.Id, 0, true, true, null);
                    liste.Add(liensOui);
                    liste.Add(liensNon);
                    // Shows the offering team and the player's coach, each id paired by position
                    // with the value at the same index of the second array.
                    control.SetImages(new int[] { equipe.IdEquipe, Partie_Memoire.Coach_id }, new int[] { 1, 3 });
                }
            }
            catch (Exception e)
            {
                // The error is logged with the class and method name and not rethrown, so the
                // message still renders.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }
        #region Les hyperlinks du template
        /// <summary>
        /// Signs the offered contract; AccepterContratCoachLibre also deletes the 10001 messages.
        /// </summary>
        private void AccepterOffreHyperlink(RectTransform transform, object controller, object tag)
        {
            // The tag is the contract id set in GetContenuEmail; if the contract no longer exists,
            // nothing is signed but the messaging view is still refreshed.
            ContratCoach contrat = Contrats_SVC.RechercherContratCoachParId(System.Convert.ToInt32(tag));
            if (contrat != null)
            {
                // The choice wrapper is picked by runtime type: ContratCoachInternational gets the
                // international wrapper, and every other coach contract gets the club one.
                ContratChoixCoach choix = contrat is ContratCoachInternational ? (ContratChoixCoach)new ContratChoixCoachInternational(contrat) : new ContratChoixCoachClub(contrat);
                Contrats_SVC.AccepterContratCoachLibre(Partie_Memoire.Coach_id, choix);
                GameController.MajInterfaceChangementEquipe();
            }
            //Update Output
            GameController.This.DisplayMessaging();
        }

        /// <summary>
        /// Drops the offer and marks the message answered, so it no longer stops the simulation.
        /// </summary>
        private void RefuserOffreHyperlink(RectTransform transform, object controller, object tag)
        {
            ContratCoach contrat = Contrats_SVC.RechercherContratCoachParId(System.Convert.ToInt32(tag));
            if (contrat != null)
                Contrats_SVC.SupprimerContrat(contrat);
            // Set on this object and persisted on the next line, so both the open message and the
            // stored one agree; the next GetContenuEmail then takes the MESSAGE_50_3 branch even
            // if deleting the contract found nothing.
            this.InteractionEffectuee = true;
            Messagerie_SVC.UpdateInteractionEmail(this.Id, true);
            //Update Output
            GameController.This.DisplayMessaging();
        }
        #endregion
    }

    // Messages bloquants 10002 à 10004 : le contenu par défaut de HeritageMessageEmail.
    public class MessageEmailTypeBloquant10002 : HeritageMessageEmail
    {
        /// <summary>
        /// Unlike 10001, these three classes do not implement IMessageTransfert and only pass the
        /// message to the base constructor.
        /// </summary>
        public MessageEmailTypeBloquant10002(MessageEmail mess) : base(mess) { }
    }

    public class MessageEmailTypeBloquant10003 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10003(MessageEmail mess) : base(mess) { }
    }

    public class MessageEmailTypeBloquant10004 : HeritageMessageEmail
    {
        public MessageEmailTypeBloquant10004(MessageEmail mess) : base(mess) { }
    }
}
