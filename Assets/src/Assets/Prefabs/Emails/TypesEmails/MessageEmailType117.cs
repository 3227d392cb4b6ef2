/*
 * Builds the message for coach Info2 and competition Info3, with the text chosen by the coach's
 * sex and #c1 linked to the competition. An extra #aqw link, labelled with the MESSAGE_54_1 text,
 * is bound to GameController.This.afficher_recompenses_competition with the competition id. The
 * coach and competition are sent as images.
 */
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Design;
using System;
using UnityEngine;
using LibMETIER.Competitions;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     Gagne la best eval
    /// </summary>
    public class MessageEmailType117 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 117;

        public MessageEmailType117(MessageEmail mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                var coach = Coachs_SVC.RechercherCoachParId(Convert.ToInt32(Info2));
                var competition = Competitions_SVC.RechercherCompetitionParId(Info3);

                var textsexe = Design_SVC.RechercherStringSexe(coach.Sexe);
                result = Localisation.GetStringFromResources("MESSAGE_117_0" + textsexe);

                var ids = new[] { coach.IdCoach, competition.Id };
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste_hyperliens_messages, false);
                // This link is built directly rather than through a helper, so it can carry the
                // GameController callback and the competition id.
                var hyp = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, competition.Id, 0, true, true);
                liste_hyperliens_messages.Add(hyp);

                // The coach id goes with image code 3 and the competition id with code 2, in the
                // order of the ids array above.
                var indexes = new[] { 3, 2 };
                control.SetImages(ids, indexes);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(result, liste_hyperliens_messages, TMPro.TextAlignmentOptions.Justified);
        }
    }
}
