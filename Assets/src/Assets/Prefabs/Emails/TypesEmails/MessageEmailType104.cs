/*
 * Builds the first NBA-world message for team Info2, with the opening text chosen by that team's
 * sex. When Partie_Memoire has both a club team and a national team set, a second paragraph links
 * to both of them. Only team Info2 is sent to the image display.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Coachs;
using LibSVC.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     Premier message envoyé pour le monde NBA dont on doit notifier
    /// </summary>
    public class MessageEmailType104 : HeritageMessageEmail, IMessageInformationEquipeNationale
    {
        public const int Type = 104;

        private int index_equipe = 999;

        public MessageEmailType104(MessageEmail mess) : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new List<AffichageDesHyperlinks>();
            try
            {
                var textsexe = string.Empty;

                var equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2);
                textsexe = Design_SVC.RechercherStringSexe(equipe.Sexe);
                // The resource key is the base key followed by the sex suffix from Design_SVC, so
                // one text per sex variant must exist in the resources.
                result = Localisation.GetStringFromResources("MESSAGE_104_0" + textsexe);

                if (Partie_Memoire.Equipe_id > 0 && Partie_Memoire.EquipeNationaleId > 0)
                {
                    var coach = Coachs_SVC.RechercherCoachParId(Partie_Memoire.Coach_id);

                    // Both references are taken from the counter before the text is built. On a
                    // fresh object, #t1 in the resource becomes #t999 for the club and #t2 becomes
                    // #t998 for the national team, matching the links registered below.
                    string ref_equipe = "#t" + index_equipe;
                    index_equipe--;
                    string ref_equipe_nat = "#t" + index_equipe;
                    index_equipe--;

                    result += "<BR><BR>" + Localisation.GetStringFromResources("MESSAGE_104_1" + textsexe).Replace("#t1", ref_equipe).Replace("#t2", ref_equipe_nat);

                    AffichageDesHyperlinks.AjouterUneEquipe(ref_equipe, Partie_Memoire.Equipe_id, ref liste_hyperliens_messages);
                    AffichageDesHyperlinks.AjouterUneEquipe(ref_equipe_nat, Partie_Memoire.EquipeNationaleId, ref liste_hyperliens_messages);
                }

                var ids = new[] { equipe.IdEquipe };
                var indexes = new[] { 1, -1 };
                // The team id goes with image code 1.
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
