/*
 * Builds a message reporting the amounts Info2 and Info3, converted to the current currency,
 * together with a link to the competition found from Info5, Info6 and Info7 for the sex of team
 * Info4. The resource key depends on whether the second amount is positive, and the team and
 * competition are sent as images.
 */
using System;
using System.Collections.Generic;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Devises;
using LibSVC.Equipes;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     return d'une Coupe Nationale, information comme quoi on ne participe pas aux coupes principales
    /// </summary>
    public class MessageEmailType111 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 111;

        public MessageEmailType111(MessageEmail mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new List<AffichageDesHyperlinks>();
            try
            {
                var reste = Competitions_SVC.RechercherCompetitionDepuisLesParametres(Info5, (byte)Info6, Info7, Equipes_SVC.RechercherEquipeParId(Info4).Sexe);
                var montant = Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(Info2));
                var montant_association = Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(Info3));

                // A positive Info3 amount selects MESSAGE_111_0, otherwise MESSAGE_111_1. #nb2
                // must be replaced before #nb, because the other order would turn #nb2 into the
                // first amount followed by a stray 2.
                result = Localisation.GetStringFromResources(montant_association > 0 ? "MESSAGE_111_0" : "MESSAGE_111_1")
                    .Replace("#nb2", LibTRANSVERSE.Helper.Utils.Pointf(montant_association) + " " + Devises_SVC.GetAbreviationDevise())
                    .Replace("#nb", LibTRANSVERSE.Helper.Utils.Pointf(montant) + " " + Devises_SVC.GetAbreviationDevise());

                AffichageDesHyperlinks.AjouterUneCompetition("#c1", reste, ref liste_hyperliens_messages);

                var id_equipe = Info4;

                // The team id goes with image code 1 and the competition id with code 2.
                var ids = new[] { id_equipe, reste.Id };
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
