/*
 * Builds a fixed message showing two amounts, Info2 and Info3, each converted to the current
 * currency and followed by the currency abbreviation. No hyperlinks are registered, so the
 * rendered block holds plain text only.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Devises;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     return d'une compétition internationale, information comme quoi le joueur ne participe pas aux coupes principales
    /// </summary>
    public class MessageEmailType112 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 112;

        public MessageEmailType112(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                var reste = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
                var montant = System.Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(Info2));
                var montant_association = System.Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(Info3));

                // Replacing #nb2 first stops the #nb replacement from consuming the start of #nb2.
                // Here #nb2 receives the Info2 amount and #nb receives the Info3 amount.
                result = Localisation.GetStringFromResources("MESSAGE_112_0")
                    .Replace("#nb2", montant + " " + Devises_SVC.GetAbreviationDevise())
                    .Replace("#nb", montant_association + " " + Devises_SVC.GetAbreviationDevise());
                // A single id 0 paired with code -1 is sent to the image display.
                control.SetImages(new int[] { 0 }, new int[]{ -1 });
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(result, liste_hyperliens_messages, TMPro.TextAlignmentOptions.Justified);
        }
    }
}
