/*
 * Builds the phase-winner message, where Info2 is the competition, Info3 the phase index and Info4
 * the winning team. The #c1 link points to the phase when the index resolves to one, and to the
 * whole competition otherwise. The team and competition are sent as images.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using System;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     Gagnant de phase (info=index de phase)
    /// </summary>
    public class MessageEmailType115 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 115;

        public MessageEmailType115(MessageEmail mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                var competition = Competitions_SVC.RechercherCompetitionParId(Info2);
                var phase = competition.Regles.RechercherPhaseDepuisIndex((byte)Info3);

                var id_equipe_gagnante = System.Convert.ToInt32(Info4);

                // A null phase falls back to a link on the whole competition, so the text's #c1
                // still has a target.
                if (phase != null)
                {
                    AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c1", competition, phase.Id, ref liste_hyperliens_messages, false);
                }
                else
                {
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste_hyperliens_messages, false);
                }

                result = Localisation.GetStringFromResources("MESSAGE_115_0");

                // The winning team goes with image code 1 and the competition with code 2.
                var ids = new[] { id_equipe_gagnante, competition.Id };
                var indexes = new[] { 1, 2 };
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
